// Starts the game on the stand-in engine: the start scene is loaded and frames run until the
// main menu scene is loaded.
using System;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		World.Reset();
		StartScene.DeclareScenes();
		World.LoadScene(Constants.INITIALIZATION_SCENE_NUMBER);
		bool reachedMenu = World.RunUntil(delegate { return Application.loadedLevel == Constants.MENU_SCREEN_SCENE_NUMBER; }, 100);
		Console.WriteLine("Loaded scene: " + Application.loadedLevel + " (" + Application.loadedLevelName + ")");
		Console.WriteLine("Logins: " + Singleton<SaveScore>.Instance.AmountOfLogins);
		Console.WriteLine("PlayerPrefs file: " + PlayerPrefs.FilePath);
		return reachedMenu ? 0 : 1;
	}
}
