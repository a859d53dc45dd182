/*
 * Deactivates its GameObject on Start, which also makes its children inactive.
 */
using UnityEngine;

public class DisableAtStart : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () 
	{
		gameObject.SetActive( false );
	}
}
