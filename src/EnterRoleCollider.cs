using DragonBones;
using UnityEngine;
using UnityEngine.UI;
public class EnterRoleCollider : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Removes the whole parent customer once it reaches a wall, so passers-by do not pile up off
    /// screen.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Wall")
        {
            Destroy(transform.parent.gameObject);
        }
    }
}
