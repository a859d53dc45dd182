/*
 * Drives the linear run of scenes. A single Instance holds the current and next Scene, the
 * character being controlled and the other one, and stage triggers call into it in a fixed order.
 * PlayerExitingScene picks scenes[sceneIndex+1], places that stage to the right and starts the
 * camera zoom. PlayerHitBlindspot swaps which character is controlled and starts the feel,
 * palette, music and the scene's special function. PlayerEnteringScene then makes the new scene
 * current and closes its bounds. ChatStarted and ChatEnded pause and resume the controlled
 * character around a Conversation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSceneHandler : BaseBehaviour {
	public static GameSceneHandler Instance = null;
	public Scene currentScene;
	public Scene nextScene;
	public PlatformerControl currentPlayer;
	public PlatformerControl otherPlayer;
	public int sceneIndex = 0;
	public List<Scene> scenes;
	private VoidDelegate[] sceneFunctions;
	private GameObject[] leaves;
	public Material leafMat;

	/* ASSIGNING SCENE SPECIAL FUNCTIONS
	 * 
	 * 1. Add new function to the script, as an actual function
	 * 2. Find where we check if special functions are null
	 * 3. DELETE the scenes that have nothing in them (they are currently null)
	 * 4. Assign the functions you made to the apropriate scene
	 */
	void Awake()
	{
		// ChatTrigger reaches this object only through Instance, so it must be set before any
		// trigger fires.
		Instance = this;
		currentScene = scenes[0];

		// Indexed by the GameScene value. Scenes with no assignment keep a null entry, which
		// PlayerHitBlindspot checks before calling.
		sceneFunctions = new VoidDelegate[(int)GameScene.Length];
		sceneFunctions[(int)GameScene.SchoolMeeting] = School1;
		sceneFunctions[(int)GameScene.BedroomPhoneChat] = BedRoomChat;
		sceneFunctions[(int)GameScene.NervousWalkToSchool] = NervousWalk;
		sceneFunctions[(int)GameScene.CemeteryKiss] = CemeteryKiss;
		sceneFunctions[(int)GameScene.ElatedWalkHome] = ElatedWalk;
		sceneFunctions[(int)GameScene.BoredWalkToSchool] = BoredWalk1;
		sceneFunctions[(int)GameScene.BoredWalkHome] = BoredWalk2;
		sceneFunctions[(int)GameScene.DreadWalkToSchool] = DreadWalk;
        sceneFunctions[(int)GameScene.ReliefWalkHome] = ReliefWalk;
		sceneFunctions[(int)GameScene.TheEnd] = End;

		// Leaves start fully transparent; BoredWalk1 raises alpha to 1 and DreadWalk drops it back
		// to 0.
		leafMat.color = new Color(leafMat.color.r, leafMat.color.g, leafMat.color.b, 0f);

	}

	void Update() {
	}


	/********** MOVING SCENES *********/
	//scene management
	public void PlayerEnteringScene(PlatformerControl player){
		// Only the controlled character advances the scene; by this point PlayerExitingScene has
		// already set nextScene.
		if (player == currentPlayer) {
			// Re-arms the blind spot of the scene being left, which PlayerHitBlindspot disarmed.
			// currentScene and sceneIndex advance together so scenes[sceneIndex] stays the current
			// scene.
			currentScene.stage.blindSpot.collider.enabled = true;
			currentScene = nextScene;
			sceneIndex++;
			currentPlayer.GoGround();
			//set bounds of stage
			currentScene.stage.leftBound.collider.enabled = true;
			currentScene.stage.stageEnter.collider.enabled = false;
			currentScene.stage.stageLeave.collider.enabled = true;
		}
	}

	public void PlayerExitingScene(PlatformerControl player){
		if (player == currentPlayer) {
			Debug.Log("Exit");
			// Disarms the exit so leaving fires once. The next scene is taken from the list by
			// position, so scenes must be listed in play order.
			currentScene.stage.stageLeave.collider.enabled = false;
			nextScene = scenes[sceneIndex+1];
			nextScene.stage.stageEnter.collider.enabled = true;
			Debug.Log("Moving to: "+nextScene.gameScene);
			// Places and activates the next stage while the player is still walking out. Its
			// effects stay off until the blind spot is reached.
			PositionNextScene();
			nextScene.stage.SetSpecialEffects(false);
			// Camera size eases from this scene's size to the next scene's size over
			// nextScene.feelTransitionTime.
			StartCoroutine(CameraTransition(currentScene.cameraSize, nextScene.cameraSize, 
				nextScene.feelTransitionTime));
			currentPlayer.GoZombie();
		}
	}

	public void PlayerHitBlindspot(PlatformerControl player){
		// Any player reaching the blind spot loses control and camera; the rest runs only for the
		// controlled one.
		player.Disable();
		player.SetCameraState(false);
		if (player == currentPlayer) {
			// Disarms the blind spot so the swap runs once, and moves the effects from the old
			// stage to the new one.
			currentScene.stage.blindSpot.collider.enabled = false;
			currentScene.stage.SetSpecialEffects(false);
			nextScene.stage.SetSpecialEffects(true);
				//move other player to be where the current x character was standing
				otherPlayer.transform.position = currentPlayer.transform.position;
			//toggle player characters
			currentPlayer = PlatformerControl.GetPlayer(nextScene.player);
			otherPlayer = PlatformerControl.GetPlayer(nextScene.otherPlayer);

			currentPlayer.Enable();
			currentPlayer.SetCameraState(true);
			currentPlayer.GoZombie();
			//set up next scene
			if(nextScene.dialogue != null){
				// Only scenes with dialogue place the other character at their anchor and enable
				// it for chat.
				PositionOtherPlayer();
			}
			//feel transition
			List<Transitionable> transitions = new List<Transitionable>();
			// NULL keeps the current feel. Otherwise GameFeelManager is aimed at the new character
			// and queued as a transition.
			if(nextScene.feel != GameFeelManager.Feels.NULL){
				GameFeelManager.singleton.playerAvatar = currentPlayer;
				GameFeelManager.SetNextFeel(nextScene.feel);
				transitions.Add(GameFeelManager.singleton);
			}
			//palette transition
			if(nextScene.palette != PaletteManager.Palettes.NULL){
				PaletteManager.SetNextPalette(nextScene.palette);
				transitions.Add(PaletteManager.singleton);
			}

			// Feel and palette shift across space rather than time. They are driven by the new
			// character's position between the blind spot's x and the next stage's entry x.
			if(transitions.Count > 0){
				FeelTransitionManager.StartTransitionThroughSpace(currentScene.stage.blindSpot.transform.position.x, nextScene.stage.stageEnter.transform.position.x,
																	currentPlayer.transform, transitions.ToArray());
			}
			//music
			Jukebox.PlayMusic(nextScene.music, nextScene.musicFadeTime);
			//special functions
			if(sceneFunctions[(int)nextScene.gameScene] != null)
			{
				// A special function runs while currentScene is still the scene being left and
				// nextScene is the one ahead, so each function reaches into whichever stage it
				// needs.
				sceneFunctions[(int)nextScene.gameScene]();
			}
		}
	}
	/********** END MOVING SCENES *********/


	/********** DIALOGUE MANAGEMENT *********/

	public void ChatStarted() {
		// Pauses the controlled character while the Conversation plays the current scene's
		// dialogue; ChatEnded undoes the pause. ChatTrigger disables its own collider after
		// calling, so each trigger starts one chat.
		currentPlayer.paused = true;
		Conversation.Instance.BeginDialogue(currentPlayer, otherPlayer, currentScene.dialogue);
	}

	public void ChatEnded() {
		currentPlayer.paused = false;
	}

	/********** END DIALOGUE MANAGEMENT *********/

	/********** CAMERA MOVEMENT *********/
	public IEnumerator CameraTransition(float startSize, float endSize, float transitionTime){
		// Applies a linear size change to both characters' cameras each frame. For example, going
		// from 5 to 8 at normalized time 0.5 gives 6.5.
		Timer timer = new Timer(transitionTime);
		float diff = endSize - startSize;
		float size = 0f;
		while(!timer.StopwatchDone()){
			size = startSize+ diff*timer.GetNormalizedTime();
			currentPlayer.SetCameraSize(size);
			otherPlayer.SetCameraSize(size);
			yield return null;
		}
	}

	/********** END CAMERA MOVEMENT *********/
	/********** OTHER CHARACTER POSITIONING *********/
	public void PositionOtherPlayer()
	{
		// Places the other character at the incoming stage's anchor.
		otherPlayer.transform.position = nextScene.stage.characterAnchor.transform.position;

		otherPlayer.EnableForChat();
	}

	/********** SUPERSCHOOL POSITIONING *********/
	public void PositionNextScene(){
		Debug.Log("Positioning");
		//move the next scene to be to the right of the current scene
		//distance from stage to leftBound is the same for every stage
		//want to put next scene at that same distance to the right of the current stage's rightBound
		float distance = nextScene.stage.transform.position.x - nextScene.stage.leftBound.transform.position.x;
		//do the same for floor levels to make sure no falling
		float diff = nextScene.stage.floorLevelEnter.transform.position.y - currentScene.stage.floorLevelExit.transform.position.y;
		// Puts the next stage's leftBound on the current rightBound. A stage at x 0 with leftBound
		// at -10 gives distance 10, so with rightBound at 50 the stage moves to 60. Y drops by the
		// floor difference: an enter floor at 2 and an exit floor at -1 give diff 3, which lines
		// the floors up.
		nextScene.stage.transform.position = new Vector3(currentScene.stage.rightBound.transform.position.x + distance,
															nextScene.stage.transform.position.y - diff,
															nextScene.stage.transform.position.z);
		nextScene.stage.gameObject.SetActive(true);
		//set bounds of stage
		nextScene.stage.leftBound.collider.enabled = false;
		// leftBound stays off and stageEnter on so the player can walk in; PlayerEnteringScene
		// later swaps both.
		nextScene.stage.stageEnter.collider.enabled = true;

	}
	/********** END SUPERSCHOOL POSITIONING *********/
	/********** END OTHER CHARACTER POSITIONING *********/

	/********** SPECIAL FUNCTIONS *********/
	public void School1(){
		// currentScene here is still the scene being left; its "first day" object is swapped for
		// "last day".
		currentScene.stage.gameObject.transform.FindChild("first day").gameObject.SetActive(false);
		currentScene.stage.gameObject.transform.FindChild("last day").gameObject.SetActive(true);
	}

	public void BedRoomChat(){
		Debug.Log("Bedroom");
		// Hides the other character's visuals for this scene.
		otherPlayer.SetVisuals(false);
	}
	/// <summary>
	/// Set by NervousWalk and reused by CemeteryKiss and ElatedWalk, so those scenes must come
	/// after NervousWalk.
	/// </summary>
	GameObject nervous;

	public void NervousWalk(){
		print("nervousness special function");
		nextScene.stage.gameObject.transform.FindChild("A_SpecialEffects_Root").FindChild("Cloud Particles").gameObject.SetActive(false);
		nextScene.stage.gameObject.transform.FindChild("A_SpecialEffects_Root").FindChild("Cloud Storm Particles").gameObject.SetActive(true);
		nextScene.stage.gameObject.transform.FindChild("A_SpecialEffects_Root").FindChild("Rain Particles").gameObject.SetActive(true);
		// Swaps calm clouds for storm and rain on the incoming stage, then activates its
		// NervousnessSwap object.
		nervous = nextScene.stage.gameObject.transform.FindChild("NervousnessSwap").gameObject;
		nervous.SetActive(true);
				nervous.GetComponent<NervousnessPaletteSwap>().WaitAMoment();
	}
	public void CemeteryKiss(){
				nervous.GetComponent<NervousnessPaletteSwap>().WaitAMoment();
		currentScene.stage.gameObject.transform.FindChild("three months later").gameObject.SetActive(true);
	}
	

	public void ElatedWalk(){
		nextScene.stage.gameObject.transform.FindChild("A_SpecialEffectsRoot").FindChild("Cloud Particles").gameObject.SetActive(false);
		nextScene.stage.gameObject.transform.FindChild("A_SpecialEffectsRoot").FindChild("Cloud Storm Particles").gameObject.SetActive(true);
		currentPlayer.transform.FindChild("Star Particles").gameObject.SetActive(true);
		// Turns on star particles on the controlled character and deactivates the nervousness swap
		// object.
		nervous.SetActive(false);
	}
	public void BoredWalk1(){
		print("hellll");
		currentPlayer.transform.FindChild("Star Particles").gameObject.SetActive(false);
		nextScene.stage.gameObject.transform.FindChild("A_SpecialEffects_Root").FindChild("Cloud Particles").gameObject.SetActive(true);
		nextScene.stage.gameObject.transform.FindChild("A_SpecialEffects_Root").FindChild("Cloud Storm Particles").gameObject.SetActive(false);
		nextScene.stage.gameObject.transform.FindChild("A_SpecialEffects_Root").FindChild("Rain Particles").gameObject.SetActive(false);
		// Clears storm and rain, then makes the leaf material fully opaque.
		leafMat.color = new Color(leafMat.color.r, leafMat.color.g, leafMat.color.b, 1f);
		
	}
	public void BoredWalk2(){
		nextScene.stage.gameObject.transform.FindChild("NightTransition").gameObject.SetActive(true);
	}

	public void DreadWalk(){
		leafMat.color = new Color(leafMat.color.r, leafMat.color.g, leafMat.color.b, 0f);
		currentScene.stage.gameObject.transform.FindChild("NightTransition").gameObject.SetActive(false);
		currentPlayer.transform.FindChild("Star Particles").gameObject.SetActive(false);
	}

	public void ReliefWalk(){
		nextScene.stage.gameObject.transform.FindChild("A_SpecialEffectsRoot").FindChild("Cloud Particles").gameObject.SetActive(true);
		nextScene.stage.gameObject.transform.FindChild("A_SpecialEffectsRoot").FindChild("Cloud Storm Particles").gameObject.SetActive(false);
		nextScene.stage.gameObject.transform.FindChild("A_SpecialEffectsRoot").FindChild("Rain Particles").gameObject.SetActive(false);
	}

	public void End(){
		// Places the other character as PositionOtherPlayer does, but disables its chat trigger so
		// no dialogue starts. It then schedules a restart.
		otherPlayer.transform.position = nextScene.stage.characterAnchor.transform.position;
		otherPlayer.EnableForChat();
		otherPlayer.chatTrigger.collider.enabled = false;
		StartCoroutine(RestartGame(30));
	}

	public IEnumerator RestartGame(float time){
		Timer timer = new Timer(time);
		// Polls the Timer once per frame, then loads the Initialization scene.
		while(!timer.StopwatchDone()){
			yield return null;
		}
		SceneHandler.LoadScene(Scenes.Initialization);
	}

	/********** END SPECIAL FUNCTIONS *********/
}
