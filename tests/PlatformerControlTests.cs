/*
 * Runs one player from World.PlayerOnFloor through a single timeline: it lands on the floor with
 * its sound and dust, walks right while the axis is held, then jumps twice and records each jump's
 * peak height. Each assertion depends on the inputs and frames that came before it.
 */
using UnityEngine;
using Xunit;

public class PlatformerControlTests
{
	[Fact]
	public void FallsLandsWalksRightAndJumpsHigherWhileJumpIsHeld()
	{
		PlatformerControl player = World.PlayerOnFloor(Example.MakeFeel(0));
		player.dustParticles.gameObject.AddComponent<Recorder>();
		Recorder.woken = 0;
		World.Run(1);
		Assert.Equal("GROUND", player.stateMachine.currentState);
		World.Near(0.5f, player.transform.position.y);
		Assert.Equal(player.land, player.audio.clip);
		Assert.Equal(2, Recorder.woken); // the prefab and the landing's dust
		Assert.Null(Recorder.last.GetComponent<Recorder>()); // gone with its object after 0.3 s
		float x = player.transform.position.x;
		Input.SetAxis("Horizontal", 1);
		World.Run(1);
		Input.SetAxis("Horizontal", 0);
		Assert.True(player.transform.position.x > x + 1);

		float[] peaks = new float[2];
		for (int held = 0; held < 2; held++)
		{
			World.Run(1);
			Input.SetAxis("Jump", 1);
			// 0.02 s rounds to one frame and 0.5 s to 30 frames, so Jump is held for much longer
			// on the second pass.
			World.Run(held == 0 ? 0.02f : 0.5f);
			Input.SetAxis("Jump", 0);
			Assert.Equal("AIR", player.stateMachine.currentState);
			for (int i = 0; i < 120; i++)
			{
				Engine.Frame(1 / 60f);
				peaks[held] = System.Math.Max(peaks[held], player.transform.position.y);
			}
			Assert.Equal("GROUND", player.stateMachine.currentState);
		}
		Assert.True(peaks[1] > peaks[0] + 0.2f);
	}
}
