/*
 * Moves a fire-level marker along its local x axis at a signed speed that the fire buttons change,
 * and reacts as it enters or leaves a trigger tagged as the target zone. Entering sets the normal
 * sprite, calls CookShow.AddCookTime and FirePointMove.ContinueExcept, and sets IsOnFire. Leaving
 * sets the upset sprite, calls Wait and PauseExcept, and clears IsOnFire.
 */
using UnityEngine;

public class CookHandler : Singleton<CookHandler> {
    public float minX = 0f;
    public float maxX = 1f;
    public float fireAddSpeed = 1f;
    public float fireReduceSpeed = 1f;
    public bool IsOnFire = false;
    public Sprite normal;
    public Sprite upset;
    enum CookHandlerState
    {
        disable,
        wait,
        fire,
        finished
    }
    private CookHandlerState cookHandlerState;
	// Use this for initialization
	void Start () {
        OpenFire();
	}
	
	// Update is called once per frame
	void Update () {
        switch(cookHandlerState)
        {
            case CookHandlerState.fire:
                UpdateFire();
                break;
        }
	}

    void UpdateFire()
    {
        Vector2 curPos = transform.localPosition;
        // Net speed is fireAddSpeed minus fireReduceSpeed. With both at 1 the marker stands still,
        // and after two AddFire calls it drifts 0.34 units per second, clamped to [minX, maxX].
        curPos.x += Time.deltaTime * (fireAddSpeed - fireReduceSpeed);
        if (curPos.x <= minX)
            curPos.x = minX;
        if (curPos.x >= maxX)
            curPos.x = maxX;
        transform.localPosition = curPos;

    }

    public void OpenFire()
    {
        cookHandlerState = CookHandlerState.fire;
    }

    public void AddFire()
    {
        fireAddSpeed += 0.17f;
    }

    public void ReduceFire()
    {
        // Takes 0.17 off the same fireAddSpeed that AddFire raises, so one add and one reduce
        // cancel out.
        fireAddSpeed -= 0.17f;
    }

    public void Cooked()
    {
        // Leaves the fire state, so Update stops moving the marker where it is.
        cookHandlerState = CookHandlerState.finished;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "火候点":
                GetComponent<SpriteRenderer>().sprite = normal;
                Singleton<CookShow>.Instance.AddCookTime();
                Singleton<FirePointMove>.Instance.ContinueExcept();
                IsOnFire = true;
                break;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "火候点":
                GetComponent<SpriteRenderer>().sprite = upset;
                Singleton<CookShow>.Instance.Wait();
                Singleton<FirePointMove>.Instance.PauseExcept();
                IsOnFire = false;
                break;
        }
    }
}
