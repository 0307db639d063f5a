/*
 * Drives the scoop through a repeated two-target cycle for the current sushi. Update runs a drag
 * state machine on scoopState and, while suShiState is fill, keeps requesting the sushi fill
 * animation that matches Manager.toDest. The parity of toDest decides which tagged target accepts
 * a drop. Each completed scoop animation adds one to toDest and sends the scoop home, and reaching
 * toDest 5 parks it until Manager resets it. The sushi's Fill2 completion spawns the cucumbers and
 * sets toDest back to 1.
 */
using UnityEngine;
using DragonBones;

public class Scoop : MonoBehaviour
{
	/// <summary>
	/// Fixed world positions where the scoop plays its animation at the first and second target.
	/// </summary>
	private Vector3 place1 = new Vector3(-2f, 1f, 0f);
	private Vector3 place2 = new Vector3(6.5f,2f, 0f);

	public ScoopState scoopState ;
	public SuShiState suShiState ;
	private Vector3 defaultPos;

	public string animation1;
	public string animation2;

	public GameObject objTouch;

	public bool toShowLastCucumber;

	public float step = 10;

	void Update ()
	{
		
		switch (scoopState) {
		case ScoopState.wait:
			UpdateWait ();
			break;
		case ScoopState.moving:
			UpdateMoving ();
			break;
		case ScoopState.moveToDest:
			UpdateMoveToDest ();
			break;
		case ScoopState.moveToDefaultPos:
			UpdateMoveToDefaultPos ();
			break;
		case ScoopState.moveToDest2:
			UpdateMoveToDest2 ();
			break;
		case ScoopState.cucumber:
			break;
		case ScoopState.disable:
			break;
		default:
			break;
		}

		switch (suShiState) {
		case SuShiState.empty:
			break;
		case SuShiState.fill:
			UpdateToFill ();
			break;
		default:
			break;
		}
	}

	void Start()
	{
		// The start position and the return point are both fixed at (2, 0, 0), whatever the scene
		// placement.
		gameObject.transform.position = new Vector3(2,0,0);
		defaultPos = new Vector3(2,0,0);
		gameObject.GetComponent<UnityArmatureComponent>().animation.Play("IdleNull",0);

		gameObject.GetComponent<UnityArmatureComponent>().AddEventListener("complete", MoveToDefaultPos);
		// Only the sushi current at Start is subscribed here; later ones rely on the
		// AddEventListener component that Manager adds.
		Manager.Instance().sushi[Manager.Instance().sushiIndex].GetComponent<UnityArmatureComponent>().AddEventListener("complete", MoveToBox);
	}

	void UpdateWait(){
		if(Input.GetMouseButtonDown (0)){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
			if(hit)
				if(hit.collider.gameObject == objTouch){
				Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
				scoopState = ScoopState.moving;
			}
		}
	}
	
	void UpdateMoving(){
		Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		pos.z = 0;
		transform.position = pos;

		gameObject.GetComponent<UnityArmatureComponent>().sortingOrder = 4;

		if (Input.GetMouseButtonUp(0))
		{
			// A release moves the scoop back at most step units toward defaultPos, so with 10 it
			// normally lands on it at once.
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,defaultPos,step);
			scoopState = ScoopState.wait;
		}
	}

	void OnTriggerEnter2D(Collider2D  other)
	{
		if(scoopState == ScoopState.moving)
		{
			// Odd toDest accepts the first target and even toDest the second. With toDest 1 only
			// 目的地 reacts; after one completed animation, at 2, only 目的地2 does.
			if(other.gameObject.tag == "目的地" && Manager.Instance().toDest%2!=0)
			{
				Singleton<AudioManager>.Instance.PlayEffect("摆1", false);
				scoopState = ScoopState.moveToDest;
			}
			if(other.gameObject.tag == "目的地2" && Manager.Instance().toDest%2==0)
			{
				Singleton<AudioManager>.Instance.PlayEffect("摆1", false);
				scoopState = ScoopState.moveToDest2;
			}
		}
	}
	
	/// <summary>
	/// Runs for one frame: it places the scoop, starts animation1 and the sauce Fill, then blocks
	/// input until the animation's completion event.
	/// </summary>
	void UpdateMoveToDest(){
		transform.position = place1;
		Singleton<AudioManager>.Instance.PlayEffect("通用动作1", false);
		gameObject.GetComponent<UnityArmatureComponent>().animation.Play(animation1,1);
		Manager.Instance().sauce[Manager.Instance().sushiIndex].GetComponent<UnityArmatureComponent>().animation.Play("Fill",1);
		// suShiState stays fill afterwards, so UpdateToFill checks toDest every frame for the rest
		// of the round.
		suShiState = SuShiState.fill;
		scoopState = ScoopState.disable;
	}

	/// <summary>
	/// Works like the first target but leaves the sauce and suShiState untouched.
	/// </summary>
	void UpdateMoveToDest2(){
		transform.position = place2;
		Singleton<AudioManager>.Instance.PlayEffect("通用动作1", false);
		gameObject.GetComponent<UnityArmatureComponent>().animation.Play(animation2,1);
		scoopState = ScoopState.disable;
	}

	/// <summary>
	/// Any of the four listed names counts as one step. If animation1 is one of them, its
	/// completion at toDest 1 makes toDest 2; UpdateToFill turns that into Fill1, and only the
	/// second target accepts the next drop.
	/// </summary>
	void MoveToDefaultPos(string type, EventObject eventObj)
	{
		switch(type)
		{
		case EventObject.COMPLETE:
			switch(eventObj.animationState.name)
			{
			case "FillUrchin":
				Manager.Instance().toDest++;
				scoopState = ScoopState.moveToDefaultPos;
				break;
			case "UnfillUrchin":
				Manager.Instance().toDest++;
				scoopState = ScoopState.moveToDefaultPos;
				break;
			case "FillCavia":
				Manager.Instance().toDest++;
				scoopState = ScoopState.moveToDefaultPos;
				break;
			case "UnfillCaviar":
				Manager.Instance().toDest++;
				scoopState = ScoopState.moveToDefaultPos;
				break;

			default:
				break;
			}
			break;
			
		default:
			break;
		}
	}

	void MoveToBox(string type, EventObject eventObj)
	{
		switch(type)
		{
		case EventObject.COMPLETE:
			switch(eventObj.animationState.name)
			{
			case "Fill2":
				// Runs only while no cucumber has been placed yet for this sushi.
				if(Manager.Instance().doCucumberNum==0){
					//关闭酱油
					Manager.Instance().sauce[Manager.Instance().sushiIndex].SetActive(false);
					for (int i = 0; i < Manager.Instance().cucumbers.Length; i++) {
						GameObject go = GameObject.Instantiate(Manager.Instance().cucumbers[i]);
						go.transform.position = new Vector3(i*0.5f, i*0.2f, 1f);
						go.transform.SetParent(Manager.Instance().cucumbersPos,false);
					}					
					//矫正动作数字
					Manager.Instance().toDest = 1;
				}
				break;
			
			default:
				break;
			}
			break;
			
		default:
			break;
		}
	}

	void UpdateMoveToDefaultPos(){
		Vector2 a = transform.position;
		Vector2 b = Vector2.MoveTowards(a, defaultPos,Time.deltaTime * 12f);
		
		transform.position = b;
		// Arrival test: this frame's step shrank to 0.01 or less, after which the exact default
		// position is set.
		if ((a-b).magnitude <= 0.01f) {
			transform.position = defaultPos;
			// At toDest 5, four steps are complete, so the scoop parks behind everything at
			// sorting order -1 until Manager sets it back to wait.
			if(Manager.Instance().toDest == 5&&(!Manager.Instance().isFinishSuShi)){
				scoopState = ScoopState.disable;
				gameObject.GetComponent<UnityArmatureComponent>().sortingOrder = -1;
			}else{
				scoopState = ScoopState.wait;
			}
		}
	}

	/// <summary>
	/// The animation is requested every frame while the state matches. toDest 2 gives Fill1 and 4
	/// gives Fill2, while 1, 3 and 5 request nothing.
	/// </summary>
	void UpdateToFill(){

		if(!Manager.Instance().isFinishSuShi&&Manager.Instance().toDest == 2){
			Manager.Instance().sushi[Manager.Instance().sushiIndex].GetComponent<UnityArmatureComponent>().animation.Play("Fill1",1);
			Debug.Log("Fill1");
		}
		else if(!Manager.Instance().isFinishSuShi&&Manager.Instance().toDest == 4){
			Manager.Instance().sushi[Manager.Instance().sushiIndex].GetComponent<UnityArmatureComponent>().animation.Play("Fill2",1);
		}

	}



}
