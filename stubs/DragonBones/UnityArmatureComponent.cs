// Stand-in of the DragonBones runtime (not the real runtime): the armature's component, advanced in Update.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    /// <summary>
    /// armature and animation are made per instance on first use, so a clone gets its own.
    /// </summary>
    public class UnityArmatureComponent : MonoBehaviour
    {
        [SerializeField]
        private int _sortingOrder;
        private Armature _armature;
        private readonly Dictionary<string, ListenerDelegate<EventObject>> _listeners = new Dictionary<string, ListenerDelegate<EventObject>>();

        public Armature armature
        {
            get { return _armature ?? (_armature = new Armature()); }
        }

        public Animation animation
        {
            get { return armature.animation; }
        }

        public int sortingOrder
        {
            get { return _sortingOrder; }
            set { _sortingOrder = value; }
        }

        /// <summary>
        /// A listener already added for the type is not added twice.
        /// </summary>
        public void AddEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            ListenerDelegate<EventObject> listeners;
            if (!_listeners.TryGetValue(type, out listeners) || listeners == null)
            {
                _listeners[type] = listener;
            }
            else if (System.Array.IndexOf(listeners.GetInvocationList(), listener) < 0)
            {
                _listeners[type] = listeners + listener;
            }
        }

        public void RemoveEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            ListenerDelegate<EventObject> listeners;
            if (_listeners.TryGetValue(type, out listeners))
            {
                _listeners[type] = listeners - listener;
            }
        }

        private void Update()
        {
            var state = animation.AdvanceTime(Time.deltaTime);
            ListenerDelegate<EventObject> listeners;
            // A delegate never changes, so listeners added or removed during the call wait for the next event.
            if (state != null && _listeners.TryGetValue(EventObject.COMPLETE, out listeners) && listeners != null)
            {
                listeners(EventObject.COMPLETE, new EventObject { type = EventObject.COMPLETE, armature = armature, animationState = state });
            }
        }
    }
}
