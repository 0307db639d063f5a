/*
 * Clicking this object spawns a sushi into the current group at this object's position and calls
 * its MoveTo with Vector2.zero. It then closes the finger tip and the phase prompt and pulls the
 * camera back.
 */
using UnityEngine;

public class SushiMaker : MonoBehaviour {
    public GameObject prefSushi;

    public bool isDestory;

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            Ray castPoint = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(castPoint.origin, castPoint.direction);
            if (hit && hit.collider.gameObject == gameObject)
            {
                Debug.Log("点中" + gameObject.name);

                Singleton<AudioManager>.Instance.PlayEffect("按钮");

                GameObject newSushi = GameObject.Instantiate(prefSushi);
                // Parented without keeping world position, then placed explicitly at the maker's
                // world position.
                newSushi.transform.SetParent(Singleton<SushiManager>.Instance.GetCurSushiGroup().transform, false);
                newSushi.transform.position = transform.position;
                newSushi.GetComponent<Sushi>().MoveTo(Vector2.zero);

                TipsFinger.Instance.Close();
                // Raises the new sushi's sorting order by the current phase number, so sushi from
                // later phases sort higher.
                newSushi.GetComponent<Sushi>().boneSushi.sortingOrder += Singleton<SushiManager>.Instance.GetCurPhase();
                SushiCamera.Instance.SmallerAndBack();

                Singleton<SushiManager>.Instance.ClosePhaseObj();

                if (isDestory)
                    GameObject.DestroyObject(gameObject);
            }
        }
    }
}
