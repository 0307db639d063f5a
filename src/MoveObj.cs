/*
 * Lets the player drag a physics block along the one axis set by moveDirection, and later slides
 * it out. OnPointerDown records the offset from the pointer to the block and unfreezes one axis.
 * FixedUpdate then moves the Rigidbody2D to the pointer plus that offset until the pointer is
 * released or leaves the object, and either of those refreezes both axes. Finished switches the
 * block to a constant slide in the given direction, and the pointer handlers ignore that state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveObj : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler
{
    private enum MoveObjState
    {
        wait,
        moving,
        finished,
    }

    public GameObject objMove;
    public GameObject objTips;
    public MoveDirection moveDirection;

    private MoveObjState moveObjState;
    /// <summary>
    /// Slide speed, in world units per second, used by UpdateFinished.
    /// </summary>
    private float finishedMoveSpeed = 4;
    private Vector2 finishedMoveDt = Vector2.zero;
    private Vector2 right = new Vector2(1, 0);
    /// <summary>
    /// Offset from the pointer's world point to the block at press time, so the block keeps its
    /// grab point instead of jumping under the pointer.
    /// </summary>
    private Vector3 dis = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        Wait();
    }

    void FixedUpdate()
    {
        switch (moveObjState)
        {
            case MoveObjState.wait:
                UpdateWait();
                break;
            case MoveObjState.moving:
                UpdateMoving();
                break;
            case MoveObjState.finished:
                UpdateFinished();
                break;
        }
    }

    void UpdateWait()
    {
    }

    void UpdateMoving()
    {
        Vector3 ydpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 movePos = objMove.transform.position;
        // Only the axis chosen by moveDirection changes; the other axis keeps the block's current
        // value.
        switch (moveDirection)
        {
            case MoveDirection.leftRight:
                movePos.x = ydpos.x;
                movePos.x += dis.x;
                break;
            case MoveDirection.UpDown:
                movePos.y = ydpos.y;
                movePos.y += dis.y;
                break;
        }
        objMove.transform.GetComponent<Rigidbody2D>().MovePosition(movePos);
    }

    void UpdateFinished()
    {
        Vector3 movePos = objMove.transform.position;
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so with a 0.02 s step and speed 4,
        // a block moving right gains 0.08 units per step.
        movePos += (Vector3)(finishedMoveDt * Time.deltaTime * finishedMoveSpeed);
        objMove.transform.GetComponent<Rigidbody2D>().MovePosition(movePos);
    }

    private void Wait()
    {
        dis = Vector3.zero;
        objTips.SetActive(false);
        // Freezing both position axes holds the block in place while it is not being dragged.
        objMove.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
        moveObjState = MoveObjState.wait;
    }

    public void Finished(FinishedDirection moveDt)
    {
        // Only moveRight is mapped; any other value leaves finishedMoveDt as it was, and it starts
        // at zero.
        switch (moveDt)
        {
            case FinishedDirection.moveRight:
                finishedMoveDt = right;
                break;
        }
        dis = Vector3.zero;
        objTips.SetActive(false);
        // Wait froze both axes; the block slides out along x.
        objMove.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
        moveObjState = MoveObjState.finished;
    }

    #region 鼠标
    public void OnPointerDown(PointerEventData eventData)
    {
        // Presses are ignored while a drag is already running or after Finished.
        if (moveObjState != MoveObjState.wait)
            return;

        AudioManager.Instance.PlayEffect("寿司华容道移动");

        dis = objMove.transform.position - Camera.main.ScreenToWorldPoint(eventData.position);
        switch (moveDirection)
        {
            case MoveDirection.leftRight:
                objMove.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
                break;
            case MoveDirection.UpDown:
                objMove.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX;
                break;
        }
        objTips.SetActive(true);
        moveObjState = MoveObjState.moving;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (moveObjState != MoveObjState.moving)
            return;

        Wait();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the object's pointer area ends a drag the same way a release does.
        if (moveObjState != MoveObjState.moving)
            return;

        Wait();
    }
    #endregion
}
