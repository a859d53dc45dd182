/*
 * One state for SimpleStateMachine: its enter, update and exit delegates and its name.
 */
using UnityEngine;

public class SimpleState
{
	public SimpleStateMachine.StateDelegate enter;
	public SimpleStateMachine.StateDelegate update;
	public SimpleStateMachine.StateDelegate exit;
	public string name;

	public SimpleState( SimpleStateMachine.StateDelegate enter, SimpleStateMachine.StateDelegate update, SimpleStateMachine.StateDelegate exit, string name )
	{
		this.enter = enter;
		this.update = update;
		this.exit = exit;
		this.name = name;
	}
}
