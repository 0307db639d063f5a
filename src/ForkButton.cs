/*
 * On mouse release, casts a ray from the main camera through the cursor and logs when the first 2D
 * collider it hits belongs to this object.
 */
using UnityEngine;

public class ForkButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Physics2D.Raycast returns the first hit, and the RaycastHit2D tests true only when
            // it hit a collider.
            RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction);
            if(hit2D)
            {
                if(hit2D.collider.gameObject == gameObject)
                {
                    Debug.Log("点中" + gameObject.name);
                }
            }
        }
    }
}
