/*
 * Trigger-zone component holding a next-character name, an index and a list of optional feel and
 * palette changes. SetState turns its collider on or off.
 */
using UnityEngine;

public class CharacterSwapper : MonoBehaviour {
	public string nextCharacter;

	public int index;

	public FeelChange[] changes;

	[System.Serializable]
	public class FeelChange {
		public bool changeFeel;
		public GameFeelManager.Feels feel;
		public bool changePalette;
		public PaletteManager.Palettes palette;
	}

	public void OnTriggerEnter(Collider other) {
	}
	
	public void SetNextCharacter(string c){
		nextCharacter = c;
	}

	public void SetState(bool state){
		collider.enabled = state;
	}
}
