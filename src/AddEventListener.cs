/*
 * Reacts to DragonBones completion events on its own armature. When Fill2 ends and no cucumber has
 * been placed yet, it hides the current sauce, spawns the cucumber pieces and resets
 * Manager.toDest to 1. When Fill3 or Fill4 ends, it clears Manager.nowShouldPlayAnim so Manager
 * stops requesting them.
 */
using UnityEngine;
using DragonBones;

public class AddEventListener : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GetComponent<UnityArmatureComponent>().AddEventListener("complete", MoveToBox);
	}

	void MoveToBox(string type, EventObject eventObj)
	{
		switch(type)
		{
		case EventObject.COMPLETE:
			switch(eventObj.animationState.name)
			{
			case "Fill2":
				if(Manager.Instance().doCucumberNum==0){
					Manager.Instance().sauce[Manager.Instance().sushiIndex].SetActive(false);
					for (int i = 0; i < Manager.Instance().cucumbers.Length; i++) {
						GameObject go = GameObject.Instantiate(Manager.Instance().cucumbers[i]);
						// The position is set before parenting, and SetParent with false keeps it
						// as the local offset under cucumbersPos; for example, i = 1 gives (0.5,
						// 0.2, 1).
						go.transform.position = new Vector3(i*0.5f, i*0.2f, 1f);
						go.transform.SetParent(Manager.Instance().cucumbersPos,false);
					}
					Manager.Instance().toDest = 1;
					Debug.Log("AddEventListener_MoveToBox");
				}
			break;
			case "Fill3":
			case "Fill4":
				Manager.Instance().nowShouldPlayAnim = false;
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
