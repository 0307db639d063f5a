/*
 * Moves a DragonBones sushi to a target and then plays one pinch animation for each accepted
 * pinch. MoveTo starts the slide, and on arrival SushiController.Ready is called and pinching
 * opens. Each pinch that SushiController accepts plays the next name in animationsName. The
 * animation's COMPLETE event then either reopens pinching or, after the last name, moves
 * SushiManager to its next phase.
 */
using UnityEngine;
using DragonBones;

public class Sushi : MonoBehaviour
{
    private enum SushiState
    {
        wait,           //等待
        move,           //移动
        waitToPinch,    //等待捏
        pinching,       //捏中
    }

    public UnityArmatureComponent boneSushi;
    public string[] animationsName;

    SushiState sushiState;
    int pinchCount;
    Vector2 destPos = Vector2.zero;
    float moveSpeed = 10;

    // Use this for initialization
    void Start()
    {
        // The COMPLETE listener decides what follows each pinch animation, so without it pinching
        // never reopens.
        boneSushi.AddEventListener(EventObject.COMPLETE, FinishedAnimation);
    }

    // Update is called once per frame
    void Update()
    {
        switch (sushiState)
        {
            case SushiState.move:
                UpdateMove();
                break;
            case SushiState.waitToPinch:
                UpdatePinch();
                break;
        }
    }

    void UpdateMove()
    {
        Vector2 currentPos = boneSushi.transform.position;
        Vector2 pos = Vector2.MoveTowards(currentPos, destPos, Time.deltaTime * moveSpeed);
        boneSushi.transform.position = pos;
        var dis = currentPos - destPos;
        // Checked against the position before this frame's step, then snapped exactly to destPos.
        if (dis.magnitude <= 0.1f)
        {
            boneSushi.transform.position = destPos;
            Singleton<SushiController>.Instance.Ready();
            Singleton<TipsFinger>.Instance.Show(destPos + Vector2.right * 2);
            sushiState = SushiState.waitToPinch;
        }
    }

    void UpdatePinch()
    {
        // Any mouse release, wherever it lands, counts as a pinch attempt.
        if (Input.GetMouseButtonUp(0))
        {
            Pinch();
        }
    }

    public void MoveTo(Vector2 destPos)
    {
        this.destPos = destPos;
        sushiState = SushiState.move;
    }

    public void Pinch()
    {
        if (sushiState != SushiState.waitToPinch)
            return;

        if (Singleton<SushiController>.Instance.Pinch(this))
        {
            pinchCount++;
            // pinchCount is raised first, so the first pinch plays index 0; playing it once makes
            // COMPLETE fire when it ends.
            boneSushi.animation.Play(animationsName[pinchCount - 1], 1);
            AudioManager.Instance.PlayEffect("捏寿司");
            Singleton<SushiCamera>.Instance.BiggerAndSmaller();
            // Waiting here ignores further releases until the animation completes.
            sushiState = SushiState.wait;
        }
    }

    void FinishedAnimation(string type, EventObject eventObj)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                // With three names, the completion after the third pinch ends pinching; the
                // earlier completions return to waitToPinch.
                if (pinchCount >= animationsName.Length)
                {
                    Singleton<SushiManager>.Instance.NextPhase();
                    Singleton<SushiController>.Instance.PinchOver();
                }
                else
                {
                    Singleton<SushiController>.Instance.WaitToPinch();
                    sushiState = SushiState.waitToPinch;
                }
                break;
        }
    }
}
