using UnityEngine;

/// <summary>
/// Carries no behaviour; its methods are empty.
/// </summary>
public class CookManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
