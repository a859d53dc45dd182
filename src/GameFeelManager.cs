/*
 * Holds the avatar's active movement feel and swaps it as a transition runs: Start publishes this
 * instance as the static singleton and applies the feelList entry for curFeel, SetNextFeel picks
 * the target, and Transition replaces the avatar's feel according to delta.
 */
using UnityEngine;

public class GameFeelManager : Transitionable
{
  /// <summary>
  /// Cast to int to index feelList, so the enum order must match that array's entries.
  /// </summary>
  public enum Feels
  {
    NORMAL,
    EXCITED,
    NERVOUS,
    ELATED,
    BORED,
    DREAD,
    MELANCHOLY,
    RELIEF,
    NO_JUMP,
    NULL
  }
  public Feels curFeel;
  public Feels nextFeel;

  public PlatformerFeel[] feelList;

  public PlatformerControl playerAvatar;

  public MELLARIATimer transitionDelayTimer;

  public static GameFeelManager singleton;

  void Start()
  {
    singleton = this;
    playerAvatar.feel = feelList[(int)curFeel];
  }

  void Update()
  {
  }

  public override void Transition(float delta)
  {
    PlatformerFeel newFeel;
    // Negative delta reverts to curFeel, one or more commits nextFeel, and values in between build
    // a blend only once transitionDelayTimer has finished.
    if (delta < 0)
    {
      newFeel = feelList[(int)curFeel];
      newFeel.MatchTimerProgress(playerAvatar.feel);
      playerAvatar.feel = newFeel;
    }
    else if (delta >= 1)
    {
      curFeel = nextFeel;
      newFeel = feelList[(int)curFeel];
      newFeel.MatchTimerProgress(playerAvatar.feel);
      playerAvatar.feel = newFeel;
    }
    else if (transitionDelayTimer.IsDone())
    {
      newFeel = new PlatformerTransitionFeel(feelList[(int)curFeel], feelList[(int)nextFeel], delta);
      newFeel.MatchTimerProgress(playerAvatar.feel);
      playerAvatar.feel = newFeel;
    }
  }

  public static void SetNextFeel(Feels feel)
  {
    singleton.nextFeel = feel;
  }
}
