using UnityEngine;

/// <summary>
/// Removes its object delayDestoryTime seconds after Start.
/// </summary>
public class Ef_DestorySelf : MonoBehaviour {

    public float delayDestoryTime = 1f;

    // Use this for initialization
    void Start () {

        Destroy(gameObject, delayDestoryTime);
    }

}
