/*
 * Holds per-material color lists indexed by palette and blends the materials between a current and
 * a next palette when driven as a Transitionable. Other code sets nextPalette through the static
 * helpers on the singleton, then starts a transition; reaching delta 1 commits nextPalette as
 * curPalette. The camera background follows the first material's color.
 */
using UnityEngine;

public class PaletteManager : Transitionable {
	public enum Palettes{SUMMER_NORMAL, SUMMER_EXCITED, SUMMER_NERVOUS1, SUMMER_NERVOUS2, SUMMER_ELATED,
	    FALL_BORED, FALL_NIGHT,WINTER_DREAD, WINTER_SAD, WINTER_RELIEF, LENGTH, NULL};
	public Palettes curPalette;
	public Palettes nextPalette;
	public PaletteMaterial[] materials;
	
	public static PaletteManager singleton;
	
	[System.Serializable]
	public class PaletteMaterial{
		public Color[] colors;
		public Material material;
		public void SwapPalette(Palettes palette){
			// Indices beyond the list reuse its last color: palette value 7 with five colors reads
			// colors[4].
			material.SetColor("_Color", colors[Mathf.Min((int)palette, colors.Length - 1)]);
		}
		
		public void TransitionColor(Palettes palette1, Palettes palette2, float delta)
		{
			material.SetColor("_Color", Color.Lerp(colors[Mathf.Min((int)palette1, colors.Length - 1)], colors[Mathf.Min((int)palette2, colors.Length - 1)], delta));
		}
	}
	
	//Awake is to initialize static (class) variables
	public override void Awake()
	{
		singleton = this;
		foreach(PaletteMaterial mats in materials)
			mats.SwapPalette(curPalette);
		Camera.main.backgroundColor = materials[0].material.GetColor("_Color");
	}
	
	void Update()
	{
		PlatformerControl player = GameSceneHandler.Instance.currentPlayer;
		// Each frame both players' sprites copy the color of the material picked by their
		// paletteIndex.
		player.sprite.renderer.material.color = singleton.materials[player.paletteIndex].material.color;
		 player = GameSceneHandler.Instance.otherPlayer;
		player.sprite.renderer.material.color = singleton.materials[player.paletteIndex].material.color;
	}
	
	public override void Transition(float delta)
	{
		// A negative delta restores the current palette unchanged.
		if(delta < 0){
			foreach(PaletteMaterial mats in materials)
				mats.SwapPalette(curPalette);
			GameSceneHandler.Instance.currentPlayer.mainCam.backgroundColor = materials[0].material.GetColor("_Color");
		}else if(delta >= 1){
			curPalette = nextPalette;
			foreach(PaletteMaterial mats in materials)
				mats.SwapPalette(curPalette);
			GameSceneHandler.Instance.currentPlayer.mainCam.backgroundColor = materials[0].material.GetColor("_Color");
		}else{
			foreach(PaletteMaterial mats in materials)
				mats.TransitionColor(curPalette, nextPalette, delta);
			GameSceneHandler.Instance.currentPlayer.mainCam.backgroundColor = materials[0].material.GetColor("_Color");
		}
	}
	
	/// <summary>
	/// Applies palette p to every material without changing curPalette or nextPalette.
	/// </summary>
	public static void Init(Palettes p)
	{
		foreach(PaletteMaterial mats in singleton.materials)
			mats.SwapPalette(p);
		GameSceneHandler.Instance.currentPlayer.mainCam.backgroundColor = singleton.materials[0].material.GetColor("_Color");
	}
	
	public static void SetNextPalette(Palettes palette)
	{
		singleton.nextPalette = palette;
	}
	
	public static void SetPalettePair(Palettes cp, Palettes np)
	{
		singleton.curPalette = cp;
		singleton.nextPalette = np;
	}
	
	public static void GoToNextPalette()
	{
		// LENGTH serves as the palette count, so WINTER_RELIEF (9) wraps to 0, SUMMER_NORMAL; only
		// nextPalette changes.
		int i = ((((int)singleton.curPalette) + 1) % ((int)Palettes.LENGTH));
		singleton.nextPalette = (Palettes) (i);
	}
}
