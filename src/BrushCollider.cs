/*
 * Reports each brush trigger contact with a tagged point to BrushColliderManager, then deactivates
 * that point so it reaches HiddenCollider at most once.
 */
using UnityEngine;

public class BrushCollider : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log(collision.gameObject.name);
        switch (collision.tag)
        {
            case "摊米点":
                Singleton<BrushColliderManager>.Instance.HiddenCollider();
                collision.gameObject.SetActive(false);
                break;
            default:
                break;

        }
    }
}
