using UnityEngine;

/// <summary>
/// This script defines the form of a PlatformerFeel, but does not define any states.
/// PlatformerFeels should inherit this script.
/// </summary>
[System.Serializable]
public class PlatformerFeel3D
{
	public float gravity;
	public float initialJumpForce;
	public float jumpBoostForce;
	public MELLARIATimer jumpBoostDelayTimer;
	public MELLARIATimer jumpBoostDurationTimer;
	
	public float airWalkSpeed;
	public float airStrafeSpeed;
	public float airResistanceForce;
	
	
	public float walkSustainSpeed;
	
	public MELLARIATimer walkAttackTimer;
	public AnimationCurve walkAttackCurve;
		
	public MELLARIATimer walkReleaseTimer;
	public AnimationCurve walkReleaseCurve;
        
	public float turnSustainSpeed;
	public MELLARIATimer turnAttackTimer;
	public AnimationCurve turnAttackCurve;
		
	public MELLARIATimer turnReleaseTimer;
	public AnimationCurve turnReleaseCurve;
	
	public virtual float WalkAttack (float t)
	{
		return walkAttackCurve.Evaluate(t);
	}
	
	public virtual float WalkRelease (float t)
	{
		return walkReleaseCurve.Evaluate(t);
	}

	public virtual float TurnAttack (float t)
	{
		return turnAttackCurve.Evaluate(t);
	}
	
	public virtual float TurnRelease (float t)
	{
		return turnReleaseCurve.Evaluate(t);
	}

	/// <summary>
	/// Called when sliding between two PlatformerFeels.  Matches up the timer progress between an old feel and a new one.
	/// </summary>
	/// <param name='otherFeel'>
	/// Timers to get progress from.
	/// </param>
	public void MatchTimerProgress (PlatformerFeel3D otherFeel )
	{		
		jumpBoostDelayTimer.Restart(otherFeel.jumpBoostDelayTimer.PercentDone());
		jumpBoostDurationTimer.Restart(otherFeel.jumpBoostDurationTimer.PercentDone());
		walkAttackTimer.Restart(otherFeel.walkAttackTimer.PercentDone());
		walkReleaseTimer.Restart(otherFeel.walkReleaseTimer.PercentDone());
		turnAttackTimer.Restart(otherFeel.turnAttackTimer.PercentDone());
		turnReleaseTimer.Restart(otherFeel.turnReleaseTimer.PercentDone());
	}
}
