/*
 * Holds a stage's triggers, bound and floor markers, blind spot and anchor, which GameSceneHandler
 * uses to place stages; effects toggle only when a root is set.
 */
using UnityEngine;

public class Stage : MonoBehaviour {
	public string stageName;
	public StageLeave stageLeave;
	public StageEnter stageEnter;
	public Transform leftBound;
	public Transform rightBound;
	public Transform floorLevelEnter;
	public Transform floorLevelExit;
	public Transform blindSpot;
	public float cameraSize;
	public Transform characterAnchor;
	public Transform specialEffectsRoot;
	public void SetSpecialEffects(bool state)
	{
		if(specialEffectsRoot != null){
			specialEffectsRoot.gameObject.SetActive(state);
		}
	}
}
