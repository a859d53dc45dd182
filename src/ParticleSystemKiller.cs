/*
 * Caches the attached ParticleSystem on Start, then checks it every frame and destroys the
 * GameObject once it has stopped.
 */
using UnityEngine;

public class ParticleSystemKiller : MonoBehaviour 
{
	ParticleSystem particleGen;
	// Use this for initialization
	void Start ()
	{
		particleGen = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( particleGen.isStopped )
		{
			Object.Destroy( gameObject );
		}
	}
}
