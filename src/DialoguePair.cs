/*
 * Serializable data for one reply option: the player's line, the reply, and an optional feel,
 * palette and transition time.
 */
using System;
using UnityEngine;

[Serializable]
public class DialoguePair {
	public string selection;
	public string response;
	public bool changeFeel;
	public GameFeelManager.Feels feel;
	public PaletteManager.Palettes palette;
	public float transitionTime;
}
