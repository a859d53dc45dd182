/*
 * Drives a character through a CharacterController using a state machine of air, ground and zombie
 * states, each given as enter, update and exit callbacks. Every frame updates input, runs the
 * current state unless paused, and plays bump feedback on head or side contact. Movement tuning
 * and its timers come from the feel object, which GameFeelManager can replace at any time. Static
 * boy and girl fields register instances by character string for GetPlayer, while Enable, Disable
 * and EnableForChat switch cameras, colliders and visuals together.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(AudioSource))]
public class PlatformerControl : MonoBehaviour
{
  /// <summary>
  /// Set in Start when character is "boy" or "girl"; any other value registers neither.
  /// </summary>
  public static PlatformerControl boy;
  public static PlatformerControl girl;
  public string character;

  public Camera mainCam;
  public Camera playerCam;
  public Camera foregroundCam;

  public Vector3 velocity;

  public PlatformerFeel feel;
  public SimpleStateMachine stateMachine;
  SimpleState airState;
  SimpleState groundState;
  SimpleState movingPlatformState;

  public InputGizmo inputGizmo;
  public string walkAxis;
  public string jumpAxis;

  /// <summary>
  /// Set at takeoff and cleared once the boost starts or the jump input is let go, so each jump
  /// starts at most one boost.
  /// </summary>
  bool canJumpBoost;
  /// <summary>
  /// Last horizontal input sign, or zero after hitting a wall; the release slide and a re-press
  /// both depend on it.
  /// </summary>
  int walkDirection;

  CharacterController controller;

  public int index;
  public Texture2D[] frames;
  public Transform sprite;
  public float walkFrameTime;
  Timer animTimer;

  public float directionModifier;

  public Transform chatTrigger;

  public bool paused;

  public Transform playerBoxCollider;

  public int paletteIndex;

  public ParticleSystem dustParticles;

  public AudioClip footsteps;
  public AudioClip bump;
  public AudioClip land;
  public AudioClip jump;

  public MELLARIATimer stepDelayTimer;
  public MELLARIATimer bumpDelayTimer;

  /// <summary>
  /// Frames 0 and 1 alternate while walking, 2 is standing and 3 is airborne, as the ground and air
  /// updates use them.
  /// </summary>
  private void SetSprite(int state)
  {
    sprite.renderer.material.mainTexture = frames[state];
    index = state;
  }

  void Start()
  {
    if (character == "boy")
    {
      boy = this;
    }
    else if (character == "girl")
    {
      girl = this;
    }

    controller = GetComponent(typeof(CharacterController)) as CharacterController;
    // Cached states are used by the detect-change methods, while GoAir and GoGround pass the
    // callbacks directly.
    airState = new SimpleState(AirEnter, AirUpdate, AirExit, "AIR");
    groundState = new SimpleState(GroundEnter, GroundUpdate, GroundExit, "GROUND");
    // Begins airborne; AirDetectStateChange moves to ground once the controller reports contact
    // below.
    stateMachine.SwitchStates(AirEnter, AirUpdate, AirExit, "AIR");
    inputGizmo.Initialize();
    animTimer = new Timer(walkFrameTime);
  }

  void Update()
  {
    // Input is updated even while paused; only the state update is skipped.
    inputGizmo.UpdateInput();
    if (!paused)
    {
      stateMachine.Execute();
    }

    // bump
    if (bumpDelayTimer.IsDone() && (controller.collisionFlags & CollisionFlags.Above) != 0)
    {
      // Head hits interrupt any playing sound and spawn dust half the scale above centre; side
      // hits only sound when nothing else is playing. Both wait on bumpDelayTimer.
      audio.clip = bump;
      audio.Play();
      bumpDelayTimer.Restart();
      ParticleSystem particles = Instantiate(dustParticles) as ParticleSystem;
      particles.transform.position = new Vector3(transform.position.x,
                                transform.position.y + (transform.localScale.y * 0.5f),
                                particles.transform.position.z);
      Destroy(particles.gameObject, 0.3f);
    }
    else if (!audio.isPlaying && bumpDelayTimer.IsDone() && (controller.collisionFlags & CollisionFlags.Sides) != 0)
    {
      audio.clip = bump;
      audio.Play();
      bumpDelayTimer.Restart();
    }
  }

  void AirEnter()
  {
  }

  void AirUpdate()
  {
    // The clamps also zero speed opposite to the input, e.g. moving at -3 while holding right
    // gives 0 rather than slowing gradually.
    velocity.y -= feel.gravity * Time.deltaTime;

    if (inputGizmo.Held(walkAxis))
    {
      if (inputGizmo.Sign(walkAxis) > 0)
      {
        velocity.x = Mathf.Clamp(velocity.x + feel.airMovementSpeed * Time.deltaTime, 0, feel.walkSustainSpeed);
      }
      else
      {
        velocity.x = Mathf.Clamp(velocity.x - feel.airMovementSpeed * Time.deltaTime, -feel.walkSustainSpeed, 0);
      }
    }

    if (velocity.y > 0 && (controller.collisionFlags & CollisionFlags.Above) != 0)
    {
      // A head hit while rising flips vertical speed scaled by smackDownMultiplier, e.g. 5 with
      // 0.5 becomes -2.5.
      velocity.y *= -feel.smackDownMultiplier;
    }

    if (inputGizmo.Held(jumpAxis))
    {

      // The boost waits for jumpBoostDelayTimer after takeoff, then adds jumpBoostForce per second
      // while jumpBoostDurationTimer runs and the button stays held.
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

    controller.Move(velocity * Time.deltaTime);

    // Checked after Move so collisionFlags reflect this frame's movement.
    AirDetectStateChange();
    SetSprite(3);
    // Mathf.Sign returns 1 for zero, so zero x speed faces the positive side times
    // directionModifier.
    sprite.localScale = new Vector3(directionModifier * Mathf.Sign(velocity.x) * Mathf.Abs(sprite.localScale.x), sprite.localScale.y, sprite.localScale.z);
  }

  void AirExit()
  {
    // Landing feedback, with dust placed half the scale below centre.
    audio.clip = land;
    audio.Play();
    ParticleSystem particles = Instantiate(dustParticles) as ParticleSystem;
    particles.transform.position = new Vector3(transform.position.x,
                              transform.position.y - (transform.localScale.y * 0.5f),
                              particles.transform.position.z);
    Destroy(particles.gameObject, 0.3f);
  }

  void AirDetectStateChange()
  {
    if ((controller.collisionFlags & CollisionFlags.Below) != 0)
    {
      stateMachine.SwitchStates(groundState);
    }
  }

  public void GoAir()
  {
    stateMachine.SwitchStates(AirEnter, AirUpdate, AirExit, "AIR");
  }

  public void GoGround()
  {
    stateMachine.SwitchStates(GroundEnter, GroundUpdate, GroundExit, "GROUND");
    SetSprite(0);
  }

  void GroundEnter()
  {
    velocity.y = 0;
    if (inputGizmo.Held(walkAxis))
    {
      walkDirection = inputGizmo.Sign(walkAxis);
      // Resumes the attack ramp from the share of sustain speed carried in the held direction,
      // e.g. 3 of 6 gives 0.5; speed against the input clamps to 0.
      feel.walkAttackTimer.Restart(Mathf.Clamp((walkDirection * velocity.x) / feel.walkSustainSpeed, 0, 1));
    }
    else if (Mathf.Abs(velocity.x) > 0)
    {
      // Landing without input but still moving starts the release part-way, e.g. speed 3 of 6
      // gives 0.5.
      feel.walkReleaseTimer.Restart(1.0f - (Mathf.Abs(velocity.x) / feel.walkSustainSpeed));
    }
  }

  void GroundUpdate()
  {
    // The small downward push keeps the controller pressing the ground so Below stays set; x is
    // recomputed from the walk curves every frame.
    velocity.y = -1;
    velocity.x = 0;
    GroundMovement();
    GroundDetectStateChange();

    // Animating
    if (velocity.x == 0)
    {
      // Zero x speed shows the standing frame; leaving it starts at frame 0 and resets the timer,
      // then frames 0 and 1 alternate every walkFrameTime.
      SetSprite(2);
    }
    else if (index == 2)
    {
      SetSprite(0);
      sprite.localScale = new Vector3(directionModifier * Mathf.Sign(velocity.x) * Mathf.Abs(sprite.localScale.x), sprite.localScale.y, sprite.localScale.z);
      animTimer.Reset();
    }
    else if (animTimer.StopwatchDone())
    {
      SetSprite((index + 1) % 2);
      sprite.localScale = new Vector3(directionModifier * Mathf.Sign(velocity.x) * Mathf.Abs(sprite.localScale.x), sprite.localScale.y, sprite.localScale.z);
      animTimer.Reset();
    }

    // Footsteps only start when nothing is playing, so jump and bump sounds are not cut off.
    if (!audio.isPlaying && velocity.x != 0 && stepDelayTimer.IsDone())
    {
      audio.clip = footsteps;
      audio.Play();
    }
  }

  void GroundMovement()
  {
    if (inputGizmo.Pressed(jumpAxis) && feel.canJump)
    {
      // The state stays ground until GroundDetectStateChange finds no contact below after this
      // frame's Move.
      velocity.y = feel.initialJumpSpeed;
      feel.jumpBoostDelayTimer.Restart();
      canJumpBoost = true;

      audio.clip = jump;
      audio.Play();
    }

    if (inputGizmo.Pressed(walkAxis))
    {
      // Re-pressing the same direction resumes attack where release stopped, e.g. release 30% done
      // restarts at 0.7; a new direction restarts at 0.
      feel.walkAttackTimer.Restart(((walkDirection == inputGizmo.Sign(walkAxis)) ? 1 : 0) * (1.0f - feel.walkReleaseTimer.PercentDone()));
    }

    if (inputGizmo.Released(walkAxis))
    {
      // Release starts at the mirror of attack progress, e.g. attack 80% done begins release at
      // 0.2.
      feel.walkReleaseTimer.Restart(1.0f - feel.walkAttackTimer.PercentDone());
    }

    if ((controller.collisionFlags & CollisionFlags.Sides) != 0)
    {
      // Zeroing stops any release slide, and a later re-press mismatches and restarts the attack
      // from 0.
      walkDirection = 0;
    }

    if (inputGizmo.Held(walkAxis))
    {
      walkDirection = inputGizmo.Sign(walkAxis);
      // Speed is sustain speed scaled by the feel's attack or release curve at the timer's
      // progress.
      velocity.x = walkDirection * feel.WalkAttack(feel.walkAttackTimer.PercentDone()) * feel.walkSustainSpeed;
    }
    else if (!feel.walkReleaseTimer.IsDone())
    {
      velocity.x = walkDirection * feel.WalkRelease(feel.walkReleaseTimer.PercentDone()) * feel.walkSustainSpeed;
    }

    controller.Move(velocity * Time.deltaTime);
  }

  void GroundExit()
  {
  }

  void GroundDetectStateChange()
  {
    if ((controller.collisionFlags & CollisionFlags.Below) == 0)
    {
      // Losing contact below, including walking off a ledge, enters the air state without a jump.
      stateMachine.SwitchStates(airState);
    }
  }

  public void SetState(bool state)
  {
    gameObject.SetActive(state);
  }

  void ZombieUpdate()
  {
    controller.Move(velocity * Time.deltaTime);
    // Only the walk frames alternate here; there is no gravity, input or state change.
    if (animTimer.StopwatchDone())
    {
      SetSprite((index + 1) % 2);
      sprite.localScale = new Vector3(directionModifier * Mathf.Sign(velocity.x) * Mathf.Abs(sprite.localScale.x), sprite.localScale.y, sprite.localScale.z);
      animTimer.Reset();
    }
  }

  public void GoZombie()
  {
    enabled = true;
    // Fixed drift of 1.2 to the right and 20 downward; enabling the component lets Update run this
    // state.
    velocity = Vector3.right * 1.2f + -Vector3.up * 20f;
    stateMachine.SwitchStates(null, ZombieUpdate, null, "ZOMBIE");
    animTimer.Reset();
  }

  public void SetVisuals(bool state)
  {
    sprite.gameObject.SetActive(state);
  }

  public void SetCameraSize(float size)
  {
    mainCam.orthographicSize = size;
    playerCam.orthographicSize = size;
    foregroundCam.orthographicSize = size;
  }

  public void SetCameraState(bool state)
  {
    mainCam.transform.parent.gameObject.SetActive(state);
    mainCam.enabled = state;
    playerCam.enabled = state;
    foregroundCam.enabled = state;
  }

  public void Disable()
  {
    enabled = false;
    controller.enabled = false;
    mainCam.transform.parent.gameObject.SetActive(false);
    mainCam.enabled = false;
    playerCam.enabled = false;
    foregroundCam.enabled = false;
    playerBoxCollider.collider.enabled = false;
    chatTrigger.collider.enabled = false;
    SetVisuals(false);
  }

  public void Enable()
  {
    // Unlike Disable, this also turns the sprite renderer back on.
    enabled = true;
    controller.enabled = true;
    mainCam.transform.parent.gameObject.SetActive(true);
    mainCam.enabled = true;
    playerCam.enabled = true;
    foregroundCam.enabled = true;
    playerBoxCollider.collider.enabled = true;
    sprite.renderer.enabled = true;
    SetVisuals(true);
  }

  public void EnableForChat()
  {
    // Leaves the character visible and its chat trigger on while control, cameras and body
    // collider are off, showing frame 0 facing the negative side.
    chatTrigger.collider.enabled = true;
    enabled = false;
    controller.enabled = false;
    mainCam.transform.parent.gameObject.SetActive(false);
    mainCam.enabled = false;
    playerCam.enabled = false;
    foregroundCam.enabled = false;
    playerBoxCollider.collider.enabled = false;
    SetVisuals(true);
    GoGround();
    sprite.localScale = new Vector3(directionModifier * -1 * Mathf.Abs(sprite.localScale.x), sprite.localScale.y, sprite.localScale.z);
  }

  /// <summary>
  /// Returns null for other names, or before the matching instance's Start has run.
  /// </summary>
  public static PlatformerControl GetPlayer(string name)
  {
    PlatformerControl player = null;
    if (name == "boy")
    {
      player = boy;
    }
    else if (name == "girl")
    {
      player = girl;
    }

    return player;
  }

}
