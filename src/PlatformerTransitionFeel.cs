/*
 * Builds a feel partway between two others: scalar values and timer intervals are linearly
 * interpolated by transitionFactor, and both walk curves are kept so their outputs can be blended
 * when evaluated.
 */
using UnityEngine;

public class PlatformerTransitionFeel : PlatformerFeel
{
	public float transitionFactor;
	public PlatformerTransitionFeel (PlatformerFeel feel1, PlatformerFeel feel2, float transitionFactor)
	{
		this.transitionFactor = transitionFactor;
		DebugHandler.Log("t feel "+transitionFactor);
		// Example: gravity 10 and 30 with factor 0.25 gives 15.
		gravity = Mathf.Lerp(feel1.gravity, feel2.gravity, transitionFactor);
		initialJumpSpeed = Mathf.Lerp(feel1.initialJumpSpeed, feel2.initialJumpSpeed, transitionFactor);
		jumpBoostForce = Mathf.Lerp(feel1.jumpBoostForce, feel2.jumpBoostForce, transitionFactor);
		
		// New timers start at construction with AutoRestart off; MatchTimerProgress can align them
		// with an earlier feel.
		jumpBoostDelayTimer = new MELLARIATimer( Mathf.Lerp( feel1.jumpBoostDelayTimer.TimerInterval,
		    feel2.jumpBoostDelayTimer.TimerInterval, transitionFactor), false);
		
		jumpBoostDurationTimer = new MELLARIATimer( Mathf.Lerp( feel1.jumpBoostDurationTimer.TimerInterval,
		    feel2.jumpBoostDurationTimer.TimerInterval, transitionFactor), false);
		
		airMovementSpeed = Mathf.Lerp(feel1.airMovementSpeed, feel2.airMovementSpeed, transitionFactor);
		
		walkSustainSpeed = Mathf.Lerp(feel1.walkSustainSpeed, feel2.walkSustainSpeed, transitionFactor);
		
		walkAttackTimer = new MELLARIATimer( Mathf.Lerp( feel1.walkAttackTimer.TimerInterval,
		    feel2.walkAttackTimer.TimerInterval, transitionFactor), false);
		// walkAttackCurve refers to feel1's curve and walkAttackCurve2 to feel2's; the base
		// WalkAttack would read only the first.
		walkAttackCurve = feel1.walkAttackCurve;
		walkAttackCurve2 = feel2.walkAttackCurve;
		
		walkReleaseTimer = new MELLARIATimer( Mathf.Lerp( feel1.walkReleaseTimer.TimerInterval,
		    feel2.walkReleaseTimer.TimerInterval, transitionFactor), false);
		walkReleaseCurve = feel1.walkReleaseCurve;
		walkReleaseCurve2 = feel2.walkReleaseCurve;
	}
	
	public AnimationCurve walkAttackCurve2;
	public AnimationCurve walkReleaseCurve2;
	
	public override float WalkAttack (float t)
	{
		// Blends the curve outputs, not the curves: 0.2 and 0.6 at factor 0.25 give 0.3.
		return Mathf.Lerp(walkAttackCurve.Evaluate(t), walkAttackCurve2.Evaluate(t), transitionFactor);
	}
	
	public override float WalkRelease (float t)
	{
		return Mathf.Lerp(walkReleaseCurve.Evaluate(t), walkReleaseCurve2.Evaluate(t), transitionFactor);
	}
}
