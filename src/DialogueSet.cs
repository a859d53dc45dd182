/*
 * Component holding a conversation's rounds, one PairCollection of options for each round.
 */
using UnityEngine;

public class DialogueSet : MonoBehaviour {
	public PairCollection[] sets;

	void Start () {
	}
	
	void Update () {
	}
}
