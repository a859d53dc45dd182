/*
 * Runs the title screen: it cycles palettes in step with the music until Horizontal or Jump is
 * pressed, then enables the player, fades to firstPalette and hides itself.
 */
using UnityEngine;

public class TitleScreenTransitions : MonoBehaviour {
	private float transitionTime;
	private MELLARIATimer tTimer;
	private bool startedJukebox = false;
	public InputGizmo inputGizmo;
	public PaletteManager.Palettes firstPalette;
	
	// Use this for initialization
	void Start () {
		PlatformerControl.boy.Disable();
		inputGizmo.Initialize ();
		// Each palette step takes a tenth of the total music length; with ten palettes before
		// LENGTH, one full cycle spans the whole music length.
		transitionTime = Jukebox.TotalMusicLength() / 10;
		tTimer = new MELLARIATimer(transitionTime, true);
		// Backdating the timer makes the first palette step begin on a following frame instead of
		// after a full interval.
		tTimer.SetDone();
		PaletteManager.SetNextPalette(PaletteManager.Palettes.SUMMER_NORMAL);
		FeelTransitionManager.StartTransitionThroughTime(0, new Transitionable[]{PaletteManager.singleton});
	}
	
	// Update is called once per frame
	void Update () {
		if (!startedJukebox)
		{
			Jukebox.EnterPlaylistMode(0);
			startedJukebox = true;
		}
		inputGizmo.UpdateInput();
		if(tTimer.IsDone()){
			// The previous target becomes current before advancing, so each step fades from where
			// the last one ended.
			PaletteManager.singleton.curPalette = PaletteManager.singleton.nextPalette;
			PaletteManager.GoToNextPalette();
			FeelTransitionManager.StartTransitionThroughTime(transitionTime, new Transitionable[]{PaletteManager.singleton});
		}
		
		if(inputGizmo.Pressed("Horizontal") || inputGizmo.Pressed("Jump")){
			StartGame();
			gameObject.SetActive(false);
		}
	}
	
	void StartGame()
	{
		PlatformerControl.boy.Enable();
		PaletteManager.SetNextPalette(firstPalette);
		FeelTransitionManager.StartTransitionThroughTime(1, new Transitionable[]{PaletteManager.singleton});
		print ("START GAME");
		Jukebox.StopMusic(5);
		GetComponentInChildren<Camera> ().enabled = false;
	}
}
