/*
 * Blends two 3D feels at transitionFactor: speeds, forces and timer intervals are interpolated
 * when built, while the walk and turn curves from both feels are kept and their outputs
 * interpolated whenever the controller evaluates them. A factor of 0 reproduces the first feel's
 * values and 1 the second's.
 */
using UnityEngine;

public class PlatformerTransitionFeel3D : PlatformerFeel3D
{
	public float transitionFactor;
	public PlatformerTransitionFeel3D (PlatformerFeel3D feel1, PlatformerFeel3D feel2, float transitionFactor)
	{
		this.transitionFactor = transitionFactor;
		// Example: gravity 20 and 40 at factor 0.5 gives 30.
		gravity = Mathf.Lerp(feel1.gravity, feel2.gravity, transitionFactor);
		initialJumpForce = Mathf.Lerp(feel1.initialJumpForce, feel2.initialJumpForce, transitionFactor);
		jumpBoostForce = Mathf.Lerp(feel1.jumpBoostForce, feel2.jumpBoostForce, transitionFactor);
		
		// Each timer is new, already started, and has AutoRestart off, so IsDone stays true once
		// its interval passes until something restarts it.
		jumpBoostDelayTimer = new MELLARIATimer( Mathf.Lerp( feel1.jumpBoostDelayTimer.TimerInterval,
		    feel2.jumpBoostDelayTimer.TimerInterval, transitionFactor), false);
		
		jumpBoostDurationTimer = new MELLARIATimer( Mathf.Lerp( feel1.jumpBoostDurationTimer.TimerInterval,
		    feel2.jumpBoostDurationTimer.TimerInterval, transitionFactor), false);
		
		airWalkSpeed = Mathf.Lerp(feel1.airWalkSpeed, feel2.airWalkSpeed, transitionFactor);
		airStrafeSpeed = Mathf.Lerp(feel1.airStrafeSpeed, feel2.airStrafeSpeed, transitionFactor);
		airResistanceForce = Mathf.Lerp(feel1.airResistanceForce, feel2.airResistanceForce, transitionFactor);
		
		walkSustainSpeed = Mathf.Lerp(feel1.walkSustainSpeed, feel2.walkSustainSpeed, transitionFactor);
		
		walkAttackTimer = new MELLARIATimer( Mathf.Lerp( feel1.walkAttackTimer.TimerInterval,
		    feel2.walkAttackTimer.TimerInterval, transitionFactor), false);
		// The first curve set comes from feel1 and the second from feel2; the overrides below read
		// both.
		walkAttackCurve = feel1.walkAttackCurve;
		walkAttackCurve2 = feel2.walkAttackCurve;
		
		walkReleaseTimer = new MELLARIATimer( Mathf.Lerp( feel1.walkReleaseTimer.TimerInterval,
		    feel2.walkReleaseTimer.TimerInterval, transitionFactor), false);
		walkReleaseCurve = feel1.walkReleaseCurve;
		walkReleaseCurve2 = feel2.walkReleaseCurve;
	  
		// Turn speed and turn timers follow the same interpolation as walking.
		turnSustainSpeed = Mathf.Lerp(feel1.turnSustainSpeed, feel2.turnSustainSpeed, transitionFactor);
		
		turnAttackTimer = new MELLARIATimer( Mathf.Lerp( feel1.turnAttackTimer.TimerInterval,
		    feel2.turnAttackTimer.TimerInterval, transitionFactor), false);
		turnAttackCurve = feel1.turnAttackCurve;
		turnAttackCurve2 = feel2.turnAttackCurve;
		
		turnReleaseTimer = new MELLARIATimer( Mathf.Lerp( feel1.turnReleaseTimer.TimerInterval,
		    feel2.turnReleaseTimer.TimerInterval, transitionFactor), false);
		turnReleaseCurve = feel1.turnReleaseCurve;
		turnReleaseCurve2 = feel2.turnReleaseCurve;
	}
	
	public AnimationCurve walkAttackCurve2;
	public AnimationCurve walkReleaseCurve2;
	public AnimationCurve turnAttackCurve2;
	public AnimationCurve turnReleaseCurve2;
	
	public override float WalkAttack (float t)
	{
		// Both curves are evaluated at the same progress t, so their shapes mix smoothly as the
		// factor moves.
		return Mathf.Lerp(walkAttackCurve.Evaluate(t), walkAttackCurve2.Evaluate(t), transitionFactor);
	}
	
	public override float WalkRelease (float t)
	{
		return Mathf.Lerp(walkReleaseCurve.Evaluate(t), walkReleaseCurve2.Evaluate(t), transitionFactor);
	}

	public override float TurnAttack (float t)
	{
		// Example: curve values 1.0 and 0.5 at factor 0.2 give 0.9.
		return Mathf.Lerp(turnAttackCurve.Evaluate(t), turnAttackCurve2.Evaluate(t), transitionFactor);
	}

	public override float TurnRelease (float t)
	{
		return Mathf.Lerp(turnReleaseCurve.Evaluate(t), turnReleaseCurve2.Evaluate(t), transitionFactor);
	}
}
