/*
 * Once the wait timer and the swap timer both report done, flips the palette between the two
 * nervous variants, fading over a third of the swap interval; WaitAMoment restarts the wait and
 * postpones swaps.
 */
using UnityEngine;

public class NervousnessPaletteSwap : MonoBehaviour {
	public MELLARIATimer swapTimer;
	public MELLARIATimer waitTimer;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(waitTimer.IsDone() && swapTimer.IsDone()){
			if(PaletteManager.singleton.curPalette == PaletteManager.Palettes.SUMMER_NERVOUS1)
				PaletteManager.SetNextPalette(PaletteManager.Palettes.SUMMER_NERVOUS2);
			else
				PaletteManager.SetNextPalette(PaletteManager.Palettes.SUMMER_NERVOUS1);
			
			FeelTransitionManager.StartTransitionThroughTime(swapTimer.TimerInterval * 0.33f, new Transitionable[]{PaletteManager.singleton});
		}
	}

	public void WaitAMoment()
	{
		waitTimer.Restart();
	}
}
