using UnityEngine;

public class MovingTransitionable : Transitionable {
	public Vector3 movementVector;
	
	private Vector3 start;
	// Use this for initialization
	void Start () {
		start = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void Transition(float delta)
	{
		transform.position = start + movementVector * delta;
	}
}
