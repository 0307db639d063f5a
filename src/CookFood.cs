/*
 * Draggable ingredient for the cooking pot. A click on it switches from waiting to following the
 * cursor, and releasing the button before touching anything snaps it back to where Init placed it.
 * Touching a trigger tagged as the pot during a drag pins it beside the pot, plays its animation,
 * particles and sound, and hands it to CookShow with waitTime, after which Update no longer moves
 * it.
 */
using UnityEngine;

public class CookFood : MonoBehaviour {
    public string audioEffectName;

    enum CookFoodState
    {
        wait,
        move,
        back,
        adding,
        finished
    }

    private CookFoodState cookFoodState;

    public ParticleSystem ps;
    public new Animator animator;
    public float waitTime = 1f;
    public int stateID = 1;

    /// <summary>
    /// Return point for a dropped drag; Init sets it, and Start calls Init with the scene position.
    /// </summary>
    Vector2 originPos = Vector2.zero;
	// Use this for initialization
	void Start () {
        Init(transform.position);
	}

    public void Init(Vector2 pos)
    {
        originPos = pos;
        transform.position = pos;
    }
	
	// Update is called once per frame
	void Update () {
        switch(cookFoodState)
        {
            case CookFoodState.wait:
                UpdateWait();
                break;
            case CookFoodState.move:
                UpdateMove();
                break;
        }
	}

    void UpdateWait()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (Singleton<CookShow>.Instance.IsCooked())
                return;

            Ray castPoint = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(castPoint.origin, castPoint.direction);
            if (hit && hit.collider.gameObject == gameObject)
            {
                cookFoodState = CookFoodState.move;
            }
        }
    }

    void UpdateMove()
    {
        // The cast to Vector2 drops the camera's z, so the dragged object stays at z 0.
        transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (Input.GetMouseButtonUp(0))
        {
            transform.position = originPos;
            cookFoodState = CookFoodState.wait;
        }
    }

    public void FinishedAdd()
    {
        cookFoodState = CookFoodState.finished;
        GameObject.DestroyObject(gameObject);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Only an ingredient that is being dragged can land in the pot, so a resting or already
        // added one ignores overlaps.
        if (cookFoodState != CookFoodState.move)
            return;

        switch (collision.tag)
        {
            case "烹调锅":
               // Pinned at an offset of (2, 2) from the pot; the adding state set below stops
               // UpdateMove from pulling it back to the cursor.
               transform.position = collision.gameObject.transform.position + new Vector3(2, 2, 0);
                animator.SetInteger("state", stateID);
                ps.Play();
                Singleton<TipsDirection>.Instance.Close();

                Singleton<AudioManager>.Instance.PlayEffect(audioEffectName);

                Singleton<CookShow>.Instance.AddCookFood(this, waitTime);
                cookFoodState = CookFoodState.adding;
                break;
        }
    }
}
