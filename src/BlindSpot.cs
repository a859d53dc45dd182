/*
 * Trigger zone that reports any entering collider tagged Player to the scene handler.
 */
using UnityEngine;

public class BlindSpot : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if(other.transform.tag.Equals("Player")) {
			GameSceneHandler.Instance.PlayerHitBlindspot(other.GetComponent<PlatformerControl>());
		}
	}
}
