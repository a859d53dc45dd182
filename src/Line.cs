/*
 * One block of text in a dialogue box, which can be shown a character at a time and can carry a
 * highlight bar. count holds its wrapped line count and sets its height.
 */
using UnityEngine;

public class Line : MonoBehaviour {
	public string actualText;
	public TextMesh textMesh;

	public int count;

	public Transform highlight;
	public Transform highlightPrefab;

	public bool scrolling;
	private Timer scrollTimer;
	private int scrollIndex = 0;

	public void Init(bool scroll) {
		scrolling = scroll;
		scrollTimer = new Timer(0.0675f);
		if(!scroll) {
			textMesh.text = actualText;
		}
	}

	public void Update() {
		// Each time the timer finishes, one more character is shown and the timer restarts, until
		// the whole text is visible.
		if(scrolling && scrollTimer.StopwatchDone()) {
			if(scrollIndex >= actualText.Length) {
				scrolling = false;
			} else {
				scrollIndex++;
				textMesh.text = actualText.Substring(0, scrollIndex);
				scrollTimer.Reset();
			}
		}
	}

	public void AddHighlight() {
		highlight = Instantiate(highlightPrefab) as Transform;
		highlight.transform.parent = textMesh.transform;
		// Depends on count, so count must be set before this is called.
		float height = GetHeight();
		highlight.transform.localPosition = -Vector3.forward * .25f + Vector3.right * (DialogueBox.backgroundWidth/2f 
		                                                                               - 2*DialogueBox.edgeGap) 
													- Vector3.up * height/2f;
		highlight.localScale = new Vector3(DialogueBox.backgroundWidth - DialogueBox.edgeGap, height, 1);
	}

	public void SetHighlight(bool state) {
		highlight.gameObject.SetActive(state);
	}

	public float GetHeight() {
		// Example: count 2 gives 0.3062.
		return count * 0.1531f;
	}
}
