using UnityEngine;

/// <summary>
/// Drives the in-game popups: which screen shows, button clicks found by raycast, and the timed
/// score tally after a level ends.
/// </summary>
public class GamePopUpScript : MonoBehaviour {
	// Other needed stuff
	public enum GamePopupState { None, LevelComplete, GameComplete, LevelFailed , Paused , Settings}
	private enum questionState {None , SkippingLevelWhileOwningSkip, SkippingLevelWhileNotOwningSkip, ReveringToGarage}
	
	/// <summary>
	/// Seconds between steps of the score tally. The three steps finish 1.5 seconds after
	/// ResetText.
	/// </summary>
	private float baseScoreTimer = 0.5f;
	// Unity Elements
	GameObject UI_target, LimitedOffer;
	[SerializeField] GameObject gameCompleteScreen;
	[SerializeField] GameObject levelFinishScreen;
	[SerializeField] GameObject levelFailedScreen;
	[SerializeField] GameObject pauseScreen;
	[SerializeField] GameObject settingsScreen;
	[SerializeField] UISprite music_Settings_Check;
	[SerializeField] UISprite sound_Settings_Check;
	[SerializeField] UISprite car_Settings_Check;
	[SerializeField] GameObject questionPopUp;
	[SerializeField] UILabel questionPopupLabel1, questionPopupLabel2;

	// Local Variables
	private GameObject currentCar;
	private Vector3 carVelocity;

	private questionState theQuestionState;	
	
	int scoreCounter;
	float scoreTimer;

	BaseParkingLevelManager myBaseParkingLevelManager;
	GamePopupState theGamePopupState;

	void Start () {
		// Hides every screen and reports NoPopUp, so play starts without a popup.
		SwitchScreens(GamePopupState.None);
		Singleton<SaveScore>.Instance.FirstTimePlaying = false;
	}

	// Public Functions
	public void SwitchScreens(GamePopupState newPopUpState) {
		theGamePopupState = newPopUpState;
		SwitchScreens();
	}

	/// <summary>
	/// Each call applies exactly one mode. Settings keeps the pause screen under it, and every mode
	/// but None reports ShowingPopUp.
	/// </summary>
	public void SwitchScreens() {
		switch(theGamePopupState) {
			case GamePopupState.GameComplete:
				UtilityFunctions.ChangeActiveState(gameCompleteScreen,true);
				UtilityFunctions.ChangeActiveState(levelFinishScreen,false);
				UtilityFunctions.ChangeActiveState(levelFailedScreen,false);
				UtilityFunctions.ChangeActiveState(pauseScreen,false);
				UtilityFunctions.ChangeActiveState(settingsScreen,false);
				Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
				break;
			case GamePopupState.LevelComplete:
				UtilityFunctions.ChangeActiveState(gameCompleteScreen,false);
				UtilityFunctions.ChangeActiveState(levelFinishScreen,true);
				UtilityFunctions.ChangeActiveState(levelFailedScreen,false);
				UtilityFunctions.ChangeActiveState(pauseScreen,false);
				UtilityFunctions.ChangeActiveState(settingsScreen,false);
				Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
				break;
			case GamePopupState.LevelFailed:
				UtilityFunctions.ChangeActiveState(gameCompleteScreen,false);
				UtilityFunctions.ChangeActiveState(levelFinishScreen,false);
				UtilityFunctions.ChangeActiveState(levelFailedScreen,true);
				UtilityFunctions.ChangeActiveState(pauseScreen,false);
				UtilityFunctions.ChangeActiveState(settingsScreen,false);
				Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
				break;
			case GamePopupState.Paused:
				UtilityFunctions.ChangeActiveState(gameCompleteScreen,false);
				UtilityFunctions.ChangeActiveState(levelFinishScreen,false);
				UtilityFunctions.ChangeActiveState(levelFailedScreen,false);
				UtilityFunctions.ChangeActiveState(pauseScreen,true);
				UtilityFunctions.ChangeActiveState(settingsScreen,false);
				Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
				break;
			case GamePopupState.Settings:
				UtilityFunctions.ChangeActiveState(gameCompleteScreen,false);
				UtilityFunctions.ChangeActiveState(levelFinishScreen,false);
				UtilityFunctions.ChangeActiveState(levelFailedScreen,false);
				UtilityFunctions.ChangeActiveState(pauseScreen,true);
				UtilityFunctions.ChangeActiveState(settingsScreen,true);
				Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
				break;
			
			default:
			UtilityFunctions.ChangeActiveState(gameCompleteScreen,false);
			UtilityFunctions.ChangeActiveState(levelFinishScreen,false);
			UtilityFunctions.ChangeActiveState(levelFailedScreen,false);
			UtilityFunctions.ChangeActiveState(pauseScreen,false);
			UtilityFunctions.ChangeActiveState(settingsScreen,false);
				Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.NoPopUp);
				break;
		}
	}
	
	// Buy Limited Offer
	void GoToNewScene(bool buttonPress, int screenID) {
		if(buttonPress) {
			Singleton<AudioManager>.Instance.PlayClickSound();
		}
		// Both game-over flags are cleared so the next scene starts with neither set. NextScene
		// must be set before the loading screen closes.
		Singleton<SaveScore>.Instance.level_failed = false;
		Singleton<SaveScore>.Instance.level_comp = false;
		Singleton<SaveScore>.Instance.NextScene = screenID;
		LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
	}
	public void BuyLimitedOffer() {
		Singleton<UnibillManager>.Instance.BuyPack(8);
		QuitLimitedOffer();
	}
	public void QuitLimitedOffer() {
		LimitedOffer = GameObject.Find("NGUI_LimitedOffer");
		UtilityFunctions.ChangeActiveState(LimitedOffer,false);
	}

	// Question Popup
	public void QuestionPopupAnswerYes(){
		Singleton<SaveScore>.Instance.FirstTimePlaying = false;
		// The answer depends on the question SkipLevelButton last set. The state is cleared below,
		// so a second Yes matches no case.
		switch(theQuestionState) {
			case questionState.ReveringToGarage:
					Singleton<AudioManager>.Instance.PlayClickSound();
					UtilityFunctions.ChangeActiveState(questionPopUp,false);
					Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.NoPopUp);
					Singleton<CustomizationManager>.Instance.nextCustomizationMenu = CustomizationManager.TypeOfCustomization.RoofAccesory ;
					Singleton<SaveScore>.Instance.NextScene = Constants.CUSTOMIZE_MENU_SCENE_NUMBER;
					LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
				break;
			case questionState.SkippingLevelWhileOwningSkip:
					Singleton<AudioManager>.Instance.PlayClickSound();
					UtilityFunctions.ChangeActiveState(questionPopUp,false);
					SkipLevel();
				break;
			case questionState.SkippingLevelWhileNotOwningSkip:
					// The question stays open here; only the purchase is started.
					Singleton<AudioManager>.Instance.PlayClickSound();
					Singleton<UnibillManager>.Instance.BuyPack(7);
				break;
		}
		theQuestionState = questionState.None;
	}
	public void QuestionPopUpAnswerNo(){
		Singleton<AudioManager>.Instance.PlayClickSound();
		questionPopUp.SetActive(false);
		// Only the garage question reports NoPopUp when declined. Other answers leave the popup
		// state as it was.
		if(theQuestionState == questionState.ReveringToGarage) {
			Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.NoPopUp);
		}
		theQuestionState = questionState.None;
	}

	// Game Functions
	public void GoToMainMenu() {
		GoToNewScene(true, Constants.MENU_SCREEN_SCENE_NUMBER);
	}
	public void GoToSelectLevel() {
		GoToNewScene(true,Constants.LEVEL_SELECTION_SCENE_NUMBER);
	}
	public void GoToCustomize() {
		Singleton<MainManager>.Instance.ShowAd();
		GoToNewScene(true,Constants.CUSTOMIZE_MENU_SCENE_NUMBER);
	}
	public void GoToGame() {
		// The level moves on before GoToNewScene clears level_comp. It never goes past 50. After a
		// failure the same level reloads.
		if(Singleton<SaveScore>.Instance.level_comp) {
			if(Singleton<SaveScore>.Instance.CurrentLevel < Constants.LEVEL_AMOUNT) {
				Singleton<SaveScore>.Instance.CurrentLevel ++;
			}
		}
		GoToNewScene(true,Singleton<SaveScore>.Instance.CurrentScene);
	}
	public void SkipLevelButton() {
		Singleton<AudioManager>.Instance.PlayClickSound();
		questionPopUp.SetActive(true);
		// A skip needs at least one bought skip and a level below 50. Otherwise the popup offers a
		// purchase instead.
		if(Singleton<SaveScore>.Instance.CurrentLevel < Constants.LEVEL_AMOUNT && Singleton<SaveScore>.Instance.Bought_SkipLevel >= 1) {
			questionPopupLabel1.text  = "Are you sure you want to skip the level?";
			// With exactly one skip left the text uses the singular "time".
			if(Singleton<SaveScore>.Instance.Bought_SkipLevel == 1) {
				questionPopupLabel2.text  = "You can skip " + Singleton<SaveScore>.Instance.Bought_SkipLevel + " more time.";
			} else {
				questionPopupLabel2.text  = "You can skip " + Singleton<SaveScore>.Instance.Bought_SkipLevel + " more times.";
			}
			theQuestionState = questionState.SkippingLevelWhileOwningSkip;
		} else {
			if(Singleton<SaveScore>.Instance.CurrentLevel >= Constants.LEVEL_AMOUNT) {
				questionPopupLabel1.text  = "You cannot skip the last level.";
			} else {
				questionPopupLabel1.text  = "You cannot skip any more levels.";
			}
			questionPopupLabel2.text  = "Would you like to buy 5 skip levels?";
			theQuestionState = questionState.SkippingLevelWhileNotOwningSkip;
		}
	}

	public void Resume() {
		Singleton<AudioManager>.Instance.PlayClickSound();
		SwitchScreens(GamePopupState.None);
		// The car is looked up once, through the object named Car, and then kept.
		if(currentCar == null) {
			currentCar = GameObject.Find("Car").GetComponent<MainCarScript>().MyCar;
		}
		// Restores the velocity saved by the last Pause. Before any Pause this is Vector3.zero.
		currentCar.rigidbody.velocity = carVelocity;
	}
	public void Pause() { 
		Singleton<AudioManager>.Instance.PlayClickSound();
		SwitchScreens(GamePopupState.Paused);
		if(currentCar == null) {
			currentCar = GameObject.Find("Car").GetComponent<MainCarScript>().MyCar;
		}
		carVelocity = currentCar.rigidbody.velocity;
	}
	/// <summary>
	/// Only switches between None and Paused. End-of-level and settings screens stay as they are,
	/// and no car velocity is saved.
	/// </summary>
	public void TogglePause() {
		switch(theGamePopupState) {
			case GamePopupState.None:
				SwitchScreens(GamePopupState.Paused);
				break;
			case GamePopupState.Paused:
				SwitchScreens(GamePopupState.None);
				break;
			default:
				break;
		}
		
	}
	/// <summary>
	/// Shows or hides the settings screen directly, without changing the popup mode.
	/// </summary>
	public void ToggleSettings() {
		Singleton<AudioManager>.Instance.PlayClickSound();
		if(settingsScreen.activeSelf) {
			settingsScreen.SetActive(false);
		} else {
			settingsScreen.SetActive(true);
			SetSettingsButtons();
		}
	}
	public void ToggleQuality () {
		Singleton<AudioManager>.Instance.PlayClickSound();
		// Flips between 0 and 1, and any value other than 1 becomes 1. The sound and music toggles
		// below follow the same rule.
		Singleton<SaveScore>.Instance.QualityCar = Singleton<SaveScore>.Instance.QualityCar == 1?0:1;
		Singleton<AudioManager>.Instance.AdjustVolumeSources();
		SetSettingsButtons();
	}
	public void ToggleMuteSound() {
		Singleton<AudioManager>.Instance.PlayClickSound();
		Singleton<SaveScore>.Instance.SoundEffectsVolume = Singleton<SaveScore>.Instance.SoundEffectsVolume==1?0:1;
		Singleton<AudioManager>.Instance.AdjustVolumeSources();
		SetSettingsButtons();
	}
	public void ToggleMusic() {
		Singleton<AudioManager>.Instance.PlayClickSound();
		Singleton<SaveScore>.Instance.MusicVolume = Singleton<SaveScore>.Instance.MusicVolume==1?0:1;
		Singleton<AudioManager>.Instance.AdjustVolumeSources();
		SetSettingsButtons();
	}

	void Update() {

		// Clicks run with or without a popup showing, as most buttons sit on the popups; only a
		// maximized popup stops them. The score tally runs in any state.
		if(Singleton<SaveScore>.Instance.ThePopUpState != SaveScore.PopUpState.Maximized){
			// Check Button Presses
			Camera UICam = GameObject.Find("UICamera").camera;
			RaycastHit hit;
			Ray ray = UICam.ScreenPointToRay(Input.mousePosition);
			
			// Buttons are matched by the name of the collider hit from UICamera, so renaming a
			// scene object breaks its button.
			if (Input.GetMouseButtonDown(0) && Physics.Raycast (ray, out hit)) {
				Debug.Log (hit.transform.name);
				
				// LIMITED OFFER
				if(hit.transform.name == "LimitedBG") {
					BuyLimitedOffer();
				}
				if(hit.transform.name == "LimitedQuit"){
					QuitLimitedOffer();
				}
				
				// QUESTION POPUP
				if(hit.transform.name == "AYS_Yes"){
					QuestionPopupAnswerYes();
				}
				if(hit.transform.name == "AYS_No"){
					QuestionPopUpAnswerNo();
				}
	
				//REUSABLE BUTTONS
				if(hit.transform.name == "quit_btn"){
					GoToMainMenu();
				}
				if(hit.transform.name == "Skip_btn") {
					SkipLevelButton();
				}
				if(hit.transform.name == "more_btn") {
					Singleton<AudioManager>.Instance.PlayClickSound();
					Singleton<SaveScore>.Instance.more_games_fun();
				}
				if(hit.transform.name == "select_btn") {
					GoToSelectLevel();
				}
				if(hit.transform.name == "customize_btn") {
					GoToCustomize();
				}
				// Next, replay and reset share GoToGame. Only a completed level moves the level
				// on.
				if(hit.transform.name == "next_btn" || hit.transform.name == "replay_btn" || hit.transform.name == "reset_btn"){
					GoToGame();
				}
				
				// Pause Menu
				if(hit.transform.name == "Resume_btn") {
					Resume();
				}

				if(hit.transform.name == "Settings_btn" || hit.transform.name == "DoneButton"){
					ToggleSettings();
				}
				
				if(hit.transform.name == "QualityButton") {
					ToggleQuality();
				}
				if(hit.transform.name == "MuteSound") {
					ToggleMuteSound();
				}
				if(hit.transform.name == "MuteMusic") {
					ToggleMusic();
				}
			}
		}



			// Switch Statement
			switch(theGamePopupState) {
				// ResetText arms the tally with baseScoreTimer, and each time it runs out the next
				// step shows. With 0.5 the score shows at 0.5 s, stars or crash at 1.0 s and the
				// total at 1.5 s. The timer is not rearmed after that, so the tally stops.
				case GamePopupState.LevelComplete:
				case GamePopupState.GameComplete:
				case GamePopupState.LevelFailed:
					// Score Adder
					if(scoreTimer > 0){
						scoreTimer -= Time.deltaTime;
						if(scoreTimer <= 0) {
							// Change the scoreCounter
							scoreCounter ++;
							switch(scoreCounter) {
								// SCORE !!!
								case 0+1:
									Singleton<AudioManager>.Instance.PlayPopSound();
									scoreTimer = baseScoreTimer;
									GameObject SC_GameScore = GameObject.Find("SC_GameScore");
									if(Singleton<SaveScore>.Instance.level_comp) {
										// Shows the score before the star bonus, each star adding
										// 10%. For example, 1300 with 3 stars shows ceil(1300 /
										// 1.3) = 1000.
										SC_GameScore.GetComponent<UILabel>().text = Mathf.CeilToInt((float)(Singleton<SaveScore>.Instance.current_score / ((1 + 0.1*Singleton<SaveScore>.Instance.StarsCollected)))).ToString();
									} else {
										SC_GameScore.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.current_score.ToString();
									}
									break;
								// STARS !!!
								case 1+1:
									Singleton<AudioManager>.Instance.PlayPopSound();
									scoreTimer = baseScoreTimer;
									if(Singleton<SaveScore>.Instance.level_comp) {
										GameObject SC_Star = GameObject.Find("SC_Star");
										if(Singleton<SaveScore>.Instance.StarsCollected > 0) {
											if(SC_Star != null) {
												// For example, 3 stars out of 5 reads "3/5 +30%".
												SC_Star.GetComponent<UILabel>().text = "" + Singleton<SaveScore>.Instance.StarsCollected + "/"+Singleton<SaveScore>.Instance.TotalStars +" +"+ Singleton<SaveScore>.Instance.StarsCollected*10+"%";
											}
										} else {
											if(SC_Star != null) {
												SC_Star.GetComponent<UILabel>().text = "" + Singleton<SaveScore>.Instance.StarsCollected + "/"+Singleton<SaveScore>.Instance.TotalStars;
											}
										}
									} else if(Singleton<SaveScore>.Instance.level_failed) {
										GameObject SC_Crash = GameObject.Find("SC_Crash");
										// A positive score means the level ended in a crash; zero
										// means time ran out.
										if(Singleton<SaveScore>.Instance.current_score > 0) {
											SC_Crash.GetComponent<UILabel>().text = "Crashed:\n-90%";
										} else {
											SC_Crash.GetComponent<UILabel>().text = "No time left:\n-100%";
										}
									}
									break;
								// TOTAL
								case 2+1:
									Singleton<AudioManager>.Instance.PlayPopSound();
									GameObject SC_Total = GameObject.Find("SC_Total");
									if(Singleton<SaveScore>.Instance.level_comp) { 
										SC_Total.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.current_score.ToString();
										if(Singleton<SaveScore>.Instance.level_comp) {
											GameObject GoogleManager = GameObject.Find("GoogleGamesManager");
											if(GoogleManager != null) {
												GoogleManager.GetComponent<GoogleScript>().CheckAchievements();
											}
										}
										// Pushes the counter past every case, so no later step can
										// match.
										scoreCounter = 5;
										if(Singleton<SaveScore>.Instance.FirstTimePlaying) {
											Singleton<SaveScore>.Instance.FirstTimePlaying = false;
										}							
									} else if (Singleton<SaveScore>.Instance.level_failed) {
										// A failed level keeps a tenth of the score, rounded down.
										// For example, 455 gives 45.
										SC_Total.GetComponent<UILabel>().text = Mathf.FloorToInt(Singleton<SaveScore>.Instance.current_score*0.1f).ToString();
									} 
									// Stars are cleared only here, after the score and star steps
									// have read them.
									Singleton<SaveScore>.Instance.StarsCollected = 0;
									break;
								default:
									break;
							}
						}
					}
					break;
				default:
					break;
			}
	}

	/// <summary>
	/// Arms the score tally: blanks the labels and restarts the timer and the counter.
	/// </summary>
	public void ResetText() {
		GameObject SC_GameScore = GameObject.Find("SC_GameScore");
		GameObject SC_Star = GameObject.Find("SC_Star");
		GameObject SC_Total = GameObject.Find("SC_Total");
		GameObject SC_Crash = GameObject.Find("SC_Crash");
		if(SC_GameScore!=null)
			SC_GameScore.GetComponent<UILabel>().text = "";
		if(SC_Star != null)
			SC_Star.GetComponent<UILabel>().text = "";
		if(SC_Total != null)
			SC_Total.GetComponent<UILabel>().text = "";
		if(SC_Crash != null){
			// The crash prefix follows the same score test as the crash step of the tally.
			if(Singleton<SaveScore>.Instance.current_score > 0) {
				SC_Crash.GetComponent<UILabel>().text = "Crashed:\n";
			} else {
				SC_Crash.GetComponent<UILabel>().text = "No time left:\n";
			}
		}
		scoreTimer = baseScoreTimer;
		scoreCounter = 0;

	}

	void SkipLevel() {
		// This repeats the skip check, so a call without a bought skip or on level 50 loads
		// nothing.
		if(Singleton<SaveScore>.Instance.CurrentLevel < Constants.LEVEL_AMOUNT && Singleton<SaveScore>.Instance.Bought_SkipLevel >= 1) {
			Singleton<SaveScore>.Instance.SkippingLevel();
			Singleton<SaveScore>.Instance.NextScene = Singleton<SaveScore>.Instance.CurrentScene;
			LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
		}
	}

	public void ShowGameOverScreen() {
		// A failed level takes precedence over a completed one, and completing level 50 shows the
		// game-complete screen. With neither flag set the screens stay as they are, but ads
		// restart and the tally is still armed.
		if(Singleton<SaveScore>.Instance.level_failed) {
			SwitchScreens(GamePopupState.LevelFailed);
		} else if(Singleton<SaveScore>.Instance.level_comp) {
			if(Singleton<SaveScore>.Instance.CurrentLevel == Constants.LEVEL_AMOUNT) {
				SwitchScreens(GamePopupState.GameComplete);
			} else {
				SwitchScreens(GamePopupState.LevelComplete);
			}
		}
		
		//Reset Ads
		GameObject HouseAds = GameObject.Find("HouseAds");
		HouseAds.GetComponent<HouseAd>().StartAds();
		
		ResetText();
	}

	void SetSettingsButtons() {
		// A check mark shows for muted music or sound and for quality above 0.
		if(Singleton<SaveScore>.Instance.MusicVolume <= 0) {
			music_Settings_Check.enabled = true;
		} else {
			music_Settings_Check.enabled = false;
		}
		if(Singleton<SaveScore>.Instance.SoundEffectsVolume <= 0) {
			sound_Settings_Check.enabled = true;
		} else {
			sound_Settings_Check.enabled = false;
		}
		if(Singleton<SaveScore>.Instance.QualityCar > 0) {
			car_Settings_Check.enabled = true;
		} else {
			car_Settings_Check.enabled = false;
		}

	}

	public void ShowMovie() {
		// Does nothing when MainManager has no TheSuperSonicBehaviour.
		if(Singleton<MainManager>.Instance.TheSuperSonicBehaviour!= null){
			Singleton<MainManager>.Instance.TheSuperSonicBehaviour.ShowRewardedVideo();
		}
	}

}
