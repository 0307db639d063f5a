/*
 * Drives a cooking progress bar and its phases. OpenFire moves the state from disable to add,
 * where UpdateAdd advances cook time and redraws the bar. Reaching a phase's addTime either skips
 * a phase that has no prefab, or spawns the ingredient prefab and waits in waitToAddFood.
 * AddCookFood then runs a coroutine that, after the ingredient animation, hands the phase to
 * FirePointMove, advances the phase and resumes cooking if the fire is on. Reaching totalCookTime
 * stops the fire point, the timers and the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CookShow : Singleton<CookShow>
{
    public float totalCookTime = 30;
    public float addSpeed = 1;
    public GameObject objBtnOpen;
    public SpriteRenderer spriteRenderer;
    public CookPhaseData[] cookPhaseData;

    private List<CookFood> listCookFood = new List<CookFood>();
    private float curCookTime;
    private int curPhaseIndex;
    /// <summary>
    /// Set once the phase index has passed the final phase; from then on UpdateAdd only counts
    /// toward totalCookTime.
    /// </summary>
    private bool IsTheLastCookItem;

    private CookShowState cookShowState;
    private enum CookShowState
    {
        disable,    //禁用
        wait,//等待
        add,//增加
        reduce,//减少

        cooked,//完成
        waitToAddFood,//投入食材中
        finishedAddFood,//食材投入完毕
    }

    // Start is called before the first frame update
    void Start()
    {
        //重新创建精灵
        Texture2D texture = spriteRenderer.sprite.texture;
        float height = texture.height;
        // curCookTime is 0 at start, so the bar begins with zero width.
        float width = texture.width * (curCookTime / totalCookTime);
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0, 0.5f));
        spriteRenderer.sprite = sprite;

        Singleton<TipsFinger>.Instance.Show(objBtnOpen.transform.position + Vector3.right);
        Singleton<SushiMakeTimer>.Instance.StartTimer();
        Singleton<SceneLoader>.Instance.ShowScene();
    }

    // Update is called once per frame
    void Update()
    {
        switch (cookShowState)
        {
            case CookShowState.add:
                UpdateAdd();
                break;
        }
    }

    public void OpenFire(Image img)
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
        // disable is the default state, so only the first press lights the fire; the sound plays
        // on every press.
        if (cookShowState != CookShowState.disable)
            return;
        cookShowState = CookShowState.add;
        img.color = Color.gray;
        Singleton<TipsFinger>.Instance.Close();
    }

    private void UpdateAdd()
    {
        curCookTime += Time.deltaTime;
        curCookTime = curCookTime >= totalCookTime ? totalCookTime : curCookTime;
        if (!IsTheLastCookItem)
        {
            CookPhaseData curCookPhaseData = cookPhaseData[curPhaseIndex];
            if (curCookTime >= curCookPhaseData.addTime)
            {
                // Clamping to addTime stops the bar exactly at the phase mark even when a frame
                // overshoots.
                curCookTime = curCookPhaseData.addTime;
                Debug.Log("到达放材料时间");
                if (curCookPhaseData.prefObj == null)
                {
                    // A phase without a prefab is passed over without pausing; the index steps
                    // back if it runs past the end.
                    curPhaseIndex++;
                    if (curPhaseIndex >= cookPhaseData.Length)
                    {
                        curPhaseIndex--;
                        IsTheLastCookItem = true;
                    }
                }
                else
                {
                    GameObject objAnimator = GameObject.Instantiate(curCookPhaseData.prefObj);
                    Singleton<TipsDirection>.Instance.Show(objAnimator.transform.position + Vector3.left * 2, TipsDirectionType.left);
                    // Leaving add freezes the bar until the ingredient arrives through
                    // AddCookFood.
                    cookShowState = CookShowState.waitToAddFood;
                }
            }
        }
        //重新创建精灵
        Texture2D texture = spriteRenderer.sprite.texture;
        float height = texture.height;
        // Bar width is the fraction of totalCookTime; for example 15 of 30 seconds shows half the
        // texture.
        float width = texture.width * (curCookTime / totalCookTime);
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0, 0.5f));
        spriteRenderer.sprite = sprite;
        if (curCookTime >= totalCookTime)
        {
            Debug.Log("烹调结束");
            Singleton<FirePointMove>.Instance.Stop();
            Singleton<CookHandler>.Instance.Cooked();
            Singleton<TimerPointer>.Instance.Pause();

            Singleton<SushiMakeTimer>.Instance.RecordTime();
            Singleton<SushiMakeTimer>.Instance.StopTimer();
            Singleton<GameManager>.Instance.GameFinished();
            cookShowState = CookShowState.cooked;
        }
    }

    /// <summary>
    /// 是否完成料理
    /// </summary>
    /// <returns></returns>
    public bool IsCooked()
    {
        return cookShowState == CookShowState.cooked ? true : false;
    }


    public CookPhaseData GetCurCookPhaseData()
    {
        // The index stays within the array because UpdateAdd and FinishedAddFood step it back after
        // the last phase; NextCookPhase has no such bound.
        return cookPhaseData[curPhaseIndex];
    }

    /// <summary>
    /// 食物投入完毕
    /// </summary>
    /// <param name="cookFood"></param>
    /// <param name="animationTime"></param>
    public void AddCookFood(CookFood cookFood, float animationTime)
    {
        listCookFood.Add(cookFood);
        Debug.Log("加入材料完毕，等待动画");
        StartCoroutine(FinishedAddFood(animationTime, cookFood));
    }

    IEnumerator FinishedAddFood(float seconds, CookFood cookFood)
    {
        yield return new WaitForSeconds(seconds);
        Debug.Log("动画播放完毕，开始控制火候点");
        // The fire point gets the phase whose ingredient just finished, before the index advances.
        Singleton<FirePointMove>.Instance.Except(cookPhaseData[curPhaseIndex]);
        listCookFood.Remove(cookFood);
        cookFood.FinishedAdd();
        curPhaseIndex++;
        if (curPhaseIndex >= cookPhaseData.Length)
        {
            curPhaseIndex--;
            IsTheLastCookItem = true;
            Debug.Log("这是最后一个材料");
        }
        // Cooking pauses in wait and restarts at once only if CookHandler reports the fire on.
        cookShowState = CookShowState.wait;

        if (Singleton<CookHandler>.Instance.IsOnFire)
        {
            AddCookTime();
        }
    }

    public void  NextCookPhase()
    {
        curPhaseIndex++;
    }

    public void AddCookTime()
    {
        // AddCookTime and Wait only toggle between wait and add, and ignore every other state.
        if (cookShowState != CookShowState.wait)
            return;
        cookShowState = CookShowState.add;
    }

    public void Wait()
    {
        if (cookShowState != CookShowState.add)
            return;
        cookShowState = CookShowState.wait;
    }
}
