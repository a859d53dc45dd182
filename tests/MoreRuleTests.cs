// More rules the jobs rest on: music, conversation bounds, scene hand-over, the stage table, the pool and the control.
using System.Linq;
using UnityEngine;
using Xunit;

public class MoreRuleTests
{
	[Fact]
	public void JukeboxIgnoresTheCurrentTrackStopsOnSilenceAndMovesThePlaylistOn()
	{
		// Asking for Bored while Bored already plays is expected to queue nothing. StopMusic over
		// 1 s keeps it playing at 0.5 s and has it stopped by 1.1 s.
		Jukebox jukebox = JobTests.MakeJukebox();
		Jukebox.PlayMusic(Music.Bored, 0);
		World.Run(0.1f);
		Jukebox.PlayMusic(Music.Bored, 1);
		Assert.Null(jukebox.nextClip);
		Jukebox.StopMusic(1);
		World.Run(0.5f);
		Assert.True(jukebox.audio.isPlaying);
		World.Run(0.6f);
		Assert.False(jukebox.audio.isPlaying);
		// Playlist mode opens with the excited intro, moves to excited by 8 s, and moves to
		// nervous 50 s after that, 58.1 s into the playlist.
		Jukebox.EnterPlaylistMode(0);
		World.Run(0.1f);
		Assert.Equal("excited_intro", jukebox.audio.clip.name);
		World.Run(8);
		Assert.Equal("excited", jukebox.audio.clip.name);
		World.Run(50);
		Assert.Equal("nervous", jukebox.audio.clip.name);
	}

	[Fact]
	public void ChoicesStayWithinTheOptionsSpaceWithoutOptionsDoesNothingAndKissMeTurnsElated()
	{
		// The callback makes "Kiss me." the selection text of the first pair in scene 1's first
		// dialogue set.
		World.ToFirstChat(story => story.scenes[1].dialogue.sets[0].pairs[0].selection = "Kiss me.");
		DialogueLane lane = Conversation.Instance.mainLane;
		// Up at option 0 stays at 0, and two Downs stop at 1, so the lane is expected to hold two
		// options. Up returns to option 0 before Space chooses it.
		lane.Up();
		Assert.Equal(0, lane.selected);
		lane.Down();
		lane.Down();
		Assert.Equal(1, lane.selected);
		lane.Up();
		World.Press(KeyCode.Space);
		// Choosing it is expected to queue the elated clip and make the girl the feel manager's
		// avatar. 1.1 s later the feel and the palette are the elated ones.
		Assert.Same(Jukebox.singleton.elated, Jukebox.singleton.nextClip);
		Assert.Same(PlatformerControl.girl, GameFeelManager.singleton.playerAvatar);
		World.Run(1.1f);
		Assert.Equal(GameFeelManager.Feels.ELATED, GameFeelManager.singleton.curFeel);
		Assert.Equal(PaletteManager.Palettes.SUMMER_ELATED, PaletteManager.singleton.curPalette);
		int boxes = lane.boxes.Count;
		// With the selection box's lines cleared, Select is expected to return false and Space to
		// add no new box.
		lane.selectionBox.ClearLines();
		Assert.False(lane.Select());
		World.Press(KeyCode.Space);
		Assert.Equal(boxes, lane.boxes.Count);
	}

	[Fact]
	public void OnlyTheCurrentCharacterMovesTheStoryOnAndAWalkSceneWithAMoodPlacesNobody()
	{
		GameSceneHandler story = World.StartGame();
		PlatformerControl boy = story.currentPlayer, girl = story.otherPlayer;
		// The girl is not the current character. Her leaving is expected to leave scene 1's stage
		// inactive, and her blindspot hit only disables her, while the boy and scene 0's blindspot
		// collider stay on.
		story.PlayerExitingScene(girl);
		Assert.False(story.scenes[1].stage.gameObject.activeSelf);
		story.PlayerHitBlindspot(girl);
		Assert.False(girl.enabled);
		Assert.True(boy.enabled && story.scenes[0].stage.blindSpot.collider.enabled);

		// Scene 1 is forced to be current. The boy leaving and the girl entering are expected to
		// keep it current.
		story.currentScene = story.scenes[1];
		story.sceneIndex = 1;
		story.PlayerExitingScene(boy);
		story.PlayerEnteringScene(girl);
		Assert.Same(story.scenes[1], story.currentScene);
		// The boy's blindspot hit is expected to turn off the girl's chat trigger and put her
		// where he stands. It also queues the EXCITED feel, SUMMER_EXCITED palette and excited
		// intro, and starts a SPACE transition; his entering then moves the story to scene 2.
		story.PlayerHitBlindspot(boy);
		Assert.False(girl.chatTrigger.collider.enabled);
		Assert.Equal(boy.transform.position, girl.transform.position);
		Assert.Equal(GameFeelManager.Feels.EXCITED, GameFeelManager.singleton.nextFeel);
		Assert.Equal(PaletteManager.Palettes.SUMMER_EXCITED, PaletteManager.singleton.nextPalette);
		Assert.Equal(FeelTransitionManager.TransitionStates.SPACE, FeelTransitionManager.singleton.transitionState);
		Assert.Same(Jukebox.singleton.excited_intro, Jukebox.singleton.nextClip);
		story.PlayerEnteringScene(boy);
		Assert.Same(story.scenes[2], story.currentScene);
		Assert.Equal("GROUND", boy.stateMachine.currentState);
	}

	[Fact]
	public void StageTableWrapsAtItsEndLinesFloorsUpAndBlindspotHitSwapsPlacesAndForgetsItsPlan()
	{
		GameSceneHandler story = World.StartGame();
		StageHandler stages = StoryTests.MakeStageHandler(story);
		PlatformerControl boy = PlatformerControl.boy, girl = PlatformerControl.girl;
		Stage next = stages.stages[2];
		// The next stage's entry floor mark is raised by 1. PositionNextStage is expected to line
		// its world y up with the current stage's exit floor mark regardless.
		next.floorLevelEnter.localPosition = new Vector3(0, 1, 0);
		stages.PositionNextStage(next);
		World.Near(StageHandler.currentStage.floorLevelExit.position.y, next.floorLevelEnter.position.y);

		// From stage index 2, exiting and then the boy's blindspot hit are expected to pass
		// control to the girl. The boy is disabled, put at stages[4]'s anchor and has his chat
		// trigger switched on.
		stages.stageIndex = 2;
		stages.PlayerExitingStage();
		stages.BlindspotHit(boy);
		Assert.Same(girl, StageHandler.currentControl);
		Assert.False(boy.enabled);
		Assert.Equal(stages.stages[4].characterAnchor.position, boy.transform.position);
		Assert.True(boy.chatTrigger.collider.enabled);

		// Exiting from index 13 is expected to wrap the index round to 1.
		stages.stageIndex = 13;
		stages.PlayerExitingStage();
		Assert.Equal(1, stages.stageIndex);
		stages.BlindspotHit(girl);
		Assert.Same(boy, StageHandler.currentControl);
		// After the girl's hit returns control to the boy, a second hit by the boy is expected to
		// change nothing: he keeps control and the girl keeps her place.
		Vector3 girlAt = girl.transform.position;
		stages.BlindspotHit(boy);
		Assert.Same(boy, StageHandler.currentControl);
		Assert.Equal(girlAt, girl.transform.position);
	}

	[Fact]
	public void PoolHandsOutEachCopyOnceBeforeMakingAnotherAndReusesOneSetAside()
	{
		World.Reset();
		BaseBehaviour item = World.Make("item").AddComponent<BaseBehaviour>();
		// A pool of 3 copies. Four pulls give four distinct active objects, none of them item
		// itself, so the fourth is an extra copy. Once pulled[1] is deactivated, the next pull
		// returns it.
		Pool<BaseBehaviour> pool = new Pool<BaseBehaviour>(item, 3);
		BaseBehaviour[] pulled = Enumerable.Range(0, 4).Select(i => pool.Pull()).ToArray();
		Assert.Equal(4, pulled.Distinct().Count());
		Assert.DoesNotContain(item, pulled);
		Assert.All(pulled, p => Assert.True(p.gameObject.activeSelf));
		pulled[1].SetActive(false);
		Assert.Same(pulled[1], pool.Pull());
	}

	[Fact]
	public void ControlEasesItsWalkBumpsCeilingsAnimatesAndSwitchesForChatAndZombieWalks()
	{
		PlatformerControl player = World.PlayerOnFloor(Example.MakeFeel(0));
		// A solid block at x 10, y 2.2, used as the ceiling for the jump further down.
		Example.Box(Example.Make("ceiling", null, 10, 2.2f), 4, 1, false);
		World.Run(1);
		Input.SetAxis("Horizontal", 1);
		World.Run(0.1f);
		// The speed 0.1 s in is recorded. By 0.5 s it is expected to have risen to exactly the
		// feel's walkSustainSpeed, with frame 2 no longer shown.
		float early = player.velocity.x;
		Assert.Same(player.frames[0], player.sprite.renderer.material.mainTexture);
		World.Run(0.4f);
		Assert.True(early < player.velocity.x && player.velocity.x == player.feel.walkSustainSpeed);
		Assert.NotSame(player.frames[2], player.sprite.renderer.material.mainTexture);
		Input.SetAxis("Horizontal", 0);
		// On release the speed still exceeds 0.01 after 0.1 s and is exactly 0 after 0.4 s, with
		// frame 2 shown again.
		World.Run(0.1f);
		Assert.InRange(player.velocity.x, 0.01f, player.feel.walkSustainSpeed - 0.5f);
		World.Run(0.3f);
		Assert.Equal(0, player.velocity.x);
		Assert.Same(player.frames[2], player.sprite.renderer.material.mainTexture);

		// The player is put under the ceiling and the dust particles get a Recorder. Recorder.last
		// after the bump is kept, and its Recorder is expected to be gone 0.4 s later.
		player.transform.position = new Vector3(10, 0.5f, 0);
		player.dustParticles.gameObject.AddComponent<Recorder>();
		// 0.2 s of Jump under the ceiling is expected to have turned the vertical velocity
		// downward and set the bump clip.
		Input.SetAxis("Jump", 1);
		World.Run(0.2f);
		Input.SetAxis("Jump", 0);
		Assert.True(player.velocity.y < 0);
		Assert.Same(player.bump, player.audio.clip);
		Recorder bumpDust = Recorder.last;
		World.Run(0.4f);
		Assert.Null(bumpDust.GetComponent<Recorder>());

		// Each of these calls switches a fixed set of cameras, colliders and the sprite, and each
		// is checked straight after the call.
		player.SetCameraSize(7);
		Assert.Equal(7, player.foregroundCam.orthographicSize);
		player.SetCameraState(false);
		Assert.False(player.playerCam.enabled || player.mainCam.transform.parent.gameObject.activeSelf);
		player.Disable();
		Assert.False(player.enabled || player.collider.enabled || player.mainCam.enabled || player.sprite.gameObject.activeSelf);
		player.EnableForChat();
		Assert.True(player.chatTrigger.collider.enabled && player.sprite.gameObject.activeSelf);
		Assert.False(player.collider.enabled || player.playerBoxCollider.collider.enabled);
		player.Enable();
		Assert.True(player.enabled && player.collider.enabled && player.mainCam.transform.parent.gameObject.activeSelf);
		// In the zombie state, the player is expected to move 1.2 units along x in 1 s, within
		// 0.05.
		player.GoZombie();
		float x = player.transform.position.x;
		World.Run(1);
		Assert.Equal("ZOMBIE", player.stateMachine.currentState);
		World.Near(x + 1.2f, player.transform.position.x, 0.05f);
	}
}
