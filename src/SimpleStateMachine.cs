/*
 * Runs one state at a time, stored as enter, update and exit delegates plus a name. SwitchStates
 * calls the old exit before storing the new set and then calls the new enter, and Execute calls
 * update; any null delegate is skipped.
 */
using UnityEngine;

[System.Serializable]
public class SimpleStateMachine
{
	public delegate void StateDelegate();
	StateDelegate enter;
	StateDelegate update;
	StateDelegate exit;
	public string currentState;

	public void Execute()
	{
		if( update != null ) update();
	}
	
	public void SwitchStates( StateDelegate enter, StateDelegate update, StateDelegate exit, string name )
	{
		if( this.exit != null ) this.exit();
		this.enter = enter;
		this.update = update;
		this.exit = exit;
		currentState = name;
		if( this.enter != null ) this.enter();
	}
	
	public void SwitchStates( SimpleState state )
	{
		SwitchStates(state.enter, state.update, state.exit, state.name);
	}
	
	public SimpleState GetCurrentState()
	{
		return new SimpleState(enter, update, exit, currentState);
	}
	
	public bool IsState( string name)
	{
		return currentState == name;
	}
}
