using UnityEngine;

/// <summary>
/// A coin the customer pays; tapping it collects it.
/// </summary>
public class Gold : MonoBehaviour
{
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction);
            //点中了金币
            if (hit2D && hit2D.collider.gameObject == gameObject)
            {
                Singleton<GoldManager>.Instance.AddGold(1);
                Singleton<ResturantRole>.Instance.RemoveGold();
                Destroy(gameObject);
            }
        }
    }
}
