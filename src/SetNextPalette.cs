using UnityEngine;

public class SetNextPalette : MonoBehaviour {
	public PaletteManager.Palettes palette;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
			PaletteManager.SetNextPalette(palette);
		}
    }
}
