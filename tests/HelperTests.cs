// The object pool and the scene helpers, put on GameObjects as a scene holds them.
using System.IO;
using UnityEngine;
using Xunit;

public class HelperTests
{
	[Fact]
	public void PoolTestMakesTenInactiveCopiesAndHandsOutOneOnEachSpacePress()
	{
		World.Reset();
		BaseBehaviour item = World.Make("item").AddComponent<BaseBehaviour>();
		item.gameObject.AddComponent<Recorder>();
		World.Make("pool").AddComponent<PoolTest>().item = item;
		// Recorder.woken is static, so it is zeroed before counting. The asserts expect one wake
		// after the first 0.1 s run and one more for each of the two Space presses: 1 + 2 = 3.
		Recorder.woken = 0;
		World.Run(0.1f);
		Assert.Equal(1, Recorder.woken);
		World.Press(KeyCode.Space);
		World.Press(KeyCode.Space);
		World.Run(0.02f);
		Assert.Equal(3, Recorder.woken);
	}

	[Fact]
	public void SceneHelpersDoWhatTheirNamesSayWhenTheirObjectsRun()
	{
		World.Reset();
		BlinkingLight light = World.Make("light").AddComponent<BlinkingLight>();
		light.gameObject.AddComponent<Renderer>();
		// The light is off for 1 s, then on for 0.5 s. It is expected dark at 0.1 s, lit at 1.1 s
		// and dark again at 1.6 s.
		light.blinkOff = new MELLARIATimer(1, false);
		light.blinkOn = new MELLARIATimer(0.5f, false);
		DestroyAtStart destroyed = World.Make("destroyed").AddComponent<DestroyAtStart>(), kept = World.Make("kept").AddComponent<DestroyAtStart>();
		destroyed.destructionEnabled = true;
		GameObject disabled = World.Make("disabled");
		disabled.AddComponent<DisableAtStart>();
		Renderer hidden = World.Make("hidden").AddComponent<Renderer>();
		hidden.gameObject.AddComponent<DisableRendererAtStart>();
		ParticleSystem particles = World.Make("particles").AddComponent<ParticleSystem>();
		particles.gameObject.AddComponent<ParticleSystemKiller>();
		PinZ pinned = World.Make("pinned").AddComponent<PinZ>();
		pinned.z = 3;
		Renderer queued = World.Make("queued").AddComponent<Renderer>();
		queued.gameObject.AddComponent<SetRenderQueue>().renderOrder = 3000;
		World.Run(0.1f);
		Assert.False(light.renderer.enabled);
		Assert.Null(destroyed.GetComponent<DestroyAtStart>());
		Assert.NotNull(kept.GetComponent<DestroyAtStart>());
		Assert.False(disabled.activeSelf);
		Assert.False(hidden.enabled);
		Assert.Equal(3, pinned.transform.position.z);
		Assert.Equal(3000, queued.material.renderQueue);
		// The stub ParticleSystem does not loop and has a duration of 1, so it reads as stopped
		// once 1 s has passed since it was made. By 1.1 s the killer component is expected to be
		// gone.
		World.Run(1);
		Assert.True(light.renderer.enabled);
		Assert.Null(particles.GetComponent<ParticleSystemKiller>());
		World.Run(0.5f);
		Assert.False(light.renderer.enabled);

		StringWriter log = new StringWriter();
		TextWriter standardError = System.Console.Error;
		// Console.Error is sent to a StringWriter so the logged lines can be read, and it is put
		// back before they are checked.
		System.Console.SetError(log);
		DebugHandler.Log("t feel 0.5");
		Assert.True(MemoryStamp.StampMemory("heap") > 0);
		// StampDiff is expected to give 25 - 10 = 15 and to log it as "grew 15".
		Assert.Equal(15, MemoryStamp.StampDiff("grew", 10, 25));
		System.Console.SetError(standardError);
		Assert.StartsWith("t feel 0.5", log.ToString());
		Assert.Contains("grew 15", log.ToString());
	}
}
