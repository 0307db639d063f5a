/*
 * Makes a cucumber piece draggable with a small state machine run from Update. A click on its own
 * collider starts a drag, and releasing sends it back toward its start. Entering a trigger tagged
 * 目的地2 while dragged hands the piece to Manager, which counts placed pieces and plays the next
 * sushi fill animation.
 */
using UnityEngine;
using DragonBones;

public class Cucumber : MonoBehaviour
{
	enum CucumberState {
		wait, 
		moving, 
		moveToDest, 
		disable,
	}
	private Vector3 defaultPos;
	CucumberState cucumberState;

	/// <summary>
	/// This is the largest distance a release may move the piece back toward defaultPos in one
	/// call; at 10 units it normally lands on the start at once.
	/// </summary>
	public float step = 10;
	// Use this for initialization
	void Start () {
		defaultPos = transform.position;
	}

	// Update is called once per frame
	void Update () {
		switch (cucumberState) {
		case CucumberState.wait:
			UpdateWait ();
			break;
		case CucumberState.moving:
			UpdateMoving ();
			break;
		case CucumberState.moveToDest:
			UpdateMoveToDest ();
			break;
		case CucumberState.disable:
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
				cucumberState = CucumberState.moving;
			}
		}
	}

	void UpdateMoving(){
		// Raised to 5 while dragging so the piece draws above the scene around it.
		gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 5;
		Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		pos.z = 0;
		transform.position = pos;
		if (Input.GetMouseButtonUp (0)) {
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,defaultPos,step);
			cucumberState = CucumberState.wait;
		}
	}


	void OnTriggerEnter2D(Collider2D  other)
	{
		if(cucumberState==CucumberState.moving && other.gameObject.tag == "目的地2")
		{
			Singleton<AudioManager>.Instance.PlayEffect("摆1", false);
			cucumberState = CucumberState.moveToDest;
		}
	}

	/// <summary>
	/// Runs for one frame only. The second placed piece marks the sushi finished, and
	/// nowShouldPlayAnim makes Manager.Update play Fill3 after the first piece and Fill4 after the
	/// second.
	/// </summary>
	void UpdateMoveToDest(){
		cucumberState = CucumberState.disable;
		Manager.Instance().doCucumberNum++;
		if(Manager.Instance().doCucumberNum==2)
		{
			Manager.Instance().isFinishSuShi = true;
		}
		Manager.Instance().nowShouldPlayAnim = true;
		Destroy (this.gameObject);
	}
}
