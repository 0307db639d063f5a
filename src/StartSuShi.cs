/*
 * Sets up the title scene. It starts the idle animation of each listed object, saves the title
 * game state, initialises dishes, starts the background music and removes a leftover
 * SushiContainers object. It then spawns a random walking customer every 4 seconds after a first
 * delay of repeatTimeSpan.
 */
using UnityEngine;
using DragonBones;
using UnityEngine.UI;

public class StartSuShi : MonoBehaviour
{
	public GameObject[] animationOfCustumers;
	public Transform leftBornPos;
	public Transform rightBornPos;
	public GameObject[] objs;

	/// <summary>
	/// Sorting order of the newest right-side customer; each new one is drawn one above the last.
	/// </summary>
	public int layer = 4;

	public float repeatTimeSpan = 3;

	public bool hasCustumer ;

	/// <summary>
	/// Starts at 0, so the first customer is never index 0 unless only one prefab exists.
	/// </summary>
	private int lastIndex;
	private int custumerIndex;

	static StartSuShi _instance;

	Coroutine coroutine ;

	public static StartSuShi Instance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this ;
	}

	void Start()
	{
		for (int i = 0; i < objs.Length; i++) {
			objs[i].GetComponent<UnityArmatureComponent>().animation.Play("Idle",0);
		}
		InvokeRepeating("CreateWalkAlong",repeatTimeSpan,4f);

		Singleton<DataManager>.Instance.SaveGameState(GameState.onTitle);

		Singleton<DataManager>.Instance.InitDish();

		Singleton<AudioManager>.Instance.PlayBGM("正常BGM");

		if(Singleton<SushiContainers>.Instance!=null){
			Destroy(Singleton<SushiContainers>.Instance.gameObject);
		}

		Singleton<SceneLoader>.Instance.ShowScene();
	}



	void CreateWalkAlong()
	{
		// Avoids repeating the previous prefab by stepping to the next index with wrap-around.
		// With three prefabs and lastIndex 2, a roll of 2 becomes 3 and then 0.
		custumerIndex = Random.Range(0,animationOfCustumers.Length);
		if(custumerIndex == lastIndex){
			custumerIndex++;
			if(custumerIndex >= animationOfCustumers.Length){
				custumerIndex = 0;
			}
		}
		lastIndex = custumerIndex;
		GameObject newCustumer = Instantiate(animationOfCustumers[custumerIndex]);
		GameObject newObj = newCustumer.GetComponent<CustumerAnimation>().animation.gameObject;

		// Range with int bounds excludes the upper bound, so sign is 0 or 1 and exactly one of the
		// two scales applies.
		int sign = Random.Range(0,2);
		if(sign == 0){
			newCustumer.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		if(sign == 1){
			newCustumer.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		// Unflipped customers start on the right and get rising sorting orders; flipped ones start
		// on the left with their prefab order.
		if(newCustumer.transform.localScale.x>0){
			newCustumer.transform.SetParent(rightBornPos,false);
			newCustumer.transform.position = rightBornPos.position;
			newObj.GetComponent<UnityArmatureComponent>().sortingOrder = layer+1;
			layer = newObj.GetComponent<UnityArmatureComponent>().sortingOrder;
		}else{
			newCustumer.transform.SetParent(leftBornPos,false);
			newCustumer.transform.position = leftBornPos.position;
		}
	}
}
