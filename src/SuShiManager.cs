/*
 * Tracks progress in the assembly scene, where three sushi and two decorations must be placed.
 * Awake shows one hint finger per kind. Each Finished call counts one piece and closes its hint
 * once that goal is met, and whichever goal is reached second calls GameFinished.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuShiManager : MonoBehaviour {

	static SuShiManager _instance;
	public TipsDirection tipsFinger1;
	public TipsDirection tipsFinger2;
	public GameObject objSushi;
	public GameObject objSushiDest;

	public GameObject objFlower;
	public GameObject objFlowerDest;

	private int curSushi =0;
	private int curFlower =0;

	public int orderInLayer = 4;

	public int assortedCount = 5;

	public static SuShiManager Instance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
		
		tipsFinger1.Show(objSushi.transform.position,objSushiDest.transform.position);
		tipsFinger2.Show(objFlower.transform.position,objFlowerDest.transform.position);
	}

	void Start () {
		Singleton<SceneLoader>.Instance.ShowScene();
	}
	/// <summary>
	/// Finisheds the sushi.
	/// </summary>
	public void FinishedSushi()
	{
		curSushi++;
		// Both counters must reach their goals; the check runs in both methods, so the order in
		// which the goals are reached does not matter.
		if(curSushi>=3){
			tipsFinger1.Close();
			if(curFlower>=2){
					Singleton<GameManager>.Instance.GameFinished();
					
				}
		}
	}

	/// <summary>
	/// Finisheds the flower.
	/// </summary>
	public void FinishedFlower()
	{
		curFlower++;
		if(curFlower>=2){
			tipsFinger2.Close();
			if(curSushi>=3){
				Singleton<GameManager>.Instance.GameFinished();
			}
		}
	}
}
