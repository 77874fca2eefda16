using UnityEngine;
using Xunit;

public class GamePopUpTests : UiTest
{
	static readonly string[] Screens = { "gameCompleteScreen", "levelFinishScreen", "levelFailedScreen", "pauseScreen", "settingsScreen" };

	GamePopUpScript popup;
	GameObject question;
	UILabel question1, question2;
	Rigidbody car;

	GameObject ScreenAt(int i) { return GetField<GameObject>(popup, Screens[i]); }

	SaveScore Save { get { return Singleton<SaveScore>.Instance; } }

	/// <summary>
	/// Goes to the level scene through the loading screen and builds what GamePopUpScript looks up.
	/// </summary>
	void EnterLevel(int level)
	{
		Save.CurrentLevel = level;
		Save.NextScene = Constants.GAME_LEVEL_1_SCENE_NUMBER;
		LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
		World.Frame();
		World.Build(() =>
		{
			new GameObject("UICamera").AddComponent<Camera>();
			popup = new GameObject("UI Root").AddComponent<GamePopUpScript>();
			foreach (string screen in Screens) SetField(popup, screen, new GameObject(screen));
			foreach (string check in new string[] { "music_Settings_Check", "sound_Settings_Check", "car_Settings_Check" })
				SetField(popup, check, new GameObject(check).AddComponent<UISprite>());
			question = new GameObject("Question");
			question.SetActive(false);
			SetField(popup, "questionPopUp", question);
			SetField(popup, "questionPopupLabel1", question1 = Label("Q1"));
			SetField(popup, "questionPopupLabel2", question2 = Label("Q2"));
			MainCarScript carScript = new GameObject("Car").AddComponent<MainCarScript>();
			carScript.enabled = false;
			GameObject truck = new GameObject("Truck");
			car = truck.AddComponent<Rigidbody>();
			SetField(carScript, "myCar", truck);
			new GameObject("HouseAds").AddComponent<HouseAd>();
			foreach (string label in new string[] { "SC_GameScore", "SC_Star", "SC_Total", "SC_Crash" }) Label(label);
			new GameObject("NGUI_LimitedOffer");
			Button("Skip_btn", 0f, 0f);
			Button("LimitedBG", 2f, 0f);
			Button("Resume_btn", -2f, 0f);
			Assert.NotNull(Singleton<UnibillManager>.Instance);
		});
		World.Frame();
	}

	[Fact]
	public void AWonLevelShowsItsScreenAndTalliesTheScore()
	{
		StartGame();
		EnterLevel(3);
		for (int i = 0; i < Screens.Length; i++) Assert.False(ScreenAt(i).activeSelf);
		Assert.Equal(SaveScore.PopUpState.NoPopUp, Save.ThePopUpState);
		Save.level_comp = true;
		Save.current_score = 1300;
		Save.StarsCollected = 3;
		Save.TotalStars = 5;
		popup.ShowGameOverScreen();
		Assert.True(ScreenAt(1).activeSelf);
		Assert.Equal(SaveScore.PopUpState.ShowingPopUp, Save.ThePopUpState);
		Assert.True(GetField<bool>(GameObject.Find("HouseAds").GetComponent<HouseAd>(), "shownAd"));
		World.Frames(20);
		Assert.Equal("", Text("SC_GameScore"));
		World.Frames(10);
		Assert.Equal("1000", Text("SC_GameScore"));
		Assert.Equal("", Text("SC_Star"));
		World.Frames(25);
		Assert.Equal("3/5 +30%", Text("SC_Star"));
		Assert.Equal("", Text("SC_Total"));
		World.Frames(25);
		Assert.Equal("1300", Text("SC_Total"));
		Assert.Equal(0, Save.StarsCollected);
		popup.GoToGame();
		Assert.Equal(4, Save.CurrentLevel);
	}

	[Fact]
	public void AFailedLevelTalliesATenthAndTheCrash()
	{
		StartGame();
		EnterLevel(3);
		Save.level_failed = true;
		Save.current_score = 455;
		popup.ShowGameOverScreen();
		Assert.True(ScreenAt(2).activeSelf);
		World.Frames(80);
		Assert.Equal("455", Text("SC_GameScore"));
		Assert.Equal("Crashed:\n-90%", Text("SC_Crash"));
		Assert.Equal("45", Text("SC_Total"));
	}

	[Fact]
	public void PauseKeepsTheCarsVelocityAndItsResumeButtonIsClicked()
	{
		StartGame();
		EnterLevel(3);
		car.velocity = new Vector3(0f, 0f, 4f);
		popup.Pause();
		Assert.True(ScreenAt(3).activeSelf);
		Assert.Equal(SaveScore.PopUpState.ShowingPopUp, Save.ThePopUpState);
		car.velocity = Vector3.zero;
		Click("Resume_btn");
		Assert.Equal(new Vector3(0f, 0f, 4f), car.velocity);
		Assert.False(ScreenAt(3).activeSelf);
		Assert.Equal(SaveScore.PopUpState.NoPopUp, Save.ThePopUpState);
		popup.TogglePause();
		Assert.True(ScreenAt(3).activeSelf);
		popup.TogglePause();
		Assert.False(ScreenAt(3).activeSelf);
		Save.level_failed = true;
		popup.ShowGameOverScreen();
		popup.TogglePause();
		Assert.True(ScreenAt(2).activeSelf);
		Assert.False(ScreenAt(3).activeSelf);
	}

	[Fact]
	public void ABoughtSkipSkipsTheLevelAndReloadsTheScene()
	{
		StartGame();
		EnterLevel(3);
		Assert.Equal(1, Save.Bought_SkipLevel);
		Click("Skip_btn");
		Assert.True(question.activeSelf);
		Assert.Equal("You can skip 1 more time.", question2.text);
		Save.AddSkip(1);
		popup.SkipLevelButton();
		Assert.Equal("You can skip 2 more times.", question2.text);
		int unlocked = Save.LevelsUnlocked[0];
		popup.QuestionPopupAnswerYes();
		Assert.False(question.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Bought_SkipLevel"));
		Assert.Equal(1, Save.TotalSkipLevelUsed);
		Assert.Equal(4, Save.CurrentLevel);
		Assert.Equal(unlocked + 1, PlayerPrefs.GetInt("Area_0LevelsUnlocked"));
		World.Frame();
		Assert.Null(GameObject.Find("UI Root"));
		Assert.Equal(Constants.GAME_LEVEL_1_SCENE_NUMBER, Application.loadedLevel);
	}

	[Fact]
	public void WithoutASkipOrOnTheLastLevelTheQuestionOffersSkipsToBuy()
	{
		StartGame();
		EnterLevel(50);
		popup.SkipLevelButton();
		Assert.Equal("You cannot skip the last level.", question1.text);
		Assert.Equal("Would you like to buy 5 skip levels?", question2.text);
		popup.QuestionPopUpAnswerNo();
		Assert.False(question.activeSelf);
		Save.CurrentLevel = 4;
		Save.Bought_SkipLevel = 0;
		popup.SkipLevelButton();
		Assert.Equal("You cannot skip any more levels.", question1.text);
		popup.QuestionPopupAnswerYes();
		Assert.Contains("Unibill: purchase of pack_8 not paid", Debug.Messages);
		Assert.True(question.activeSelf);
		Assert.Equal(4, Save.CurrentLevel);
	}

	[Fact]
	public void ReplayAfterAFailureKeepsTheLevelAndTheLastLevelIsNeverPassed()
	{
		StartGame();
		EnterLevel(7);
		Save.level_failed = true;
		popup.ShowGameOverScreen();
		popup.GoToGame();
		Assert.False(Save.level_failed);
		World.Frame();
		Assert.Null(GameObject.Find("UI Root"));
		Assert.Equal(7, Save.CurrentLevel);
		EnterLevel(50);
		Save.level_comp = true;
		popup.ShowGameOverScreen();
		Assert.True(ScreenAt(0).activeSelf);
		popup.GoToGame();
		Assert.False(Save.level_comp);
		Assert.Equal(50, Save.CurrentLevel);
	}

	[Fact]
	public void SettingsOfferAndCustomizeFromThePopup()
	{
		StartGame();
		EnterLevel(3);
		popup.ToggleSettings();
		Assert.True(ScreenAt(4).activeSelf);
		popup.ToggleMusic();
		popup.ToggleMuteSound();
		popup.ToggleQuality();
		Assert.Equal(0, PlayerPrefs.GetInt("MusicVolume"));
		Assert.Equal(0, PlayerPrefs.GetInt("SoundVolume"));
		Assert.Equal(1, PlayerPrefs.GetInt("HighQualityCars"));
		foreach (string check in new string[] { "music_Settings_Check", "sound_Settings_Check", "car_Settings_Check" })
			Assert.True(GetField<UISprite>(popup, check).enabled);
		popup.ToggleSettings();
		Assert.False(ScreenAt(4).activeSelf);
		Click("LimitedBG");
		Assert.Contains("Unibill: purchase of pack_9 not paid", Debug.Messages);
		Assert.Null(GameObject.Find("NGUI_LimitedOffer"));
		popup.GoToCustomize();
		Assert.True(AppLovin.IsInterstitialShowing());
		World.Frame();
		Assert.Equal(Constants.CUSTOMIZE_MENU_SCENE_NUMBER, Application.loadedLevel);
	}
}
