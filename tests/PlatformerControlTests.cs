using UnityEngine;
using Xunit;

public class PlatformerControlTests
{
	[Fact]
	public void FallsLandsAndWalksRightWhileHorizontalIsHeld()
	{
		PlatformerControl player = World.PlayerOnFloor(Example.MakeFeel(0));
		World.Run(1);
		Assert.Equal("GROUND", player.stateMachine.currentState);
		Assert.Equal(0.5f, player.transform.position.y, 3);
		float x = player.transform.position.x;
		Input.SetAxis("Horizontal", 1);
		World.Run(1);
		Assert.True(player.transform.position.x > x + 1);
		Assert.Equal("GROUND", player.stateMachine.currentState);
	}
}
