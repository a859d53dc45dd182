// The conversation, the story and the stage table, through the example's scene.
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTests
{
	static string Newest(DialogueLane lane) { return lane.boxes.Last(b => b.lines.Count > 0).lines[0].textMesh.text; }

	[Fact]
	public void AChatOffersOptionsTakesAChoiceScrollsTheReplyAndEndsWithTheOtherWalkingOff()
	{
		GameSceneHandler story = World.ToFirstChat();
		Conversation talk = Conversation.Instance;
		DialogueLane lane = talk.mainLane, other = talk.secondLane;
		Assert.Equal(new[] { "Hi.", "Do you walk this way every day?" }, lane.selectionBox.lines.Select(l => l.textMesh.text));
		World.Press(KeyCode.W);
		World.Run(0.02f);
		Assert.Equal(1, lane.selected);
		Assert.True(lane.selectionBox.lines[1].highlight.gameObject.activeSelf);
		Assert.False(lane.selectionBox.lines[0].highlight.gameObject.activeSelf);
		World.Press(KeyCode.S);
		World.Press(KeyCode.Space);
		Assert.Equal("Hi.", Newest(lane));
		Assert.IsType<Spacer>(other.boxes[0]);
		Assert.Equal(lane.boxes[0].GetHeight(), other.boxes[0].GetHeight());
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
		World.Run(2.6f);
		Assert.Equal(GameFeelManager.Feels.ELATED, GameFeelManager.singleton.curFeel);
		Assert.Equal(PaletteManager.Palettes.SUMMER_ELATED, PaletteManager.singleton.curPalette);
		Assert.Equal("I'd like that.", Newest(other));
		World.Run(0.7f);
		Assert.InRange(other.boxes.Last().background.renderer.material.color.a, 0.2f, 0.8f);
		World.Run(0.6f);
		Assert.False(talk.inConversation);
		float x = story.otherPlayer.transform.position.x;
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
		World.RunUntil(() => boy.stateMachine.currentState == "ZOMBIE");
		Assert.Same(story.scenes[1], story.nextScene);
		Assert.True(next.gameObject.activeSelf);
		Assert.Equal(first.rightBound.position.x, next.leftBound.position.x, 3);
		World.RunUntil(() => girl.stateMachine.currentState == "GROUND");
		Assert.Equal(next.characterAnchor.position, girl.transform.position);
		Assert.False(first.transform.FindChild("first day").gameObject.activeSelf);
		Assert.True(first.transform.FindChild("last day").gameObject.activeSelf);
		World.RunUntil(() => boy.stateMachine.currentState == "GROUND");
		Assert.Same(story.scenes[1], story.currentScene);
		Assert.Equal(story.scenes[1].cameraSize, boy.mainCam.orthographicSize, 1);
		Assert.True(next.leftBound.collider.enabled);
		World.RunUntil(() => boy.paused);
		Assert.True(Conversation.Instance.inConversation);
		Assert.Same(story.scenes[1].dialogue, Conversation.Instance.currentConversation);

		Input.SetAxis("Horizontal", 0);
		story.nextScene = story.scenes[14];
		story.End();
		Assert.Equal(story.scenes[14].stage.characterAnchor.position, girl.transform.position);
		World.Run(29.9f);
		Assert.Same(story, GameSceneHandler.Instance);
		World.Run(0.2f);
		Assert.Equal("Initialization", Application.loadedLevelName);
		Assert.NotSame(story, GameSceneHandler.Instance);
		Assert.True(Example.title.activeSelf);
	}
}
