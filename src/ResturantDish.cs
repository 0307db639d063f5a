/*
 * Backs one dish entry of the menu: it checks that every fish the dish needs is in stock, and
 * shows the dish's flow panel with finished phases ticked. It then either loads the scene for the
 * current phase or, when all phases are done, consumes the fish and starts the eating sequence.
 * Progress comes from the dish data's curPhase, which indexes flowNames. A missing fish opens the
 * fish bowl with those fish highlighted instead. Show arms a five-second coroutine that enters the
 * phase automatically; Close and EnterCurPhase stop it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ResturantDish : MonoBehaviour
{
    public GameObject objFlow;
    //加载的小游戏场景名字，根据当前阶段，从第一个加载到倒数第二个
    public string[] flowNames;
    public GameObject[] objDishIcons;
    public string dishName;
    int curPhase;
    Coroutine coroutine;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 选择这道菜
    /// </summary>
    public void SelectDish()
    {
        Singleton<DataManager>.Instance.SaveSelectDish(dishName);
        Dish dish = Singleton<DataManager>.Instance.GetDishData(dishName);
        Singleton<AudioManager>.Instance.PlayEffect("按钮");
        if (Singleton<UI_ShowAd>.Instance.isShowAd)
        {
        }
        //检测鱼数量是否足够
        Debug.Log("检测是否有足够的鱼");
        // Unlocks the dish and stores it before the fish check, so the unlock persists even when
        // fish are missing.
        dish.isLock = false;
        Singleton<DataManager>.Instance.UpdateDishData(dish);
        List<FishData> listLackFishes = new List<FishData>();
        foreach (string fishName in dish.listFishes)
        {
            FishData fishData = Singleton<DataManager>.Instance.GetFishData(fishName);
            Debug.Log(fishData.name + " " + fishData.number);
            // A fish counts as missing when its number is zero or less; all missing fish are
            // collected so the bowl can highlight them together.
            if (fishData.number <= 0)
            {
                listLackFishes.Add(fishData);
                Debug.Log("缺" + fishName);
            }
        }
        if (listLackFishes.Count > 0)//如果缺少，就要通知鱼缸高亮
        {
            Debug.Log("开始通知鱼缸高亮所缺鱼类");
            Singleton<FishBowl>.Instance.Show();
            Singleton<FishBowl>.Instance.HighlightFish(listLackFishes);
        }
        else//能收货了，先保存角色位置，然后收获，之后保存通关数据
        {
            // With every fish present, the role's transform is saved first; this is the same data
            // that ResturantRole.Start reads back when the state is onGameFinished.
            GameObject objRole = Singleton<ResturantRole>.Instance.gameObject;
            Singleton<DataManager>.Instance.SaveRoleTransform(objRole.transform.position, objRole.transform.localScale, objRole.transform.localRotation);
            Singleton<GameManager>.Instance.GameFinished();
        }
    }
    /// <summary>
    /// 显示流程菜单
    /// </summary>
    public void Show()
    {
        objFlow.SetActive(true);
        Dish dish = Singleton<DataManager>.Instance.GetDishData(dishName);
        curPhase = dish.curPhase;
        Debug.Log("当前阶段为" + curPhase);
        if (curPhase != 0)
        {
            Debug.Log("打钩" + (curPhase - 1));
            // Ticks the first curPhase icons; with curPhase 2, icons 0 and 1 turn green, so
            // objDishIcons needs at least as many entries as the phases reached.
            for (int i = 0; i < curPhase; i++)
            {
                objDishIcons[i].GetComponent<Image>().color = Color.green;
            }
        }
        // Runs the same completion steps as ResturantRole.Start: RequireFish with -1 for each
        // fish, then noodle eating for the noodle dish, or moving the sushi to the role and
        // eating; finally the panel closes.
        if (curPhase >= flowNames.Length)
        {
            Debug.Log("全部阶段完成");
            foreach (string fishName in dish.listFishes)
            {
                Singleton<DataManager>.Instance.RequireFish(fishName, -1);
            }
            GameData gameData = Singleton<DataManager>.Instance.GetGameData();
            if (gameData.selectDishName == "拉面")
            {
                Singleton<ResturantRole>.Instance.StartEatNoodle();
            }
            else
            {
                Singleton<SushiContainers>.Instance.MoveFoodToRole();
                Singleton<ResturantRole>.Instance.StartEat();
            }
            Close();
        }
        else
        {
            Debug.Log("检测是否有足够的鱼");
            List<FishData> listLackFishes = new List<FishData>();
            foreach (string fishName in dish.listFishes)
            {
                FishData fishData = Singleton<DataManager>.Instance.GetFishData(fishName);
                Debug.Log(fishData.name + " " + fishData.number);
                if (fishData.number <= 0)
                {
                    listLackFishes.Add(fishData);
                    Debug.Log("缺" + fishName);
                }
            }
            if (listLackFishes.Count > 0)//如果缺少，就要通知鱼缸高亮
            {
                Debug.Log("开始通知鱼缸高亮所缺鱼类");
                Singleton<FishBowl>.Instance.Show();
                Singleton<FishBowl>.Instance.HighlightFish(listLackFishes);
            }
            else
            {
                Debug.Log("开始进入当前阶段" + flowNames[curPhase]);
                // Enters the current phase automatically after 5 seconds unless Close or
                // EnterCurPhase stops it first; with three flowNames and curPhase 1, flowNames[1]
                // is loaded.
                coroutine = StartCoroutine(WaitToLoadScene(5));
            }
        }

    }
    /// <summary>
    /// 关闭流程菜单
    /// </summary>
    public void Close()
    {
        objFlow.SetActive(false);
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }
    /// <summary>
    /// 进入当前阶段
    /// </summary>
    public void EnterCurPhase()
    {
        // Cancels the pending timer so that a manual entry and the timed one cannot both load a
        // scene.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        if (curPhase >= flowNames.Length)
        {
            Debug.Log("全部阶段完成");
            return;
        }
        GameObject objRole = Singleton<ResturantRole>.Instance.gameObject;
        // Saves the role's transform and the dish name before the scene changes.
        Singleton<DataManager>.Instance.SaveRoleTransform(objRole.transform.position, objRole.transform.localScale, objRole.transform.localRotation);
        Singleton<DataManager>.Instance.SaveSelectDish(dishName);
        Singleton<SceneLoader>.Instance.LoadScene(flowNames[curPhase], true, true);
    }

    IEnumerator WaitToLoadScene(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        EnterCurPhase();
    }
}
