using UnityEngine;

public class DoNotCollide : MonoBehaviour {
	public GameObject object1 = null;
	public GameObject object2 = null;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
