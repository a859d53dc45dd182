using UnityEngine;

public class Transition_Time : MonoBehaviour {
	public float time;
	public Transitionable[] transitionables;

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
			FeelTransitionManager.StartTransitionThroughTime(time, transitionables);
		}
    }
}
