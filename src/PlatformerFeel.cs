using UnityEngine;

/// <summary>
/// This script defines the form of a PlatformerFeel, but does not define any states.
/// PlatformerFeels should inherit this script.
/// </summary>
[System.Serializable]
public class PlatformerFeel
{
	public float gravity;
	public float initialJumpSpeed;
	public float jumpBoostForce;
	public MELLARIATimer jumpBoostDelayTimer;
	public MELLARIATimer jumpBoostDurationTimer;
	
	public float airMovementSpeed;
	
	public MELLARIATimer walkAttackTimer;
	public AnimationCurve walkAttackCurve;
	
	public float walkSustainSpeed;
	
	public MELLARIATimer walkReleaseTimer;
	public AnimationCurve walkReleaseCurve;
	
	public float smackDownMultiplier;
	
	public bool canJump = true;
	
	public virtual float WalkAttack (float t)
	{
		return walkAttackCurve.Evaluate(t);
	}
	
	public virtual float WalkRelease (float t)
	{
		return walkReleaseCurve.Evaluate(t);
	}
	
	/// <summary>
	/// Called when sliding between two PlatformerFeels.  Matches up the timer progress between an old feel and a new one.
	/// </summary>
	/// <param name='otherFeel'>
	/// Timers to get progress from.
	/// </param>
	public void MatchTimerProgress (PlatformerFeel otherFeel )
	{		
		jumpBoostDelayTimer.Restart(otherFeel.jumpBoostDelayTimer.PercentDone());
		jumpBoostDurationTimer.Restart(otherFeel.jumpBoostDurationTimer.PercentDone());
		walkAttackTimer.Restart(otherFeel.walkAttackTimer.PercentDone());
		walkReleaseTimer.Restart(otherFeel.walkReleaseTimer.PercentDone());
	}
}
