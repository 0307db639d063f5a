/*
 * Spawns one sushi per container in order: Start creates the first one and starts the timer, and
 * each NextPhase call moves on to the next container or, after the last, records and stops the
 * timer and ends the game.
 */
using UnityEngine;

public class WrapSushiManager : Singleton<WrapSushiManager>
{
	public GameObject prefSushi;
	public GameObject[] objContainers;
	private int curPhase=0;

	void Start () 
	{
		CreateSushi ();

		Singleton<SushiMakeTimer>.Instance.StartTimer();
		Singleton<SceneLoader>.Instance.ShowScene();
	}

	void Update () 
	{
	
	}

	public void CreateSushi()
	{
		GameObject objSushi=Instantiate (prefSushi);
		// true keeps the spawned object's world position while parenting it under the current
		// container.
		objSushi.transform.SetParent (objContainers [curPhase].transform,true);
	}

	public GameObject GetCurPhaseContainer()
	{
		return objContainers[curPhase];
	}

	public void NextPhase()
	{
		curPhase++;
		if(curPhase>=objContainers.Length)
		{
			Debug.Log("完成");

			Singleton<SushiMakeTimer>.Instance.RecordTime();
			Singleton<SushiMakeTimer>.Instance.StopTimer();
			Singleton<GameManager>.Instance.GameFinished();	//游戏管理器
		}
		else 
		{
			CreateSushi();
		}
	}
}
