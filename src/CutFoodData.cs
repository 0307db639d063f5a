/*
 * Picks the dish variant whose name matches the selected dish and spawns its cut-step prefabs one
 * at a time; NextCutPhase spawns the next one and, after the last, records and stops the timer and
 * ends the game.
 */
using UnityEngine;

[System.Serializable]
public class CutFoodPhaseData
{
	public string dishName;
	public GameObject[] prefObject;
}

public class CutFoodData : Singleton<CutFoodData>
{
	public CutFoodPhaseData[] cutFoodPhaseData;	//同样的食物不同的做法

	private CutFoodPhaseData curFoodData;
	private int curCutPhase=0;
	private GameObject objCurCutFood;

	void Start()
	{
		GameData gameData=Singleton<DataManager>.Instance.GetGameData();
		foreach(CutFoodPhaseData data in cutFoodPhaseData)
		{
			// The first match wins; if none matches, curFoodData stays null and nothing is
			// spawned.
			if(data.dishName==gameData.selectDishName)
			{
				curFoodData=data;
				objCurCutFood=Instantiate(curFoodData.prefObject[curCutPhase]);
				break;
			}
		}

		Singleton<SushiMakeTimer>.Instance.StartTimer();
		Singleton<SceneLoader>.Instance.ShowScene();
	}

	void Update()
	{

	}

	/// <summary>
	/// True once the current step is the last prefab index.
	/// </summary>
	public bool IsTheLast()
	{
		if(curCutPhase>=curFoodData.prefObject.Length-1)
		{
			return true;
		}
		return false;
	}

	public void NextCutPhase()
	{
		curCutPhase++;
		if(curCutPhase>=curFoodData.prefObject.Length)
		{
			Singleton<SushiMakeTimer>.Instance.RecordTime();	//记录计时器
			Singleton<SushiMakeTimer>.Instance.StopTimer();	//停止计时
			Singleton<GameManager>.Instance.GameFinished();	//游戏结束
		}
		else
		{
			objCurCutFood=Instantiate(curFoodData.prefObject[curCutPhase]);
		}
	}
}
