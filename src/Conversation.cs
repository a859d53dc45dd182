/*
 * Runs a two-lane conversation. BeginDialogue assigns the characters and a DialogueSet, then Init
 * lays out the lanes and shows the first round's options. Each frame, Update moves through a small
 * state machine: keyboard choice, a delayed reply, a cooldown, then either the next round or
 * EndChat. The respond and selectWait flags gate these stages, convoIndex picks the current round,
 * and the lane anchor slides up as boxes pile up.
 */
using System.Collections;
using UnityEngine;

public class Conversation : MonoBehaviour {

	public static Conversation Instance;

	[SerializeField]
	public Transform laneAnchor;
	[SerializeField]
	public DialogueLane mainLane;
	[SerializeField]
	public DialogueLane secondLane;
	[SerializeField]
	public Transform mainCharacter;
	[SerializeField]
	public Transform secondCharacter;


	public bool inConversation = false;
	public DialogueSet currentConversation;
	private Timer responseTimer;
	public bool respond;
	private Timer selectionCooldownTimer;
	private bool selectWait;

	public float selectXoffset;
	public float selectYoffset;

	private bool delay;
	private Timer delayTimer;
	public int convoIndex;

	public float fadeTime;
	private Timer fadeTimer;
	private float startHeight, targetHeight;
	private bool fading;
	/// <summary>
	/// Instance must be set here because DialogueLane.Init reads Conversation.Instance.fadeTime,
	/// and fadeTime must already hold its serialized value.
	/// </summary>
	void Awake() {
		Instance = this;
		fadeTimer = new Timer(fadeTime);
	}

	public void Init() {
		// Centres this object between the selecting character and the second lane, and moves the
		// lane anchor there as well.
		transform.position = (mainCharacter.position + secondLane.transform.position)/2f;
		laneAnchor.transform.position = transform.position;

		mainLane.Init();
		secondLane.Init();
		mainLane.SetAlpha(1f);

		convoIndex = 0;

		AddAllSelections(currentConversation.sets[convoIndex]);
		mainLane.RepositionBoxes ();
		
		responseTimer = new Timer(.5f);
		selectionCooldownTimer = new Timer(.3f);
		delayTimer = new Timer(4f);
	}

	void Reset() {
		
	}
	
	void Update() {

		if(fading) {
			laneAnchor.localPosition = new Vector3(0, startHeight + (targetHeight - startHeight) * fadeTimer.GetNormalizedTime(), 0);
			if(fadeTimer.StopwatchDone()) {
				fading = false;
			}
		}

		if (inConversation && !respond) {
			// W raises the index through Down. DialogueBox draws its last line on top, so a higher
			// index is higher on screen.
			if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow)) {
				mainLane.Down();
			}
			if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow)) {
				mainLane.Up();
			}

			// A choice is accepted only when no slide or fade-in is running. The second lane gets
			// a spacer as tall as the new player box so both columns stay level.
			if (!fading && !mainLane.fadingIn && !secondLane.fadingIn && Input.GetKeyDown(KeyCode.Space) && mainLane.Select()) {
				secondLane.AddSpace(mainLane.boxes[mainLane.boxes.Count-1].GetHeight());
				responseTimer.Reset();
				respond = true;
			}
		}

		if (respond && !selectWait && responseTimer.StopwatchDone()) {
			// Send response
			DialoguePair pair = currentConversation.sets[convoIndex].pairs[mainLane.lastValidSelection];
			if(pair.changeFeel) {
				GameFeelManager.SetNextFeel(pair.feel);
				PaletteManager.SetNextPalette(pair.palette);
				FeelTransitionManager.StartTransitionThroughTime(pair.transitionTime, 
				                                                 GameFeelManager.singleton, PaletteManager.singleton);
			}
			// The reply must be read before convoIndex advances. The main lane then gets a spacer
			// of the same height.
			secondLane.AddBox(GetResponse(mainLane.lastValidSelection), true);
			mainLane.AddSpace(secondLane.boxes[secondLane.boxes.Count-1].GetHeight());

			selectionCooldownTimer.Reset();
			selectWait = true;

			convoIndex++;

			// Slides the anchor from its current height to the main lane's total height while the
			// fade timer runs.
			fading = true;
			startHeight = laneAnchor.localPosition.y;
			targetHeight = mainLane.totalHeight;

			fadeTimer.Reset();
		}
		if (selectWait && selectionCooldownTimer.StopwatchDone()) {
			// Example: with three rounds, convoIndex is 3 after the third reply, so the chat ends
			// instead of indexing past the array.
			if(currentConversation.sets.Length > convoIndex) {
				AddAllSelections(currentConversation.sets[convoIndex]);
			} else {
				// End dialogue
				StartCoroutine(EndChat());
			}
			selectWait = false;
			respond = false;
		}

		// This fires once, when the delay timer started at the end of EndChat runs out.
		if(delay && delayTimer.StopwatchDone()) {
			Debug.Log("AAAAAAAAAAAAAAAAAAAAAAAAAAA");
			GameSceneHandler.Instance.ChatEnded();
			delay = false;
		}
	}

	/// <summary>
	/// Waits on a Timer of 2 and fades both lanes out. It then marks the chat over, enables the
	/// responder's CharacterController again and destroys every box.
	/// </summary>
	public IEnumerator EndChat() {
		Timer timer = new Timer(2f);
		while(!timer.StopwatchDone()) {
			yield return null;
		}

		yield return StartCoroutine(FadeOut());

		Debug.Log ("HHHH");

		delay = true;
		inConversation = false;
		
		delayTimer.Reset();
		
		secondCharacter.GetComponent<PlatformerControl>().GoZombie();
		secondCharacter.GetComponent<CharacterController>().enabled = true;
		mainLane.ClearBoxes();
		secondLane.ClearBoxes();
	}

	public IEnumerator FadeOut() {
		Timer timer = new Timer(1);
		while(!timer.StopwatchDone()) {
			Debug.Log ("Fading");
			mainLane.SetAlpha(1-timer.GetNormalizedTime());
			secondLane.SetAlpha(1-timer.GetNormalizedTime());
			yield return null;
		}
	}
		
	/// <summary>
	/// The static offsets must be set before Init, because each lane's Init reads them to place its
	/// selection box.
	/// </summary>
	public void BeginDialogue(PlatformerControl selector, PlatformerControl responder, DialogueSet dialogue) {
		currentConversation = dialogue;
		mainCharacter = selector.transform;
		mainLane.player = selector.transform;
		secondCharacter = responder.transform;
		secondLane.player = responder.transform;

		DialogueLane.selectionDirection = -1;
		DialogueLane.selectionOffsetX = 3.4f;

		Init ();
	}

	private string GetSelection(int index) {
		return currentConversation.sets[convoIndex].pairs[index].selection;
	}

	private string GetResponse(int index) {
		return currentConversation.sets[convoIndex].pairs[index].response;
	}


	/// <summary>
	/// This also sets inConversation, which is what turns on keyboard input in Update.
	/// </summary>
	private void AddAllSelections(PairCollection collection) {
		inConversation = true;
		string[] selections = new string[collection.pairs.Count];
		for(int i = 0; i < collection.pairs.Count; i++) {
			selections[i] = collection.pairs[i].selection;
		}
		mainLane.AddSelectionBox(selections);
	}

}
