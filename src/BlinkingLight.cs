using UnityEngine;

public class BlinkingLight : MonoBehaviour {
	public MELLARIATimer blinkOff;
	public MELLARIATimer blinkOn;
	
	// Use this for initialization
	void Start () {
		gameObject.renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!blinkOff.IsDone()){
			blinkOn.Restart();
		}else if(!blinkOn.IsDone()){
			gameObject.renderer.enabled = true; 
		}else{
			gameObject.renderer.enabled = false;
			blinkOff.Restart();
		}
	}
}
