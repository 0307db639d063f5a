/*
 * Moves and animates two DragonBones hands for pinching sushi. Ready slides the right hand to
 * rightHandReadyPos, after which it waits to pinch. Pinch plays the Start animation on both hands
 * only from that waiting state and reports whether it did. PinchOver returns both hands to Idle
 * and slides the right hand back to rightHandWaitPos, ending in wait.
 */
using UnityEngine;
using DragonBones;

public class SushiController : Singleton<SushiController> {
    private enum SushiControllerState
    {
        wait,
        ready,
        waitToPinch,
        pinching,
        pinchOver
    }
    public UnityArmatureComponent boneLeftHand;
    public UnityArmatureComponent boneRightHand;

    private SushiControllerState sushiControllerState;

    public Vector2 rightHandWaitPos = Vector2.zero;
    public Vector2 rightHandReadyPos = Vector2.zero;
    /// <summary>
    /// World units per second for both right-hand slides.
    /// </summary>
    private float rightHandMoveSpeed = 20f;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        switch (sushiControllerState)
        {
            case SushiControllerState.ready:
                UpdateReady();
                break;
            case SushiControllerState.pinchOver:
                UpdatePinchOver();
                break;
        }
	}

    void UpdateReady()
    {
        Vector2 curPos = boneRightHand.transform.position;
        Vector2 newPos = Vector2.MoveTowards(curPos, rightHandReadyPos, Time.deltaTime * rightHandMoveSpeed);
        boneRightHand.transform.position = newPos;
        // The check uses the position from before this frame's step, so the state changes on the
        // frame after the hand is within 0.1.
        if ((curPos - rightHandReadyPos).magnitude <= 0.1f)
        {
            sushiControllerState = SushiControllerState.waitToPinch;
        }
    }

    void UpdatePinchOver()
    {
        Vector2 curPos = boneRightHand.transform.position;
        Vector2 newPos = Vector2.MoveTowards(curPos, rightHandWaitPos, Time.deltaTime * rightHandMoveSpeed);
        boneRightHand.transform.position = newPos;
        if ((curPos - rightHandWaitPos).magnitude <= 0.1f)
        {
            sushiControllerState = SushiControllerState.wait;
        }
    }

    public bool Pinch(Sushi sushi)
    {

        // Returning false lets the caller tell that a pinch was refused; calls made during a slide
        // or an ongoing pinch are refused.
        if(sushiControllerState != SushiControllerState.waitToPinch)
        {
            return false;
        }

        boneLeftHand.animation.Play("Start", 1);
        boneRightHand.animation.Play("Start", 1);

        sushiControllerState = SushiControllerState.pinching;
        return true;
    }

    public void WaitToPinch()
    {
        // Idle is played with a play count of 0 here, unlike the single-play Start.
        boneLeftHand.animation.Play("Idle", 0);
        boneRightHand.animation.Play("Idle", 0);
        sushiControllerState = SushiControllerState.waitToPinch;
    }

    public void PinchOver()
    {
        boneLeftHand.animation.Play("Idle", 0);
        boneRightHand.animation.Play("Idle", 0);
        sushiControllerState = SushiControllerState.pinchOver;
    }

    public void Ready()
    {
        sushiControllerState = SushiControllerState.ready;
    }
}
