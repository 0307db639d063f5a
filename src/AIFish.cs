/*
 * A fish that drifts sideways, gets hooked when the flying hook touches it, fights the line, and
 * is then either reeled in or escapes. Update dispatches on fishState. Init starts a cycle in
 * which Move and Wait schedule each other through CountTimer, and a hook trigger cancels both
 * timers by name before switching to beHookup. While hooked, the struggle bar fills over time and
 * the fish drags the hook along struggleDirection, while OnHookupClick drains the bar. A full bar
 * sends the fish into runFast, and a lake-surface trigger sends it into beCatch.
 */
using UnityEngine;

using DragonBones;

public class AIFish : MonoBehaviour
{
    public UnityArmatureComponent fishBone;
    public string fishName;
    public GameObject objStruggle;
    public SpriteRenderer struggle;
    public float maxStruggleTime = 3;
    public float struggleSpeed = 1;

    public float baseWaitTime=2;
    public float baseMoveTime=5;
    public float moveSpeed=1;
    public float beCatchSpeed = 5;
    public float baseTurnDirectionTime=2;

    /// <summary>
    /// Seconds until the next struggle direction is picked while hooked.
    /// </summary>
    private float curTurnTime;
    /// <summary>
    /// Struggle seconds gathered while hooked, kept within 0..maxStruggleTime; the bar width
    /// follows its fraction.
    /// </summary>
    private float curStruggleTime;
    private Vector2 struggleDirection = Vector2.zero;
    private Vector2 fishhookDirection = Vector2.zero;
    /// <summary>
    /// Travel and facing sign, -1 or 1; it drives movement and the bone flip, and
    /// RecalcStruggleDirection rewrites it.
    /// </summary>
    private int dt;


    private FishState fishState;
    private enum FishState
    {
        wait,
        move,
        beHookup,//放入鱼钩
        beCatch,//根据鱼钩移动
        runFast,//加速游走
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public void Init()
    {
        // Picks a random start direction; the bone is flipped against dt, so a fish heading right
        // (dt 1) gets a negative x scale.
        dt = Random.Range(0, 2) == 0 ? -1 : 1;
        Vector3 scale = fishBone.transform.localScale;
        scale.x = Mathf.Abs(scale.x) * -dt;
        fishBone.transform.localScale = scale;
        objStruggle.SetActive(false);
        // Starts the Move/Wait timer loop.
        Move();
    }

    // Update is called once per frame
    void Update()
    {
        switch (fishState)
        {
            // The fish holds its position while waiting; only the move state shifts it.
            case FishState.wait:

                break;
            case FishState.move:
                UpdateMove();
                break;
            case FishState.beHookup:
                UpdateBeHookup();
                break;
            case FishState.runFast:
                UpdateRunFast();
                break;
            case FishState.beCatch:
                UpdateBeCatch();
                break;
        }
    }

    void UpdateMove()
    {
        Vector3 pos = transform.position;
        pos.x += moveSpeed * dt * Time.deltaTime;
        // Wraps across a 24-unit span: a fish reaching x -14 reappears at 10, and one reaching 14
        // reappears at -10.
        if (pos.x <= -14)
        {
            pos.x += 24;
        }
        else if (pos.x >= 14)
        {
            pos.x -= 24;
        }
        transform.position = pos;
    }

    /// <summary>
    /// 被鱼钩捕获 鱼钩聚左
    /// </summary>
    void UpdateBeCatch()
    {
        Vector3 fishhookPos = Fishing.Instance.objFishhook.transform.position;
        Vector3 fishhookOriginPos = Fishing.Instance.GetFishhookOriginPos();
        Fishing.Instance.objFishhook.transform.position = Vector2.MoveTowards(fishhookPos, fishhookOriginPos, Time.deltaTime * beCatchSpeed);

        // The distance is taken from the hook position before this frame's step, so the catch
        // fires once the hook began the frame within 0.1 of its origin.
        float distance = (fishhookPos - fishhookOriginPos).magnitude;
        if (distance <= 0.1f)
        {
            Fishing.Instance.Suspend();
            PlayerController.Instance.Success();
            // Only a main fish grants the record and one gold, but every catch is counted and a
            // replacement fish is spawned before this one is destroyed.
            if (FishManager.Instance.IsMainFish(fishName))
            {
                //初次抓到这个鱼
                DataManager.Instance.RequireFish(fishName, 1);
                GoldManager.Instance.AddGold(1);
            }

            FishManager.Instance.AddFish(this.gameObject);
            FishManager.Instance.MakeFish();
            DestroyObject( this.gameObject);
        }
    }

    void UpdateBeHookup()
    {
        Texture2D texture = struggle.sprite.texture;
        curStruggleTime += Time.deltaTime;
        curStruggleTime = curStruggleTime >= maxStruggleTime ? maxStruggleTime : curStruggleTime;

        float height = texture.height;
        // Crops the bar texture to the struggle fraction with a left-middle pivot; for example 1.5
        // of 3 seconds shows the left half. A new Sprite is created every frame.
        float width = texture.width * ((curStruggleTime) / maxStruggleTime);
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0, 0.5f));
        struggle.sprite = sprite;
        // A full bar means escape: the fish is detached from the hook while keeping its world
        // position, flees, and the cast fails.
        if (curStruggleTime >= maxStruggleTime)
        {
            transform.SetParent(FishManager.Instance.transform, true);
            Singleton<TipsFinger>.Instance.Close();
            RunFast();
            Fishing.Instance.Suspend();
            PlayerController.Instance.Fail();
            return;
        }

        curTurnTime -= Time.deltaTime;
        if (curTurnTime <= 0)
        {
            // Adding keeps any overshoot; Random.Range(0, 3) with ints yields 0, 1 or 2, so by
            // default the next turn comes after 2 to 4 seconds.
            curTurnTime += baseTurnDirectionTime + Random.Range(0, 3);
            RecalcStruggleDirection();
        }
        else
        {
            // Between turns the fish drags the hook, and itself as the hook's child, at
            // struggleSpeed units per second.
            Vector3 fishhookPos = Fishing.Instance.objFishhook.transform.position;
            fishhookPos += (Vector3)struggleDirection * Time.deltaTime;
            Fishing.Instance.objFishhook.transform.position = fishhookPos;
        }

        //根据移动方向计算翻转
        Vector3 scale = fishBone.transform.localScale;
        scale.x = -Mathf.Abs(scale.x) * dt;
        fishBone.transform.localScale = scale;

    }

    void UpdateRunFast()
    {
        Vector3 pos = transform.position;
        // Flees ten times faster than normal swimming and does not wrap; RunFast destroys the
        // object after 3 seconds.
        pos.x += moveSpeed * dt * Time.deltaTime * 10;
        transform.position = pos;
    }

    void RecalcStruggleDirection()
    {
        // Vector from the hook's origin to the fish; Fishing.Hookup must have set the hooked
        // object first.
        fishhookDirection = Fishing.Instance.GetFishhookDirection();
        float distance = fishhookDirection.magnitude;

        struggleDirection = -fishhookDirection;
        // Acos gives 0 to 180 degrees, and the sign of y extends it to the full circle, so the
        // angle points from the fish back toward the origin.
        float angle = Mathf.Acos(struggleDirection.x / distance);//取与x轴夹角
        float angle2 = angle * 180 / Mathf.PI;
        angle2 = struggleDirection.y < 0 ? -angle2 : angle2;

        // Rotates that heading counterclockwise by a random 0 to 179 whole degrees, then rebuilds
        // a vector of length struggleSpeed.
        int randomTurn = Random.Range(0, 180);//增加可以调整的角度
        angle2 += randomTurn;

        //增加偏移
        float angle3 = angle2 * Mathf.PI / 180;
        struggleDirection = new Vector2(struggleSpeed * Mathf.Cos(angle3), struggleSpeed * Mathf.Sin(angle3));

        //翻转计算
        int y = Fishing.Instance.objFishHandler.transform.localScale.x < 0 ? -1 : 1;
        dt = struggleDirection.x < 0 ? -1 : 1;

        Vector3 scale = fishBone.transform.localScale;
        scale.x = -Mathf.Abs(scale.x) * dt * y;
        fishBone.transform.localScale = scale;

        Debug.Log(gameObject.name + " " + dt);
    }

    void Wait()
    {
        fishBone.animation.Play("Move");
        // With the default of 2 the pause lasts from 0 up to 3 seconds; the name is used to find and
        // cancel this timer.
        CountTimer.Instance.AddTimer("fishMove" + gameObject.name, baseWaitTime + Random.Range(-baseWaitTime, 1), Move, false);
        fishState = FishState.wait;
    }

    void Move()
    {
        fishBone.animation.Play("Move");
        // With the default of 5 the swim lasts 0 to 6 seconds before Wait; the name lets a hook
        // trigger cancel it.
        CountTimer.Instance.AddTimer("fishWait" + gameObject.name, baseMoveTime + Random.Range(-baseMoveTime, 1), Wait, false);
        fishState = FishState.move;
    }

    void RunFast()
    {
        fishBone.animation.Play("Move");
        Singleton<TipsFinger>.Instance.Close();
        objStruggle.SetActive(false);
        // A replacement fish is requested at once, while this one keeps fleeing for 3 seconds
        // before it is destroyed.
        FishManager.Instance.MakeFish();
        DestroyObject(this.gameObject, 3);
        fishState = FishState.runFast;
    }

    public void BeHookup()
    {
        fishBone.animation.Play("Hook");
        Singleton<TipsFinger>.Instance.Show(Vector3.zero);
        objStruggle.SetActive(true);
        fishState = FishState.beHookup;
    }

    public void  OnHookupClick(float demage)
    {
        // Fishing passes a negative value here, which drains struggle time with a floor of zero;
        // for example 1.2 seconds minus a hookForce of 1 leaves 0.2.
        curStruggleTime += demage;
        curStruggleTime = curStruggleTime < 0 ? 0 : curStruggleTime;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "鱼钩")
        {
            // Only a free fish can be hooked, and only while the hook is in flight; both pending
            // timers are cancelled so they cannot restart Move or Wait.
            if (fishState == FishState.wait || fishState == FishState.move)
            {
                if (!Fishing.Instance.IsShoot())
                    return;
                CountTimer.Instance.RemoveTimer("fishWait" + gameObject.name);
                CountTimer.Instance.RemoveTimer("fishMove" + gameObject.name);
                BeHookup();
                PlayerController.Instance.Hookup();
                Fishing.Instance.Hookup(this.gameObject);

                RecalcStruggleDirection();
                // The first direction is set just above, so the next turn comes after
                // baseTurnDirectionTime.
                curTurnTime = baseTurnDirectionTime;
            }
        }

        if (collision.tag == "湖面")
        {
            // Reaching the surface while still struggling lands the fish: the bar hides and
            // UpdateBeCatch reels the hook to its origin.
            if (fishState == FishState.beHookup)
            {
                CountTimer.Instance.RemoveTimer("fishWait" + gameObject.name);
                CountTimer.Instance.RemoveTimer("fishMove" + gameObject.name);
                Singleton<TipsFinger>.Instance.Close();
                fishBone.animation.Play("Move");
                objStruggle.SetActive(false);
                fishState = FishState.beCatch;
                PlayerController.Instance.Success();
            }
        }
    }
}
