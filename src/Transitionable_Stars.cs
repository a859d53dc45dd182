/*
 * Fades the star tint in over the second half of a transition, keeping its RGB: alpha is 0 up to
 * delta 0.5, then 0.5 at 0.75 and 1 at 1.
 */
using UnityEngine;

public class Transitionable_Stars : Transitionable {
	// Use this for initialization
	new void Start () {
	
	}
	
	// Update is called once per frame
	new void Update () {
	
	}
	
	public override void Transition(float delta)
	{
		particleSystem.gameObject.SetActive(true);
		
		Color tintColor = renderer.material.GetColor("_TintColor");
		if(delta > .5f){
			renderer.material.SetColor("_TintColor", 
		   		new Color(tintColor.r, tintColor.g, tintColor.b, (delta - 0.5f)/0.5f));
		}else{
			renderer.material.SetColor("_TintColor", 
		   		new Color(tintColor.r, tintColor.g, tintColor.b, 0));
		}
	}
}
