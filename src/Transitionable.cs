using UnityEngine;

public class Transitionable : MonoBehaviour {
	// Use this for initialization
	protected virtual void Start () {
	
	}
	
	// Update is called once per frame
	protected virtual void Update () {
	
	}
	
	public virtual void Awake()
	{
	}
	
	public virtual void Transition(float delta)
	{
	}
}
