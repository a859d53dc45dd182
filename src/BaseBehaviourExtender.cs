/*
 * Declares an empty subclass of BaseBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class BaseBehaviourExtender : BaseBehaviour 
{
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
