/*
 * Lets the player drag a bottle over a bowl to scatter decorations into it. Update runs a small
 * state machine: a click on the bottle starts dragging, and releasing it sends it back toward
 * where it was picked up. While the bottle is dragged, entering a Bowl trigger starts particles
 * and a coroutine that spawns batches of decorations. Once wholeTime batches have landed over the
 * bowl, the coroutine adds one to the manager's finishBottle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JigsawPuzzle_Bottle : MonoBehaviour
{
    enum BottleState
    {
        wait,
        moving,
        disable,
    }
    BottleState bottleState;
    /// <summary>
    /// World position captured at pickup, used as the return target on release.
    /// </summary>
    Vector3 defaultPos;
    public GameObject[] needObjPrefabs;
    public Transform holder;

    public ParticleSystem ps;

    /// <summary>
    /// Maximum distance MoveTowards covers on release. Within 10 units, the bottle reaches
    /// defaultPos at once.
    /// </summary>
    private readonly float step = 10f;

    public int needNumOnce = 4;
    public int wholeTime = 3;
    public float createTimeSpan = 0.8f;
    /// <summary>
    /// Vertical band for spawned decorations, half the bowl collider's radius on each side of its
    /// centre. A radius of 2 at y 0 gives -1 to 1.
    /// </summary>
    float yRangeMin;
    float yRangeMax;
    public Transform accordingPos;
    public GameObject bowl;
    Coroutine coroutine;

    void Update()
    {
        switch (bottleState)
        {
            case BottleState.wait:
                UpdateWait();
                break;

            case BottleState.moving:
                UpdateMoving();
                break;

            case BottleState.disable:
                break;
        }
        Debug.Log(bottleState);
    }

    void UpdateWait()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D mouseHit = Physics2D.Raycast(mouseRay.origin, mouseRay.direction);//获取射线碰撞信息
            if (mouseHit)
            {
                if (mouseHit.collider.gameObject == this.gameObject)
                {
                    Singleton<AudioManager>.Instance.PlayEffect("按钮");
                    Debug.Log("点中" + this.gameObject.name);
                    defaultPos = mouseHit.collider.gameObject.transform.position;
                    
                    bottleState = BottleState.moving;
                }
            }
        }
    }


    void UpdateMoving()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0;
        transform.position = pos;
        // The bottle tips to 135 degrees while carried and is set upright again on release.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, 135));
        // Each dragged frame raises the shared sorting order by one, which keeps the bottle above
        // pieces placed earlier.
        gameObject.GetComponent<SpriteRenderer>().sortingOrder = JigsawPuzzleManager.Instance().orderInLayer + 1;
        JigsawPuzzleManager.Instance().orderInLayer = gameObject.GetComponent<SpriteRenderer>().sortingOrder;

        if (Input.GetMouseButtonUp(0))
        {
            gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, defaultPos, step);
            gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            bottleState = BottleState.wait;
            // Releasing stops the spawning coroutine and the particles, so no decorations spawn
            // after the bottle is let go.
            if(coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            ps.Stop();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (bottleState == BottleState.moving)
        {
            if (other.gameObject.tag == "Bowl")
            {
                // Re-entering the bowl restarts spawning rather than running two coroutines at
                // once.
                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                }
                ps.Play();
                yRangeMin = other.transform.position.y - other.GetComponent<CircleCollider2D>().radius / 2;
                yRangeMax = other.transform.position.y + other.GetComponent<CircleCollider2D>().radius / 2;
                coroutine = StartCoroutine(CreateDecorations());
                Debug.Log("OnTriggerEnter2D");
            }

        }
    }

    IEnumerator CreateDecorations()
    {


        // wholeTime counts the batches still needed. Once it reaches 0, this run spawns nothing
        // and reports the bottle as done.
        if (wholeTime != 0)
        {
            for (int i = 0; i < needNumOnce; i++)
            {

                    int randomIndex = Random.Range(1, needObjPrefabs.Length);
                    GameObject item = Instantiate(needObjPrefabs[randomIndex]);
                    item.transform.SetParent(holder, false);
                    item.GetComponent<SpriteRenderer>().sortingOrder = JigsawPuzzleManager.Instance().orderInLayer + 1;
                    // The counter moves on to the new item's order, so the next item draws above it.
                    JigsawPuzzleManager.Instance().orderInLayer = item.GetComponent<SpriteRenderer>().sortingOrder;

                    // A batch is only placed and counted when accordingPos lies within the bowl's
                    // x range widened by 0.9. A bowl at x 0 with radius 2 accepts -1.9 to 1.9;
                    // outside that, the items keep their position under holder and wholeTime is
                    // unchanged.
                    if (accordingPos.position.x <= bowl.transform.position.x + bowl.GetComponent<CircleCollider2D>().radius / 2 + 0.9)
                    {
                        if (accordingPos.position.x >= bowl.transform.position.x - bowl.GetComponent<CircleCollider2D>().radius / 2 - 0.9)
                        {
                            // Items scatter up to 0.5 either side of accordingPos and anywhere in
                            // the bowl's y band.
                            float x = Random.Range(accordingPos.position.x - 0.5f, accordingPos.position.x + 0.5f);
                            float y = Random.Range(yRangeMin, yRangeMax);
                            item.transform.position = new Vector3(x, y);

                            // wholeTime drops by one per batch, on its last item, so wholeTime 3
                            // needs three batches over the bowl.
                            if (i == needNumOnce - 1)
                            {
                                wholeTime -= 1;
                            }
                        }
                    }

           
            }
            Debug.Log(wholeTime);
            yield return new WaitForSeconds(createTimeSpan);
            // Each run chains the next one after createTimeSpan seconds and stores it in
            // coroutine, so release or re-entry can stop it.
            coroutine = StartCoroutine(CreateDecorations());
        }
        else
        {
            JigsawPuzzleManager.Instance().finishBottle++;
        }
    }

}
