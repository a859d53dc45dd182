/*
 * Destroys its own GameObject on Start, only when destructionEnabled is set.
 */
using UnityEngine;

public class DestroyAtStart : MonoBehaviour 
{
	public bool destructionEnabled;
	// Use this for initialization
	void Start () 
	{
		if( destructionEnabled )
			Object.Destroy( gameObject );
	}
}
