// The conversation, the story and the stage table, through the example's scene.
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTests
{
	/// <summary>
	/// Returns the text of the first line in the last box that has any lines, so boxes without
	/// lines are skipped; Last throws if no box qualifies.
	/// </summary>
	static string Newest(DialogueLane lane) { return lane.boxes.Last(b => b.lines.Count > 0).lines[0].textMesh.text; }

	[Fact]
	public void AChatOffersOptionsTakesAChoiceScrollsTheReplyAndEndsWithTheOtherWalkingOff()
	{
		GameSceneHandler story = World.ToFirstChat();
		Conversation talk = Conversation.Instance;
		DialogueLane lane = talk.mainLane, other = talk.secondLane;
		Assert.Equal(new[] { "Hi.", "Do you walk this way every day?" }, lane.selectionBox.lines.Select(l => l.textMesh.text));
		// W moves the selection to index 1 and its highlight with it; S then moves it back before
		// Space picks "Hi.".
		World.Press(KeyCode.W);
		World.Run(0.02f);
		Assert.Equal(1, lane.selected);
		Assert.True(lane.selectionBox.lines[1].highlight.gameObject.activeSelf);
		Assert.False(lane.selectionBox.lines[0].highlight.gameObject.activeSelf);
		World.Press(KeyCode.S);
		World.Press(KeyCode.Space);
		Assert.Equal("Hi.", Newest(lane));
		// The other lane gets a Spacer as tall as the chosen box, which keeps both lanes level.
		Assert.IsType<Spacer>(other.boxes[0]);
		Assert.Equal(lane.boxes[0].GetHeight(), other.boxes[0].GetHeight());
		// The reply scrolls in: after 0.6 s its text is a proper prefix of "Hello.", and after 1.2
		// s it is complete, with equal lane heights and three options for the second exchange.
		World.Run(0.6f);
		Assert.StartsWith(Newest(other), "Hello.");
		Assert.NotEqual("Hello.", Newest(other));
		World.Run(0.6f);
		Assert.Equal("Hello.", Newest(other));
		Assert.Equal(lane.totalHeight, other.totalHeight);
		Assert.Equal(1, talk.convoIndex);
		Assert.Equal(3, lane.selectionBox.lines.Count);

		World.Press(KeyCode.W);
		World.Run(0.05f);
		World.Press(KeyCode.Space);
		// The chosen option sets the feel to ELATED and the palette to SUMMER_ELATED within 2.6 s.
		World.Run(2.6f);
		Assert.Equal(GameFeelManager.Feels.ELATED, GameFeelManager.singleton.curFeel);
		Assert.Equal(PaletteManager.Palettes.SUMMER_ELATED, PaletteManager.singleton.curPalette);
		Assert.Equal("I'd like that.", Newest(other));
		World.Run(0.7f);
		// 0.7 s later, the last box's alpha lies between 0.2 and 0.8, so it is fading; 0.6 s after
		// that, the chat has ended.
		Assert.InRange(other.boxes.Last().background.renderer.material.color.a, 0.2f, 0.8f);
		World.Run(0.6f);
		Assert.False(talk.inConversation);
		float x = story.otherPlayer.transform.position.x;
		// The current player stays paused until the other player, now ZOMBIE, has walked more than
		// three units right over the next 4 s.
		Assert.True(story.currentPlayer.paused);
		World.Run(4);
		Assert.False(story.currentPlayer.paused);
		Assert.Equal("ZOMBIE", story.otherPlayer.stateMachine.currentState);
		Assert.True(story.otherPlayer.transform.position.x > x + 3);
	}

	[Fact]
	public void LeavingAStageSwapsAtTheBlindSpotEntersTheNextAndChatsThenTheEndRestarts()
	{
		GameSceneHandler story = World.StartGame();
		PlatformerControl boy = story.currentPlayer, girl = story.otherPlayer;
		Stage first = story.scenes[0].stage, next = story.scenes[1].stage;
		Input.SetAxis("Horizontal", 1);
		// The boy turns ZOMBIE on leaving the first stage; by then the next scene is chosen and
		// its stage is shown, joined at the first stage's right bound.
		World.RunUntil(() => boy.stateMachine.currentState == "ZOMBIE");
		Assert.Same(story.scenes[1], story.nextScene);
		Assert.True(next.gameObject.activeSelf);
		World.Near(first.rightBound.position.x, next.leftBound.position.x);
		// The other player lands on the next stage's anchor, and the first stage swaps its "first
		// day" child for "last day".
		World.RunUntil(() => girl.stateMachine.currentState == "GROUND");
		Assert.Equal(next.characterAnchor.position, girl.transform.position);
		Assert.False(first.transform.FindChild("first day").gameObject.activeSelf);
		Assert.True(first.transform.FindChild("last day").gameObject.activeSelf);
		// Once the boy lands, the next scene is current, the camera takes its size, and the next
		// stage's left bound collider is enabled.
		World.RunUntil(() => boy.stateMachine.currentState == "GROUND");
		Assert.Same(story.scenes[1], story.currentScene);
		World.Near(story.scenes[1].cameraSize, boy.mainCam.orthographicSize);
		Assert.True(next.leftBound.collider.enabled);
		World.RunUntil(() => boy.paused);
		Assert.True(Conversation.Instance.inConversation);
		Assert.Same(story.scenes[1].dialogue, Conversation.Instance.currentConversation);

		Input.SetAxis("Horizontal", 0);
		// Calling End with scenes[14] as the next scene puts the other player on that stage's
		// anchor at once.
		story.nextScene = story.scenes[14];
		story.End();
		Assert.Equal(story.scenes[14].stage.characterAnchor.position, girl.transform.position);
		// The restart falls between 29.9 s and 30.1 s after End: the Initialization level reloads,
		// a new GameSceneHandler becomes Instance, and the title shows.
		World.Run(29.9f);
		Assert.Same(story, GameSceneHandler.Instance);
		World.Run(0.2f);
		Assert.Equal("Initialization", Application.loadedLevelName);
		Assert.NotSame(story, GameSceneHandler.Instance);
		Assert.True(Example.title.activeSelf);
	}

	/// <summary>A StageHandler over the example's stages: transitions[i] enters stage i + 1, played by that scene's character.</summary>
	public static StageHandler MakeStageHandler(GameSceneHandler story)
	{
		StageHandler stages = World.Make("stage handler").AddComponent<StageHandler>();
		stages.stages = story.scenes.Select(s => s.stage).ToArray();
		// The camera sizes are copied from the scenes so the stage values match.
		foreach (Scene scene in story.scenes) scene.stage.cameraSize = scene.cameraSize;
		stages.transitions = story.scenes.Skip(1).Select(s => new StageHandler.StageTransition { stageName = s.stage.stageName, character = s.player }).ToArray();
		stages.characterSwapper = Example.Box(World.Make("swapper"), 1, 4, true).gameObject.AddComponent<CharacterSwapper>();
		// Type.GetField finds public fields only, and a null result would make SetValue throw, so
		// each name must match a public StageHandler field.
		foreach (string name in new[] { "walkToBoy1", "walkToGirl1", "walkFromBoy1", "walkFromGirl1", "walkFromBoy2", "walkFromGirl2", "walkToRain", "walkFromRain" })
			typeof(StageHandler).GetField(name).SetValue(stages, World.Make(name));
		stages.walkToCopy = story.scenes[13].stage;
		// Only scenes with dialogue become talks, each set to right at distance 2.
		stages.talks = story.scenes.Where(s => s.dialogue != null).Select(s => new StageHandler.ConvoInfo { convo = s.dialogue, right = true, distance = 2 }).ToArray();
		stages.conversation = Conversation.Instance;
		stages.cameraLerpTime = 1;
		World.Run(0.1f);
		return stages;
	}

	[Fact]
	public void TheStageTablePlacesTheNextStageRunsItsBeatsAndHandsOverAtTheBlindSpot()
	{
		GameSceneHandler story = World.StartGame();
		StageHandler stages = MakeStageHandler(story);
		PlatformerControl boy = PlatformerControl.boy, girl = PlatformerControl.girl;
		Stage current = stages.stages[1], next = stages.stages[2];
		// Exiting from stages[1] turns the boy ZOMBIE, places stages[2] at its right bound with
		// the enter trigger on and the leave trigger off, and moves the swapper to the blind spot.
		stages.PlayerExitingStage();
		Assert.Equal(1, stages.stageIndex);
		Assert.Equal("ZOMBIE", boy.stateMachine.currentState);
		World.Near(current.rightBound.position.x, next.leftBound.position.x);
		Assert.True(next.gameObject.activeSelf && next.stageEnter.collider.enabled);
		Assert.False(current.stageLeave.collider.enabled);
		Assert.Equal(current.blindSpot.position, stages.characterSwapper.transform.position);
		Assert.Equal("boy", stages.characterSwapper.nextCharacter);
		// With cameraLerpTime 1, half a second gives a size near the mean of the two stages'
		// sizes, within 0.05.
		World.Run(0.5f);
		World.Near((current.cameraSize + next.cameraSize) / 2, boy.mainCam.orthographicSize, 0.05f);

		// Hitting the blind spot places the girl on the next anchor with her chat trigger on;
		// entering then makes next the current stage and puts the boy in the air.
		stages.BlindspotHit(boy);
		Assert.Equal(next.characterAnchor.position, girl.transform.position);
		Assert.True(girl.chatTrigger.collider.enabled);
		stages.PlayerEnteringStage();
		Assert.Same(next, StageHandler.currentStage);
		Assert.True(next.leftBound.collider.enabled && next.stageLeave.collider.enabled);
		Assert.Equal("AIR", boy.stateMachine.currentState);
		// Starting the chat pauses the boy and opens talks[0].convo, and selectionDirection is
		// then 1.
		stages.ChatStarted();
		Assert.True(boy.paused);
		Assert.Same(stages.talks[0].convo, Conversation.Instance.currentConversation);
		Assert.Equal(1, DialogueLane.selectionDirection);

		// Exiting again shows walkFromBoy1 but not walkFromGirl1, queues EXCITED through a TIME
		// transition, and sets the excited intro as the next clip.
		stages.PlayerExitingStage();
		Assert.True(stages.walkFromBoy1.activeSelf);
		Assert.False(stages.walkFromGirl1.activeSelf);
		Assert.Equal(GameFeelManager.Feels.EXCITED, GameFeelManager.singleton.nextFeel);
		Assert.Equal(FeelTransitionManager.TransitionStates.TIME, FeelTransitionManager.singleton.transitionState);
		Assert.Same(Jukebox.singleton.excited_intro, Jukebox.singleton.nextClip);
	}
}
