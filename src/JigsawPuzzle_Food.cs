/*
 * Lets the player drag a food piece onto its matching shadow slot. A click on the piece starts
 * dragging, and releasing it before a match returns it toward its pickup point. Touching an object
 * whose tag is this piece's tag plus a fixed suffix hides that slot, plays the finish animation
 * and counts a match on the manager. The piece then glides onto the slot and stays there.
 */
using UnityEngine;

public class JigsawPuzzle_Food : MonoBehaviour
{
    enum FoodState
    {
        wait,
        matching,
        matched,
        disable,
        moveToDest,
    }
    FoodState foodState;
    /// <summary>
    /// World position at pickup, used as the target of the return step on release.
    /// </summary>
    Vector3 defaultPos;
    GameObject objDest;

    /// <summary>
    /// Maximum distance of the return step. Within 10 units, the piece lands on defaultPos at once.
    /// </summary>
    private readonly float step = 10f;

    // Update is called once per frame
    void Update()
    {
        switch (foodState)
        {
            case FoodState.wait:
                UpdateWait();
                break;

            case FoodState.matching:
                UpdateMatching();
                break;

            case FoodState.matched:
                break;

            case FoodState.disable:
                break;

            case FoodState.moveToDest:
                UpdateMoveToDest();
                break;
        }
    }

    void UpdateWait()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D mouseHit = Physics2D.Raycast(mouseRay.origin, mouseRay.direction);//获取射线碰撞信息
            if (mouseHit)
            {
                if (mouseHit.collider.gameObject == this.gameObject)
                {
                    Singleton<AudioManager>.Instance.PlayEffect("按钮");
                    defaultPos = mouseHit.collider.gameObject.transform.position;
                    foodState = FoodState.matching;
                }
            }
        }
    }


    void UpdateMatching()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0;
        transform.position = pos;
        // Each dragged frame raises the shared sorting order by one, so the held piece draws above
        // everything placed before it.
        gameObject.GetComponent<SpriteRenderer>().sortingOrder = JigsawPuzzleManager.Instance().orderInLayer + 1;
        JigsawPuzzleManager.Instance().orderInLayer = gameObject.GetComponent<SpriteRenderer>().sortingOrder;

        if (Input.GetMouseButtonUp(0))
        {
            gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, defaultPos, step);
            foodState = FoodState.wait;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (foodState == FoodState.matching)
        {
            if (other.gameObject.tag == this.gameObject.tag + "阴影")
            {
                objDest = other.gameObject;
                // The slot is hidden, but its transform is kept in objDest as the glide target.
                other.gameObject.SetActive(false);
                GetComponent<Animator>().SetBool("isFinish", true);
                JigsawPuzzleManager.Instance().matchedNum++;
                foodState = FoodState.moveToDest;
            }
        }
    }

    void UpdateMoveToDest()
    {
        Vector2 pos = transform.position;
        // Moves at 6 units per second. Once a frame's step is 0.01 or less, the piece has arrived:
        // it snaps onto the slot and stops updating.
        Vector2 tmpPos = Vector2.MoveTowards(pos, objDest.transform.position, Time.deltaTime * 6);
        transform.position = tmpPos;
        if ((pos - tmpPos).magnitude <= 0.01f)
        {
            Singleton<AudioManager>.Instance.PlayEffect("摆1");
            transform.position = objDest.transform.position;
            foodState = FoodState.matched;
        }

    }

}
