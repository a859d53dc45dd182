// The rules, branches and error paths the jobs rest on, related cases grouped.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void DialogueBoxKeepsShortOptionsOnOneLineAndBreaksLongOnesBeforeTheWordPastTheWidth()
	{
		World.Reset();
		Example.BuildScene();
		// 0.02 s rounds to a single frame, which runs before Conversation.Instance.mainLane is
		// read.
		World.Run(0.02f);
		DialogueBox box = Object.Instantiate(Conversation.Instance.mainLane.boxPrefab) as DialogueBox;
		box.AddDialogue("Hi.", false);
		Assert.Equal("Hi.", box.lines[0].textMesh.text);
		Assert.Equal(1, box.lines[0].count);
		// One single-line option gives 0.1531 + 2 × 0.04. After the wrapped second option, the
		// test expects 3 × 0.1531 + 3 × 0.04: one 0.1531 per text line and one 0.04 per option,
		// plus one more 0.04.
		World.Near(0.1531f + 2 * 0.04f, box.GetHeight(), 0.0001f);
		box.AddDialogue("Do you want to walk home together after school today, or not?", false);
		// The break falls before the word that would pass the width, and the wrapped option ends
		// with a trailing space that the one-line "Hi." does not have.
		Assert.Equal("Do you want to walk home together after \nschool today, or not? ", box.lines[1].textMesh.text);
		Assert.Equal(2, box.lines[1].count);
		World.Near(3 * 0.1531f + 3 * 0.04f, box.GetHeight(), 0.0001f);
		box.AddDialogue("Hi " + new string('o', 50), false);
		// A 50-letter word wider than the box is not split; it gets its own line after the break.
		Assert.Equal("Hi \n" + new string('o', 50) + " ", box.lines[2].textMesh.text);
		box.RepositionLines();
		// After RepositionLines, the background's y scale equals the box height.
		World.Near(box.GetHeight(), box.background.localScale.y, 0.0001f);
	}

	[Fact]
	public void InputGizmoPressesAndReleasesForOneFrameHoldsWhileNonZeroAndIgnoresUnknownAxes()
	{
		InputGizmo gizmo = new InputGizmo { inputs = new[] { new InputGizmo.InputAxisInformation("Horizontal") } };
		gizmo.Initialize();
		Input.SetAxis("Horizontal", -0.3f);
		// Any nonzero value, here -0.3, counts as both pressed and held, and Sign gives -1.
		gizmo.UpdateInput();
		Assert.True(gizmo.Pressed("Horizontal") && gizmo.Held("Horizontal"));
		Assert.Equal(-1, gizmo.Sign("Horizontal"));
		// Pressed lasts only for the UpdateInput that saw the change, while Held stays true;
		// Released behaves the same way.
		gizmo.UpdateInput();
		Assert.False(gizmo.Pressed("Horizontal"));
		Assert.True(gizmo.Held("Horizontal"));
		Input.SetAxis("Horizontal", 0);
		gizmo.UpdateInput();
		Assert.True(gizmo.Released("Horizontal"));
		Assert.False(gizmo.Held("Horizontal"));
		gizmo.UpdateInput();
		Assert.False(gizmo.Released("Horizontal"));
		// An axis that is not in inputs reads as false and zero instead of failing.
		Assert.False(gizmo.Pressed("Nope") || gizmo.Held("Nope") || gizmo.Released("Nope"));
		Assert.Equal(0, gizmo.Sign("Nope") + gizmo.Value("Nope"));
	}

	[Fact]
	public void MellariaTimerRestartsOnlyWithAutoRestartAndClampsItsPercent()
	{
		World.Reset();
		// Passing false turns off the automatic restart; the one-argument timer restarts itself.
		MELLARIATimer once = new MELLARIATimer(0.5f, false), again = new MELLARIATimer(0.5f);
		Assert.False(once.IsDone());
		World.Run(0.6f);
		// 36 frames pass the 0.5 s interval. The timer named once stays done on a repeated check,
		// while again reports done a single time and then starts over.
		Assert.True(once.IsDone() && once.IsDone());
		Assert.True(again.IsDone());
		Assert.False(again.IsDone());
		// PercentDone is clamped at 1 after the overrun. Restart(0.4f) then reads back as 0.4 and
		// Restart(-1) as 0, so the low end is clamped too.
		Assert.Equal(1, once.PercentDone());
		once.Restart(0.4f);
		World.Near(0.4f, once.PercentDone());
		once.Restart(-1);
		Assert.Equal(0, once.PercentDone());
		once.SetDone();
		World.Run(0.02f);
		Assert.True(once.IsDone());
	}

	[Fact]
	public void StateMachineExitsTheOldStateBeforeEnteringTheNewAndSkipsNullDelegates()
	{
		List<string> calls = new List<string>();
		SimpleStateMachine machine = new SimpleStateMachine();
		// The arguments are enter, update, exit and name. State A has only an exit delegate, so
		// entering and executing it add nothing to the list.
		machine.SwitchStates(null, null, () => calls.Add("exit A"), "A");
		machine.Execute();
		machine.SwitchStates(new SimpleState(() => calls.Add("enter B"), () => calls.Add("update B"), null, "B"));
		machine.Execute();
		// Leaving B runs its null exit, which is skipped, so the list holds exit A, enter B and
		// update B in that order.
		machine.SwitchStates(null, null, null, "C");
		Assert.Equal(new[] { "exit A", "enter B", "update B" }, calls);
		Assert.True(machine.IsState("C"));
		Assert.Equal("C", machine.GetCurrentState().name);
	}

	[Fact]
	public void TransitionFeelBlendsByItsFactorAndTheControlWalksOnTheBlendedCurve()
	{
		PlatformerFeel slow = Example.MakeFeel(0), fast = Example.MakeFeel(0);
		slow.walkAttackCurve = new AnimationCurve(new Keyframe(0, 0.2f));
		fast.walkAttackCurve = new AnimationCurve(new Keyframe(0, 1));
		fast.gravity = 50;
		fast.walkAttackTimer = new MELLARIATimer(1.3f, false);
		PlatformerFeel blend = new PlatformerTransitionFeel(slow, fast, 0.25f);
		// With factor 0.25, the blend lies a quarter of the way from slow to fast; for the
		// constant curves this gives 0.2 + 0.25 × (1 − 0.2) = 0.4.
		World.Near(35, blend.gravity);
		World.Near(0.55f, blend.walkAttackTimer.TimerInterval);
		World.Near(0.4f, blend.WalkAttack(0.5f));

		PlatformerControl player = World.PlayerOnFloor(blend);
		World.Run(1);
		Input.SetAxis("Horizontal", 1);
		World.Run(0.1f);
		// After 0.1 s of walking, the speed is 0.4 times walkSustainSpeed, which is the blended
		// attack value applied to the sustain speed.
		World.Near(0.4f * blend.walkSustainSpeed, player.velocity.x);
	}

	[Fact]
	public void ManagersKeepTheCurrentBelowZeroBlendBetweenAndBecomeTheNextAtOne()
	{
		GameSceneHandler story = World.StartGame();
		GameFeelManager feels = GameFeelManager.singleton;
		PaletteManager palettes = PaletteManager.singleton;
		PlatformerControl boy = story.currentPlayer;
		feels.nextFeel = GameFeelManager.Feels.DREAD;
		palettes.nextPalette = PaletteManager.Palettes.WINTER_DREAD;
		// A negative factor leaves the current feel and the first palette color in place.
		feels.Transition(-1);
		palettes.Transition(-1);
		Assert.Same(feels.feelList[0], boy.feel);
		Assert.Equal(palettes.materials[0].colors[0], palettes.materials[0].material.color);
		World.Run(0.1f);
		// At 0.5, the player's feel becomes a PlatformerTransitionFeel that carries that factor.
		feels.Transition(0.5f);
		palettes.Transition(0.5f);
		Assert.Equal(0.5f, Assert.IsType<PlatformerTransitionFeel>(boy.feel).transitionFactor);
		World.Near(0.35f, palettes.materials[0].material.color.r);
		// At 1, the next feel and palette become current, and the camera background takes the new
		// palette color.
		feels.Transition(1);
		palettes.Transition(1);
		Assert.Same(feels.feelList[(int)GameFeelManager.Feels.DREAD], boy.feel);
		Assert.Equal(PaletteManager.Palettes.WINTER_DREAD, palettes.curPalette);
		Assert.Equal(palettes.materials[0].colors[(int)PaletteManager.Palettes.WINTER_DREAD], boy.mainCam.backgroundColor);

		palettes.curPalette = PaletteManager.Palettes.WINTER_RELIEF;
		// GoToNextPalette is static and acts on the singleton; when the current palette is
		// WINTER_RELIEF, it sets SUMMER_NORMAL as the next one.
		PaletteManager.GoToNextPalette();
		Assert.Equal(PaletteManager.Palettes.SUMMER_NORMAL, palettes.nextPalette);
		PaletteManager.PaletteMaterial few = new PaletteManager.PaletteMaterial { material = new Material(), colors = new[] { Color.white, Color.yellow } };
		// With only two colors, swapping to FALL_BORED yields yellow, the last entry.
		few.SwapPalette(PaletteManager.Palettes.FALL_BORED);
		Assert.Equal(Color.yellow, few.material.color);
	}

	[Fact]
	public void SpaceTransitionClampsToItsSpanAndAFinishedTransitionDropsItsTransitionables()
	{
		World.Reset();
		FeelTransitionManager manager = World.Make("manager").AddComponent<FeelTransitionManager>();
		MovingTransitionable mover = World.Make("mover").AddComponent<MovingTransitionable>();
		mover.movementVector = Vector3.up;
		Transform target = World.Make("target").transform;
		World.Run(0.02f);
		target.position = new Vector3(-3, 0, 0);
		// The transition spans x from 0 to 2 and follows the target: at x = -3, delta clamps to 0,
		// and at x = 1 it is 0.5.
		FeelTransitionManager.StartTransitionThroughSpace(0, 2, target, new Transitionable[] { mover });
		World.Run(0.02f);
		Assert.Equal(0, manager.delta);
		target.position = new Vector3(1, 0, 0);
		World.Run(0.02f);
		Assert.Equal(0.5f, manager.delta);
		// Passing the end finishes the transition: the state returns to NONE, the list empties,
		// and the mover has moved by its whole movementVector, one unit up. After that, the mover
		// ignores the target moving back.
		target.position = new Vector3(9, 0, 0);
		World.Run(0.02f);
		Assert.Equal(FeelTransitionManager.TransitionStates.NONE, manager.transitionState);
		Assert.Empty(manager.transitionables);
		Assert.Equal(1, mover.transform.position.y);
		target.position = Vector3.zero;
		World.Run(0.02f);
		Assert.Equal(1, mover.transform.position.y);
	}
}
