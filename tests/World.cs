// Shared set-up for the tests: a clean scene, input, and frames of 1/60 s run by the stand-in's loop.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
	public static void Reset()
	{
		Engine.Clear();
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Jump", 0);
		Input.SetAxis("Vertical", 0);
	}

	public static void Run(float seconds)
	{
		for (int i = 0; i < System.Math.Max(1, (int)(seconds * 60 + 0.5f)); i++) Engine.Frame(1 / 60f);
	}

	/// <summary>A player on a floor, with the given feel, outside the story scene.</summary>
	public static PlatformerControl PlayerOnFloor(PlatformerFeel feel)
	{
		Reset();
		Example.Box(Example.Make("floor", null, 0, -0.5f), 40, 1, false);
		PlatformerControl player = Example.MakePlayer("boy", 2, Example.Make("dust", null, 0, -9).AddComponent<ParticleSystem>());
		player.feel = feel;
		return player;
	}
}
