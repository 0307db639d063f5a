/*
 * A draggable bowl that pours into the mincer. Clicking it starts a drag that follows the cursor,
 * and releasing it elsewhere sends it back to its start position in Idle. Touching a trigger
 * tagged as the mincer during a drag starts the Pour animation and slides the bowl to pourPos.
 * When Pour completes, the bowl calls Mincer.LidOn and destroys itself.
 */
using UnityEngine;
using DragonBones;

public class MincerBow : MonoBehaviour {
    enum BowState
    {
        idle,
        move,
        pour,
        finished
    }

    public UnityArmatureComponent bowBone;

    private Vector2 originPos = Vector2.zero;

    private BowState bowState;

    public Vector2 pourPos = Vector2.zero;
    // Use this for initialization
    void Start () {
        // The start position is captured before any drag, so a missed drop always snaps back to
        // where the bowl was placed in the scene.
        originPos = transform.position;
        bowBone.AddEventListener("complete", FinishedAnimation);
        Idle();
    }
	
	// Update is called once per frame
	void Update () {
        switch (bowState)
        {
            case BowState.idle:
                UpdateIdle();
                break;
            case BowState.move:
                UpdateMove();
                break;
            case BowState.pour:
                UpdatePour();
                break;
            case BowState.finished:
                break;
        }
	}

    void UpdateIdle()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray castPoint = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(castPoint.origin, castPoint.direction);
            if (hit && hit.collider.gameObject == gameObject)
            {
                Debug.Log("点中" + gameObject.name);
                bowState = BowState.move;
            }
        }
    }

    void UpdateMove()
    {
        transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if(Input.GetMouseButtonUp(0))
        {
            transform.position = originPos;
            // Idle also resets the state, so the bowl can be picked up again.
            Idle();
        }
    }

    void UpdatePour()
    {
        Vector2 curPos = transform.position;
        // Moves at most 10 world units per second and stops exactly on pourPos; only the
        // animation's complete event ends this state.
        Vector2 newPos = Vector2.MoveTowards(curPos, pourPos, Time.deltaTime * 10f);
        transform.position = newPos;
    }

    void Idle()
    {
        bowBone.animation.Play("Idle", 1);
        bowState = BowState.idle;
    }

    void Pour()
    {

        bowBone.animation.Play("Pour", 1);
        bowState = BowState.pour;

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Ignores overlaps unless the bowl is being dragged, so a bowl resting next to the mincer
        // does not pour.
        if (bowState != BowState.move)
            return;

        switch (collision.tag)
        {
            case "搅拌机":
                Pour();
                break;
        }
    }

    void FinishedAnimation(string type, EventObject eventObj)
    {
        switch (type)
        {
            case "complete":
                switch (eventObj.animationState.name)
                {
                    case "Pour":
                        Singleton<Mincer>.Instance.LidOn();
                        GameObject.DestroyObject(gameObject);
                        break;
                }
                break;
        }
    }
}
