/*
 * Goal trigger: when an object tagged mainTarget enters, it closes the first-run tip, tells the
 * MoveObj on that object's parent it finished moving right, and loads the next level after 2
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class Dest : MonoBehaviour
{
	public LevelManager levelManager;

	private IEnumerator WaitToLoadNextLevel(float seconds)
	{
		yield return new WaitForSeconds (seconds);
		levelManager.NextLevel ();
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		switch (collider.gameObject.tag) 
		{
		case "mainTarget":
			if(Singleton<HuarongdaoTips>.Instance!=null && Singleton<HuarongdaoTips>.Instance.firstRun)
			{
				Debug.Log("需要注意移开所有的障碍物哦");
				Singleton<HuarongdaoTips>.Instance.CloseTips();
			}

			collider.transform.parent.GetComponent<MoveObj>().Finished(FinishedDirection.moveRight);
			StartCoroutine (WaitToLoadNextLevel (2));
			break;
		}
	}
}
