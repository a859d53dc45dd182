/*
 * A column of dialogue boxes anchored to one character, plus a separate selection box that lists
 * the player's options. Conversation adds boxes and spacers to it in turn. totalHeight tracks how
 * far down the next entry goes, and Update moves the highlight and fades in the newest box.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueLane : MonoBehaviour {
	/// <summary>
	/// Shared by every lane. Conversation.BeginDialogue sets it and selectionOffsetX before Init.
	/// </summary>
	public static int selectionDirection;
	private static float offsetX = 1f;
	private static float offsetY = 1f;
	public static float selectionOffsetX = 1f;
	private static float selectionOffsetY = -0.2f;

	public DialogueBox selectionBox;
	public List<DialogueBox> boxes;
	public DialogueBox boxPrefab;
	public Vector3 anchor;

	public Spacer spacerPrefab;

	public Transform player;

	public int selected;
	public int lastSelection;
	public int lastValidSelection;

	public float totalHeight;

	private DialogueBox lastBox;
	private float targetLocalHeight, startLocalHeight;

	public bool fadingIn;
	private Timer fadeTimer;

	private Color color;

	public void Init() {
		fadeTimer = new Timer(Conversation.Instance.fadeTime);

		totalHeight = DialogueBox.boxGap;
		selected = 0;
		lastSelection = 0;

		selectionBox = Instantiate(boxPrefab) as DialogueBox;
		selectionBox.Init();
		selectionBox.HighlightsOn();
		selectionBox.SetActive(false);
		boxes = new List<DialogueBox>();

		// The selection box is not a child of the lane, so moving the lane's transform leaves it
		// in place.
		selectionBox.transform.parent = transform.parent.parent;

		SetAnchor (player.transform.position + Vector3.up*offsetY + -Vector3.right * offsetX + -Vector3.forward);
		// Example: with direction -1 and offset 3.4, it sits 3.4 left of the player and 0.2 above.
		selectionBox.SetAnchor (
			player.transform.position 
			+ Vector3.right * selectionDirection * selectionOffsetX 
			- Vector3.up * selectionOffsetY
			+ -Vector3.forward);
	}

	void Update() {
		Debug.DrawLine(anchor, anchor + Vector3.right, Color.yellow);
		Debug.DrawLine(anchor, anchor + Vector3.up, Color.yellow);

		// Moves the highlight only when the index has changed and options exist.
		if(lastSelection != selected && selectionBox.lines.Count > 0) {
			selectionBox.lines[lastSelection].SetHighlight(false);
			selectionBox.lines[selected].SetHighlight(true);
			lastSelection = selected;
		}

		if(fadingIn) {
			lastBox.SetAlpha(fadeTimer.GetNormalizedTime());
			if(fadeTimer.StopwatchDone()) {
				fadingIn = false;
			}
		}
	}

	public void Up() {
		// Example: with three options, selected stays between 0 and 2.
		selected = Mathf.Clamp(selected-1, 0, selectionBox.lines.Count-1);
	}

	public void Down() {
		selected = Mathf.Clamp(selected+1, 0, selectionBox.lines.Count-1);
	}

	public bool Select() {
		bool ret = false;
		if(selectionBox.lines.Count > 0) {
			// This exact option text also starts elated music, sets the avatar to
			// PlatformerControl.girl and begins a transition of 1 to the ELATED feel and
			// SUMMER_ELATED palette.
			if(selectionBox.lines[selected].actualText == "Kiss me.") {
				Jukebox.PlayElatedMusic(0f);
				GameFeelManager.singleton.playerAvatar = PlatformerControl.girl;
				GameFeelManager.SetNextFeel(GameFeelManager.Feels.ELATED);
				PaletteManager.SetNextPalette(PaletteManager.Palettes.SUMMER_ELATED);
				FeelTransitionManager.StartTransitionThroughTime(1f, 
												GameFeelManager.singleton, PaletteManager.singleton);
			}
			AddBox(selectionBox.lines[selected].textMesh.text, false);
			selectionBox.ClearLines();
			selectionBox.SetActive(false);
			// lastValidSelection keeps the chosen index after selected is reset, so Conversation
			// can look up the reply.
			lastValidSelection = selected;
			selected = 0;
			lastSelection = 0;
			ret = true;
		}
		return ret;
	}

	public void AddBox(string text, bool scroll) {
		selectionBox.SetActive(true);

		DialogueBox newBox = Instantiate(boxPrefab) as DialogueBox;
		newBox.Init();
		newBox.transform.parent = transform;
		// Each new box starts totalHeight below the lane origin, then grows totalHeight by its own
		// height plus boxGap.
		newBox.transform.localPosition = -Vector3.up * totalHeight;
		newBox.SetAnchor(newBox.transform.position);
		targetLocalHeight = newBox.transform.localPosition.y;

		newBox.AddDialogue(text, scroll);
		newBox.RepositionLines();
		boxes.Add(newBox);

		totalHeight += newBox.GetHeight() + DialogueBox.boxGap;
		startLocalHeight = targetLocalHeight - newBox.GetHeight();

		lastBox = newBox;
		fadingIn = true;
		fadeTimer.Reset();
		// Starts fully transparent. Update raises its alpha with the fade timer.
		newBox.SetAlpha(0f);
	}

	/// <summary>
	/// Reserves the height of a box on the other lane so both lanes' totalHeight grow alike. The
	/// Spacer is stored in boxes, so clearing and fading cover it too.
	/// </summary>
	public void AddSpace(float height) {
		selectionBox.SetActive(true);

		Spacer newSpacer = Instantiate(spacerPrefab) as Spacer;
		newSpacer.transform.parent = transform;
		newSpacer.transform.localPosition = -Vector3.up * totalHeight;

		totalHeight += height + DialogueBox.boxGap;
		newSpacer.SetHeight(height);

		boxes.Add(newSpacer);
	}
	
	public void AddSelectionBox(string[] texts) {
		selectionBox.SetActive(true);
		for(int i = 0; i < texts.Length; i++) {
			selectionBox.AddDialogue(texts[i], false);
		}
		selectionBox.RepositionLines();
	}

	public void SetAnchor(Vector3 pos) {
		anchor = pos;
		transform.position = anchor;
	}

	public void RepositionBoxes() {
		float sofar = 0f;
		Vector3 realAnchor = anchor;
		// The newest box sits at the anchor and older ones stack upward. Example: if the newest
		// box is 0.4 tall, the one before it sits 0.4 plus 0.15 above.
		for(int i = boxes.Count-1; i >= 0; i--) {
			boxes[i].SetAnchor(realAnchor + Vector3.up * DialogueBox.boxGap * (boxes.Count-1-i) 
				+ Vector3.up*sofar);
			sofar += boxes[i].GetHeight();
		}
	}

	public void CloseSelectionMenu() {
		selectionBox.SetActive(false);
	}

	public void ClearBoxes() {
		Destroy(selectionBox.gameObject);
		for(int i = 0; i < boxes.Count; i++) {
			Destroy(boxes[i].gameObject);
		}
	}

	public void SetAlpha(float alpha) {
		for(int i = 0; i < boxes.Count; i++) {
			boxes[i].SetAlpha(alpha);
		}
		selectionBox.SetAlpha(alpha);
	}
}
