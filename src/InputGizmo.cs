/*
 * Tracks named input axes each frame and answers edge queries on them. Initialize must run first
 * to index the serialized inputs array by name. UpdateInput must then run once per frame: each
 * axis copies its held flag into heldLastFrame before reading the new value, so Pressed and
 * Released are true for exactly one frame. Queries look the axis up by name and return false or
 * zero for an unknown name.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class InputGizmo 
{
	[System.Serializable]
	public class InputAxisInformation
	{
		public string name;
		private bool held;
		private bool heldLastFrame;
		private int sign;
		private float curValue;
		public InputAxisInformation( string name )
		{
			this.name = name;
		}
		public void UpdateAxisInformation()
		{
			heldLastFrame = held;
			curValue = Input.GetAxis(name);
			// Reduces the value to -1, 0 or 1; for example, -0.3 / 0.3 gives -1, and any nonzero
			// value, however small, counts as held.
			sign = curValue != 0 ? (int)(curValue / Mathf.Abs(curValue)) : 0;
			held = sign != 0;
		}
		public bool Pressed()
		{
			return held && !heldLastFrame;
		}
		public bool Held()
		{
			return held;
		}
		public bool Released()
		{
			return !held && heldLastFrame;
		}
		public int Sign()
		{
			return sign;
		}
		public float Value()
		{
			return curValue;
		}
	}

	public InputAxisInformation[] inputs;
	private Dictionary<string,InputAxisInformation> inputDictionary;


	public void Initialize()
	{
		//Create the Dictionary
		inputDictionary = new Dictionary<string, InputAxisInformation>();

		//Populate Dictionary
		foreach( InputAxisInformation input in inputs )
		{
			// Dictionary.Add throws on a repeated key, so every axis name in inputs must be
			// unique.
			inputDictionary.Add(input.name,input);
		}
	}

	public void UpdateInput()
	{
		foreach( InputAxisInformation input in inputs )
		{
			input.UpdateAxisInformation();
		}
	}

	public bool Pressed( string inputName )
	{
		InputAxisInformation current;
		if( inputDictionary.TryGetValue( inputName, out current ) )
		{
			return current.Pressed();
		}
		return false;
	}

	public bool Held( string inputName )
	{
		InputAxisInformation current;
		if( inputDictionary.TryGetValue( inputName, out current ) )
		{
			return current.Held();
		}
		return false;
	}

	public bool Released( string inputName )
	{
		InputAxisInformation current;
		if( inputDictionary.TryGetValue( inputName, out current ) )
		{
			return current.Released();
		}
		return false;
	}

	public int Sign( string inputName )
	{
		InputAxisInformation current;
		if( inputDictionary.TryGetValue( inputName, out current ) )
		{
			return current.Sign();
		}
		return 0;
	}

	public float Value( string inputName )
	{
		InputAxisInformation current;
		if( inputDictionary.TryGetValue( inputName, out current ) )
		{
			return current.Value();
		}
		return 0;
	}
}
