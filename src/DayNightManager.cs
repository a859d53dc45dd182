using UnityEngine;

//================================================================
//	Controls palette transitions, as well as game-wide time flow. All palette transitions
//	are expected to flow through the DayNightManager.
//================================================================

public class DayNightManager : MonoBehaviour {
	public float time;	//The percentage of day - so 0 is day, 1 is night	
	public MELLARIATimer transitionTimer;
	public DayNightMaterial[] materials;
	public ParticleSystem stars;
	private float prevTime;
	private bool isTransitioning;
	
	// Use this for initialization
	void Start () {
		foreach(DayNightMaterial mat in materials)
			mat.TransitionColor(time);
		
		Camera.main.backgroundColor = materials[0].material.GetColor("_Color");
	}
	
	// Update is called once per frame
	void Update () {
		if(isTransitioning){
			if(!transitionTimer.IsDone()){
				foreach(DayNightMaterial mat in materials){
					mat.TransitionColor(Mathf.Lerp(prevTime, time, transitionTimer.PercentDone()));
				}
			}else{
				foreach(DayNightMaterial mat in materials)
					mat.TransitionColor(time);
				isTransitioning = false;
			}
			Camera.main.backgroundColor = materials[0].material.GetColor("_Color");
		}
		
		if(time >= 0.5f && !stars.enableEmission)
			stars.enableEmission = true;
		if(time < 0.5f && stars.enableEmission)
			stars.enableEmission = false;
	}
	
	public void StartTransition(float newTime, float interval){
		prevTime = time;
		time = newTime;
		transitionTimer.TimerInterval = interval;
		transitionTimer.Restart();
		isTransitioning = true;
	}
	
	[System.Serializable]
	public class DayNightMaterial{
		public Color dayColor;
		public Color nightColor;
		public Material material;
		
		public void TransitionColor(float t)
		{
			material.SetColor("_Color", Color.Lerp(dayColor, nightColor, t));
		}
	}
}
