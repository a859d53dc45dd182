/*
 * Drives one transition at a time by feeding a progress value from 0 to 1 to each registered
 * Transitionable every frame, taken either from elapsed time on a timer or from a target's x
 * position between two bounds. The static start methods set the mode and list through the
 * singleton, so Awake must have run first, and starting a new transition replaces any running one.
 */
using UnityEngine;

public class FeelTransitionManager : MonoBehaviour
{
	public enum TransitionStates{NONE, TIME, SPACE}
	public TransitionStates transitionState = TransitionStates.NONE;
	
	public float delta = 0;
	
	public MELLARIATimer transitionTimer;
	public float transitionMinX;
	public float transitionMaxX;
	public Transform transitionTargetTransform;
	
	public Transitionable[] transitionables;
	public static FeelTransitionManager singleton;
	
	// Use this for initialization
	void Awake ()
	{
		singleton = this;
		transitionTimer.Restart();
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch (transitionState)
		{
			case TransitionStates.NONE:
				delta = 0;
				break;
			 case TransitionStates.TIME:
				delta = transitionTimer.PercentDone();
			    Transition();
				break;
			case TransitionStates.SPACE:
				// Example: minX 0, maxX 10 and target x 4 give 0.4; moving past maxX clamps to 1
				// and ends the transition.
				delta = Mathf.Clamp01( (transitionTargetTransform.position.x - transitionMinX) / (transitionMaxX - transitionMinX) );
			    Transition();
				break;
		}
	}
	
	private void Transition ()
	{
		foreach (Transitionable t in transitionables)
		{
			t.Transition(delta);
		}

		// The transitionables receive delta 1 before the list is cleared, so they can commit their
		// final state.
		if (delta >= 1)
		{
			transitionState = TransitionStates.NONE;
			transitionables = new Transitionable[]{};
		}
	}
	
	public static void StartTransitionThroughTime (float time, params Transitionable[] transitionables)
	{
		Debug.Log ("Time Transition");
		singleton.transitionTimer = new MELLARIATimer(time);
		singleton.transitionables = transitionables;
		singleton.transitionState = TransitionStates.TIME;
	}
	
	public static void StartTransitionThroughSpace (float minX, float maxX, Transform target,  Transitionable[] transitionables)
	{
		Debug.Log ("Space Transition");
		singleton.transitionMinX = minX;
		singleton.transitionMaxX = maxX;
		singleton.transitionTargetTransform = target;
		singleton.transitionables = transitionables;
		singleton.transitionState = TransitionStates.SPACE;
	}
}
