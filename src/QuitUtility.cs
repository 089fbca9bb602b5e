/*
 * Exits the player through Application.Quit behind one static call.
 */
using UnityEngine;

public static class QuitUtility
{
	public static void Quit()
	{
		Application.Quit();
	}
}
