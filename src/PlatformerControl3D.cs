/*
 * Moves a CharacterController character through a two-state machine, air and ground, tuned by a
 * PlatformerFeel3D. Each frame input is sampled first, then the active state updates velocity,
 * calls Move, and switches state from the collision flags that Move leaves behind. Walking and
 * turning use paired attack and release timers whose progress picks values on the feel's curves,
 * and animation hooks are sent as BroadcastMessage calls.
 */
using UnityEngine;


[RequireComponent(typeof(CharacterController))]
public class PlatformerControl3D : MonoBehaviour
{	
	public Vector3 velocity = new Vector3();
	
	public PlatformerFeel3D feel;
	
	public SimpleStateMachine stateMachine = null;
	
	private CharacterController controller; 
	
	private SimpleState airState;
	private SimpleState groundState;
	public InputGizmo input;
	
	private bool canJumpBoost = false;
	
	private int lastWalkDirection;
	private int lastTurnDirection;
	
	void Start ()
	{
		controller = GetComponent(typeof(CharacterController)) as CharacterController;
		
		airState = new SimpleState(AirEnter, AirUpdate, AirExit, "AIR");
		groundState = new SimpleState(GroundEnter, GroundUpdate, GroundExit, "GROUND");
		
		stateMachine.SwitchStates(airState);
		
		input.Initialize();
	}
	
	void Update ()
	{
		// These flags come from the previous frame's Move.
		if ((controller.collisionFlags & CollisionFlags.Sides) != 0)
			BroadcastMessage("BumpSides");
		
		input.UpdateInput();
		
		stateMachine.Execute();
	}
	
	#region Air State
	
	void AirEnter ()
	{
	}
	
	void AirUpdate ()
	{
		velocity.y -= feel.gravity * Time.deltaTime;
		
		if (input.Held("Jump"))
		{
			// canJumpBoost is set only by a ground jump, so the boost window opens once per jump
			// after the delay and is lost if Jump is released.
			if (canJumpBoost && feel.jumpBoostDelayTimer.IsDone())
			{
				feel.jumpBoostDurationTimer.Restart();
				canJumpBoost = false;
			}
			
			if (feel.jumpBoostDelayTimer.IsDone() && !feel.jumpBoostDurationTimer.IsDone())
			{
				velocity.y += feel.jumpBoostForce * Time.deltaTime;
			}
		}
		else
		{
			canJumpBoost = false;
		}
		
		// Air drag slows forward speed only when no walk input is held and more than one frame of
		// drag remains, so the drag step cannot by itself reverse direction.
		if (!input.Held("Vertical") && Vector3.Dot(transform.forward, velocity) > feel.airResistanceForce * Time.deltaTime)
		{
			velocity -= transform.forward * feel.airResistanceForce * Time.deltaTime;
		}
		// Forward speed is zeroed when the input points opposite to lastWalkDirection, or when
		// both are 0.
		if (input.Sign("Vertical") + lastWalkDirection == 0)
			velocity -= transform.forward * Vector3.Dot(transform.forward, velocity);
		if (input.Held("Vertical"))
			lastWalkDirection = input.Sign("Vertical");
		velocity += input.Sign("Vertical") * transform.forward * feel.airWalkSpeed * Time.deltaTime;
		
		if (input.Sign("Vertical") == 1)
			BroadcastMessage("TurnForward");
		else if (input.Sign("Vertical")== -1)
			BroadcastMessage("TurnBackwards");
		
		velocity += input.Sign("Horizontal") * transform.right * feel.airStrafeSpeed * Time.deltaTime;
		
		controller.Move(velocity * Time.deltaTime);
		
		AirChangeStates();
	}
	
	void AirExit ()
	{
	}
	
	void AirChangeStates ()
	{
		if ((controller.collisionFlags & CollisionFlags.Below) != 0)
		{
			stateMachine.SwitchStates(groundState);
		}
	}
	
	#endregion
	
	#region Ground State
	
	void GroundEnter ()
	{
		velocity.y = 0;
		BroadcastMessage("LandJump");
		
		if (input.Held("Vertical"))
			BroadcastMessage("StartWalking");
		
	}
	
	void GroundUpdate ()
	{
		GroundMovement();
		
		GroundChangeStates();
	}
	
	void GroundMovement ()
	{
		// Velocity is rebuilt each frame, so walk speed is not multiplied by deltaTime; the small
		// downward y keeps Move pressing into the floor so the Below flag stays set.
		velocity.y = -1;
		velocity.x = 0;
		velocity.z = 0;
		
		Turning(feel.turnSustainSpeed);
		Walking(feel.walkSustainSpeed);
		
		if (input.Pressed("Jump"))
		{
			velocity.y += feel.initialJumpForce;
			feel.jumpBoostDelayTimer.Restart();
			canJumpBoost = true;

			BroadcastMessage("StartJump");
			
		}
		
		controller.Move(velocity * Time.deltaTime);
	}
	
	void GroundExit ()
	{
		BroadcastMessage("StopWalking");
	}
	
	void GroundChangeStates ()
	{
		if ((controller.collisionFlags & CollisionFlags.Below) == 0)
		{
			stateMachine.SwitchStates(airState);
		}
	}
	
	#endregion
	
	private void Turning (float sustainSpeed)
	{
	   if (input.Pressed("Horizontal"))
	   {
	      // Pressing again in the same direction resumes the attack where the release had reached:
	      // a release 30 percent done restarts the attack at 70 percent; the opposite direction
	      // restarts it at 0.
	      feel.turnAttackTimer.Restart(
	        ((lastTurnDirection == input.Sign("Horizontal") ? 1 : 0) * 
	           (1 - feel.turnReleaseTimer.PercentDone()))
	        );
	   }
     
	   if (input.Released("Horizontal"))
	   {
	      // The release starts mirrored from the attack: an attack 40 percent done starts the
	      // release at 60 percent.
	      feel.turnReleaseTimer.Restart(1 - feel.turnAttackTimer.PercentDone());
	   }
     
	   if (input.Held("Horizontal"))
	   {
	      lastTurnDirection = input.Sign("Horizontal");
	      transform.RotateAround(Vector3.up, 
	        lastTurnDirection *
	           feel.TurnAttack(feel.turnAttackTimer.PercentDone()) * 
	             sustainSpeed * Time.deltaTime);
	   }
	   else if (!feel.turnReleaseTimer.IsDone())
	   {
	      // After release, turning keeps the last direction and scales by the release curve until
	      // that timer finishes.
	      transform.RotateAround(Vector3.up, 
	        lastTurnDirection *
	           feel.TurnRelease(feel.turnReleaseTimer.PercentDone()) * 
	             sustainSpeed * Time.deltaTime);
	   }
	}
	
	private void Walking (float sustainSpeed)
	{
	   if (input.Pressed("Vertical"))
	   {
	      feel.walkAttackTimer.Restart(
	        ((lastWalkDirection == input.Sign("Vertical") ? 1 : 0) * 
	           (1 - feel.walkReleaseTimer.PercentDone()))
	        );
		  
	      BroadcastMessage("StartWalking");
		  // Turn animations are broadcast only when the walk direction changes.
		  if (lastWalkDirection != input.Sign("Vertical"))
		  {
		  if (input.Sign("Vertical") == 1)
			  BroadcastMessage("TurnForward");
		  else
			  BroadcastMessage("TurnBackwards");
		  }
	   }
     
	   if (input.Released("Vertical"))
	   {
	      feel.walkReleaseTimer.Restart(1 - feel.walkAttackTimer.PercentDone());
		  BroadcastMessage("StopWalking");
	   }
     
	   if (input.Held("Vertical"))
	   {
	      lastWalkDirection = input.Sign("Vertical");
	      // Speed is the direction times the attack curve at the timer's progress times
	      // sustainSpeed.
	      velocity += lastWalkDirection *
	        transform.forward * feel.WalkAttack(feel.walkAttackTimer.PercentDone()) * 
	          sustainSpeed;
	         
	   }
	   else if (!feel.walkReleaseTimer.IsDone())
	   {
	      velocity += lastWalkDirection *
	        transform.forward * feel.WalkRelease(feel.walkReleaseTimer.PercentDone()) * 
	          sustainSpeed;
	   }
	}
}
