/*
 * Drives the panel that offers a reward video for the dish selected in the game data. ShowRemind
 * and ShowLoadFail fill the text, show the panel and pause time, and ShowLoadFail also disables
 * the play button. The Yes, No and cancel handlers resume time and hide the panel. Ad loading and
 * showing are Java calls on the Android activity fetched in Start. RewardAndUnlock then clears the
 * lock on the stored dish and saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_RewardVideo : Singleton<UI_RewardVideo> {
	AndroidJavaObject ajc;
	public GameObject objMain;
	public Button btnPlay;
	public Button btnCancle;
	public Text textInfo;

	string curDishName = string.Empty;

	// Use this for initialization
	void Awake () {
	}

	void Start () {
		AndroidJavaClass ajcUnity= new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		ajc= ajcUnity.GetStatic<AndroidJavaObject> ("currentActivity");	
	}

	//展示解锁提醒
	public void ShowRemind()
	{
		curDishName = DataManager.Instance.GetGameData().selectDishName;
		textInfo.text = "是否观看免费视频解锁"+ curDishName + "？";
		objMain.SetActive (true);
		btnPlay.enabled = true;
		btnCancle.enabled = true;
		Time.timeScale = 0;
	}

	public void ShowLoadFail(){
		curDishName = DataManager.Instance.GetGameData().selectDishName;
		textInfo.text = curDishName+"尚未开放";
		objMain.SetActive (true);
		btnPlay.enabled = false;
		btnCancle.enabled = true;
		Time.timeScale = 0;
	}

	//奖励并且解锁
	public void RewardAndUnlock()
	{
		// Needs curDishName from a Show call; it stays set after Close, as the reward comes back once the
		// panel has closed.
		var dish = DataManager.Instance.GetDishData(curDishName);
		dish.isLock = false;
		DataManager.Instance.UpdateDishData(dish);

		Close();
	}

	/// <summary>
	/// Close leaves Time.timeScale untouched, so callers that paused must restore it themselves.
	/// </summary>
	public void Close()
	{
		objMain.SetActive (false);
	}

	public void CancleAndContinue()
	{
		Time.timeScale = 1;
		Close ();
	}

	public void RewardVideoUnit_IWannaToUnlock()
	{
		ajc.Call ("LoadOppoRewardVideoAD");	
	}

	public void UI_RewardVideo_Yes()
	{
		AudioManager.Instance.PlayEffect ("按钮", false);
		ajc.Call ("ShowOppoRewardVideoAD");
		Time.timeScale = 1;
		Close ();
	}

	public void UI_RewardVideo_No()
	{
		AudioManager.Instance.PlayEffect ("按钮", false);
		Time.timeScale = 1;
		Close ();
	}

	// Update is called once per frame
	void Update () {
	}
}
