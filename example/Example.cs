/*
 * The start: does the engine's part and no more. BuildScene makes the game's scene in code, as
 * the scene file would hold it (blank placeholders for art and sound); Main runs frames of 1/60 s
 * from typed commands and prints one status line after each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the scene in code and steps it from console commands. Main registers BuildScene as the
/// level builder, so a level load destroys every object and then builds the same scene again,
/// resetting the title field. Main builds the scene once and runs one frame so the new behaviours
/// get Awake and Start before the first status line. Each command sets the two input axes and
/// presses keys, runs its frames, sets the axes back to zero and prints Status. Status reads the
/// title object and the singletons of the scene's managers.
/// </summary>
public static class Example
{
	/// <summary>
	/// Set by every run of BuildScene, so after a level load it points to the newly built title
	/// object; Status checks its activeSelf to choose the title-screen line.
	/// </summary>
	public static GameObject title;

	public static void Main()
	{
		// The level name is ignored, so any LoadLevel call rebuilds this one scene after
		// Engine.Clear has destroyed the old objects.
		Application.levelBuilder = level => BuildScene();
		BuildScene();
		// The engine runs Awake and Start only inside Frame, so this first frame gets the managers
		// running before Status reads them.
		Engine.Frame(1 / 60f);
		Console.WriteLine(Status());
		string command;
		// Stops at end of input, where ReadLine gives null, or at "quit" with or without
		// surrounding spaces.
		while ((command = Console.ReadLine()) != null && command.Trim() != "quit")
		{
			List<string> words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
			int frames;
			// A number in last place is the frame count and is taken out of the words: "right jump
			// 30" leaves [right, jump] and runs 30 frames, while "right jump" runs 1 frame. A
			// negative count such as "-5" parses, runs no frames and still prints a status.
			if (words.Count == 0 || !int.TryParse(words.Last(), out frames)) frames = 1;
			else words.RemoveAt(words.Count - 1);
			// When both words are given, "right" wins, because it is checked first.
			Input.SetAxis("Horizontal", words.Contains("right") ? 1 : words.Contains("left") ? -1 : 0);
			Input.SetAxis("Jump", words.Contains("jump") ? 1 : 0);
			// Pressed keys are cleared at the end of each frame, so with a count of 30 the key is
			// down only in the first frame. The axes above stay set for all 30 frames.
			if (words.Contains("up")) Input.PressKey(KeyCode.W);
			if (words.Contains("down")) Input.PressKey(KeyCode.S);
			if (words.Contains("space")) Input.PressKey(KeyCode.Space);
			for (int i = 0; i < frames; i++) Engine.Frame(1 / 60f);
			// Axes hold their value until set again, so without these two lines the next command
			// would still walk or jump.
			Input.SetAxis("Horizontal", 0);
			Input.SetAxis("Jump", 0);
			Console.WriteLine(Status());
		}
	}

	/// <summary>
	/// On the title screen, returns only the palette and the music. Otherwise gives the scene, the
	/// character, its position to two decimals, its state and a paused flag, then the feel, palette
	/// and music, and during a conversation adds the options and each lane's last line.
	/// </summary>
	public static string Status()
	{
		if (title.activeSelf) return "title screen | palette " + PaletteManager.singleton.curPalette + " | music " + Playing();
		PlatformerControl player = GameSceneHandler.Instance.currentPlayer;
		string status = GameSceneHandler.Instance.currentScene.gameScene + " | " + player.character + " x " + player.transform.position.x.ToString("0.00")
			+ " y " + player.transform.position.y.ToString("0.00") + " " + player.stateMachine.currentState + (player.paused ? " paused" : "")
			+ " | feel " + GameFeelManager.singleton.curFeel + " | palette " + PaletteManager.singleton.curPalette + " | music " + Playing();
		Conversation talk = Conversation.Instance;
		if (talk.inConversation)
		{
			DialogueLane lane = talk.mainLane;
			// Each line of the main lane's selection box, with newlines flattened to spaces and ">
			// " before the selected index, joined by " / ".
			status += " | options: " + string.Join(" / ", lane.selectionBox.lines.Select((line, i) => (i == lane.selected ? "> " : "") + line.textMesh.text.Replace("\n", " ").Trim()));
			foreach (DialogueLane each in new[] { talk.mainLane, talk.secondLane })
			{
				// The newest box that has any lines gives the lane's latest text; when no box has
				// a line, the name is followed by nothing.
				DialogueBox box = each.boxes.LastOrDefault(b => b.lines.Count > 0);
				status += " | " + each.player.name + ": " + (box == null ? "" : box.lines.Last().textMesh.text.Replace("\n", " ").Trim());
			}
		}
		return status;
	}

	/// <summary>
	/// Gives the name of the clip of the jukebox's AudioSource, or "none" when there is no source
	/// or it is not playing. A non-looping clip stops counting once its length has passed.
	/// </summary>
	static string Playing()
	{
		AudioSource source = Jukebox.singleton.audio;
		return source != null && source.isPlaying ? source.clip.name : "none";
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent; z is always
	/// 0.
	/// </summary>
	public static GameObject Make(string name, Transform parent, float x, float y)
	{
		GameObject made = new GameObject(name);
		made.transform.parent = parent;
		made.transform.localPosition = new Vector3(x, y, 0);
		return made;
	}

	public static Collider Box(GameObject owner, float width, float height, bool trigger)
	{
		Collider box = owner.AddComponent<Collider>();
		box.size = new Vector3(width, height, 1);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>The feel of one member of GameFeelManager.Feels; each has its own numbers and curves.</summary>
	public static PlatformerFeel MakeFeel(int i)
	{
		// Numbers grow with the index. For example, i = 2 gives gravity 34, initialJumpSpeed 10,
		// jumpBoostForce 22, airMovementSpeed 10, walkSustainSpeed 3.5, a 0.4 s walk attack and a
		// 0.3 s release. canJump is false only for the NO_JUMP member.
		return new PlatformerFeel
		{
			gravity = 30 + 2 * i, initialJumpSpeed = 9 + 0.5f * i, jumpBoostForce = 20 + i,
			jumpBoostDelayTimer = new MELLARIATimer(0.05f, false), jumpBoostDurationTimer = new MELLARIATimer(0.2f + 0.02f * i, false),
			airMovementSpeed = 8 + i, walkSustainSpeed = 3 + 0.25f * i, smackDownMultiplier = 0.5f,
			walkAttackTimer = new MELLARIATimer(0.3f + 0.05f * i, false), walkAttackCurve = new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(1, 1)),
			walkReleaseTimer = new MELLARIATimer(0.2f + 0.05f * i, false), walkReleaseCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0)),
			canJump = i != (int)GameFeelManager.Feels.NO_JUMP,
		};
	}

	/// <summary>The jukebox with its six tracks, silent at the start.</summary>
	public static Jukebox MakeJukebox()
	{
		Jukebox jukebox = Make("jukebox", null, 0, 0).AddComponent<Jukebox>();
		jukebox.bored = new AudioClip("bored", 40);
		jukebox.elated = new AudioClip("elated", 45);
		jukebox.excited_intro = new AudioClip("excited_intro", 8);
		jukebox.excited = new AudioClip("excited", 50);
		jukebox.nervous = new AudioClip("nervous", 42);
		jukebox.sad = new AudioClip("sad", 55);
		jukebox.currentMusic = Music.Silence;
		return jukebox;
	}

	/// <summary>A character as the scene holds it: body, sprite, cameras, chat trigger, particles and sounds.</summary>
	public static PlatformerControl MakePlayer(string character, float y, ParticleSystem dust)
	{
		// The girl is made at y -50, well below the boy at y 1; both start at x 3.
		GameObject body = Make(character, null, 3, y);
		body.tag = "Player";
		PlatformerControl player = body.AddComponent<PlatformerControl>();
		// No CharacterController is added here, so this line needs one to come with
		// PlatformerControl, as a RequireComponent would bring it; otherwise GetComponent gives
		// null.
		body.GetComponent<CharacterController>().size = new Vector3(0.5f, 1, 1);
		// Only the boy starts with his controller enabled.
		body.GetComponent<CharacterController>().enabled = character == "boy";
		player.character = character;
		player.walkAxis = "Horizontal";
		player.jumpAxis = "Jump";
		player.inputGizmo.inputs = new[] { new InputGizmo.InputAxisInformation("Horizontal"), new InputGizmo.InputAxisInformation("Jump") };
		// Four frame textures named by character and index, for example "boy0" to "boy3".
		player.frames = Enumerable.Range(0, 4).Select(f => new Texture2D { name = character + f }).ToArray();
		player.sprite = Make("sprite", body.transform, 0, 0).transform;
		player.sprite.gameObject.AddComponent<Renderer>();
		Transform rig = Make("camera rig", body.transform, 0, 0).transform;
		player.mainCam = Make("mainCam", rig, 0, 0).AddComponent<Camera>();
		// Only the boy's main camera gets the MainCamera tag.
		player.mainCam.tag = character == "boy" ? "MainCamera" : "Untagged";
		player.playerCam = Make("playerCam", rig, 0, 0).AddComponent<Camera>();
		player.foregroundCam = Make("foregroundCam", rig, 0, 0).AddComponent<Camera>();
		player.chatTrigger = Make("chatTrigger", body.transform, 0, 0).transform;
		Box(player.chatTrigger.gameObject, 2, 1, true);
		player.chatTrigger.gameObject.AddComponent<ChatTrigger>();
		player.playerBoxCollider = Make("playerBoxCollider", body.transform, 0, 0).transform;
		Box(player.playerBoxCollider.gameObject, 0.5f, 1, true);
		Make("Star Particles", body.transform, 0, 0).AddComponent<ParticleSystem>().loop = true;
		// FindChild searches direct children by exact name, so the particles made on the line
		// above are found and switched off.
		body.transform.FindChild("Star Particles").gameObject.SetActive(false);
		player.dustParticles = dust;
		player.footsteps = new AudioClip("footsteps", 0.3f);
		player.bump = new AudioClip("bump", 0.2f);
		player.land = new AudioClip("land", 0.2f);
		player.jump = new AudioClip("jump", 0.3f);
		player.walkFrameTime = 0.15f;
		player.directionModifier = 1;
		player.stepDelayTimer = new MELLARIATimer(0.3f);
		player.bumpDelayTimer = new MELLARIATimer(0.5f, false);
		player.paletteIndex = character == "boy" ? 1 : 2;
		return player;
	}

	/// <summary>Builds the game's scene, as the engine loads it from the scene file.</summary>
	public static void BuildScene()
	{
		// Templates kept under this inactive object get no Awake, Start or Update, because the
		// engine runs only behaviours that are active in the hierarchy.
		Transform prefabs = Make("prefabs", null, 0, 0).transform;
		prefabs.gameObject.SetActive(false);
		ParticleSystem dust = Make("dust", prefabs, 0, 0).AddComponent<ParticleSystem>();
		dust.duration = 0.3f;

		// The boy comes first because index 0 becomes the current player and the feel avatar
		// below; both players share the one dust template.
		PlatformerControl[] players = { MakePlayer("boy", 1, dust), MakePlayer("girl", -50, dust) };

		title = Make("title screen", null, 0, 0);
		TitleScreenTransitions titleScreen = title.AddComponent<TitleScreenTransitions>();
		titleScreen.inputGizmo.inputs = new[] { new InputGizmo.InputAxisInformation("Horizontal"), new InputGizmo.InputAxisInformation("Jump") };
		titleScreen.firstPalette = PaletteManager.Palettes.SUMMER_NORMAL;
		Make("title camera", title.transform, 0, 0).AddComponent<Camera>();

		MakeJukebox();

		GameObject managers = Make("managers", null, 0, 0);
		managers.AddComponent<FeelTransitionManager>();
		GameFeelManager feels = managers.AddComponent<GameFeelManager>();
		// One feel for each value from 0 up to just below Feels.NULL; NULL itself gets none.
		feels.feelList = new PlatformerFeel[(int)GameFeelManager.Feels.NULL];
		for (int i = 0; i < feels.feelList.Length; i++)
			feels.feelList[i] = MakeFeel(i);
		feels.playerAvatar = players[0];
		feels.transitionDelayTimer = new MELLARIATimer(0.05f);
		PaletteManager palettes = managers.AddComponent<PaletteManager>();
		// Three materials, each with one colour per Palettes member below LENGTH: material m = 1
		// with palette p = 2 gives Color(0.2, 0.33, 0.8).
		palettes.materials = new PaletteManager.PaletteMaterial[3];
		for (int m = 0; m < 3; m++)
			palettes.materials[m] = new PaletteManager.PaletteMaterial
			{
				material = new Material { name = "palette " + m },
				colors = Enumerable.Range(0, (int)PaletteManager.Palettes.LENGTH).Select(p => new Color(p / 10f, m / 3f, 1 - p / 10f)).ToArray(),
			};

		Conversation conversation = Make("conversation", null, 0, 0).AddComponent<Conversation>();
		conversation.fadeTime = 0.5f;
		conversation.laneAnchor = Make("laneAnchor", conversation.transform, 0, 0).transform;
		DialogueBox boxPrefab = Make("box", prefabs, 0, 0).AddComponent<DialogueBox>();
		boxPrefab.background = Make("background", boxPrefab.transform, 0, 0).transform;
		boxPrefab.background.gameObject.AddComponent<Renderer>();
		boxPrefab.linePrefab = Make("line", prefabs, 0, 0).AddComponent<Line>();
		boxPrefab.linePrefab.textMesh = boxPrefab.linePrefab.gameObject.AddComponent<TextMesh>();
		boxPrefab.linePrefab.gameObject.AddComponent<Renderer>();
		boxPrefab.linePrefab.highlightPrefab = Make("highlight", prefabs, 0, 0).transform;
		boxPrefab.linePrefab.highlightPrefab.gameObject.AddComponent<Renderer>();
		Spacer spacerPrefab = Make("spacer", prefabs, 0, 0).AddComponent<Spacer>();
		conversation.mainLane = Make("mainLane", conversation.laneAnchor, 0, 0).AddComponent<DialogueLane>();
		conversation.secondLane = Make("secondLane", conversation.laneAnchor, 0, 0).AddComponent<DialogueLane>();
		// Both lanes share the same box and spacer templates.
		foreach (DialogueLane lane in new[] { conversation.mainLane, conversation.secondLane })
		{
			lane.boxPrefab = boxPrefab;
			lane.spacerPrefab = spacerPrefab;
		}

		GameSceneHandler story = Make("story", null, 0, 0).AddComponent<GameSceneHandler>();
		story.currentPlayer = players[0];
		story.otherPlayer = players[1];
		story.leafMat = new Material { name = "leaves" };
		// player, feel, palette, music for each GameScene in order; "-" means no chat
		string[] table = {
			"boy NULL NULL Silence -", "boy NULL NULL Silence chat", "boy EXCITED SUMMER_EXCITED ExcitedIntro -",
			"girl NERVOUS SUMMER_NERVOUS1 Nervous chat", "girl NULL NULL Nervous -", "girl NULL NULL Silence chat",
			"girl NULL NULL Elated -", "girl BORED FALL_BORED Bored -", "girl NULL NULL Bored chat", "boy NULL NULL Bored -",
			"boy DREAD WINTER_DREAD Nervous -", "boy NORMAL SUMMER_NORMAL Silence chat", "boy MELANCHOLY WINTER_SAD Sad -",
			"girl RELIEF WINTER_RELIEF Silence -", "boy NULL NULL Sad -" };
		// One Stage per row, named by casting the row index to GameScene, so rows must follow
		// GameScene's order. Enum.Parse throws on a word that is not a member name.
		for (int i = 0; i < table.Length; i++)
		{
			string[] row = table[i].Split(' ');
			Stage stage = Make(((GameScene)i).ToString(), null, 0, 0).AddComponent<Stage>();
			Transform root = stage.transform;
			stage.stageName = stage.name;
			Box(Make("floor", root, 10, -0.5f), 22, 1, false);
			stage.leftBound = Make("leftBound", root, -0.5f, 5).transform;
			Box(stage.leftBound.gameObject, 1, 10, false);
			stage.rightBound = Make("rightBound", root, 20, 0).transform;
			stage.floorLevelEnter = Make("floorLevelEnter", root, 0, 0).transform;
			stage.floorLevelExit = Make("floorLevelExit", root, 20, 0).transform;
			stage.stageEnter = Make("stageEnter", root, 2, 1.5f).AddComponent<StageEnter>();
			// The entry trigger is built disabled, while the leave trigger below is left enabled.
			Box(stage.stageEnter.gameObject, 1, 4, true).enabled = false;
			stage.stageLeave = Make("stageLeave", root, 16, 1.5f).AddComponent<StageLeave>();
			Box(stage.stageLeave.gameObject, 1, 4, true);
			// Only the last scene gets this solid box at x 14, which stands between the character
			// anchor at x 8 and the leave trigger at x 16.
			if (i == table.Length - 1) Box(Make("end of the road", root, 14, 5), 1, 10, false);
			stage.blindSpot = Make("blindSpot", root, 18, 1.5f).transform;
			stage.blindSpot.gameObject.AddComponent<BlindSpot>();
			Box(stage.blindSpot.gameObject, 1, 4, true);
			stage.characterAnchor = Make("characterAnchor", root, 8, 0.5f).transform;
			stage.specialEffectsRoot = Make("specialEffects", root, 0, 0).transform;
			// Of these four children, only "first day" starts active.
			foreach (string child in new[] { "first day", "last day", "three months later", "NightTransition" })
				Make(child, root, 0, 0).SetActive(child == "first day");
			GameObject swap = Make("NervousnessSwap", root, 0, 0);
			NervousnessPaletteSwap nervousness = swap.AddComponent<NervousnessPaletteSwap>();
			nervousness.swapTimer = new MELLARIATimer(1.5f);
			nervousness.waitTimer = new MELLARIATimer(10f, false);
			swap.SetActive(false);
			// The two roots differ only in name; each gets the same three looping particle
			// systems.
			foreach (string effects in new[] { "A_SpecialEffects_Root", "A_SpecialEffectsRoot" })
			{
				Transform effectsRoot = Make(effects, root, 0, 0).transform;
				foreach (string particles in new[] { "Cloud Particles", "Cloud Storm Particles", "Rain Particles" })
					Make(particles, effectsRoot, 0, 0).AddComponent<ParticleSystem>().loop = true;
			}
			// The other player is always the opposite character name. cameraSize cycles through 5,
			// 5.5 and 6 by i % 3; for example, i = 4 gives 5.5.
			Scene scene = new Scene
			{
				gameScene = (GameScene)i, player = row[0], otherPlayer = row[0] == "boy" ? "girl" : "boy", stage = stage,
				feel = (GameFeelManager.Feels)Enum.Parse(typeof(GameFeelManager.Feels), row[1]),
				palette = (PaletteManager.Palettes)Enum.Parse(typeof(PaletteManager.Palettes), row[2]),
				music = (Music)Enum.Parse(typeof(Music), row[3]),
				feelTransitionTime = 2, cameraSize = 5 + (i % 3) * 0.5f, musicFadeTime = 2,
			};
			// Only rows whose fifth word is "chat" get a dialogue; the others keep whatever
			// dialogue the Scene holds by default.
			if (row[4] == "chat") scene.dialogue = Dialogue(stage, scene);
			story.scenes.Add(scene);
			// Only the first stage starts active.
			stage.gameObject.SetActive(i == 0);
		}
	}

	/// <summary>Two rounds of options and replies for a chat scene.</summary>
	static DialogueSet Dialogue(Stage stage, Scene scene)
	{
		DialogueSet set = Make("dialogue", stage.transform, 0, 0).AddComponent<DialogueSet>();
		// Each round lists selection and response strings in turn; only the first line changes,
		// and only in the CemeteryKiss scene.
		string[][] rounds = {
			new[] { scene.gameScene == GameScene.CemeteryKiss ? "Kiss me." : "Hi.", "Hello.", "Do you walk this way every day?", "Only when it rains." },
			new[] { "See you tomorrow?", "Sure.", "Can I walk you home?", "I'd like that.", "Bye.", "Bye." },
		};
		// Even positions become selections and the following odd positions become responses, so
		// round one gives 2 pairs and round two gives 3. An odd-length round would drop its last
		// string.
		set.sets = rounds.Select(round => new PairCollection
		{
			pairs = Enumerable.Range(0, round.Length / 2).Select(p => new DialoguePair { selection = round[2 * p], response = round[2 * p + 1] }).ToList()
		}).ToArray();
		DialoguePair feelChange = set.sets[1].pairs[1];
		feelChange.changeFeel = true;
		feelChange.feel = GameFeelManager.Feels.ELATED;
		feelChange.palette = PaletteManager.Palettes.SUMMER_ELATED;
		feelChange.transitionTime = 2;
		return set;
	}
}
