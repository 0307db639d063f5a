/*
 * Hides the bottle in Awake, before any Start runs.
 */
using UnityEngine;

public class JigsawPuzzle : MonoBehaviour
{
    public GameObject bottle;
    public GameObject[] foods;

    private void Awake()
    {
        bottle.SetActive(false);
    }

    void Update()
    {

    }
}
