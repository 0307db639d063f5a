/*
 * Drives one skewer through a state machine. In follow, holding the mouse button moves the fork to
 * the cursor's x and thrusts it 9 units up, then it returns, and this repeats until every
 * container slot holds food. A full fork is handed to ForkManager, which calls Finished, and the
 * fork then moves to its save slot and shrinks. During roasting, AddRoast counts brush hits
 * against the current roast progress. Food uses IsAttack, IsFullContainer and ForkFood to attach
 * itself, and MaxOrder and NormalOrder layer the fork with its food.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fork : MonoBehaviour
{
    public SpriteRenderer forkSprite;
    private GameObject objSave;
    public GameObject objFork;
    public GameObject[] objContainers;

    public GameObject objCollision;
    public GameObject objCollisionRoast;
    /// <summary>
    /// Number of filled slots; ForkFood clamps it to objContainers.Length.
    /// </summary>
    private int curForkFoodCount;
    private int curRoastFinished;
    private int curRoastProgress;

    public float attackSpeed = 1;
    Vector2 attackPos = Vector2.zero;
    Vector2 backPos = Vector2.zero;
    Vector2 originDis = Vector2.zero;

    public List<Food> listFood = new List<Food>();
    /// <summary>
    /// Defaults to follow, the first enum member.
    /// </summary>
    private ForkState forkState;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        switch (forkState)
        {
            case ForkState.follow:
                UpdateFollow();
                break;
            case ForkState.attack:
                UpdateAttack();
                break;
            case ForkState.back:
                UpdateBack();
                break;
            case ForkState.finished:
                UpdateFinished();
                break;
        }

    }
    void UpdateFollow()
    {
        // GetMouseButton is true on every frame the button is held, not only on the frame it is
        // pressed.
        if (Input.GetMouseButton(0))
        {
            Attack();
        }
    }

    /// <summary>
    /// Lifts the fork and its food above other sprites while ForkManager moves it. Within the fork,
    /// show and up sprites draw in front of the fork and down sprites behind it; NormalOrder keeps
    /// the same layering 10 orders lower.
    /// </summary>
    public void MaxOrder()
    {
        forkSprite.sortingOrder = 14;
        foreach (var v in listFood)
        {
            foreach (var res in v.spriteShow)
            {
                res.sortingOrder = 16;
            }
            foreach (var res in v.spriteUp)
            {
                res.sortingOrder = 15;
            }
            foreach (var res in v.spriteDown)
            {
                res.sortingOrder = 13;
            }
        }
    }
    public void NormalOrder()
    {
        forkSprite.sortingOrder = 4;
        foreach (var v in listFood)
        {
            foreach (var res in v.spriteShow)
            {
                res.sortingOrder = 6;
            }
            foreach (var res in v.spriteUp)
            {
                res.sortingOrder = 5;
            }
            foreach (var res in v.spriteDown)
            {
                res.sortingOrder = 3;
            }
        }
    }

    void UpdateAttack()
    {
        Vector2 curPos = objFork.transform.position;
        // Lerp slows as it nears the target and never quite reaches it, so the thrust ends inside
        // 0.3 units instead.
        Vector2 pos = Vector2.Lerp(curPos, attackPos, Time.deltaTime * attackSpeed);
        objFork.transform.position = pos;

        if ((curPos - attackPos).magnitude <= 0.3f)
        {
            // A fork that is not full returns to retry. A full fork goes to
            // ForkManager.FinishedFork, which calls Finished and sets the state to finished.
            if (curForkFoodCount < objContainers.Length)
            {
                forkState = ForkState.back;
            }
            else
            {
                Singleton<ForkManager>.Instance.FinishedFork(this);
            }
        }
    }
    void UpdateBack()
    {
        Vector2 curPos = objFork.transform.position;
        // MoveTowards moves at a constant attackSpeed units per second, unlike the Lerp used for
        // the thrust.
        Vector2 pos = Vector2.MoveTowards(curPos, backPos, Time.deltaTime * attackSpeed);
        objFork.transform.position = pos;
        if ((curPos - backPos).magnitude <= 0.2f)
        {
            objFork.transform.position = backPos;
            forkState = ForkState.follow;
        }
    }
    void UpdateFinished()
    {
        Vector2 curPos = objFork.transform.position;
        Vector2 savePos = objSave.transform.position;
        Vector2 pos = Vector2.MoveTowards(curPos, savePos, Time.deltaTime * attackSpeed);
        objFork.transform.position = pos;

        Vector2 curDis = (savePos - curPos);
        float curMag = curDis.magnitude;
        // Percent is the remaining distance over the starting distance, then moved 10% of the way
        // toward 1. Halfway, 0.5 becomes 0.55, and on arrival 0 becomes 0.1, which meets the scale
        // condition below.
        float percent = curMag / originDis.magnitude;
        percent = percent + (1-percent) * 0.1f;
        Vector3 scale = transform.localScale;
        scale.y = scale.z = scale.x = percent;
        transform.localScale = scale;

        if ((curPos - savePos).magnitude <= 0.1f
            && scale.x <= 0.1f)
        {
            objFork.transform.position = savePos;
            // Lets ForkManager spawn the next fork or, once all are parked, start moving the forks
            // to the roast.
            Singleton<ForkManager>.Instance.IsFinished();
            forkState = ForkState.disable;
        }

    }
    void Attack()
    {
        Singleton<AudioManager>.Instance.PlayEffect("刺2", false);
        // Only x follows the cursor; the fork's y stays where it was.
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 forkPos = objFork.transform.position;
        forkPos.x = mousePos.x;
        objFork.transform.position = forkPos;

        attackPos = forkPos + Vector2.up * 9;
        backPos = forkPos;
        forkState = ForkState.attack;
    }
    /// <summary>
    /// Counts brush hits toward a cumulative target of progress times slots. At progress 2 with 3
    /// slots, the target is 6. The fork reports to ForkManager once, when it reaches the target.
    /// </summary>
    public void AddRoast()
    {
        int curRoast = Singleton<ForkManager>.Instance.GetCurRoastProgress();
        int maxCount = curRoast * objContainers.Length;
        // Stops the count at the target so the report is not sent again.
        if (curRoastFinished >= maxCount)
            return;
        curRoastFinished++;
        Debug.Log(curRoastFinished + " max" + maxCount);

        if (curRoastFinished >= maxCount)
        {
            Debug.Log("完成当前木叉");
            Singleton<ForkManager>.Instance.RoastFinishedCurPhaseFork();
            forkState = ForkState.wait;
        }
    }
    public void ShowTips(int phase)
    {
        switch(phase)
        {
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
        }
    }

    private enum ForkState
    {
        follow, attack, finished, back, wait, waitToRoast,disable
    }
    /// <summary>
    /// Reparents while keeping the world position, swaps the forking collider for the roast
    /// collider, and records the starting offset used to scale the fork in UpdateFinished.
    /// </summary>
    public void Finished(GameObject obj)
    {
        objSave = obj;
        transform.SetParent(obj.transform, true);

        objCollision.SetActive(false);
        objCollisionRoast.SetActive(true);
        originDis = (obj.transform.position - objFork.transform.position);
        forkState = ForkState.finished;
    }
    public void WaitToRoast()
    {
        forkState = ForkState.waitToRoast;
    }
    public bool IsFullContainer()
    {
        return curForkFoodCount >= objContainers.Length ? true : false;
    }
    public bool IsAttack()
    {
        return forkState == ForkState.attack ? true : false;
    }
    public void ForkFood(Food food)
    {

        if (forkState != ForkState.attack)
            return;
        Singleton<AudioManager>.Instance.PlayEffect("通用动作1", false);
        curForkFoodCount++;
        // Extra hits on a full fork only clamp the count back; no food is attached.
        if (curForkFoodCount > objContainers.Length)
        {
            curForkFoodCount = objContainers.Length;
            return;
        }
        // The count was just increased, so the first food goes into slot 0.
        food.transform.SetParent(objContainers[curForkFoodCount - 1].transform, true);
        Vector3 localForkPos = food.transform.localPosition;
        // Zeroing the local z keeps the food in the slot's plane after a reparent that keeps world
        // coordinates.
        localForkPos.z = 0;
        food.transform.localPosition = localForkPos;
        listFood.Add(food);
        food.transform.localRotation = Quaternion.Euler(Vector3.zero);

        food.WaitToBeCatch(objContainers[curForkFoodCount - 1]);
    }
}
