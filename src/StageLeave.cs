/*
 * Trigger that reports a Player-tagged collider entering it to GameSceneHandler, and lets callers
 * switch its collider on or off.
 */
using UnityEngine;
using System;

public class StageLeave : MonoBehaviour 
{
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag.Equals("Player"))
        {
            GameSceneHandler.Instance.PlayerExitingScene(other.GetComponent<PlatformerControl>());
        }
    }

    public void SetState( bool state )
    {
        collider.enabled = state;
    }
}
