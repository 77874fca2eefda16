// The host's part for the start: the build's scene list and the start scene as it would stand.
// Scenes are engine data and are not written; only the objects the scripts look up are made.
using UnityEngine;

public static class StartScene
{
	/// <summary>
	/// The build's scenes in order; the start scene is built here, the others are left to whoever
	/// plays them (a test hands in its own builder).
	/// </summary>
	public static void DeclareScenes()
	{
		World.AddScene("Start", Build);
		World.AddScene("MainMenu", null);
		World.AddScene("LevelSelection", null);
		World.AddScene("Shop", null);
		World.AddScene("GameLevel", null);
		World.AddScene("CustomizeMenu", null);
	}

	/// <summary>
	/// The object named MainManager, carrying MainManager and SuperSonicBehaviour, and the object
	/// named UnibillManager, whose Start loads the purchase inventory.
	/// </summary>
	public static void Build()
	{
		GameObject main = new GameObject("MainManager");
		MainManager manager = main.AddComponent<MainManager>();
		manager.TheSuperSonicBehaviour = main.AddComponent<SuperSonicBehaviour>();
		new GameObject("UnibillManager").AddComponent<UnibillManager>();
	}
}
