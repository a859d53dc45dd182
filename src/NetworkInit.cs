/*
 * Component that needs a NetworkView on its object and stores a server address string.
 */
using UnityEngine;

[RequireComponent(typeof(NetworkView))]
public class NetworkInit : BaseBehaviour {
	
	private string serverIp = "127.0.0.1";
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
