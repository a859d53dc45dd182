/*
 * Hides its object on Start by disabling its renderer while leaving the object active.
 */
using UnityEngine;

public class DisableRendererAtStart : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		renderer.enabled = false;
	}
}
