/*
 * Runs sushi making as a count of phases. Each phase shows its prompt object, a finger tip and a
 * camera zoom. NextPhase advances the count, and after every eachPhaseCount phases it sends the
 * filled group to the matching container and spawns a new empty group; the group calls ShowPhase
 * when it arrives. Once curPhase passes the last prompt, ShowPhase records and stops the timer and
 * ends the game.
 */
using UnityEngine;
using System.Collections.Generic;

public class SushiManager : Singleton<SushiManager> {
    public GameObject[] objPhases;
    public GameObject prefSushiGroup;
    public GameObject[] objSushiContainers;
    public GameObject objShrimp;
    public GameObject objTunas;
    public GameObject objSquid;

    /// <summary>
    /// One tray per eachPhaseCount phases. curSushiGroupIndex points at the tray being filled, and
    /// objSushiContainers needs an entry for each index that gets sent away.
    /// </summary>
    List<GameObject> listSushiGroup = new List<GameObject>();
    private int curPhase = 0;
    public int eachPhaseCount = 2;
    private int curSushiGroupIndex = 0;
    // Use this for initialization
    void Start () {
        ShowPhaseObj();

        GameObject objSushiGroup = GameObject.Instantiate(prefSushiGroup);
        listSushiGroup.Add(objSushiGroup);

        GameData gameData = DataManager.Instance.GetGameData();
        // Enables only the topping object whose name matches the selected dish; any other name
        // enables none.
        switch(gameData.selectDishName)
        {
            case "虾生寿司":
                objShrimp.SetActive(true);
                break;
            case "鱿鱼寿司":
                objSquid.SetActive(true);
                break;
            case "金枪鱼寿司":
                objTunas.SetActive(true);
                break;
        }
        Singleton<SushiMakeTimer>.Instance.StartTimer();

        SceneLoader.Instance.ShowScene();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 获取当前阶段
    /// </summary>
    /// <returns></returns>
    public int GetCurPhase()
    {
        return curPhase;
    }

    /// <summary>
    /// 显示相应阶段的补救说明
    /// </summary>
    public void ShowPhaseObj()
    {
        objPhases[curPhase].gameObject.SetActive(true);
        Singleton<TipsFinger>.Instance.Show(objPhases[curPhase].transform.position);
        Singleton<SushiCamera>.Instance.BiggerAndMoveTo(objPhases[curPhase].transform.position);
    }

    /// <summary>
    /// 关闭当前补救说明
    /// </summary>
    public void ClosePhaseObj()
    {
        objPhases[curPhase].gameObject.SetActive(false);
    }

    /// <summary>
    /// 进入下一阶段
    /// </summary>
    public void NextPhase()
    {
        curPhase++;
        Singleton<TipsFinger>.Instance.Close();
        //当前阶段捏完后，发送至后方等待，并生成新的寿司组
        if (curPhase % eachPhaseCount == 0)
        {
            listSushiGroup[curSushiGroupIndex].GetComponent<SushiGroup>().MoveTo(objSushiContainers[curSushiGroupIndex]);
            curSushiGroupIndex++;

            GameObject objNextSushiGroup = GameObject.Instantiate(prefSushiGroup);
            listSushiGroup.Add(objNextSushiGroup);
        }
        else
        {
            ShowPhase();
        }
        
    }

    /// <summary>
    /// 拿到当前寿司组
    /// </summary>
    /// <returns></returns>
    public GameObject GetCurSushiGroup()
    {
        return listSushiGroup[curSushiGroupIndex];
    }

    /// <summary>
    /// 显示当前阶段说明框
    /// </summary>
    public void ShowPhase()
    {
        if (curPhase >= objPhases.Length)
        {
            Debug.Log("东西全部捏好");
            Singleton<SushiMakeTimer>.Instance.RecordTime();
            Singleton<SushiMakeTimer>.Instance.StopTimer();
            GameManager.Instance.GameFinished();
            // Clamped to the prompt count, so GetCurPhase never reports a value past it.
            curPhase = objPhases.Length;
            return;
        }
        ShowPhaseObj();
    }
}
