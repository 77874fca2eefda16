// GoogleScript with Play Games services switched off (Constants.USE_GOOGLE_SERVICES).
using UnityEngine;
using Xunit;

public class PlayGamesTests : EngineTest
{
	[Fact]
	public void WithServicesOffOnlyTheSoundAndTheFirstLoginPromptAreHandled()
	{
		StartGame();
		AudioClip clip = AudioClip.Create("achievement", 500, 1, 1000, false);
		// Declared outside the build delegates so the asserts after them can reach the objects
		// made inside.
		GoogleScript google = null, copy = null;
		GameObject firstLogin = null;
		World.Build(delegate
		{
			google = new GameObject("GoogleGamesManager").AddComponent<GoogleScript>();
			google.AchievementUnlocked = clip;
			google.TryLoginNow = true;
			firstLogin = new GameObject("FirstLogin");
		});
		World.Frames(2);
		Assert.False(firstLogin.activeSelf);
		// The achievement source is the same one AudioManager keeps for that clip, so the sound
		// goes through the shared manager.
		Assert.Same(Singleton<AudioManager>.Instance.GetSound(clip), google.AchievementUnlockedSource);
		google.UnlockAchievementSound();
		Assert.Same(clip, google.AchievementUnlockedSource.lastOneShot);
		google.CheckAchievements();

		// A later scene's own manager goes; the first one is kept.
		World.LoadScene(Constants.GAME_LEVEL_1_SCENE_NUMBER);
		World.Build(delegate
		{
			copy = new GameObject("GoogleGamesManager").AddComponent<GoogleScript>();
			copy.AchievementUnlocked = clip;
		});
		World.Frames(2);
		// Unity's overloaded == counts a destroyed object as null, so this passes once the second
		// manager has been destroyed.
		Assert.True(copy == null);
		Assert.Same(google.gameObject, GameObject.Find("GoogleGamesManager"));
		Assert.True(google.TryLoginNow);
		// With the services off, no exception and no Play Games call may have been logged at any
		// point.
		Assert.DoesNotContain(Debug.Messages, delegate(string m) { return m.StartsWith("Exception") || m.Contains("PlayGameServices"); });
	}
}
