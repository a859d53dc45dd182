using UnityEngine;

public class ChatTrigger : MonoBehaviour {
	public Transform parent;

	void Start() {
		parent = transform.parent;
	}

	void OnTriggerEnter(Collider other){
		//if trigger is the player and it isn't the character this trigger belongs to
		if (other.transform.tag.Equals("Player") && other.transform != parent) {
			Debug.Log("CHAT!");
			GameSceneHandler.Instance.ChatStarted();
			collider.enabled = false;
		}
	}

}
