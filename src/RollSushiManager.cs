/*
 * Coordinates the rolling step of the sushi scene. StartAddFood, called when brushing ends, shows
 * the dish's food object. Each RollSushi placed in a container calls AddFoodCount, and when
 * addFoodCount reaches zero the bamboo curtain appears. The player then drags up to roll the
 * curtain and down to unroll it, and drag distance scrubs the DragonBones animations. Completing
 * the unroll stops the timer and reports the game as finished.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class RollSushiManager : Singleton<RollSushiManager>
{
    private enum RollSushiState
    {
        wait,       //等待
        stall,      //卷好寿司等待移动竹帘
        addFood,    //添加食物
        rollUp,     //移动竹帘向上
        rollDown,   //移动竹帘向下
        finished,   //完成
    }

    public UnityArmatureComponent bambooCurtain;

    public GameObject objContainer;
    public GameObject objBambooCurtain;
    public GameObject objBambooCurtainHandle;
    public GameObject objFood1;
    public GameObject objFood2;

    private RollSushiState rollSushiState;
    private float moveDis = 0;
    private GameObject objCurFood;
    public int addFoodCount = 6;

    Vector2 startPos = Vector2.zero;
    Vector2 toBambooCurtainHandle = Vector2.zero;
    /// <summary>
    /// Vertical world distance a drag must cover to complete either the roll or the unroll.
    /// </summary>
    float maxMoveDis = 6;
    List<RollSushi> listRollSushi = new List<RollSushi>();

    // Use this for initialization
    void Start()
    {
        objContainer.SetActive(false);

        GameData gameData = Singleton<DataManager>.Instance.GetGameData();
        // The selected dish must be one of these two names; for any other name, objCurFood stays
        // null and StartAddFood throws on it.
        switch (gameData.selectDishName)
        {
            case "金枪鱼芒果青瓜卷寿司":
                objCurFood = objFood1;
                break;
            case "三文鱼牛油果青瓜卷寿司":
                objCurFood = objFood2;
                break;
        }

        Singleton<SushiMakeTimer>.Instance.StartTimer();
        Singleton<SceneLoader>.Instance.ShowScene();
    }

    // Update is called once per frame
    void Update()
    {
        // Only the two rolling states need work each frame; the other steps advance through calls
        // from RollSushi and BrushColliderManager.
        switch (rollSushiState)
        {
            case RollSushiState.wait:
                break;
            case RollSushiState.stall:
                break;
            case RollSushiState.addFood:
                break;
            case RollSushiState.rollUp:
                UpdateRollUp();
                break;
            case RollSushiState.rollDown:
                UpdateRollDown();
                break;
            default:
                break;
        }
    }

    void UpdateRollUp()
    {
        if (Input.GetMouseButtonDown(0))
        {
            startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Offset between the pointer and the handle, kept so the handle follows the pointer
            // without jumping.
            toBambooCurtainHandle = startPos - (Vector2)objBambooCurtainHandle.transform.position;
        }
        else if (Input.GetMouseButton(0))
        {
            Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 dt = pos - startPos;
            startPos = pos;
            // A downward step adds no progress; the anchor and grab offset are reset, so the next
            // upward step resumes from this point.
            if (dt.y < 0)
            {
                startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                toBambooCurtainHandle = startPos - (Vector2)objBambooCurtainHandle.transform.position;
                return;
            }
            moveDis += dt.y;
            moveDis = moveDis >= maxMoveDis ? maxMoveDis : moveDis;
            objBambooCurtainHandle.transform.position = pos - toBambooCurtainHandle;

            // Play followed by GotoAndStopByTime scrubs the roll animation to the drag progress;
            // e.g. moveDis 3 of 6 stops it at half its total time.
            DragonBones.AnimationState state = bambooCurtain.animation.Play("roll");
            float time = (moveDis / maxMoveDis) * state.totalTime;
            bambooCurtain.animation.GotoAndStopByTime("roll", time);


            if (moveDis >= maxMoveDis)
            {
                AudioManager.Instance.PlayEffect("刷东西");
                StartRollDown();
                // Finishing the roll clears the sprite of every placed piece at once.
                foreach (var item in listRollSushi)
                {
                    item.Remove();
                }
            }
        }
    }

    void UpdateRollDown()
    {
        if (Input.GetMouseButtonDown(0))
        {
            startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        else if (Input.GetMouseButton(0))
        {
            Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 dt = pos - startPos;
            startPos = pos;
            // Unrolling counts only downward movement and leaves the handle where it is.
            if (dt.y > 0)
            {
                return;
            }
            moveDis += Mathf.Abs(dt.y);
            moveDis = moveDis >= maxMoveDis ? maxMoveDis : moveDis;

            DragonBones.AnimationState state = bambooCurtain.animation.Play("unroll");
            float time = (moveDis / maxMoveDis) * state.totalTime;
            bambooCurtain.animation.GotoAndStopByTime("unroll", time);


            if (moveDis >= maxMoveDis)
            {
                AudioManager.Instance.PlayEffect("刷东西");
                Debug.Log("完成卷寿司");
                Singleton<TipsFinger>.Instance.Close();
                Singleton<TipsDirection>.Instance.Close();
                Singleton<SushiMakeTimer>.Instance.RecordTime();
                Singleton<SushiMakeTimer>.Instance.StopTimer();
                Singleton<GameManager>.Instance.GameFinished();
                // The finished state leaves Update idle, so later drags have no effect.
                rollSushiState = RollSushiState.finished;
            }
        }
    }

    public void AddFoodCount(RollSushi rollSushi)
    {
        AudioManager.Instance.PlayEffect("摆1");
        addFoodCount--;
        // Placed pieces are kept so that finishing the roll can clear them all.
        listRollSushi.Add(rollSushi);
        if (addFoodCount <= 0)
        {
            objCurFood.SetActive(false);
            StartRollUp();
        }
    }

    public void SetContainerVisible(bool val)
    {
        objContainer.SetActive(val);
        if (val)
        {
            Singleton<TipsFinger>.Instance.Close();
            // The direction tip sits midway between the container and the food object.
            Singleton<TipsDirection>.Instance.Show((objContainer.transform.position + objCurFood.transform.position) / 2, TipsDirectionType.left);
        }
        else
        {
            // Hiding the container outside addFood keeps the current tips, e.g. the roll-up tip
            // shown right after the last piece is placed.
            if (rollSushiState != RollSushiState.addFood)
                return;
            Singleton<TipsDirection>.Instance.Close();
            Singleton<TipsFinger>.Instance.Show(objCurFood.transform.position);
        }
    }

    public bool IsAddFood()
    {
        if (rollSushiState == RollSushiState.addFood)
        {
            return true;
        }
        return false;
    }

    private void StartRollUp()
    {
        // Disabling the brush manager's object stops its Update for the rest of the scene.
        BrushColliderManager.Instance.gameObject.SetActive(false);
        Singleton<TipsFinger>.Instance.Close();
        Singleton<TipsDirection>.Instance.Show(objBambooCurtain.transform.position, TipsDirectionType.up);
        objBambooCurtain.SetActive(true);
        // The animation is stopped and moveDis is reset, so rolling starts from the first frame.
        bambooCurtain.animation.Stop(null);
        moveDis = 0;
        rollSushiState = RollSushiState.rollUp;
    }

    private void StartRollDown()
    {
        // Progress restarts at zero because unrolling measures a full drag of its own.
        moveDis = 0;
        Singleton<TipsFinger>.Instance.Close();
        Singleton<TipsDirection>.Instance.Show(objBambooCurtain.transform.position, TipsDirectionType.down);
        rollSushiState = RollSushiState.rollDown;
    }

    public void StartAddFood()
    {
        objCurFood.SetActive(true);
        Singleton<TipsFinger>.Instance.Show(objCurFood.transform.position);
        rollSushiState = RollSushiState.addFood;
    }
}
