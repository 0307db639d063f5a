/*
 * A tray of sushi that, once told to MoveTo a container, slides toward it at 10 units per second
 * while shrinking. On arrival it parents itself to the container and asks SushiManager to show the
 * next phase.
 */
using UnityEngine;

public class SushiGroup : MonoBehaviour {
    enum SushiGroupState
    {
        wait,
        move,
        moveOver
    }

    private GameObject objDest;
    private SushiGroupState sushiGroupState;

    private Vector2 destPos = Vector2.zero;
    private Vector2 disToDest = Vector2.zero;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        switch(sushiGroupState)
        {
            case SushiGroupState.move:
                UpdateMove();
                break;
        }
	}

    void UpdateMove()
    {
        Vector2 curPos = transform.position;
        Vector2 newPos = Vector2.MoveTowards(curPos, destPos, Time.deltaTime * 10f);

        transform.position = newPos;

        Vector2 dis = destPos - curPos;

        float curDis = dis.magnitude;
        // Scale is the remaining share of the trip eased toward 1: r + (1 - r) × 0.2. That gives 1
        // at the start and 0.2 on arrival; halfway gives 0.5 + 0.5 × 0.2 = 0.6.
        float scaleScale = curDis / disToDest.magnitude;
        scaleScale += (1f - scaleScale) * 0.2f;

        Vector3 scale = transform.localScale;
        scale.y = scale.z = scale.x = scaleScale ;

        transform.localScale = scale;


        // The tray stops once it is within 0.1 of its container.
        if ((destPos - newPos).magnitude <= 0.1f)
        {
            Debug.Log("移动完毕");
            // Keeps world position, rotation and scale while reparenting, so the shrunken tray
            // stays where it stopped.
            transform.SetParent(objDest.transform, true);

            Singleton<SushiManager>.Instance.ShowPhase();
            sushiGroupState = SushiGroupState.moveOver;
        }
    }

    public void MoveTo(GameObject obj)
    {
        objDest = obj;
        destPos = obj.transform.position;
        disToDest = destPos - (Vector2)transform.position;
        sushiGroupState = SushiGroupState.move;
    }
    

    
}
