/*
 * Flags the player's entry into this trigger, then on the player's exit passes its
 * PlatformerControl to GameSceneHandler; SetState can switch the trigger off.
 */
using System;
using UnityEngine;

public class StageEnter : MonoBehaviour
{
	public bool playerIn;

	public StageEnter ()
	{
	}

	void OnTriggerEnter(Collider other) {
		if (other.transform.tag.Equals("Player")) {
			playerIn = true;
		}
	}

	void OnTriggerExit(Collider other) {
		// playerIn is never cleared, so every later player exit notifies again.
		if (other.transform.tag.Equals("Player") && playerIn) {
			GameSceneHandler.Instance.PlayerEnteringScene(other.GetComponent<PlatformerControl>());
		}

	}


	// sometimes we want to manually close this trigger
	public void SetState(bool state) {
		this.collider.enabled = state;
	}
}
