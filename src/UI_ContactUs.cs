/*
 * Passes contact requests to the current Android activity through Java calls on the object fetched
 * in Start. Each button handler, Back included, sets the time scale back to 1 to resume play.
 */
using UnityEngine;

public class UI_ContactUs : MonoBehaviour
{
	AndroidJavaObject ajc;

	// Use this for initialization
	void Start () {
		AndroidJavaClass ajcUnity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		ajc = ajcUnity.GetStatic<AndroidJavaObject> ("currentActivity");	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SendEmail()
	{
		ajc.Call ("SendEmail","support@contact.example");
		Time.timeScale = 1;
	}

	public void Back()
	{
		Time.timeScale = 1;
	}

	public void SendQQ()
	{
		ajc.Call ("SendQQMsg","10000000");
		Time.timeScale = 1;
	}
}
