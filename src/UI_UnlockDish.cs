/*
 * Offers to unlock a given dish by watching a reward video. Show stores the dish and pauses time.
 * Confirm asks the Android activity to play the video and closes the panel. RewardAndUnlock later
 * clears the lock on the stored dish by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_UnlockDish:Singleton<UI_UnlockDish> {
	public GameObject objMain;
	public Text textInfo;
	private Dish curDish;
	AndroidJavaObject ajc;

	// Use this for initialization
	void Start () {
		AndroidJavaClass ajcUnity= new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		ajc= ajcUnity.GetStatic<AndroidJavaObject> ("currentActivity");	
	}

	//展示选择界面
	public void Show(Dish dish){
		curDish = dish;
		textInfo.text = "是否观看免费视频解锁"+ curDish.name + "？";
		objMain.SetActive (true);
		Time.timeScale = 0;
	}

	//确认解锁
	public void Confirm(){
		ajc.Call ("ShowOppoRewardVideoAD");
		Cancle ();
	}

	//取消关闭
	public void Cancle(){
		Time.timeScale = 1;
		objMain.SetActive (false);
	}

	//奖励并且解锁
	public void RewardAndUnlock(){
		var dish = DataManager.Instance.GetDishData (curDish.name);
		dish.isLock = false;
		DataManager.Instance.UpdateDishData (dish);
	}

}
