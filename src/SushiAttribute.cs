/*
 * Makes a sushi piece draggable onto a spot tagged Circle. A click on its own collider starts a
 * drag, and a release snaps it back to the start. Touching a Circle while dragged hides that spot
 * and glides the piece onto its position at 15 units per second. The piece then reports to
 * SuShiManager.FinishedSushi.
 */
using UnityEngine;

public class SushiAttribute : MonoBehaviour {
	enum SuShiState {
		wait ,
		moving ,
		disable,
		moveToDest ,
	}
	SuShiState sushiState ;
	private Vector3 defaultPos;
	
	private GameObject objDest;

	private float step = 10;
	// Use this for initialization
	void Start () {
		// Recorded once at Start as the snap-back point for released drags.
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
				sushiState = SuShiState.moving;
				Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
			}
		}
	}
	
	void UpdateMoving(){
		
		Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		pos.z = 0;
		transform.position = pos;
		if (Input.GetMouseButtonUp (0)) {
			gameObject.transform.position = defaultPos;
			sushiState = SuShiState.wait;
		}
	}
	

	

	void OnTriggerEnter2D(Collider2D  other)
	{
		// Only a dragged piece reacts, so a piece already gliding or placed ignores further
		// triggers.
		if(sushiState==SuShiState.moving && other.gameObject.tag == "Circle")
		{
			
			objDest = other.gameObject;
			// Deactivated at once so its collider no longer triggers for other pieces, while its
			// position still serves as the destination.
			other.gameObject.SetActive(false);
			Debug.Log("OnTriggerEnter2D");
			sushiState = SuShiState.moveToDest;
		}
	}
	
	void UpdateMoveToDest(){
		Vector2 a = transform.position;
		Vector2 b = Vector2.MoveTowards(a, objDest.transform.position,Time.deltaTime * 15f);
		
		transform.position = b;
		// Snaps exactly onto the spot once this frame's step is 0.01 or less, then counts the
		// sushi as placed.
		if ((a-b).magnitude <= 0.01f) {
			transform.position = objDest.transform.position;
			sushiState = SuShiState.disable;
			Singleton<AudioManager>.Instance.PlayEffect("摆1", false);
			SuShiManager.Instance().FinishedSushi();
		}
		
	}
}
