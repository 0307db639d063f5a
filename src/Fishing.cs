/*
 * Casts the fishhook along a ballistic arc, draws the line, and reels the hook back. Shoot solves
 * for a launch velocity that reaches the target in moveTime, GetPoints precomputes the arc, and
 * FixedUpdate reveals it point by point. Running out of points calls Suspend, which returns the
 * hook to originPos. Hookup parents a fish to the hook, after which AIFish moves the hook and
 * reads GetFishhookDirection and GetFishhookOriginPos. originPos is the resting hook position,
 * refreshed by Init and Turn.
 */
using UnityEngine;

using DragonBones;

public class Fishing : Singleton<Fishing>
{
    public float gravityScale = 1;
    public Rigidbody2D rb2d;
    public int pointCount = 100;
    public LineRenderer lineRenderer;
    public float friction=10;
    public float backSpeed=1;
    public GameObject objFishhook;
    public GameObject objFishHandler;
    public float hookForce=1;

    private float moveTime = 3;
    /// <summary>
    /// Number of arc points currently drawn.
    /// </summary>
    private int curIndex;
    /// <summary>
    /// Seconds between arc samples, which is also the step for revealing the drawn line.
    /// </summary>
    private float maxWaitTime;
    private float waitTime;
    private Vector3 originPos = Vector3.zero;
    private Vector2 velocity = Vector2.zero;
    private Vector3[] points;
    private FishingState fishingState;
    private GameObject objHookup;

    private enum FishingState
    {
        wait,
        shoot,
        suspend,    //停下
        hookup,
    }

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    public void Init()
    {
        moveTime = 3;
        curIndex = 0;
        maxWaitTime = 0;
        waitTime = 0;
        originPos = Vector3.zero;
        velocity = Vector2.zero;
        originPos = objFishhook.transform.position;
        fishingState = FishingState.wait;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void UpdateWait()
    {

    }

    void UpdateShoot()
    {
        Vector2 v = rb2d.velocity;
        // Gravity of 10 times gravityScale is applied here by hand, matching the 5·g·t² term in
        // GetPoints.
        v.y += -10 * Time.fixedDeltaTime * gravityScale;
        rb2d.velocity = v;

        lineRenderer.positionCount = curIndex;
        for (int i = 0; i < curIndex; i++)
        {
            lineRenderer.SetPosition(i, points[i]);
        }

        // One more point is revealed per maxWaitTime of physics time, so the drawn line keeps pace
        // with the flying hook.
        waitTime += Time.fixedDeltaTime;
        if (waitTime >= maxWaitTime)
        {
            waitTime -= maxWaitTime;
            curIndex++;
        }

        // The check runs after drawing, so curIndex reaches pointCount + 1 only here and is never
        // used as a draw count.
        if (curIndex > points.Length)
        {
            Suspend();
        }
    }

    void UpdateSuspend()
    {
        Vector3 objPos = objFishhook.transform.position;
        Vector2 backPos = Vector2.MoveTowards(objPos, originPos, Time.deltaTime * backSpeed);
        objFishhook.transform.position = backPos;
        
        lineRenderer.SetPosition(1, backPos);

        // Distance is measured before this step, so the snap happens once the hook began the step
        // within 0.1 of the origin.
        float distance = (objPos - originPos).magnitude;
        if (distance <= 0.1f)
        {
            objFishhook.transform.position = originPos;
            Singleton<PlayerController>.Instance.Init();
        }
    }

    void UpdateHookup()
    {
        lineRenderer.SetPosition(1, objFishhook.transform.position);
    }

    private void FixedUpdate()
    {
        switch (fishingState)
        {
            case FishingState.wait:
                UpdateWait();
                break;
            case FishingState.shoot:
                UpdateShoot();
                break;
            case FishingState.suspend:
                UpdateSuspend();
                break;
            case FishingState.hookup:
                UpdateHookup();
                break;
        }
    }

    void GetPoints()
    {
        points = new Vector3[pointCount];
        for (int i = 0; i < pointCount; i++)
        {
            float t = i * maxWaitTime;
            points[i].x = velocity.x * t;
            // Position at time t under that gravity, offset from the hook's start; at the last
            // point t equals moveTime.
            points[i].y = velocity.y * t - 5 * gravityScale * t * t;
            points[i] = points[i] + objFishhook.transform.position;
        }
        // Starting at 1 shows only the first point on the first frame.
        curIndex = 1;
        lineRenderer.positionCount = pointCount;
    }

    /// <summary>
    /// 悬停
    /// </summary>
    public void Suspend()
    {
        rb2d.velocity = Vector2.zero;
        fishingState = FishingState.suspend;
        lineRenderer.positionCount = 2;
        lineRenderer.SetPosition(0, originPos);
        PlayerController.Instance.Fail();
    }

    /// <summary>
    /// 钓鱼翻转
    /// </summary>
    /// <param name="dt"></param>
    public void Turn(int dt)
    {
        Vector3 scale = objFishHandler.transform.localScale;
        scale.x = Mathf.Abs(scale.x) * dt;
        objFishHandler.transform.localScale = scale;

        // Flipping the handler moves the hook, so the resting position is read again.
        originPos = objFishhook.transform.position;
    }

    /// <summary>
    /// 射出钓箭
    /// </summary>
    /// <param name="pos"></param>
    public void Shoot(Vector2 pos)
    {
        Vector3 target = pos;
        Vector3 length = target - objFishhook.transform.position;
        // Example: a target 10 units right at the same height, with friction 10 and gravityScale
        // 1, gives moveTime 1 and velocity (10, 5); with 100 points there is a sample every 1/99
        // second.
        moveTime = length.magnitude/friction;
        maxWaitTime = moveTime / (pointCount - 1);

        rb2d.velocity = Vector2.zero;
        velocity.x = length.x / moveTime;
        // The extra 5·g·t lifts the shot so that y = vy·t − 5·g·t² equals the target's height
        // offset at t = moveTime.
        velocity.y = length.y / moveTime + 5 * gravityScale * moveTime;

        // A Force-mode push of velocity/fixedDeltaTime over one physics step changes the velocity
        // by velocity divided by the body's mass.
        rb2d.AddForce(velocity / Time.fixedDeltaTime);

        GetPoints();
        fishingState = FishingState.shoot;
    }

    public bool IsShoot()
    {
        return fishingState == FishingState.shoot ? true : false;
    }

    /// <summary>
    /// 挂钩
    /// </summary>
    /// <param name="obj"></param>
    public void Hookup(GameObject obj)
    {
        objHookup = obj;
        lineRenderer.positionCount = 2;
        lineRenderer.SetPosition(0, originPos);

        // The fish keeps its world position when parented, then is snapped onto the hook.
        objHookup.transform.SetParent(objFishhook.transform, true);
        objHookup.transform.localPosition = Vector3.zero;

        rb2d.velocity = Vector2.zero;
        fishingState = FishingState.hookup;
    }

    public Vector2 GetFishhookOriginPos()
    {
        return originPos;
    }

    public Vector2 GetFishhookDirection()
    {
        // Hookup must have run first; until then objHookup is null.
        Vector2 direction = objHookup.transform.position - originPos;

        return direction;
    }

    public void OnHookupClick()
    {
        Vector2 length = objFishhook.transform.position - originPos;
        float distance = length.magnitude;
        // Each tap pulls the hook hookForce units toward the origin, and no further than it.
        distance = distance > hookForce ? distance - hookForce : 0;
        length = length.normalized*distance;
        objFishhook.transform.position = originPos + (Vector3)length;

        // Sends the same hookForce to the fish as negative struggle time.
        objHookup.GetComponent<AIFish>().OnHookupClick(-hookForce);
    }

    void OnClick()
    {
        Vector3 target = Camera.main.ScreenToWorldPoint((Vector2)Input.mousePosition);
        Vector3 length = target - objFishhook.transform.position;
        moveTime = length.magnitude / friction;
        maxWaitTime = moveTime / (pointCount - 1);

        rb2d.velocity = Vector2.zero;
        velocity.x = length.x / moveTime;
        velocity.y = length.y / moveTime + 5 * gravityScale * moveTime;

        rb2d.AddForce(velocity / Time.fixedDeltaTime);

        GetPoints();
        fishingState = FishingState.shoot;
    }
}
