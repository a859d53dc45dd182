/*
 * An empty DialogueBox that only reserves a set height: it draws no lines and ignores alpha.
 */
using UnityEngine;

public class Spacer : DialogueBox {
	
	private float height;

	public override void RepositionLines () {
	}
	
	public override float GetHeight () {
		return height;
	}

	public void SetHeight(float height) {
		this.height = height;
	}

	public override void SetAlpha(float normalizedAlpha) {

	}
}
