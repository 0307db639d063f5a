/*
 * Keeps one persistent instance that asks the Android activity to show an interstitial ad. Show
 * does nothing when isShowAd is false. With hideNewGame set, it also skips the ad until the local
 * clock passes the time in strDateTime.
 */
using UnityEngine;
using System;

public class UI_ShowAd : Singleton<UI_ShowAd> {
	AndroidJavaObject ajc;
	public bool isShowAd = true;

	#region 开屏
	//判断能否开启开屏
	string strDateTime = "2018-08-24 19:00:00";
	#endregion

	// Use this for initialization
	void Awake () {

		if (UI_ShowAd.Instance.gameObject != this.gameObject) {
			GameObject.DestroyObject (this.gameObject);
		} else {
			GameObject.DontDestroyOnLoad (this.gameObject);
		}
	}

	void Start () {
		AndroidJavaClass ajcUnity= new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		ajc= ajcUnity.GetStatic<AndroidJavaObject> ("currentActivity");	
	}

	void Update () {
	}

	public void Show(bool hideNewGame = false){
		if (!isShowAd) {
			Debug.Log ("已禁止广告");
			return;
		}

		Debug.Log ("这里弹出广告");
		if(hideNewGame){
			DateTime starttime2 = Convert.ToDateTime(strDateTime);
			int res2 =DateTime.Compare(starttime2, DateTime.Now); 

			// Compare returns a positive value while that time is still in the future.
			if ( res2 > 0 ) 
			{ 
				return; 
			} 
		}
		Debug.Log ("弹插屏");
		AndroidJavaClass ajcUnity= new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		ajc= ajcUnity.GetStatic<AndroidJavaObject> ("currentActivity");
		ajc.Call ("ShowOppoAD");
	}
}
