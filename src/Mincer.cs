/*
 * Drives a DragonBones mincer through closing the lid and cranking the handle. LidOn plays the lid
 * animation once, and its complete event calls Mixing, which freezes the handle animation at its
 * first frame and enables cranking. Each press fixes a pivot so that the cursor lies rotateRadius
 * away from it at the handle's current angle. Clockwise dragging around that pivot adds to
 * angleMove, which scrubs the handle animation. Every full 360 degrees uses up one of roundCount,
 * and at zero the mincer plays Idle and stops taking input.
 */
using UnityEngine;
using DragonBones;

public class Mincer : Singleton<Mincer> {
    enum MincerState
    {
        idle,
        lidOn,
        mixing,
        blend
    }

    public UnityArmatureComponent mincerBone;
    public int roundCount = 5;
    /// <summary>
    /// Clockwise turn built up within the current round, from 0 to just under 360 degrees; it maps
    /// onto the handle animation's timeline.
    /// </summary>
    private float angleMove = 0f;//用来控制 递增
    /// <summary>
    /// Cursor angle around the pivot on the previous frame, in degrees from -180 to 180.
    /// </summary>
    private float lastAngle = 0f;
    public float rotateRadius = 1f;
    private Vector2 rotatePos = Vector2.zero;
    private MincerState mincerState;

    private DragonBones.AnimationState curAnimationState;
	// Use this for initialization
	void Start () {
        mincerBone.AddEventListener("complete", FinishedAnimation);
        mincerBone.animation.Play("Idle2", 0);
    }
	
	// Update is called once per frame
	void Update () {
        switch(mincerState)
        {
            case MincerState.mixing:
                UpdateMixing();
                break;
        }
	}

    void UpdateMixing()
    {
        if(Input.GetMouseButtonDown(0))
        {
            Vector2 worldMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            curAnimationState = mincerBone.animation.Play("BlendHandleRotate", 1);
            // Converts the built-up turn into animation time, and curAngle converts it back, so
            // curAngle equals angleMove whenever totalTime is non-zero.
            float playTime = angleMove / 360 * curAnimationState.totalTime;
            mincerBone.animation.GotoAndStopByTime("BlendHandleRotate", playTime);
            float curAngle = playTime / curAnimationState.totalTime * 360;

            // Maps handle progress to a screen angle that starts straight down and goes clockwise,
            // wrapped into range. For example, angleMove 120 gives -210, which wraps to 150.
            lastAngle = -90f - curAngle;
            if (lastAngle < -180f)
                lastAngle += 360;

            float angle = lastAngle * Mathf.PI / 180;
            // Places the pivot so the pressed point sits exactly rotateRadius from it at
            // lastAngle, which keeps the drag continuous with the handle's pose.
            rotatePos = worldMousePos - new Vector2(rotateRadius * Mathf.Cos(angle), rotateRadius * Mathf.Sin(angle));

            Debug.Log("当前角度为:" + lastAngle);
            Debug.Log("手指位置:" + worldMousePos + "旋转中心为" + rotatePos);
        }
        else if(Input.GetMouseButton(0))
        {
            Vector2 worldMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 disMouseRotatePos = (worldMousePos - rotatePos);
            // Acos gives 0 to 180 degrees, and the sign of y extends that to -180 to 180.
            float cosAngle = Mathf.Acos(disMouseRotatePos.x / disMouseRotatePos.magnitude) * 180 / Mathf.PI;
            cosAngle = disMouseRotatePos.y < 0 ? -cosAngle : cosAngle;
            // Movement counts only while both samples fall in the same half, upper or lower, so
            // the jump across ±180 is never read as a near-full turn. A step that crosses between
            // halves only updates lastAngle.
            if(lastAngle > 0 && cosAngle > 0)
            {

                // A falling angle means clockwise motion, and counterclockwise dragging adds
                // nothing. For example, lastAngle 60 and cosAngle 45 add 15 degrees.
                if (lastAngle > cosAngle)
                {
                    float offsetAngle = lastAngle - cosAngle;
                    angleMove += offsetAngle;

                    if (angleMove >= 360)
                    {
                        angleMove = angleMove % 360;
                        // roundCount is a public field counted down in place, so after finishing
                        // it stays at zero or below.
                        roundCount--;
                        if (roundCount <= 0)
                        {
                            curAnimationState = mincerBone.animation.Play("Idle", 0);
                            mincerState = MincerState.idle;
                            return;
                        }
                            
                    }

                    curAnimationState = mincerBone.animation.Play("BlendHandleRotate", 1);
                    float playTime = angleMove / 360 * curAnimationState.totalTime;
                    mincerBone.animation.GotoAndStopByTime("BlendHandleRotate", playTime);

                    
                }
            }
            else if(lastAngle < 0 && cosAngle < 0)
            {
                if (lastAngle > cosAngle)
                {
                    float offsetAngle = lastAngle - cosAngle;
                    angleMove += offsetAngle;

                    if (angleMove >= 360)
                    {
                        angleMove = angleMove % 360;
                        roundCount--;
                        if (roundCount <= 0)
                        {
                            curAnimationState = mincerBone.animation.Play("Idle", 0);
                            mincerState = MincerState.idle;
                            return;
                        }
                            
                    }

                    curAnimationState = mincerBone.animation.Play("BlendHandleRotate", 1);
                    float playTime = angleMove / 360 * curAnimationState.totalTime;
                    mincerBone.animation.GotoAndStopByTime("BlendHandleRotate", playTime);
                }

            }
            lastAngle = cosAngle;

        }
    }

    /// <summary>
    /// 阶段1
    /// </summary>
    public void LidOn()
    {
        curAnimationState = mincerBone.animation.Play("LidOn", 1);
        mincerState = MincerState.lidOn;

    }

    /// <summary>
    /// 阶段2
    /// </summary>
    public void Mixing()
    {
        // Frozen at time 0, so the handle shows its starting pose until the first drag.
        curAnimationState = mincerBone.animation.GotoAndStopByTime("BlendHandleRotate", 0f);
        
        mincerState = MincerState.mixing;
        
    }
    void FinishedAnimation(string type, EventObject eventObj)
    {
        switch (type)
        {
            case "complete":
                switch (eventObj.animationState.name)
                {
                    case "LidOn":
                        Mixing();
                        break;
                }
                break;
        }
    }
}
