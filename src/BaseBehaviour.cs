/*
 * Base for the game's behaviours: switches its own GameObject on or off and takes an alpha that
 * subclasses apply to what they draw.
 */
using UnityEngine;

public class BaseBehaviour : MonoBehaviour {

	public void SetActive(bool state) {
		gameObject.SetActive(state);
	}

	public virtual void SetAlpha(float alpha) {
	}
}
