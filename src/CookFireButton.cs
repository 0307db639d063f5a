/*
 * Turns a left click on this object's 2D collider into one fire adjustment on the CookHandler
 * singleton, raising or lowering its drift speed according to the button's type; clicks are
 * ignored once CookShow reports the dish cooked.
 */
using UnityEngine;

public class CookFireButton : MonoBehaviour {
    public CookFireButtonType cookFireButtonType;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetMouseButtonDown(0))
        {
            if (Singleton<CookShow>.Instance.IsCooked())
                return;
            Ray castPoint = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(castPoint.origin, castPoint.direction);
            // A ray from the camera through the cursor must hit this object's own collider; hits
            // on any other object are ignored.
            if (hit && hit.collider.gameObject == gameObject)
            {
                switch(cookFireButtonType)
                {
                    case CookFireButtonType.add:
                        Singleton<CookHandler>.Instance.AddFire();
                        break;
                    case CookFireButtonType.reduce:
                        Singleton<CookHandler>.Instance.ReduceFire();
                        break;
                }

            }
        }
    }
}
