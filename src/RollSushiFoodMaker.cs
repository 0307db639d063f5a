/*
 * Acts as a food dispenser: a click on this object's own 2D collider spawns prefFood at its
 * position and calls RollSushi.Move on the copy, so the new piece follows the pointer at once
 * while the button is held.
 */
using UnityEngine;

public class RollSushiFoodMaker : MonoBehaviour
{
    public GameObject prefFood;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
            if (hit && hit.collider.gameObject == gameObject)
            {
                Debug.Log("点中" + gameObject.name);
                AudioManager.Instance.PlayEffect("按钮");
                var obj = Instantiate(prefFood);
                obj.transform.position = transform.position;
                var rs = obj.GetComponent<RollSushi>();
                rs.Move();
            }
        }
    }
}
