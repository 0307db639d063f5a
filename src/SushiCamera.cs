/*
 * Animates the main camera for the sushi scene. BiggerAndMoveTo zooms in from orthographic size
 * 5.4 to destSize while gliding toward a corner offset. SmallerAndBack reverses that toward the
 * origin, and BiggerAndSmaller pulses the zoom a set number of times. Each call only sets a state,
 * and Update advances it every frame until it snaps to its end values and falls back to wait.
 */
using UnityEngine;

public class SushiCamera : Singleton<SushiCamera> {
    private enum CameraState
    {
        wait,
        move,
        back,
        bigSmall
    }

    public int bigSmallTimes;

    private CameraState cameraState;

    public float moveSpeed = 3f;
    public float destSize = 4f;
    private Vector2 destPos = Vector2.zero;
    private Vector2 disToDest = Vector2.zero;

    private bool bigger;
    private bool smaller;

    private int curBigSmallTimes;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    switch (cameraState)
        {
            case CameraState.move:
                UpdateMove();
                break;
            case CameraState.back:
                UpdateBack();
                break;
            case CameraState.bigSmall:
                UpdateBigSmall();
                break;
        }
	}

    void UpdateMove()
    {
        Vector3 curPos = transform.position;
        // Lerp with factor deltaTime*moveSpeed closes a fixed share of the remaining gap each
        // frame, so the motion slows near the target and needs the 0.01 snap to finish.
        Vector3 newPos =  (Vector3)Vector2.Lerp(curPos, destPos, Time.deltaTime * moveSpeed);
        newPos.z = curPos.z;
        transform.position = newPos;

        Camera dragonCamera = Camera.main;

        Vector2 dis = (Vector2)curPos - destPos;
        // Size follows the remaining distance linearly: 5.4 at the start and destSize on arrival.
        // With destSize 4, the halfway point gives 4 + 0.5 × 1.4 = 4.7.
        float newSize = dis.magnitude / disToDest.magnitude * (5.4f - destSize);

        dragonCamera.orthographicSize = destSize + newSize;
        if(((Vector2)curPos - destPos).magnitude <= 0.01f)
        {
            cameraState = CameraState.wait;
            transform.position = new Vector3(destPos.x,destPos.y, -10);
            dragonCamera.orthographicSize = destSize;
        }
    }

    void UpdateBack()
    {
        Vector3 curPos = transform.position;
        Vector3 newPos = (Vector3)Vector2.Lerp(curPos, Vector2.zero, Time.deltaTime * moveSpeed);
        newPos.z = curPos.z;
        transform.position = newPos;

        Camera dragonCamera = Camera.main;

        // Still measured from destPos, so moving back toward the origin grows the size from
        // destSize toward 5.4.
        Vector2 dis = (Vector2)curPos - destPos;
        float newSize = dis.magnitude / disToDest.magnitude  * (5.4f - destSize);

        dragonCamera.orthographicSize = destSize + newSize;
        if (((Vector2)curPos - Vector2.zero).magnitude <= 0.01f)
        {
            cameraState = CameraState.wait;
            transform.position = new Vector3(0, 0, -10);
            dragonCamera.orthographicSize = 5.4f;
        }
    }

    void UpdateBigSmall()
    {
        Camera dragonCamera = Camera.main;
        if(!bigger)
        {
            // Zooms in at 1 unit per second down to size 5. The branch below then zooms out at 2
            // per second to 5.4 and recentres the camera before counting one pulse.
            dragonCamera.orthographicSize -= Time.deltaTime * 1f;
            if(dragonCamera.orthographicSize <= 5f)
            {
                dragonCamera.orthographicSize = 5f;
                bigger = true;
            }
        }
        else if(!smaller)
        {
            dragonCamera.orthographicSize += Time.deltaTime * 2f;
            if (dragonCamera.orthographicSize >= 5.4f)
            {
                dragonCamera.orthographicSize = 5.4f;
                Vector3 pos = dragonCamera.transform.position;
                pos.x = pos.y = 0;
                dragonCamera.transform.position = pos;
                smaller = true;

                curBigSmallTimes--;
                bigger = false;
                smaller = false;

                if(curBigSmallTimes <= 0)
                {
                    curBigSmallTimes = 0;
                    cameraState = CameraState.wait;
                }
                    
            }
        }
    }

    public void BiggerAndMoveTo(Vector2 destPos)
    {
        this.destPos = destPos;
        disToDest = (Vector2)transform.position - this.destPos;
        // The target's position only picks a direction. The camera goes to a fixed offset of 9.6
        // and 5.4 scaled by (1 - destSize/5.4), about (±2.49, ±1.4) at destSize 4, with each sign
        // taken toward the target.
        float ox =  9.6f * (1 - destSize / 5.4f);
        float oy =  5.4f * (1 - destSize / 5.4f);
        this.destPos.x = disToDest.x <= 0 ? ox : -ox;
        this.destPos.y = disToDest.y <= 0 ? oy : -oy;

        // Recomputed against the adjusted target, so the zoom ratio in UpdateMove starts at
        // exactly 1.
        disToDest = (Vector2)transform.position - this.destPos;
        cameraState = CameraState.move;
    }

    public void SmallerAndBack()
    {
        cameraState = CameraState.back;
    }

    public void BiggerAndSmaller()
    {
        curBigSmallTimes = bigSmallTimes;
        // A count of zero or less leaves the current state untouched.
        if (curBigSmallTimes <= 0)
        {
            return;
        }
        bigger = false;
        smaller = false;
        cameraState = CameraState.bigSmall;
    }
}
