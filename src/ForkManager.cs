/*
 * Runs the forking phase and the roasting phase. Start calls IsFinished, which spawns the first
 * fork. Each full fork reports through FinishedFork, which parks it in the next forkContainers
 * slot and spawns another. Once all slots are full, the food phase is closed and the forks move
 * one at a time to roastContainers. During roasting, forks report brush coverage through
 * RoastFinishedCurPhaseFork, and Soy reports through SoyRemoveOver to advance roast progress. Past
 * the maximum progress, the colliders and fire shut down, the forks go to SushiContainers and the
 * game finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForkManager : Singleton<ForkManager>
{
    public GameObject[] forkContainers;
    public GameObject[] roastContainers;
    public GameObject prefFork;


    /// <summary>
    /// The list order matches forkContainers and roastContainers by index, which UpdateMoveFork
    /// relies on.
    /// </summary>
    List<Fork> listForkFinished = new List<Fork>();
    Fork curFork;
    private ForkManagerState forkManagerState;
    int curRoastPhaseFinishedCount;
    int finishedFork;
    public float roastTime = 4;
    int curMoveForkIndex;
    int soyRemoveOver;

    /// <summary>
    /// Progress runs from 1 to maxRoastProgress, and the brush type used is progress - 1.
    /// </summary>
    private int curRoastProgress = 1;
    private int maxRoastProgress = 3;

    // Use this for initialization
    void Start()
    {
        IsFinished();

        Singleton<SceneLoader>.Instance.ShowScene();
    }

    // Update is called once per frame
    void Update()
    {
        switch (forkManagerState)
        {
            case ForkManagerState.moveFork:
                UpdateMoveFork();
                break;
        }
    }
    void UpdateMoveFork()
    {
        // Moves only the fork at curMoveForkIndex, so the forks travel one after another.
        Vector2 curPos = listForkFinished[curMoveForkIndex].transform.position;
        Vector2 targetPos = roastContainers[curMoveForkIndex].transform.position;
        Vector2 pos = Vector2.Lerp(curPos, targetPos, Time.deltaTime * 3);
        listForkFinished[curMoveForkIndex].transform.position = pos;

        // Full travel distance for this fork, measured from its park slot to its roast slot of the
        // same index.
        Vector2 maxDis = ((Vector2)roastContainers[curMoveForkIndex].transform.position - (Vector2)forkContainers[curMoveForkIndex].transform.position);


        Vector2 curDis = targetPos - curPos;
        Vector3 scale = listForkFinished[curMoveForkIndex].transform.localScale;
        float curMag = curDis.magnitude;

        // Grows from 0 toward 1 as the fork approaches, then moves 10% of the way to 1, so the
        // fork starts at scale 0.1. Halfway, 0.5 becomes 0.55.
        float percent = 1 - curMag / maxDis.magnitude;
        percent = percent + (1-percent)  * 0.1f;
        scale.y = scale.z = scale.x = percent;
        listForkFinished[curMoveForkIndex].transform.localScale = scale;

        if ((curPos - targetPos).magnitude <= 0.01f)
        {
            listForkFinished[curMoveForkIndex].WaitToRoast();
            Singleton<AudioManager>.Instance.PlayEffect("摆", false);
            listForkFinished[curMoveForkIndex].NormalOrder();
            // When no forks are left to move, the roast starts: fire, soy brush, first tip and
            // timer.
            curMoveForkIndex++;
            if(curMoveForkIndex >= roastContainers.Length)
            {
                Singleton<RoastFire>.Instance.Play();
                Singleton<SeasonBrushManager>.Instance.InitBrush(SeasonBrushType.soyBrush);
                Singleton<RoastTips>.Instance.ShowTips(0);
                Singleton<SushiMakeTimer>.Instance.StartTimer();
                ShowTips(curRoastProgress);
                forkManagerState = ForkManagerState.roast;
            }
            else
            {
                listForkFinished[curMoveForkIndex].MaxOrder();
            }
        }
    }

    /// <summary>
    /// Called from Start and from each fork once it reaches its save slot. finishedFork decides
    /// whether another fork is spawned or the phase ends.
    /// </summary>
    public void IsFinished()
    {
        if (finishedFork >= forkContainers.Length)
        {
            Singleton<FoodsManager>.Instance.ForkFinished();
            Singleton<SushiMakeTimer>.Instance.RecordTime();
            Singleton<SushiMakeTimer>.Instance.StopTimer();
            Singleton<Kitchen>.Instance.RoastFood();
            MoveForkToRoast();
        }
        else
        {
            GameObject obj = GameObject.Instantiate(prefFork);
            curFork = obj.GetComponent<Fork>();
            curFork.gameObject.name = "木叉" + (finishedFork);
            curFork.transform.SetParent(this.transform, false);
        }
    }
    public void ShowTips(int phase)
    {
        foreach(var v in listForkFinished)
        {
            v.ShowTips(phase);
        }
    }
    public Fork GetCurFork()
    {
        return curFork;
    }
    public int GetCurRoastProgress()
    {
        return curRoastProgress;
    }
    public int GetMaxRoastProgress()
    {
        return maxRoastProgress;
    }
    public void MoveForkToRoast()
    {
        listForkFinished[curMoveForkIndex].MaxOrder();
        forkManagerState = ForkManagerState.moveFork;
    }
    public void RoastFinishedCurPhaseFork()
    {
        // Ignores reports after the count is full until it is reset below.
        if (curRoastPhaseFinishedCount >= roastContainers.Length)
            return;
        curRoastPhaseFinishedCount++;
        // Once every roast slot's fork has reported, the roast delay starts, the brush is removed
        // and the counter is reset for the next phase.
        if (curRoastPhaseFinishedCount >= roastContainers.Length)
        {
            Debug.Log("全部蘸上了酱油，开始计时4秒");
            StartCoroutine(WaitRoast(roastTime));
            Singleton<RoastTips>.Instance.CloseTips();
            Singleton<SeasonBrushManager>.Instance.GetBrush((SeasonBrushType)(curRoastProgress - 1)).RemoveBrush();
            ShowTips(curRoastProgress);
            curRoastPhaseFinishedCount = 0;
        }
    }
    /// <summary>
    /// The target is the total number of slots over all parked forks; reaching it advances the
    /// progress and resets the counter.
    /// </summary>
    public void SoyRemoveOver(Soy soy)
    {
        soyRemoveOver++;
        int maxRemove = 0;
        foreach(var v in listForkFinished)
        {
            maxRemove += v.objContainers.Length;
        }
        if (soyRemoveOver >= maxRemove)
        {
            Debug.Log("酱归零");
            NextRoastProgress();
            soyRemoveOver = 0;
        }
    }

    /// <summary>
    /// After the delay, removes the current brush's seasoning and raises each food's cooked overlay
    /// by one phase.
    /// </summary>
    IEnumerator WaitRoast(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Singleton<SeasonBrushManager>.Instance.GetBrush((SeasonBrushType)(curRoastProgress - 1)).RemoveSeason();
        Singleton<FoodsManager>.Instance.NextRoastPhase();

    }
    void NextRoastProgress()
    {
        Debug.Log("开启下一关" + curRoastProgress);
        curRoastProgress++;
        // Past the maximum, progress is clamped and the finishing sequence runs instead of a new
        // brush.
        if (curRoastProgress > maxRoastProgress)
        {
            curRoastProgress = maxRoastProgress;
            Debug.Log("恭喜完成全部步骤！");
            Singleton<SushiMakeTimer>.Instance.RecordTime();
            RemoveCollider();
            Singleton<FoodsManager>.Instance.RemoveCollider();
            Singleton<SushiMakeTimer>.Instance.PauseTimer();
            Singleton<RoastFire>.Instance.Stop();
            forkManagerState = ForkManagerState.roastOver;
            StartCoroutine(WaitToRemoveFire(4));
        }
        else
        {
            // Otherwise the next brush and tip are set, both indexed by progress - 1.
            Singleton<SeasonBrushManager>.Instance.InitBrush((SeasonBrushType)(curRoastProgress - 1));
            Singleton<RoastTips>.Instance.ShowTips(curRoastProgress - 1);
        }
    }
    public void FinishedFork(Fork fork)
    {
        if (forkContainers.Length <= 0)
            return;
        // finishedFork chooses the next park slot, so the forks fill forkContainers in order.
        fork.Finished(forkContainers[finishedFork]);
        listForkFinished.Add(fork);
        finishedFork++;
    }
    public bool IsSaveFork(Fork fork)
    {
        return listForkFinished.Contains(fork);
    }
    public void RemoveCollider()
    {
        foreach(var v in listForkFinished)
        {
            v.objCollision.SetActive(false);
            v.objCollisionRoast.SetActive(false);
        }
    }
    /// <summary>
    /// Waits, then gives each parked fork to SushiContainers before telling GameManager the game is
    /// finished.
    /// </summary>
    IEnumerator WaitToRemoveFire(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        foreach(var v in listForkFinished)
        {
            Singleton<SushiContainers>.Instance.PushSushi(v.gameObject);
        }
        Singleton<GameManager>.Instance.GameFinished();
    }

    enum ForkManagerState
    {
        wait, moveFork, roast, roastOver
    }
}
