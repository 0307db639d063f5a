// Stand-in of the Unity engine (not Unity itself): 2D colliders, bodies, the point raycast and trigger messages.
// Shapes scale with their transform; rotation is ignored. There are no solid collisions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Center
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }
        internal Vector2 Scale { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
        /// <summary>Half size of the shape's box in the world.</summary>
        internal virtual Vector2 Half { get { return new Vector2(0.5f * Scale.x, 0.5f * Scale.y); } }
        internal virtual bool Circle { get { return false; } }
        internal virtual Vector2 Middle { get { return Center; } }

        public Bounds bounds { get { Vector2 h = Half; return new Bounds(Middle, new Vector3(h.x * 2, h.y * 2, 0)); } }

        internal bool Contains(Vector2 p)
        {
            Vector2 c = Middle, h = Half;
            if (Circle) return (p - c).magnitude <= h.x;
            return Math.Abs(p.x - c.x) <= h.x && Math.Abs(p.y - c.y) <= h.y;
        }

        internal bool Overlaps(Collider2D o)
        {
            Vector2 a = Middle, b = o.Middle, ha = Half, hb = o.Half;
            if (Circle && o.Circle) return (a - b).magnitude < ha.x + hb.x;
            if (Circle || o.Circle)
            {
                Collider2D c = Circle ? this : o, box = Circle ? o : this;
                Vector2 cc = c.Middle, bc = box.Middle, bh = box.Half;
                Vector2 nearest = new Vector2(Mathf.Clamp(cc.x, bc.x - bh.x, bc.x + bh.x), Mathf.Clamp(cc.y, bc.y - bh.y, bc.y + bh.y));
                return (nearest - cc).magnitude < c.Half.x;
            }
            return Math.Abs(a.x - b.x) < ha.x + hb.x && Math.Abs(a.y - b.y) < ha.y + hb.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Half { get { return new Vector2(size.x * Scale.x / 2, size.y * Scale.y / 2); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool Circle { get { return true; } }
        internal override Vector2 Half { get { float r = radius * Math.Max(Scale.x, Scale.y); return new Vector2(r, r); } }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        Vector2 Min { get { Vector2 m = points[0]; foreach (Vector2 p in points) { m.x = Math.Min(m.x, p.x); m.y = Math.Min(m.y, p.y); } return m; } }
        Vector2 Max { get { Vector2 m = points[0]; foreach (Vector2 p in points) { m.x = Math.Max(m.x, p.x); m.y = Math.Max(m.y, p.y); } return m; } }
        /// <summary>
        /// A polygon is treated as the box around its points, so Contains and Overlaps test that
        /// box, while Unity tests the polygon's own shape. For example, a point in the empty corner
        /// of a triangle counts as inside here.
        /// </summary>
        internal override Vector2 Half { get { Vector2 d = (Max - Min) / 2; return new Vector2(d.x * Scale.x, d.y * Scale.y); } }
        internal override Vector2 Middle
        {
            get { Vector2 m = (Max + Min) / 2; return Center + new Vector2(m.x * transform.lossyScale.x, m.y * transform.lossyScale.y); }
        }
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
        bool moving;
        Vector2 moveTo;

        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += mode == ForceMode2D.Force ? force * Time.fixedDeltaTime / mass : force / mass;
        }

        public void MovePosition(Vector2 p) { moving = true; moveTo = p; }

        internal void Step(float dt)
        {
            Vector2 target;
            if (moving) { target = moveTo; moving = false; }
            else
            {
                if (!isKinematic) velocity += new Vector2(0, -9.81f * gravityScale * dt);
                target = position + velocity * dt;
            }
            Vector2 p = position;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) { target.x = p.x; velocity.x = 0; }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) { target.y = p.y; velocity.y = 0; }
            position = target;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
        internal static void Reset() { touching.Clear(); }

        static List<Collider2D> Colliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in Host.Live())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                    if (c.enabled) list.Add(c);
            }
            return list;
        }

        static int Sorting(GameObject go)
        {
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            if (sr != null) return sr.sortingOrder;
            foreach (Component c in go.components)
            {
                var p = c.GetType().GetProperty("sortingOrder");
                if (p != null && p.PropertyType == typeof(int)) return (int)p.GetValue(c);
            }
            return 0;
        }

        /// <summary>The collider under the point: of several, the nearest the camera, then the one drawn on top.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            Collider2D best = null;
            foreach (Collider2D c in Colliders())
            {
                if (!c.Contains(origin)) continue;
                if (best == null) { best = c; continue; }
                float zc = c.transform.position.z, zb = best.transform.position.z;
                if (zc < zb - 1e-4f || (Math.Abs(zc - zb) <= 1e-4f && Sorting(c.gameObject) > Sorting(best.gameObject))) best = c;
            }
            return new RaycastHit2D { collider = best, point = origin };
        }

        /// <summary>
        /// OnTriggerStay2D is never sent here, while Unity sends it each step for as long as a pair
        /// keeps touching.
        /// </summary>
        internal static void Step()
        {
            foreach (GameObject go in Host.Live())
            {
                Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
                if (rb != null && go.activeInHierarchy) rb.Step(Time.fixedDeltaTime);
            }
            List<Collider2D> all = Colliders();
            HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // No Rigidbody2D is needed on either side here, while Unity sends trigger
                    // messages only when at least one of the two colliders has a body.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
                    now.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
                }
            foreach (var pair in now)
                if (!touching.Contains(pair) && !touching.Contains(new KeyValuePair<Collider2D, Collider2D>(pair.Value, pair.Key)))
                    Send(pair, "OnTriggerEnter2D");
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Key && pair.Value) Send(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Send(KeyValuePair<Collider2D, Collider2D> pair, string message)
        {
            Tell(pair.Key, pair.Value, message);
            Tell(pair.Value, pair.Key, message);
        }

        /// <summary>The scripts on the collider's object, and on its body's object when the body is a parent's.</summary>
        static void Tell(Collider2D self, Collider2D other, string message)
        {
            if (!self || !other) return;
            GameObject target = self.gameObject;
            for (Transform t = self.transform; target.GetComponent<Rigidbody2D>() == null && t.parent != null; t = t.parent)
                if (t.parent.gameObject.GetComponent<Rigidbody2D>() != null) target = t.parent.gameObject;
            Notify(target, message, other);
            if (target != self.gameObject) Notify(self.gameObject, message, other);
        }

        static void Notify(GameObject go, string message, Collider2D other)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && mb.awoken) Host.Call(mb, message, other);
            }
        }
    }
}
