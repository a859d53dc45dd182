/*
 * On Start, sets the render queue of this renderer's material to renderOrder, which defaults to
 * 2000.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour 
{
	public int renderOrder = 2000;
	// Use this for initialization
	void Start () 
	{
		renderer.material.renderQueue = renderOrder;
	}
}
