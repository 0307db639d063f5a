/*
 * Runs one piece of food through three states: hover, waitToBeCatch and beCatch. Launched food
 * starts off-screen and is pushed toward the middle, while food with stay set stays where it is.
 * Both kinds spin while hovering. A fork that is attacking and hits it calls Fork.ForkFood, which
 * hands the food a container slot to slide into. Roast phases pushed by FoodsManager fade in the
 * cooked overlay sprites. Launched food subscribes to FoodsManager.eventForkFinished, which
 * destroys it, and it unsubscribes when it is forked or when it leaves through the boundary tag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Food : MonoBehaviour
{
    public Animator animator;
    public Rigidbody2D rb2d;
    public GameObject objFood;
    public GameObject objShow;
    public SpriteRenderer cookedSpriteUp;
    public SpriteRenderer cookedSpriteDown;

    public Fork toFork;
    public SpriteRenderer[] spriteShow;
    public SpriteRenderer[] spriteUp;
    public SpriteRenderer[] spriteDown;


    /// <summary>
    /// Defaults to hover, the first enum member, so every new food spins until WaitToBeCatch is
    /// called.
    /// </summary>
    private FoodState foodState;

    private GameObject objContainer;
    /// <summary>
    /// Counts NextRoastPhase calls; each new value sets the cooked-overlay alpha target as a
    /// fraction of the maximum roast progress.
    /// </summary>
    private int roastPhase;
    /// <summary>
    /// When set, Start neither launches the food nor subscribes it to eventForkFinished.
    /// </summary>
    public bool stay;

    public float maxMoveSpeed = 2f;
    public float rotateSpeed = 100f;
    public float dis = 1f;
    public float radius = 0.5f;

    private Vector2 velocity = Vector2.zero;
    /// <summary>
    /// Spin direction sign (+1 or -1); Start picks it at random only for launched food.
    /// </summary>
    private int rotateDt = 1;
    // Use this for initialization
    void Start()
    {
        if (!stay)
        {
            // These are integer Random.Range overloads with an exclusive maximum, so posX is 12 or
            // 13 and posY runs from -4 to 3.
            float posX = Random.Range(12, 14);
            int posSignX = Random.Range(0, 2) == 0 ? -1 : 1;
            rotateDt = Random.Range(0, 2) == 0 ? -1 : 1;
            posX = posX * posSignX;
            float posY = Random.Range(-4, 4);
            transform.position = new Vector3(posX, posY, 0);

            // The minus sign sends the food back toward the centre. Spawning at x = 13 (sign +1)
            // gives an x velocity between -5 and -20, from 0.5..2 times 10.
            velocity.x = -Random.Range(0.5f, maxMoveSpeed) * posSignX * 10;
            velocity.y = 15;
            // Only launched food listens, so it is removed and destroyed when the forking phase
            // ends.
            Singleton<FoodsManager>.Instance.eventForkFinished += Stop;
        }
        else
        {
            velocity = Vector2.zero;
        }
        objShow.SetActive(true);
        objFood.SetActive(false);
        // A single force at spawn; for stay food it is zero, so the food does not move.
        rb2d.AddForce(velocity * 100);

        // Both cooked overlays start fully transparent, and WaitToRoast raises their alpha later.
        Color color = cookedSpriteUp.color;
        color.a = 0;
        cookedSpriteUp.color = color;
        cookedSpriteDown.color = color;
    }

    // Update is called once per frame
    void Update()
    {
        switch (foodState)
        {
            case FoodState.hover:
                UpdateHover();
                break;
            case FoodState.waitToBeCatch:
                UpdateWaitToBeCatch();
                break;
            case FoodState.beCatch:
                break;
        }
    }
    void UpdateHover()
    {
        transform.Rotate(Vector3.forward, Time.deltaTime * rotateSpeed * rotateDt);
    }
    void UpdateWaitToBeCatch()
    {
        Vector2 curPos = transform.position;
        Vector2 targetPos = objContainer.transform.position;
        // Lerp by deltaTime*10 closes a share of the gap each frame, so the food eases in and is
        // counted as caught once it is within 0.1 units.
        Vector2 pos = Vector2.Lerp(curPos, targetPos, Time.deltaTime * 10);

        transform.position = pos;
        if ((curPos - targetPos).magnitude <= 0.1f)
        {
            BeCatch();
        }
    }

    public void NextRoastPhase()
    {
        roastPhase++;
        Debug.Log(roastPhase);
        // Passes the current phase value so a coroutine that is still running keeps its own target
        // if another phase starts.
        StartCoroutine(WaitToRoast(Time.deltaTime, roastPhase));
    }

    /// <summary>
    /// Each pass waits one frame-length, adds that length to the alpha and reschedules itself until
    /// the alpha reaches curPhase/maxPhase. With a max of 3 and phase 1, the target is 0.333.
    /// </summary>
    IEnumerator WaitToRoast(float seconds, int curPhase)
    {
        yield return new WaitForSeconds(seconds);
        int maxPhase = Singleton<ForkManager>.Instance.GetMaxRoastProgress();
        // The float casts prevent integer division; 1/3 would otherwise give 0.
        float alpha = (float)curPhase / (float)maxPhase;
        Color color = cookedSpriteUp.color;

        color.a += seconds;
        if (color.a >= alpha)
        {
            color.a = alpha;
        }
        else
        {
            StartCoroutine(WaitToRoast(Time.deltaTime, curPhase));
        }
        cookedSpriteUp.color = color;
        cookedSpriteDown.color = color;
    }

    /// <summary>
    /// Called from Fork.ForkFood after the food has been reparented into a slot; obj is that slot.
    /// </summary>
    public void WaitToBeCatch(GameObject obj)
    {
        objShow.SetActive(false);
        objFood.SetActive(true);

        objContainer = obj;
        // Velocity and gravity are cleared so physics does not pull the food away while
        // UpdateWaitToBeCatch moves it.
        rb2d.velocity = Vector2.zero;
        rb2d.gravityScale = 0;
        animator.SetInteger("state", 0);
        foodState = FoodState.waitToBeCatch;
    }
    void BeCatch()
    {
        foodState = FoodState.beCatch;
    }
    /// <summary>
    /// Handler for eventForkFinished. It unsubscribes first so the event keeps no reference to the
    /// destroyed object.
    /// </summary>
    void Stop(object sender, System.EventArgs e)
    {
        Singleton<FoodsManager>.Instance.eventForkFinished -= Stop;
        Singleton<FoodsManager>.Instance.RemoveFood(this);
        Destroy(gameObject);
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            // Leaving through this tag spawns a replacement before the food removes and destroys
            // itself, so the number of foods on screen stays the same.
            case "空气墙":
                Singleton<FoodsManager>.Instance.MakeFood();
                Singleton<FoodsManager>.Instance.eventForkFinished -= Stop;
                Singleton<FoodsManager>.Instance.RemoveFood(this);
                Destroy(gameObject);
                break;
            case "木叉":
                // Food that is already forked ignores further fork hits.
                if (foodState != FoodState.hover)
                    return;
                Fork curFork = Singleton<ForkManager>.Instance.GetCurFork();
                // Forking needs a free slot, a fork in its attack state, and food not yet assigned
                // to a container.
                if ((!curFork.IsFullContainer())
                    && curFork.IsAttack()
                    && objContainer == null)
                {
                    // A replacement is spawned, and unsubscribing keeps the event from destroying
                    // food that now sits on the fork.
                    Singleton<FoodsManager>.Instance.MakeFood();
                    toFork = curFork;
                    curFork.ForkFood(this);
                    Singleton<FoodsManager>.Instance.eventForkFinished -= Stop;
                }
                break;
            case "调味刷":
                int roastIndex = Singleton<ForkManager>.Instance.GetCurRoastProgress();
                // Only roast progress 1 is handled here, which gives brush type 0; RoastCollision
                // handles the later progress values.
                if (roastIndex == 1)
                {
                    SeasonBrush brush = Singleton<SeasonBrushManager>.Instance.GetBrush((SeasonBrushType)(roastIndex - 1));
                    brush.DoSomething(gameObject, toFork);
                }
                break;
        }
    }

    private enum FoodState
    {
        hover, waitToBeCatch, beCatch
    }
}
