/*
 * Serializable per-scene settings that GameSceneHandler reads: characters, stage, dialogue, feel,
 * palette, camera size and music.
 */
using UnityEngine;

[System.Serializable]
public class Scene {
	public GameScene gameScene;
	public string player;
	public string otherPlayer;
	public Stage stage;
	public DialogueSet dialogue;
	public float feelTransitionTime;
	public GameFeelManager.Feels feel;
	public PaletteManager.Palettes palette;
	public float cameraSize;
	public Music music;
	public float musicFadeTime;
}
