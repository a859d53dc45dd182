// Shared set-up for the tests: a clean scene, input, and frames of 1/60 s run by the stand-in's loop.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
	public static void Reset()
	{
		Engine.Clear();
		foreach (string axis in new[] { "Horizontal", "Jump", "Vertical" }) Input.SetAxis(axis, 0);
	}

	public static void Run(float seconds)
	{
		for (int i = 0; i < Math.Max(1, (int)(seconds * 60 + 0.5f)); i++) Engine.Frame(1 / 60f);
	}

	/// <summary>Runs frames until done holds, at most a minute of game time.</summary>
	public static void RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 3600 && !done(); i++) Engine.Frame(1 / 60f);
		Assert.True(done());
	}

	public static GameObject Make(string name) { return Example.Make(name, null, 0, 0); }

	/// <summary>A player on a floor, with the given feel, outside the story scene.</summary>
	public static PlatformerControl PlayerOnFloor(PlatformerFeel feel)
	{
		Reset();
		Example.Box(Example.Make("floor", null, 0, -0.5f), 40, 1, false);
		PlatformerControl player = Example.MakePlayer("boy", 2, Make("dust").AddComponent<ParticleSystem>());
		player.feel = feel;
		return player;
	}

	/// <summary>The example's scene, past the title screen: the boy stands in the first stage.</summary>
	public static GameSceneHandler StartGame(Action<GameSceneHandler> setUp = null)
	{
		Reset();
		Application.levelBuilder = level => Example.BuildScene();
		Example.BuildScene();
		Run(0.1f);
		if (setUp != null) setUp(GameSceneHandler.Instance);
		Input.SetAxis("Horizontal", 1);
		Run(0.02f);
		Input.SetAxis("Horizontal", 0);
		Run(1.2f);
		return GameSceneHandler.Instance;
	}

	/// <summary>Walks the boy right from the start until the chat with the girl is on.</summary>
	public static GameSceneHandler ToFirstChat(Action<GameSceneHandler> setUp = null)
	{
		GameSceneHandler story = StartGame(setUp);
		Input.SetAxis("Horizontal", 1);
		RunUntil(() => Conversation.Instance.inConversation);
		Input.SetAxis("Horizontal", 0);
		return story;
	}

	public static void Near(float expected, float actual, float within = 0.02f)
	{
		Assert.InRange(actual, expected - within, expected + within);
	}

	public static void Press(KeyCode key)
	{
		Input.PressKey(key);
		Engine.Frame(1 / 60f);
	}
}

/// <summary>Counts the copies that wake, keeps the last, and the messages its object receives.</summary>
public class Recorder : MonoBehaviour
{
	public static int woken;
	public static Recorder last;
	public System.Collections.Generic.List<string> heard = new System.Collections.Generic.List<string>();
	void Awake() { woken++; last = this; }
	void BumpSides() { heard.Add("BumpSides"); }
	void TurnForward() { heard.Add("TurnForward"); }
	void TurnBackwards() { heard.Add("TurnBackwards"); }
	void LandJump() { heard.Add("LandJump"); }
	void StartWalking() { heard.Add("StartWalking"); }
	void StopWalking() { heard.Add("StopWalking"); }
	void StartJump() { heard.Add("StartJump"); }
}
