/*
 * Forwards Appear and Disappear to the CutFood on the parent object, starting and ending its
 * cutting.
 */
using UnityEngine;

public class CutFoodAnimatorControl : MonoBehaviour 
{

	void Start () 
	{
	
	}

	void Update () 
	{
	
	}

	void Appear()
	{
		transform.parent.GetComponent<CutFood> ().Init ();
	}

	void Disappear()
	{
		transform.parent.GetComponent<CutFood> ().FinishedCut ();
	}
}
