/*
 * UI tests click as the player does, by pressing the mouse at a button's screen point seen through
 * the camera named UICamera, then running a frame. MenuTests lays out a row of collider buttons
 * plus the panels and check sprites menu_script is given. The tests check navigation, quit and
 * settings gating, the one-time like reward and scene loads. Most tests call StartGame before
 * building the menu.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Clicks as the player makes them: a mouse press over a button's collider, seen through UICamera.
/// </summary>
public abstract class UiTest : EngineTest
{
	protected static GameObject Button(string name, float x, float y)
	{
		GameObject button = new GameObject(name);
		// At z 10 the button lies ten units in front of a camera at the origin looking along +z.
		button.transform.position = new Vector3(x, y, 10f);
		button.AddComponent<BoxCollider>();
		return button;
	}

	protected static UILabel Label(string name) { return new GameObject(name).AddComponent<UILabel>(); }

	protected static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

	protected static void Click(string name)
	{
		// The camera is found by name, so every scene these tests click in needs a UICamera
		// object.
		Camera cam = GameObject.Find("UICamera").camera;
		Input.PressMouse(0, cam.WorldToScreenPoint(GameObject.Find(name).transform.position));
		World.Frame();
	}

	protected static void Press(KeyCode key)
	{
		Input.PressKey(key);
		World.Frame();
	}
}

public class MenuTests : UiTest
{
	static readonly string[] Buttons = { "sound_btn", "play_btn", "more_btn", "Settings_Btn", "Like_btn", "BackButton",
		"Shop_btn", "QuitNo", "QuitYes", "QualityButton", "MuteSound", "MuteMusic" };

	/// <summary>
	/// The menu scene as it holds the objects menu_script looks up; the quit and settings buttons
	/// stand apart from their panels, so only the script gates them.
	/// </summary>
	static menu_script BuildMenu()
	{
		menu_script menu = null;
		World.Build(() =>
		{
			new GameObject("UICamera").AddComponent<Camera>();
			// Twelve buttons spaced 1.2 apart from x -7 to 6.2, in the order of Buttons.
			for (int i = 0; i < Buttons.Length; i++) Button(Buttons[i], i * 1.2f - 7f, 0f);
			Label("MoneyLabel");
			// With the login preference set, the menu is expected to remove this object.
			new GameObject("FirstLogin");
			menu = new GameObject("Menu").AddComponent<menu_script>();
			menu.SettingsMenu = new GameObject("SettingsMenu");
			menu.QuitMenu = new GameObject("QuitMenu");
			menu.Car_Settings = new GameObject("CarCheck").AddComponent<UISprite>();
			menu.Sound_Settings = new GameObject("SoundCheck").AddComponent<UISprite>();
			menu.Music_Settings = new GameObject("MusicCheck").AddComponent<UISprite>();
		});
		World.Frame();
		return menu;
	}

	static AudioClip ClickClip()
	{
		AudioClip click = AudioClip.Create("click", 44100, 1, 44100, false);
		// Puts the clip into the audio manager's private field, so tests can find the source that
		// plays it.
		SetField(Singleton<AudioManager>.Instance, "clickSound", click);
		return click;
	}

	[Fact]
	public void MenuShowsTheMoneyAndPlayOpensTheCustomizeScene()
	{
		StartGame();
		PlayerPrefs.SetInt("LoginGooglePlus", 1);
		Singleton<SaveScore>.Instance.AddMoney(250);
		menu_script menu = BuildMenu();
		// Money added before the menu exists is shown when it opens.
		Assert.Equal("250", Text("MoneyLabel"));
		Assert.Null(GameObject.Find("FirstLogin"));
		Assert.True(Singleton<SaveScore>.Instance.FirstTimePlaying);
		Assert.False(menu.SettingsMenu.activeSelf);
		Assert.False(menu.QuitMenu.activeSelf);
		Click("play_btn");
		Assert.Equal(Constants.CUSTOMIZE_MENU_SCENE_NUMBER, Application.loadedLevel);
	}

	[Fact]
	public void ClosingTheLoadingScreenLoadsTheNextSceneAndKeepsTheLastOne()
	{
		StartGame();
		SaveScore save = Singleton<SaveScore>.Instance;
		save.NextScene = 4;
		// Two loads in a row: the scene left last is kept as the previous scene, and the one
		// loaded becomes current.
		LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
		World.Frame();
		save.NextScene = 2;
		LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
		World.Frame();
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(4, save.PreviousScene);
		Assert.Equal(2, save.CurrentScene);
	}

	[Fact]
	public void AToggleButtonShowsAndHidesItsObjectWithAClickSound()
	{
		AudioClip click = ClickClip();
		GameObject panel = null;
		ToggleGameObjectButton button = null;
		World.Build(() =>
		{
			panel = new GameObject("Panel");
			panel.SetActive(false);
			GameObject go = new GameObject("Toggle");
			go.AddComponent<UIButton>();
			button = go.AddComponent<ToggleGameObjectButton>();
			SetField(button, "toToggleGameObject", panel);
		});
		// Each click flips the panel's active state and plays the click sound.
		button.Click();
		Assert.True(panel.activeSelf);
		Assert.True(Singleton<AudioManager>.Instance.GetSound(click).isPlaying);
		button.Click();
		Assert.False(panel.activeSelf);
		button.Click();
		Assert.True(panel.activeSelf);
	}

	[Fact]
	public void QuitButtonsWorkOnlyWhileThePromptShowsAndEscapeClosesSettingsFirst()
	{
		StartGame();
		menu_script menu = BuildMenu();
		// While the quit prompt is hidden, QuitYes does nothing.
		Click("QuitYes");
		Assert.False(World.QuitRequested);
		Press(KeyCode.Escape);
		Assert.True(menu.QuitMenu.activeSelf);
		Click("QuitNo");
		Assert.False(menu.QuitMenu.activeSelf);
		Click("BackButton");
		Click("Settings_Btn");
		// With settings open, Escape closes them and opens the quit prompt instead.
		Press(KeyCode.Escape);
		Assert.False(menu.SettingsMenu.activeSelf);
		Assert.True(menu.QuitMenu.activeSelf);
		Click("BackButton");
		Assert.False(menu.QuitMenu.activeSelf);
		Press(KeyCode.Escape);
		Click("QuitYes");
		Assert.True(World.QuitRequested);
	}

	[Fact]
	public void SettingsTogglesWorkOnlyWhileThePanelShows()
	{
		StartGame();
		menu_script menu = BuildMenu();
		SaveScore save = Singleton<SaveScore>.Instance;
		AudioClip click = ClickClip();
		// These clicks land while the settings panel is hidden, so the defaults 0, 1, 1 remain.
		Click("QualityButton");
		Click("MuteSound");
		Click("MuteMusic");
		Assert.Equal(0, save.QualityCar);
		Assert.Equal(1, save.SoundEffectsVolume);
		Assert.Equal(1, save.MusicVolume);
		Click("Settings_Btn");
		Assert.True(menu.SettingsMenu.activeSelf);
		Click("QualityButton");
		Click("MuteSound");
		Click("MuteMusic");
		Assert.Equal(1, PlayerPrefs.GetInt("HighQualityCars"));
		Assert.Equal(0, PlayerPrefs.GetInt("SoundVolume"));
		Assert.Equal(0, PlayerPrefs.GetInt("MusicVolume"));
		Assert.True(menu.Car_Settings.enabled && menu.Sound_Settings.enabled && menu.Music_Settings.enabled);
		// Muting sounds drops even the click's volume to 0.
		Assert.Equal(0f, Singleton<AudioManager>.Instance.GetSound(click).volume);
		Click("Settings_Btn");
		Assert.False(menu.SettingsMenu.activeSelf);
	}

	[Fact]
	public void TheLikeRewardIsGivenOnceUnderTheSavesKey()
	{
		StartGame();
		BuildMenu();
		Click("Like_btn");
		// A second click pays nothing more: 100 in total.
		Click("Like_btn");
		Assert.Equal(100, Singleton<SaveScore>.Instance.Money);
		Assert.True(Singleton<SaveScore>.Instance.LikedOnFaceBook);
		Assert.Contains("facebook", World.LastURL);

		// Reset keeps saved data, since the next run sees the money and no first-time flag.
		World.Reset();
		StartGame();
		BuildMenu();
		Assert.False(Singleton<SaveScore>.Instance.FirstTimePlaying);
		Click("Like_btn");
		Assert.Equal(100, Singleton<SaveScore>.Instance.Money);
	}

	[Fact]
	public void SoundMoreGamesAndShopButtons()
	{
		StartGame();
		BuildMenu();
		AudioClip click = ClickClip();
		Click("sound_btn");
		Assert.True(Singleton<AudioManager>.Instance.GetSound(click).isPlaying);
		Click("more_btn");
		Assert.StartsWith("market://", World.LastURL);
		Click("Shop_btn");
		Assert.Equal(Constants.SHOP_SCENE_NUMBER, Application.loadedLevel);
		// Opening the shop from the menu records the menu as the previous scene.
		Assert.Equal(Constants.MENU_SCREEN_SCENE_NUMBER, Singleton<SaveScore>.Instance.PreviousScene);
	}

	[Fact]
	public void PlayOpensLevelSelectionWhenTheBuildHasNoCustomizeScene()
	{
		World.AddScene("Start", StartScene.Build);
		// GameLevel takes index 4 here, so the build has no customize scene and play falls back to
		// level selection.
		foreach (string scene in new string[] { "MainMenu", "LevelSelection", "Shop", "GameLevel" }) World.AddScene(scene, null);
		World.LoadScene(0);
		Assert.True(World.RunUntil(() => Application.loadedLevel == 1, 100));
		BuildMenu();
		Click("play_btn");
		Assert.Equal(Constants.LEVEL_SELECTION_SCENE_NUMBER, Application.loadedLevel);
	}
}
