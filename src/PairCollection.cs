/*
 * Serializable list of the reply options offered together in one round.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PairCollection  {
	public List<DialoguePair> pairs;
}
