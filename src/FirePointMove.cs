/*
 * A fire-point marker that alternates between waiting and drifting randomly along x within
 * minX..maxX, until Except pins it to a phase's destPos for that phase's keepTime. While it is
 * pinned, ContinueExcept and PauseExcept switch between except and exceptWait, and only except
 * counts keepTime down. Stop freezes the marker for good.
 */
using UnityEngine;

public class FirePointMove : Singleton<FirePointMove>
{
    public float baseWaitTime=2;
    public float baseMoveTime=2;
    public float moveSpeed = 1;
    public float minX;
    public float maxX=1;

    private float curWaitTime;
    private float curMoveTime;
    private CookPhaseData cookPhaseData;
    private int dt=1;
    private FirePointState firePointState;
    private enum FirePointState
    {
        disable,
        wait,//等待
        move,//移动

        except,//特殊阶段
        exceptWait,//压力大时候
        finished,//游戏结束
    }

    // Start is called before the first frame update
    void Start()
    {
        Wait();
    }

    // Update is called once per frame
    void Update()
    {
        switch (firePointState)
        {
            case FirePointState.move:
                UpdateMove();
                break;
            case FirePointState.wait:
                UpdateWait();
                break;
            case FirePointState.except:
                UpdateExcept();
                break;
        }

    }

    void UpdateWait()
    {
        curWaitTime -= Time.deltaTime;
        curWaitTime = curWaitTime <= 0 ? 0 : curWaitTime;
        if (curWaitTime <= 0)
        {
            Move();
        }
    }

    void UpdateMove()
    {
        curMoveTime -= Time.deltaTime;
        curMoveTime = curMoveTime <= 0 ? 0 : curMoveTime;

        Vector2 pos = transform.position;
        pos.x += dt * moveSpeed * Time.deltaTime;
        // Clamps at the bounds; the marker then sits at the edge until the move time runs out.
        if (pos.x <= minX)
        {
            pos.x = minX;
        }

        if (pos.x >= maxX)
        {
            pos.x = maxX;
        }

        transform.position = pos;
        if (curMoveTime <= 0)
        {
            Wait();
        }
    }

    void UpdateExcept()
    {
        // Counts down keepTime on the stored phase data and returns to random moving when it
        // reaches zero.
        cookPhaseData.keepTime -= Time.deltaTime;
        cookPhaseData.keepTime = cookPhaseData.keepTime <= 0 ? 0 : cookPhaseData.keepTime;
        if (cookPhaseData.keepTime <= 0)
        {
            Debug.Log("完成特殊阶段");
            Move();
        }
    }

    void Move()
    {
        // Random.Range with ints returns -1 or 0, so the default of 2 gives 1 or 2 seconds; the
        // direction is rerolled as well.
        curMoveTime = baseMoveTime + Random.Range(-1, 1);
        dt = Random.Range(0, 2) == 0 ? -1 : 1;
        firePointState = FirePointState.move;
    }

    void Wait()
    {
        curWaitTime = baseWaitTime + Random.Range(-1, 1);
        firePointState = FirePointState.wait;
    }

    public void Except(CookPhaseData curCookPhaseData)
    {
        cookPhaseData = curCookPhaseData;
        Debug.Log("移动火候点到" + cookPhaseData.destPos);

        transform.localPosition = cookPhaseData.destPos;

        // The state is set to except first, so with the fire on ContinueExcept leaves it
        // unchanged, and with the fire off PauseExcept turns it into exceptWait.
        firePointState = FirePointState.except;

        if (Singleton<CookHandler>.Instance.IsOnFire)
        {
            ContinueExcept();
        }
        else
        {
            PauseExcept();
        }
    }

    public void ContinueExcept()
    {
        if (firePointState != FirePointState.exceptWait)
            return;
        Debug.Log("继续");
        firePointState = FirePointState.except;
    }

    public void PauseExcept()
    {
        if (firePointState != FirePointState.except)
            return;
        Debug.Log("暂停");
        firePointState = FirePointState.exceptWait;
    }

    public void Stop()
    {
        // finished, like disable and exceptWait, has no Update branch, so the marker stays where
        // it is.
        firePointState = FirePointState.finished;
    }

}
