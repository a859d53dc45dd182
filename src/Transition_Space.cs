/*
 * When a Player-tagged collider enters the trigger, starts a spatial transition whose progress
 * follows target's x between the two marker transforms, so target need not be the collider that
 * entered.
 */
using UnityEngine;

public class Transition_Space : MonoBehaviour {
	public Transform transitionStartPos;
	public Transform transitionEndPos;
	public Transitionable[] transitionables;
	public Transform target;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
			FeelTransitionManager.StartTransitionThroughSpace(	transitionStartPos.position.x, 
			                                                  	transitionEndPos.position.x, 
			                                                  	target,
			                                                 	transitionables);
		}
    }
}
