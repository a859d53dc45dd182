/*
 * The game's log: writes its messages through Debug.Log.
 */
using UnityEngine;

public static class DebugHandler
{
	public static void Log( string message )
	{
		Debug.Log( message );
	}
}
