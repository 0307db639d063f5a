/*
 * Holds the shared state of the sushi-making scene and works through up to three sushi in turn,
 * indexed by sushiIndex. Scoop and Cucumber write the step counters toDest and doCucumberNum and
 * the flags nowShouldPlayAnim and isFinishSuShi. Update reads them each frame to play the sushi's
 * fill animations and, once the sushi is finished, slides it into its box. After each sushi it
 * resets the scoop and activates the next sushi and sauce; after the third it records and stops
 * the timer and ends the game.
 */
using UnityEngine;
using DragonBones;

public class Manager : MonoBehaviour {
	static Manager _instance;
	public GameObject[] sauce;
	public GameObject[] sushi;
	public GameObject[] box;
	public GameObject scoop;
	public GameObject[] cucumbers;
	public int doCucumberNum;
	public bool nowShouldPlayAnim;
	public bool isFinishSuShi;

	public int orderInLayer = 1;
	public int doSushiNum;
	public int sushiIndex;

	public int toDest = 1;

	private float distance;
	private float curDistance;
	private float scale;
	public Transform cucumbersPos;

	public static Manager Instance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
		// Measured once, for the sushi and box at the starting index; later sushi reuse this
		// distance as the denominator of their shrink ratio.
		distance = (sushi[sushiIndex].transform.position - box[sushiIndex].transform.position).magnitude;
	}
	// Use this for initialization
	void Start () {
		sushi[sushiIndex].GetComponent<UnityArmatureComponent>().AddEventListener("complete", MoveCucumber);
		Instance().sauce[sushiIndex].GetComponent<UnityArmatureComponent>().animation.Play("Idle",0);
		Instance().sushi[sushiIndex].GetComponent<UnityArmatureComponent>().animation.Play("Idle",0);
		Singleton<SushiMakeTimer>.Instance.StartTimer();
		Singleton<SceneLoader>.Instance.ShowScene();
	}

	// Update is called once per frame
	void Update () {
		// Fill3 is requested every frame while nowShouldPlayAnim stays true; the completion
		// handler clears the flag.
		if(nowShouldPlayAnim && doCucumberNum==1)
		{
			sushi[sushiIndex].GetComponent<UnityArmatureComponent>().animation.Play("Fill3",1);
		}
		if(nowShouldPlayAnim && doCucumberNum==2)
		{
			sushi[sushiIndex].GetComponent<UnityArmatureComponent>().animation.Play("Fill4",1);
			// Resetting the count to 0 at once means Fill4 is requested only once, and lets the
			// next sushi's Fill2 handler see 0 again.
			Instance().doCucumberNum = 0;
		}
		if (isFinishSuShi)
		{
			//拖动和动画
			sushi[sushiIndex].GetComponent<PolygonCollider2D>().enabled = false;
			sushi[sushiIndex].GetComponent<UnityArmatureComponent>().sortingOrder = 3;
			curDistance = (sushi[sushiIndex].transform.position - box[sushiIndex].transform.position).magnitude;
			// Scale shrinks from 1 toward 0.3 as the sushi nears the box: at half the distance, 0.5 +
			// 0.5*0.3 = 0.65; at the box it ends at 0.3.
			scale = curDistance / distance;
			scale = scale + (1-scale)*0.3f;
			Vector2 a = sushi[sushiIndex].transform.position;
			Vector2 b = Vector2.MoveTowards(a, box[sushiIndex].transform.position,Time.deltaTime * 15f);
			sushi[sushiIndex].transform.position = b;
			sushi[sushiIndex].transform.localScale = new Vector3(scale,scale,1);
			// Arrival test: MoveTowards moved the sushi 0.01 or less this frame, which happens
			// once it lands on the box.
			if ((a-b).magnitude <= 0.01f) {
				sushi[sushiIndex].transform.position = box[sushiIndex].transform.position;
				// The sushi keeps its world position while becoming a child of the box.
				sushi[sushiIndex].transform.SetParent(box[sushiIndex].transform,true);
				//已经完成，调到归位状态
				isFinishSuShi = false;
				//下一阶段
				sushiIndex++;
				doSushiNum++;
				// Indices 0 to 2 are used, so sauce, sushi and box each need at least three
				// entries.
				if (sushiIndex >= 3)
				{
					Debug.Log("全部完成");
					//寿司完成全部计时
					Singleton<SushiMakeTimer>.Instance.RecordTime();
					Singleton<SushiMakeTimer>.Instance.StopTimer();
					Singleton<GameManager>.Instance.GameFinished();
				}
				else
				{//重新给其他的赋值
					// Putting the scoop back in wait with an empty fill lets the next round start
					// from its first step.
					scoop.GetComponent<Scoop>().scoopState = ScoopState.wait;
					scoop.GetComponent<Scoop>().suShiState = SuShiState.empty;
					scoop.GetComponent<UnityArmatureComponent>().sortingOrder = 4;
					sushi[sushiIndex].SetActive(true);
					// Later sushi get their Fill2, Fill3 and Fill4 handling from this added
					// component, since Start subscribed only the first sushi.
					sushi[sushiIndex].AddComponent<AddEventListener>();
					sushi[sushiIndex].transform.localScale = new Vector3(1,1,1);
					sauce[sushiIndex].SetActive(true);
					sauce[sushiIndex].GetComponent<UnityArmatureComponent>().animation.Play("Idle",0);
					sushi[sushiIndex].GetComponent<UnityArmatureComponent>().animation.Play("Idle",0);
				}
					

			}
			
		}
	}

	/// <summary>
	/// This handler is subscribed only on the sushi current at Start. Clearing the flag stops
	/// Update from requesting Fill3 or Fill4 again.
	/// </summary>
	void MoveCucumber(string type, EventObject eventObj)
	{
		switch(type)
		{
		case EventObject.COMPLETE:
			switch(eventObj.animationState.name)
			{
			case "Fill3":
			case "Fill4":
				nowShouldPlayAnim = false;
				break;
			default:
				break;
			}
			break;
			
		default:
			break;
		}
	}
}
