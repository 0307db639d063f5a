/*
 * Makes a decoration piece draggable onto its matching spot. A click on its own collider starts a
 * drag, and a release returns it to its start. Entering a trigger whose GameObject name equals
 * that of the collider field hides that spot and glides the piece onto it. The piece then reports
 * to SuShiManager.FinishedFlower.
 */
using UnityEngine;

public class SuShiDecorationAttribute : MonoBehaviour
{
	
	enum SuShiState {
		wait ,
		moving ,
		disable,
		moveToDest ,
	}
	SuShiState sushiState ;
	private Vector3 defaultPos;
	
	private GameObject objDest;

	public GameObject collider;

	private float step = 10;
	// Use this for initialization
	void Start () {
		defaultPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		
		switch (sushiState) {
		case SuShiState.wait:
			UpdateWait ();
			break;
		case SuShiState.moving:
			UpdateMoving ();
			break;
		case SuShiState.disable:
			break;
		case SuShiState.moveToDest:
			UpdateMoveToDest ();
			break;
		default:
			break;
		}
	}
	
	void UpdateWait(){
		if(Input.GetMouseButtonDown (0)){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
			if (hit)
				if (hit.collider.gameObject == gameObject) {
					Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
				sushiState = SuShiState.moving;
			}
		}
	}
	
	void UpdateMoving(){
		
		Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		pos.z = 0;
		transform.position = pos;

		// Each dragged frame puts the piece one above the shared SuShiManager.orderInLayer and
		// stores that value back. The counter therefore climbs every frame, and the most recently
		// dragged piece draws on top.
		gameObject.GetComponent<SpriteRenderer> ().sortingOrder = SuShiManager.Instance().orderInLayer+ 1;
		SuShiManager.Instance().orderInLayer = gameObject.GetComponent<SpriteRenderer> ().sortingOrder;
		Debug.Log(SuShiManager.Instance().orderInLayer);
		if (Input.GetMouseButtonUp (0)) {
			gameObject.transform.position = defaultPos;
			sushiState = SuShiState.wait;
		}
	}
	
	void UpdateMoveToDest(){
		Vector2 a = transform.position;
		// Moves at 6 units per second (15 times 0.4), slower than SushiAttribute.
		Vector2 b = Vector2.MoveTowards(a, objDest.transform.position,Time.deltaTime * 15f*0.4f);
		
		transform.position = b;
		// Arrival test: the last step was 0.01 or less, after which the exact target position is
		// set and the piece stops reacting.
		if ((a-b).magnitude <= 0.01f) {
			transform.position = objDest.transform.position;
			sushiState = SuShiState.disable;
			SuShiManager.Instance().FinishedFlower();
			Singleton<AudioManager>.Instance.PlayEffect("摆1", false);
		}
		
	}
	

	void OnTriggerEnter2D(Collider2D  other)
	{	
		// Matching is by name, not tag, so any object sharing the collider field's name counts as
		// the destination.
		if (sushiState == SuShiState.moving && other.gameObject.name == collider.gameObject.name) {
			
			objDest = other.gameObject;
			gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 4;
			//柠檬较特殊需要排在后一层
			if (gameObject.name == "柠檬") {
				gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 3;
			}
			// The target is hidden, but its transform still serves as the destination in
			// UpdateMoveToDest.
			other.gameObject.SetActive(false);
			Debug.Log("OnTriggerEnter2D");
			sushiState = SuShiState.moveToDest;
			
		}

	}
}
