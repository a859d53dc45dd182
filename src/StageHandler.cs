/*
 * Drives the story's stage sequence: when the player trips a stage's leave trigger,
 * PlayerExitingStage advances stageIndex through the transitions table and places the next stage
 * flush against the current one. It also starts a camera zoom that Update applies each frame, and
 * switches music, walk scenery, mood and palette by index. PositionNextStage decides whether the
 * characters must swap or be placed for a chat, and BlindspotHit carries out that plan when the
 * ZOMBIE-state player reaches the blind spot. PlayerEnteringStage later makes the new stage
 * current and re-arms its triggers, and ChatStarted consumes the next ConvoInfo to set up a
 * dialogue between the controlled and the other character.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageHandler : MonoBehaviour
{
    public static StageHandler instance;

    public Stage[] stages;
    /// <summary>
    /// Built in Start from stages, keyed by stageName; a repeated name keeps the later stage, and
    /// looking up a name that is not present throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, Stage> stageDict;
    /// <summary>
    /// One row per stageIndex: the stage to enter and the character who should play it;
    /// PositionNextStage compares character with the controlled character to decide on a swap.
    /// </summary>
    [Serializable]
    public class StageTransition
    {
        public string stageName;
        public string character;
    }
    /// <summary>
    /// Settings for one chat, used in order by ChatStarted: right picks the selection direction,
    /// distance becomes the horizontal selection offset, and convo is the dialogue to run.
    /// </summary>
    [Serializable]
    public class ConvoInfo
    {
        public string speaker;
        public bool right;
        public float distance;
        public DialogueSet convo;
    }
    public StageTransition[] transitions;
    /// <summary>
    /// The stage just left; it stays active while the next one is entered and is deactivated only
    /// on the following exit.
    /// </summary>
    public Stage lastStage;

    /// <summary>
    /// Still names the stage being left while PlayerExitingStage runs; it becomes the new stage
    /// only in PlayerEnteringStage.
    /// </summary>
    public static Stage currentStage;
    /// <summary>
    /// Index into transitions of the stage being played; the story cases in PlayerExitingStage key
    /// off it.
    /// </summary>
    public int stageIndex;

    public static string currentCharacter;
    public static PlatformerControl currentControl;
    public static PlatformerControl otherControl;
    public CharacterSwapper characterSwapper;

    public bool cameraLerping;

    [HideInInspector]
    public Timer cameraSizeTimer;
    public float cameraLerpTime;
    /// <summary>
    /// Orthographic sizes of the stage being left and the stage being entered, captured on exit.
    /// </summary>
    float startSize, targetSize;

    public ConvoInfo[] talks;
    public int convoIndex;
    public Conversation conversation;

    /// <summary>
    /// Plan set by PositionNextStage and carried out, then cleared, by BlindspotHit: swap when the
    /// next stage's character is not the controlled one, place when the next stage is a chat stage
    /// rather than a walk stage.
    /// </summary>
    private bool swap = false;
    private bool place = false;
    private PlatformerControl player;

    /// <summary>
    /// Positioned instead of the looked-up stage when stageIndex reaches 13.
    /// </summary>
    public Stage walkToCopy;
    public GameObject walkToBoy1, walkToGirl1, walkFromBoy1, walkFromGirl1, walkFromBoy2, walkFromGirl2, walkToRain, walkFromRain;

    void Start()
    {
        instance = this;

        stageDict = new Dictionary<string, Stage>();

        for( int i = 0; i < stages.Length; i++ )
        {
            stageDict[stages[i].stageName] = stages[i];
        }

        // The boy starts in control and the girl is disabled; stages[1] is the first current
        // stage, so stages needs at least two entries.
        currentControl = PlatformerControl.boy;
        otherControl = PlatformerControl.girl;
        otherControl.enabled = false;
        currentStage = stages[1];
        // Arms the first stage's leave trigger and closes its left bound.
        currentStage.stageLeave.SetState(true);
        currentStage.leftBound.collider.enabled = true;

        // The timer length sets how long the zoom between two stage camera sizes takes.
        cameraSizeTimer = new Timer(cameraLerpTime);
    }

    void Update()
    {
        if (cameraLerping)
        {
            // Linear blend: with startSize 5, targetSize 7 and a normalized time of 0.5, size is
            // 6; both cameras are kept at that size.
            float size = startSize + (cameraSizeTimer.GetNormalizedTime() * (targetSize - startSize));

            currentControl.playerCam.orthographicSize = size;
            currentControl.mainCam.orthographicSize = size;

            // The flag is cleared only when both ends are equal; otherwise the size keeps being
            // rewritten every frame.
            if (startSize == targetSize)
            {
                cameraLerping = false;
            }
        }
    }

    public void PlayerExitingStage()
    {
        // Wraps the sequence: leaving at stageIndex 13 resets it to 0, so the next transition read
        // is transitions[1] and stageIndex becomes 1.
        if (stageIndex + 1 == 14)
        {
            stageIndex = 0;
            currentControl.GoZombie();
        }

        // Puts the controlled character in ZOMBIE state, which BlindspotHit checks before swapping
        // or placing.
        currentControl.GoZombie();

        Debug.Log("Exit");

        // Only the stage from two exits ago is hidden, so the stage being left stays visible while
        // the camera moves on.
        if (lastStage != null)
            lastStage.gameObject.SetActive(false);
        lastStage = currentStage;
        // Disables the leave trigger so it cannot fire again during the transition.
        currentStage.stageLeave.SetState(false);

        // Read before stageIndex is advanced, hence the +1.
        Stage nextStage = stageDict[transitions[stageIndex + 1].stageName];

        stageIndex++;

        // At index 13 walkToCopy is positioned instead, although stageEnter and the camera target
        // below still come from nextStage.
        if (stageIndex != 13)
            PositionNextStage(nextStage);
        else
            PositionNextStage(walkToCopy);

        // currentStage is still the stage being left, so the swapper is moved to its blind spot
        // and primed with the new stage's character.
        if (transitions[stageIndex].character != currentCharacter)
        {
            characterSwapper.transform.position = StageHandler.currentStage.blindSpot.transform.position;
            characterSwapper.SetState(true);
            characterSwapper.SetNextCharacter(transitions[stageIndex].character);
        }

        nextStage.stageEnter.SetState(true);

        cameraLerping = true;
        // The zoom runs from the old stage's size to the new one; resetting the timer restarts the
        // blend from 0.
        startSize = currentStage.cameraSize;
        targetSize = nextStage.cameraSize;
        cameraSizeTimer.Reset();

        // Per-index story beats; indices 0, 1 and 8 change nothing. Where the mood changes, the
        // next feel and palette are set before the timed transition is started with both managers.
        switch (stageIndex)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                Jukebox.PlayExcitedMusic(0);
                walkFromBoy1.SetActive(true);
                walkFromGirl1.SetActive(false);
                walkFromBoy2.SetActive(true);
                walkFromGirl2.SetActive(false);
                GameFeelManager.singleton.playerAvatar = PlatformerControl.boy;
                GameFeelManager.SetNextFeel(GameFeelManager.Feels.EXCITED);
                PaletteManager.SetNextPalette(PaletteManager.Palettes.SUMMER_EXCITED);
                FeelTransitionManager.StartTransitionThroughTime(2f,GameFeelManager.singleton, PaletteManager.singleton);
                break;
            case 3:
                Jukebox.PlayNervousMusic(2f);
                // The boy's sprite is hidden here and shown again at index 5.
                PlatformerControl.boy.sprite.gameObject.SetActive(false);
                GameFeelManager.singleton.playerAvatar = PlatformerControl.girl;
                GameFeelManager.SetNextFeel(GameFeelManager.Feels.NERVOUS);
                PaletteManager.SetNextPalette(PaletteManager.Palettes.SUMMER_NERVOUS1);
                FeelTransitionManager.StartTransitionThroughTime(2f, GameFeelManager.singleton, PaletteManager.singleton);
                break;
            case 4:
                walkToBoy1.SetActive(false);
                walkToGirl1.SetActive(true);
                walkToRain.SetActive(true);
                break;
            case 5:
                Jukebox.StopMusic(2f);
                walkToRain.SetActive(false);
                PlatformerControl.boy.sprite.gameObject.SetActive(true);
                break;
            case 6:
                walkFromBoy1.SetActive(false);
                walkFromGirl1.SetActive(true);
                walkFromBoy2.SetActive(false);
                walkFromGirl2.SetActive(true);
                walkFromRain.SetActive(true);
                break;
            case 7:
                Jukebox.PlayBoredMusic(2f);
                walkToBoy1.SetActive(false);
                walkToGirl1.SetActive(true);
                walkFromRain.SetActive(false);
                GameFeelManager.singleton.playerAvatar = PlatformerControl.girl;
                GameFeelManager.SetNextFeel(GameFeelManager.Feels.BORED);
                PaletteManager.SetNextPalette(PaletteManager.Palettes.FALL_BORED);
                FeelTransitionManager.StartTransitionThroughTime(2f, GameFeelManager.singleton, PaletteManager.singleton);
                break;
            case 8:
                break;
            case 9:
                walkFromBoy1.SetActive(true);
                walkFromGirl1.SetActive(false);
                walkFromBoy2.SetActive(true);
                walkFromGirl2.SetActive(false);
                break;
            case 10:
                Jukebox.PlayNervousMusic(2f);
                walkToBoy1.SetActive(true);
                walkToGirl1.SetActive(false);
                GameFeelManager.singleton.playerAvatar = PlatformerControl.boy;
                GameFeelManager.SetNextFeel(GameFeelManager.Feels.DREAD);
                PaletteManager.SetNextPalette(PaletteManager.Palettes.WINTER_DREAD);
                FeelTransitionManager.StartTransitionThroughTime(2f, GameFeelManager.singleton, PaletteManager.singleton);
                break;
            case 11:
                Jukebox.StopMusic(1f);
                GameFeelManager.singleton.playerAvatar = PlatformerControl.boy;
                GameFeelManager.SetNextFeel(GameFeelManager.Feels.NORMAL);
                PaletteManager.SetNextPalette(PaletteManager.Palettes.SUMMER_NORMAL);
                FeelTransitionManager.StartTransitionThroughTime(1f, GameFeelManager.singleton, PaletteManager.singleton);
                break;
            case 12:
                Jukebox.PlaySadMusic(0);
                walkFromBoy1.SetActive(true);
                walkFromGirl1.SetActive(false);
                walkFromBoy2.SetActive(true);
                walkFromGirl2.SetActive(false);
                GameFeelManager.singleton.playerAvatar = PlatformerControl.boy;
                GameFeelManager.SetNextFeel(GameFeelManager.Feels.MELANCHOLY);
                PaletteManager.SetNextPalette(PaletteManager.Palettes.WINTER_SAD);
                FeelTransitionManager.StartTransitionThroughTime(2f, GameFeelManager.singleton, PaletteManager.singleton);
                break;
            case 13:
                Jukebox.StopMusic(2f);
                walkFromBoy2.SetActive(false);
                walkFromGirl2.SetActive(true);
                walkFromBoy1.SetActive(false);
                walkFromGirl1.SetActive(true);
                GameFeelManager.singleton.playerAvatar = PlatformerControl.girl;
                GameFeelManager.SetNextFeel(GameFeelManager.Feels.RELIEF);
                PaletteManager.SetNextPalette(PaletteManager.Palettes.WINTER_RELIEF);
                FeelTransitionManager.StartTransitionThroughTime(2f, GameFeelManager.singleton, PaletteManager.singleton);
                break;
        }
    }

    /// <summary>
    /// Completes the handover begun on exit: the new stage becomes current, its left bound (opened
    /// by PositionNextStage so the player could walk in) is closed again, and its leave trigger is
    /// armed for the next exit.
    /// </summary>
    public void PlayerEnteringStage()
    {
        currentControl.GoAir();
        
        currentStage = stageDict[transitions[stageIndex].stageName];

        currentStage.leftBound.collider.enabled = true;

        currentStage.stageLeave.SetState(true);
    }

    /// <summary>
    /// Moves stage so its left bound lands on the current stage's right bound and its entry floor
    /// lines up with the current exit floor. Example: stage x 10, left bound x 2 and current right
    /// bound x 50 give a new x of 58; entry floor y 3 and exit floor y 1 lower the stage by 2.
    /// </summary>
    public void PositionNextStage(Stage stage)
    {
        float stageFromBoundDistance = stage.transform.position.x - stage.leftBound.transform.position.x;
        float floorLevelDistance = stage.floorLevelEnter.transform.position.y - currentStage.floorLevelExit.transform.position.y;
        stage.transform.position = new Vector3(currentStage.rightBound.transform.position.x + stageFromBoundDistance,
                                               stage.transform.position.y - floorLevelDistance,
                                               stage.transform.position.z);
        stage.gameObject.SetActive(true);

        stage.leftBound.collider.enabled = false;
        stage.stageEnter.collider.enabled = true;

        // Reads stageIndex after PlayerExitingStage advanced it, so this is the character of the
        // stage being entered; swap is set here and cleared only in BlindspotHit.
        if (transitions[stageIndex].character != currentControl.character)
        {
            swap = true;
            
        }

        // Any stage not named WalkTo or WalkFrom is treated as a chat stage, where the second
        // character must be placed.
        if (stage.stageName != "WalkTo" && stage.stageName != "WalkFrom")
        {
            place = true;

            if (swap)
                player = currentControl;
            else
                player = otherControl;
        }

        
    }

    /// <summary>
    /// Called with whichever character reached the blind spot. A non-controlled character in ZOMBIE
    /// state is stopped and disabled, while the controlled one carries out the swap and/or place
    /// plan. Both flags are cleared on every call, whichever branch ran, so a plan is used at most
    /// once.
    /// </summary>
    public void BlindspotHit(PlatformerControl p)
    {
        if (p != currentControl && p.stateMachine.currentState == "ZOMBIE")
        {
            p.velocity = Vector3.zero;
            p.GoAir();
            Debug.Log("Disable");
            p.Disable();
        }
        else if (p == currentControl && p.stateMachine.currentState == "ZOMBIE")
        {
            if (swap)
            {
                Debug.Log("Swap");
                p.Disable();

                otherControl.Enable();
                otherControl.GoZombie();
                // The newly controlled character takes over exactly where p stood.
                otherControl.transform.position = p.transform.position;

                // References are exchanged so that otherControl now names the character just
                // disabled, which place then moves to the stage's character anchor.
                currentControl = otherControl;
                otherControl = p;

                if (place)
                {
                    Debug.Log("Place");
                    // The anchor comes from the stage at the new stageIndex, the one being
                    // entered.
                    otherControl.transform.position = stageDict[transitions[stageIndex].stageName].characterAnchor.transform.position;
                    otherControl.EnableForChat();
                }
            }
            else if (place)
            {
                Debug.Log("Place Only");
                otherControl.transform.position = stageDict[transitions[stageIndex].stageName].characterAnchor.transform.position;
                otherControl.EnableForChat();
            }
            else
                Debug.Log("Nothing");
        }

        swap = false;
        place = false;
    }

    /// <summary>
    /// Uses talks strictly in order: each call consumes the entry at convoIndex, so more chats than
    /// talks entries throw IndexOutOfRangeException.
    /// </summary>
    public void ChatStarted()
    {
        ConvoInfo info = talks[convoIndex];
        convoIndex++;

        currentControl.paused = true;
        Debug.Log("Paused :" + currentControl.character);

        conversation.mainCharacter = currentControl.transform;
        conversation.mainLane.player = currentControl.transform;
        conversation.secondCharacter = otherControl.transform;
        conversation.secondLane.player = otherControl.transform;

        // right maps to a selection direction of 1, otherwise -1.
        if (info.right)
            DialogueLane.selectionDirection = 1;
        else
            DialogueLane.selectionDirection = -1;

        DialogueLane.selectionOffsetX = info.distance;

        conversation.currentConversation = info.convo;
        // Init runs last so it sees both characters, both lanes, the direction, the offset and the
        // dialogue already set.
        conversation.Init();
    }
}
