using UnityEngine;

public class UI_More : MonoBehaviour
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

	public void GoToApp(string packageName)
	{
		// The first argument is sent empty; only the package name picks the app.
		ajc.Call ("RateUs", "", packageName);
		Time.timeScale = 1;
	}

	public void Back()
	{
		Time.timeScale = 1;
	}
}
