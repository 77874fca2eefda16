/*
 * Checks SaveScore persistence and GameManager state switching. Several tests change the save,
 * then use World.Reset and a second StartGame to check what came back from storage. The rest check
 * score, unlock and state rules within one run.
 */
using UnityEngine;
using Xunit;

public class StartAndSaveTests : EngineTest
{
	[Fact]
	public void StartCreatesTheSaveThenLoadsItOnTheNextRun()
	{
		StartGame();
		Assert.Contains("Creating Save", Debug.Messages);
		// A fresh save counts one login and leaves the start scene for scene 1. The next run loads
		// that save and counts two.
		Assert.Equal(1, Singleton<SaveScore>.Instance.AmountOfLogins);
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(AppLovin.HasPreloadedInterstitial());
		Assert.False(string.IsNullOrEmpty(Supersonic.UserId));
		Assert.NotNull(GameObject.Find("MainManager"));

		World.Reset();
		StartGame();
		Assert.Contains("Save Exist", Debug.Messages);
		Assert.Equal(2, Singleton<SaveScore>.Instance.AmountOfLogins);
	}

	[Fact]
	public void ProgressAndSettingsAreKeptAcrossARestart()
	{
		StartGame();
		SaveScore save = Singleton<SaveScore>.Instance;
		save.AddMoney(500);
		save.DecreaseMoney(200);
		save.MusicVolume = 0;
		save.CurrentLevel = 1;
		save.current_score = 700;
		save.SaveProgress();
		save.SaveScores();
		save.AddSkip(5);
		save.SkippingLevel();

		World.Reset();
		StartGame();
		save = Singleton<SaveScore>.Instance;
		Assert.Equal(300, save.Money);
		Assert.Equal(0, save.MusicVolume);
		// Level 1's score lands at LevelScores[0, 0]: first index 0, then the level less one, as
		// level 3 maps to [0, 2] below.
		Assert.Equal(700, save.LevelScores[0, 0]);
		// SaveProgress after level 1 makes 2 unlocked, and the used skip raises it to 3.
		Assert.Equal(3, save.LevelsUnlocked[0]);
		Assert.Equal(5, save.Bought_SkipLevel);
		// Starting from the one skip a new save holds, adding 5 and using one leaves 5.
		Assert.Equal(1, save.TotalSkipLevelUsed);
	}

	[Fact]
	public void BoughtSkipsSurviveARestartWithoutAnotherSave()
	{
		StartGame();
		Assert.Equal(1, Singleton<SaveScore>.Instance.Bought_SkipLevel);
		Singleton<SaveScore>.Instance.AddSkip(5);

		World.Reset();
		StartGame();
		// AddSkip writes to storage by itself, since neither SaveProgress nor SaveScores runs
		// before the reset.
		Assert.Equal(6, Singleton<SaveScore>.Instance.Bought_SkipLevel);
	}

	[Fact]
	public void OnlyAHigherScoreIsKept()
	{
		StartGame();
		SaveScore save = Singleton<SaveScore>.Instance;
		save.CurrentLevel = 3;
		save.current_score = 800;
		save.SaveScores();
		save.current_score = 500;
		save.SaveScores();
		Assert.Equal(800, save.LevelScores[0, 2]);
		save.CurrentLevel = 51;
		save.current_score = 900;
		save.SaveScores();
		// A score of 900 for level 51 leaves level 3's 800 as it was.
		Assert.Equal(800, save.LevelScores[0, 2]);
	}

	[Fact]
	public void OnlyTheHighestLevelUnlocksTheNext()
	{
		StartGame();
		SaveScore save = Singleton<SaveScore>.Instance;
		save.CurrentLevel = 1;
		save.SaveProgress();
		Assert.Equal(2, save.LevelsUnlocked[0]);
		save.SaveProgress();
		// Saving the same level again unlocks nothing more, and the stored Area_0LevelsUnlocked
		// key matches.
		Assert.Equal(2, save.LevelsUnlocked[0]);
		Assert.Equal(2, PlayerPrefs.GetInt("Area_0LevelsUnlocked"));
	}

	[Fact]
	public void GameStatesQueueAndSwitch()
	{
		GameManager manager = Singleton<GameManager>.Instance;
		manager.SwitchToNextGameState();
		Assert.Equal(GameManager.GameState.LOADING, manager.CurrentGameState);
		manager.SetNextGameState(GameManager.GameState.MENU);
		// SetNextGameState only queues the state; it takes effect at the next switch.
		Assert.Equal(GameManager.GameState.LOADING, manager.CurrentGameState);
		manager.SwitchToNextGameState();
		Assert.Equal(GameManager.GameState.MENU, manager.CurrentGameState);
		Assert.Equal(GameManager.GameState.LOADING, manager.PreviousGameState);
		manager.SwitchToSelectedGameState(GameManager.GameState.INGAME);
		Assert.Equal(GameManager.GameState.INGAME, manager.CurrentGameState);
		Assert.Equal(GameManager.GameState.MENU, manager.PreviousGameState);
	}
}
