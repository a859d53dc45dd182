/*
 * A text box that wraps a string into a Line, stacks its lines and sizes a background behind them.
 * DialogueLane builds these boxes and reads their heights for layout.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueBox : BaseBehaviour {

	public Transform background;
	public List<Line> lines;
	private Vector3 anchor;
	public Line linePrefab;

	public bool highlights;

	public static int width = 45;
	
	public static float lineHeight = 0.18f;
	public static float backgroundWidth = 3f;
	public static float lineGap = 0.04f;
	public static float boxGap = 0.15f;
	public static float edgeGap = 0.05f;

	public void Init() {

	}


	void Update() {

	}

	public void AddDialogue(string option, bool scroll) {
		Debug.Log("Add");
		string line = string.Empty;
		int howManyLines = 0;
		// Short strings stay on one line. Longer ones are split on spaces, and a break goes before
		// any word that would push the running count past width, counting one extra per word for
		// its space; a word longer than width that starts a line stays on it. Example: at 30
		// counted, a 20-letter word gives 50, which is over 45, so i steps back and that word
		// starts the next line.
		if(option.Length < width) {
			line = option;
			howManyLines = 1;
		} else {
			string[] words = option.Split(' ');
			int lengthUntilNewLine = 0;
			int lastWord = 0;
			for(int i = 0; i < words.Length; i++) {
				if(lengthUntilNewLine > 0 && lengthUntilNewLine + words[i].Length > width) {
					howManyLines++;
					for(int j = lastWord; j < i; j++) {
						line += words[j] + " ";
					}
					line += '\n';
					lengthUntilNewLine = 0;
					lastWord = i;
					i--;
					continue;
				}
				lengthUntilNewLine += words[i].Length + 1;
			}
			if(lastWord < words.Length) {
				howManyLines++;
				for(int j = lastWord; j < words.Length; j++) {
					line += words[j] + " ";
				}
			}
			line = line.Replace("\n\n", "\n");
		}
			
		Line newLine = Instantiate(linePrefab) as Line;
		newLine.actualText = line;
		newLine.Init(scroll);
		newLine.transform.parent = transform;
		newLine.transform.localPosition = Vector3.zero;
		newLine.count = howManyLines;
		// Only the first line starts highlighted, matching the lane's starting selected index of
		// 0.
		if(highlights) {
			newLine.AddHighlight();
			newLine.SetHighlight(false);
			if(lines.Count == 0) newLine.SetHighlight(true);
		}
		lines.Add(newLine);
	}

	public void SetAnchor(Vector3 pos) {
		anchor = pos;
		transform.position = pos;
	}

	public virtual void RepositionLines() {
		float height = GetHeight();
		
		background.localScale = new Vector3(backgroundWidth, height,  1);
		// Puts the background's top-left corner at the box origin, slightly behind the text.
		background.transform.localPosition = Vector3.right * backgroundWidth/2f - Vector3.up * height/2f + Vector3.forward * .1f;


		float sofar = 0f;
		// Walks from the last line to the first, so the newest line sits on top and earlier lines
		// stack below it, one lineGap apart.
		for(int i = lines.Count-1; i >= 0; i--) {
			lines[i].transform.localPosition = Vector3.right * edgeGap - Vector3.up * lineGap - Vector3.up * sofar 
				- Vector3.up * (lines.Count-1-i) * lineGap;
			sofar += lines[i].GetHeight();
		}
	}

	public virtual float GetHeight() {
		float height = 0f;
		for(int i = 0; i < lines.Count; i++) {
			height += lines[i].GetHeight();
		}
		// Example: one Line with count 2 gives 0.3062, plus two gaps of 0.04, for a total of
		// 0.3862.
		return height + (lines.Count+1) * lineGap;
	}

	public void HighlightsOn() {
		highlights = true;
	}

	public void ClearLines() {
		for(int i = 0; i < lines.Count; i++) {
			Destroy(lines[i].gameObject);
		}
		lines = new List<Line>();
	}

	public float LastAdditionHeight() {
		return lines[lines.Count-1].count * lineHeight;
	}

	public override void SetAlpha(float normalizedAlpha) {
		Color col = background.renderer.material.color;
		col = new Color(col.r, col.g, col.b, normalizedAlpha);
		background.renderer.material.color = col;

		for(int i = 0; i < lines.Count; i++) {
			col = lines[i].renderer.material.color;
			col = new Color(col.r, col.g, col.b, normalizedAlpha);
			lines[i].renderer.material.color = col;

		}

	}
}
