/*
 * Loads the Unity level named after a member of Scenes.
 */
using UnityEngine;

public static class SceneHandler
{
	public static void LoadScene( Scenes scene )
	{
		Application.LoadLevel( scene.ToString() );
	}
}
