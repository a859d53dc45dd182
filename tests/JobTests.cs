// One test for each job the game offers, through the project's classes as the game joins them.
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	/// <summary>
	/// Shorthand for the palette that the PaletteManager singleton currently shows, read afresh on
	/// each use.
	/// </summary>
	static PaletteManager.Palettes Palette { get { return PaletteManager.singleton.curPalette; } }

	[Fact]
	public void TitleScreenCyclesPalettesWithThePlaylistAndStartsTheGameOnAPress()
	{
		World.Reset();
		Example.BuildScene();
		World.Run(0.1f);
		Assert.False(PlatformerControl.boy.enabled);
		Assert.Equal("excited_intro", Jukebox.singleton.audio.clip.name);
		Assert.Equal(PaletteManager.Palettes.SUMMER_NORMAL, Palette);
		// A tenth of the playlist's total length is run. By then the palette is expected to have
		// moved on to SUMMER_EXCITED, with SUMMER_NERVOUS1 queued next.
		World.Run(Jukebox.TotalMusicLength() / 10);
		Assert.Equal(PaletteManager.Palettes.SUMMER_EXCITED, Palette);
		Assert.Equal(PaletteManager.Palettes.SUMMER_NERVOUS1, PaletteManager.singleton.nextPalette);

		// Jump is held for one 0.02 s step and then released. That single press is expected to
		// enable the boy, hide the title and turn off its camera.
		Input.SetAxis("Jump", 1);
		World.Run(0.02f);
		Input.SetAxis("Jump", 0);
		Assert.True(PlatformerControl.boy.enabled);
		Assert.False(Example.title.activeSelf);
		Assert.False(Example.title.GetComponentInChildren<Camera>().enabled);
		// 5.1 s later the palette is expected back at SUMMER_NORMAL and the music stopped.
		World.Run(5.1f);
		Assert.Equal(PaletteManager.Palettes.SUMMER_NORMAL, Palette);
		Assert.False(Jukebox.singleton.audio.isPlaying);
	}

	[Fact]
	public void Player3DWalksTurnsJumpsAndBroadcastsWhatItDoes()
	{
		World.Reset();
		// The size is set to 40 by 1 by 40 around a centre at y -0.5, so the floor's top sits at y
		// 0, below the player made at y 1.
		Example.Box(Example.Make("floor", null, 0, -0.5f), 40, 1, false).size = new Vector3(40, 1, 40);
		GameObject body = Example.Make("player", null, 0, 1);
		PlatformerControl3D player = body.AddComponent<PlatformerControl3D>();
		Recorder recorder = body.AddComponent<Recorder>();
		player.input.inputs = new[] { "Vertical", "Horizontal", "Jump" }.Select(a => new InputGizmo.InputAxisInformation(a)).ToArray();
		// up runs from 0.5 at time 0 to 1 at time 1; down runs from 1 to 0. Both are shared by the
		// walk and turn settings.
		AnimationCurve up = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(1, 1)), down = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		player.feel = new PlatformerFeel3D
		{
			gravity = 30, initialJumpForce = 8, jumpBoostForce = 10, airWalkSpeed = 4, airStrafeSpeed = 4, airResistanceForce = 2,
			jumpBoostDelayTimer = new MELLARIATimer(0.05f, false), jumpBoostDurationTimer = new MELLARIATimer(0.2f, false),
			walkSustainSpeed = 3, walkAttackTimer = new MELLARIATimer(0.3f, false), walkAttackCurve = up, walkReleaseTimer = new MELLARIATimer(0.3f, false), walkReleaseCurve = down,
			turnSustainSpeed = 2, turnAttackTimer = new MELLARIATimer(0.3f, false), turnAttackCurve = up, turnReleaseTimer = new MELLARIATimer(0.3f, false), turnReleaseCurve = down,
		};
		World.Run(1);
		Assert.Equal("GROUND", player.stateMachine.currentState);
		Assert.Contains("LandJump", recorder.heard);

		Input.SetAxis("Vertical", 1);
		World.Run(1);
		Assert.True(body.transform.position.z > 1.5f);
		// Skip(1) passes over the one message expected before walking. StartWalking must then come
		// first and TurnForward right after it.
		Assert.Equal(new[] { "StartWalking", "TurnForward" }, recorder.heard.Skip(1).Take(2));
		Input.SetAxis("Vertical", 0);
		Input.SetAxis("Horizontal", 1);
		World.Run(0.5f);
		Input.SetAxis("Horizontal", 0);
		// After half a second of Horizontal alone, the body is expected to face mostly along +x,
		// and releasing Vertical is expected to have sent StopWalking.
		Assert.True(body.transform.forward.x > 0.5f);
		Assert.Contains("StopWalking", recorder.heard);

		Input.SetAxis("Jump", 1);
		// 0.3 s of held Jump is longer than the 0.05 s boost delay plus the 0.2 s boost, which
		// come to 0.25 s.
		World.Run(0.3f);
		Assert.Equal("AIR", player.stateMachine.currentState);
		Assert.Contains("StartJump", recorder.heard);
		Assert.True(body.transform.position.y > 1.5f);
		Input.SetAxis("Jump", 0);
		World.Run(1);
		Input.SetAxis("Jump", 1);
		World.Run(2 / 60f);
		// Two 1/60 s steps come to about 0.033 s, under the 0.05 s delay. The expected 8 - 1 -
		// 30/60 = 6.5 stays below the initial jump force of 8.
		World.Near(8 - 1 - 30 / 60f, player.velocity.y, 0.01f); // no boost before the delay of a second jump
	}

	[Fact]
	public void TriggersSetTheNextFeelAndBlendThePlayerIntoItOverTimeAndSpace()
	{
		PlatformerControl player = World.PlayerOnFloor(Example.MakeFeel(0));
		GameObject managers = World.Make("managers");
		managers.AddComponent<FeelTransitionManager>();
		GameFeelManager feels = managers.AddComponent<GameFeelManager>();
		// Nine feels, one for each index from 0 to 8. The player was placed with feel 0.
		feels.feelList = Enumerable.Range(0, 9).Select(Example.MakeFeel).ToArray();
		feels.playerAvatar = player;
		feels.transitionDelayTimer = new MELLARIATimer(0);
		PaletteManager palettes = managers.AddComponent<PaletteManager>();
		// The palette manager is switched off and given one material with a single white colour.
		// The test only checks that SetNextPalette records the next palette.
		palettes.enabled = false;
		palettes.materials = new[] { new PaletteManager.PaletteMaterial { material = new Material(), colors = new[] { Color.white } } };
		// Two triggers at x 4 set the next feel and palette. The time trigger at x 5 blends the
		// feel manager over 1 s, and the player walks right until the transition state reads TIME.
		Example.Box(Example.Make("set feel", null, 4, 1), 0.2f, 2, true).gameObject.AddComponent<SetNextFeel>().feel = GameFeelManager.Feels.EXCITED;
		Example.Box(Example.Make("set palette", null, 4, 1), 0.2f, 2, true).gameObject.AddComponent<SetNextPalette>().palette = PaletteManager.Palettes.FALL_BORED;
		Transition_Time byTime = Example.Box(Example.Make("by time", null, 5, 1), 0.2f, 2, true).gameObject.AddComponent<Transition_Time>();
		byTime.time = 1;
		byTime.transitionables = new Transitionable[] { feels };
		World.Run(0.5f);
		Input.SetAxis("Horizontal", 1);
		World.RunUntil(() => FeelTransitionManager.singleton.transitionState == FeelTransitionManager.TransitionStates.TIME);
		Input.SetAxis("Horizontal", 0);
		Assert.Equal(PaletteManager.Palettes.FALL_BORED, palettes.nextPalette);
		// Halfway through the 1 s blend, the walk speed must lie at least 0.01 inside both feel
		// 0's and feel 1's, which needs feel 1 faster by over 0.02. After 0.6 s more, 1.1 s in
		// all, the feel is expected to be EXCITED itself.
		World.Run(0.5f);
		PlatformerTransitionFeel blend = Assert.IsType<PlatformerTransitionFeel>(player.feel);
		Assert.InRange(blend.walkSustainSpeed, feels.feelList[0].walkSustainSpeed + 0.01f, feels.feelList[1].walkSustainSpeed - 0.01f);
		World.Run(0.6f);
		Assert.Same(feels.feelList[(int)GameFeelManager.Feels.EXCITED], player.feel);

		MovingTransitionable mover = Example.Make("mover", null, 0, 5).AddComponent<MovingTransitionable>();
		mover.movementVector = new Vector3(0, 4, 0);
		Transitionable_Stars stars = Example.Make("stars", null, 0, 0).AddComponent<Transitionable_Stars>();
		stars.gameObject.AddComponent<Renderer>();
		stars.gameObject.AddComponent<ParticleSystem>();
		float x = player.transform.position.x;
		// The space transition spans 4 units, from x + 0.5 to x + 4.5, measured on the player's
		// transform.
		Transition_Space bySpace = Example.Box(Example.Make("by space", null, x + 0.5f, 1), 0.2f, 2, true).gameObject.AddComponent<Transition_Space>();
		bySpace.transitionStartPos = Example.Make("start", null, x + 0.5f, 0).transform;
		bySpace.transitionEndPos = Example.Make("end", null, x + 4.5f, 0).transform;
		bySpace.target = player.transform;
		bySpace.transitionables = new Transitionable[] { mover, stars };
		World.Run(0.1f);
		Input.SetAxis("Horizontal", 1);
		// Stopping once past x + 3.5 puts the player 3 of those 4 units in, a delta near 0.75,
		// inside the asserted range of 0.6 to 0.95.
		World.RunUntil(() => player.transform.position.x > x + 3.5f);
		Input.SetAxis("Horizontal", 0);
		float delta = FeelTransitionManager.singleton.delta;
		Assert.InRange(delta, 0.6f, 0.95f);
		// The mover starts at y 5 and moves 4 along y, so at delta 0.75 it is expected at 8.
		World.Near(5 + 4 * delta, mover.transform.position.y);
		// The stars' tint alpha is expected to rise from 0 at delta 0.5 to 1 at delta 1. At 0.75
		// that gives 0.5.
		World.Near((delta - 0.5f) / 0.5f, stars.renderer.material.GetColor("_TintColor").a);
	}

	[Fact]
	public void PalettesBlendIntoTheNextAndTheNervousSwapFlickers()
	{
		GameSceneHandler story = World.StartGame();
		PaletteManager palettes = PaletteManager.singleton;
		Color from = palettes.materials[0].colors[(int)PaletteManager.Palettes.SUMMER_NORMAL], to = palettes.materials[0].colors[(int)PaletteManager.Palettes.FALL_BORED];
		PaletteManager.SetNextPalette(PaletteManager.Palettes.FALL_BORED);
		// Over a 2 s time transition, material 0 is expected halfway at 1 s, with the same colour
		// on the main camera's background and material 1's colour on the player sprite.
		FeelTransitionManager.StartTransitionThroughTime(2, palettes);
		World.Run(1);
		Color now = palettes.materials[0].material.color;
		World.Near((from.r + to.r) / 2, now.r, 0.05f);
		Assert.Equal(now, story.currentPlayer.mainCam.backgroundColor);
		Assert.Equal(palettes.materials[1].material.color, story.currentPlayer.sprite.renderer.material.color);
		// After 2.1 s in all, the palette reads FALL_BORED and material 0 shows exactly the target
		// colour.
		World.Run(1.1f);
		Assert.Equal(PaletteManager.Palettes.FALL_BORED, Palette);
		Assert.Equal(to, palettes.materials[0].material.color);
		// With FALL_BORED current, the next palette is expected to be FALL_NIGHT.
		PaletteManager.GoToNextPalette();
		Assert.Equal(PaletteManager.Palettes.FALL_NIGHT, palettes.nextPalette);

		Transform stage = story.scenes[4].stage.transform;
		stage.gameObject.SetActive(true);
		// The NervousnessSwap child of scene 4's stage is switched on and its wait timer set done.
		// The palette is then expected at NERVOUS1 after 1.6 s and to alternate every 1.5 s.
		stage.FindChild("NervousnessSwap").gameObject.SetActive(true);
		stage.FindChild("NervousnessSwap").GetComponent<NervousnessPaletteSwap>().waitTimer.SetDone();
		World.Run(1.6f);
		Assert.Equal(PaletteManager.Palettes.SUMMER_NERVOUS1, Palette);
		World.Run(1.5f);
		Assert.Equal(PaletteManager.Palettes.SUMMER_NERVOUS2, Palette);
		World.Run(1.5f);
		Assert.Equal(PaletteManager.Palettes.SUMMER_NERVOUS1, Palette);
	}

	[Fact]
	public void DayTurnsToNightOverTheTransitionTimeAndStarsComeOutFromHalfWay()
	{
		World.Reset();
		Camera camera = World.Make("camera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		DayNightManager sky = World.Make("sky").AddComponent<DayNightManager>();
		Color day = new Color(1, 1, 1), night = new Color(0, 0, 0.2f);
		// One material running from white to dark blue, so red is 1 by day and 0 by night.
		sky.materials = new[] { new DayNightManager.DayNightMaterial { dayColor = day, nightColor = night, material = new Material() } };
		sky.stars = World.Make("stars").AddComponent<ParticleSystem>();
		sky.transitionTimer = new MELLARIATimer(1, false);
		World.Run(0.1f);
		Assert.Equal(day, camera.backgroundColor);
		Assert.False(sky.stars.enableEmission);
		// After 1 s of StartTransition(1, 2), red is expected near 0.5, halfway from 1 to 0, with
		// stars emitting. At 2.1 s, blue is near night's 0.2 and the camera background matches the
		// material.
		sky.StartTransition(1, 2);
		World.Run(1);
		World.Near(0.5f, sky.materials[0].material.color.r, 0.05f);
		Assert.True(sky.stars.enableEmission);
		World.Run(1.1f);
		World.Near(night.b, sky.materials[0].material.color.b);
		Assert.Equal(sky.materials[0].material.color, camera.backgroundColor);
		// 0.1 s after StartTransition(0.4f, 1), star emission is expected to be off again.
		sky.StartTransition(0.4f, 1);
		World.Run(0.1f);
		Assert.False(sky.stars.enableEmission);
	}

	/// <summary>
	/// Also used by MoreRuleTests: it starts a fresh world with Example's jukebox and runs it for
	/// 0.1 s before returning it.
	/// </summary>
	public static Jukebox MakeJukebox()
	{
		World.Reset();
		Jukebox jukebox = Example.MakeJukebox();
		World.Run(0.1f);
		return jukebox;
	}

	[Fact]
	public void MusicFadesOutTheOldTrackAndTheExcitedIntroRunsIntoItsLoop()
	{
		AudioSource source = MakeJukebox().audio;
		// Each change here is given 1 s. After 1.1 s, nervous plays on a loop, and halfway through
		// the next change the volume is expected between 0.3 and 0.7.
		Jukebox.PlayMusic(Music.Nervous, 1);
		World.Run(1.1f);
		Assert.Equal("nervous", source.clip.name);
		Assert.True(source.loop && source.isPlaying);
		Jukebox.PlayMusic(Music.ExcitedIntro, 1);
		World.Run(0.5f);
		Assert.InRange(source.volume, 0.3f, 0.7f);
		World.Run(0.6f);
		Assert.Equal("excited_intro", source.clip.name);
		// The excited intro plays once without looping, and 8 s later it is expected to have given
		// way to the looping excited track.
		Assert.False(source.loop);
		World.Run(8);
		Assert.Equal("excited", source.clip.name);
		Assert.True(source.loop && source.isPlaying);
		Jukebox.PlayMusic(Music.Silence, 0.5f);
		World.Run(0.6f);
		Assert.False(source.isPlaying);
		// With a time of 0, each change is expected to take effect within one 0.1 s run.
		Jukebox.PlayMusic(Music.ExcitedIntro, 0);
		World.Run(0.1f);
		Assert.Equal("excited_intro", source.clip.name);
		Jukebox.PlaySadMusic(0);
		World.Run(0.1f);
		Assert.Equal("sad", source.clip.name);
		Jukebox.PlayMusic(Music.ExcitedIntro, 0);
		World.Run(0.1f);
		Assert.Equal("excited_intro", source.clip.name);
		// The summed playlist length is expected to be 240 for Example's jukebox.
		Assert.Equal(240, Jukebox.TotalMusicLength());
	}

	[Fact]
	public void StopMusicDropsATrackStillWaitingToStart()
	{
		AudioSource source = MakeJukebox().audio;
		// StopMusic comes straight after EnterPlaylistMode with no run between them. After 1.1 s
		// nothing is expected to play and the clip to be null, so the queued track never started.
		Jukebox.EnterPlaylistMode(0);
		Jukebox.StopMusic(1);
		World.Run(1.1f);
		Assert.False(source.isPlaying);
		Assert.Null(source.clip);
	}
}
