/*
 * Keeps the player's progress, money, skips, settings and flags in one persistent component and
 * mirrors them into PlayerPrefs. Initialize chooses between a fresh save and a load by checking
 * whether the "currentdayofyear" key exists. save_game writes that key on every call, so once any
 * full save has run, later starts take the load path. Most property setters write their own key at
 * once, while level scores, unlock counts and the plain public fields reach storage only through
 * save_game.
 */
using System;
using UnityEngine;

public class SaveScore : Singleton<SaveScore>
{
	private bool disableAds = false;
	private bool alreadyAskedForRating = false;
	private bool reveredToGarage = false;

	private int amountOfLogins= 0;
	private bool likedOnFaceBook = false;

	[SerializeField]
	private int money= 0;
	public int current_score= 0;
	public int StarsCollected = 0;
	public int TotalStars= 0;
	public int TotalStarsCollected= 0;
	
	public bool level_comp= false;
	public bool level_failed= false;
	
	private int qualityCar= 0;
	public bool TutorialFinished = false;
	public bool FirstSpend = false;
	public int TotalCarCrash = 0;
	
	//MainMenu
	public int PlayArea = 0;
	public int PreviousScene = 0;
	public int CurrentScene = 0;
	public int NextScene = 0;

	public bool FirstTimePlaying = false;
	
	[SerializeField]
	private int totalSkipLevelUsed= 0;
	private bool askForRating = true;
	public int CurrentLevel = 1;
	/// <summary>
	/// Indexed as [area, CurrentLevel - 1]; each cell is stored under its own "Area_i_LevelScorej"
	/// key.
	/// </summary>
	private int[,] levelScores= new int[Constants.AREA_AMOUNT, Constants.LEVEL_AMOUNT];
	/// <summary>
	/// For each area, the count of unlocked levels; SaveProgress compares it with the 1-based
	/// CurrentLevel.
	/// </summary>
	private int[] levelsUnlocked = new int[Constants.AREA_AMOUNT];
	private int musicVolume= 1;
	private int soundEffectsVolume = 1;
	
	[SerializeField]
	private int bought_SkipLevel = 1;
/// <summary>
/// Changed only through SetPopUp and read through ThePopUpState.
/// </summary>
private PopUpState thePopUpState = PopUpState.NoPopUp;

	public enum PopUpState
	{
		ShowingPopUp,
		NoPopUp,
		Maximized
	}

	/// <summary>
	/// INITIALIZING
	/// </summary>
	/// 
	#region INITIALIZING
	public void Initialize()
	{
		// The key is written by every save_game call, so its absence means no full save has ever
		// run.
		if(!PlayerPrefs.HasKey("currentdayofyear"))
		{
			Debug.Log("Creating Save");
			Reset_Save();
		}
		else
		{
			// Defaults are set before loading so that values Load_Game reads only under HasKey
			// keep those defaults when their key is missing.
			reset_variables();
			Load_Game();
			
			Debug.Log("Save Exist");
		}
		
		// Goes through the setter, so the incremented count is written to storage immediately.
		AmountOfLogins++;
		CurrentScene = Application.loadedLevel;
	}
	#endregion

	#region GETTERS AND SETTERS
	public int[,] LevelScores{ get { return levelScores; }}
	
	public int[] LevelsUnlocked{get { return levelsUnlocked; }}
	
	/// <summary>
	/// Sums the per-area counts, for example {3, 1} gives 4.
	/// </summary>
	public int TotalAmountOfLevelsUnlocked{ get { int total = 0; foreach(int i in levelsUnlocked) total += i; return total; } }
	
	public bool DisableAds{get{return disableAds;} set{disableAds = value; PlayerPrefs.SetInt("DisableAds", disableAds ? 1 : 0);}}
		
	public bool AskForRating{get{return askForRating;} set{askForRating = value; PlayerPrefs.SetInt("AskForRating", askForRating ? 1 : 0);}}

	/// <summary>
	/// Unlike the neighbouring setters, this one writes no key, so the value lasts only for the
	/// session.
	/// </summary>
	public bool AlreadyAskedForRating{get{return alreadyAskedForRating;} set{alreadyAskedForRating = value;}}

	public bool ReveredToGarage{get{return reveredToGarage;} set{reveredToGarage = value; PlayerPrefs.SetInt("ReveredToGarage", reveredToGarage ? 1 : 0);}}

	public int AmountOfLogins{get{return amountOfLogins;}	set{amountOfLogins = value; PlayerPrefs.SetInt("AmountOfLogins", amountOfLogins);}}

	public bool LikedOnFaceBook{get{return likedOnFaceBook;} set{likedOnFaceBook = value; PlayerPrefs.SetInt("LikedOnFaceBook", likedOnFaceBook ? 1 : 0);}}

	/// <summary>
	/// Read-only; money changes only through AddMoney, DecreaseMoney, reset, load or
	/// GetCompleteGame.
	/// </summary>
	public int Money	{get{return money;}	}
	
	public int QualityCar	{get{return qualityCar;}set{qualityCar = value; PlayerPrefs.SetInt("HighQualityCars", qualityCar);}}
	
	public int MusicVolume	{get{return musicVolume;} set{musicVolume = value; PlayerPrefs.SetInt("MusicVolume", musicVolume);}}
	
	public int SoundEffectsVolume	{get{return soundEffectsVolume;}	set{soundEffectsVolume = value; PlayerPrefs.SetInt("SoundVolume", soundEffectsVolume);}}
			
	public int TotalSkipLevelUsed	{get{return totalSkipLevelUsed;} set{totalSkipLevelUsed = value; PlayerPrefs.SetInt("TotalSkipLevelUsed", totalSkipLevelUsed);}}

		public int Bought_SkipLevel		{get{return bought_SkipLevel;}	set{bought_SkipLevel = value; PlayerPrefs.SetInt("Bought_SkipLevel", bought_SkipLevel);}}

		public SaveScore.PopUpState ThePopUpState { get { return thePopUpState; } }
	#endregion

	#region AWARDS
	/// <summary>
	/// Writes the sum first and then reads it back, so StarsCollected always matches the stored
	/// value.
	/// </summary>
	public void AddStar(int Ammount)
	{
		PlayerPrefs.SetInt("StarsCollected", StarsCollected+Ammount);
		StarsCollected = PlayerPrefs.GetInt("StarsCollected");
	}
		
	public void AddMoney(int amount)
	{
		money += amount;
		PlayerPrefs.SetInt("Money", Money);
	}
	
	public void DecreaseMoney(int amount)
	{
		money -= amount;
		PlayerPrefs.SetInt("Money", Money);
	}

	/// <summary>
	/// Goes through the Bought_SkipLevel setter, so the new count is written at once.
	/// </summary>
	public void AddSkip(int Amount)
	{
		Bought_SkipLevel += Amount;
	}

	/// <summary>
	/// Example: with 1 bought skip, 0 used, CurrentLevel 3 and 3 unlocked, the values become 0, 1,
	/// 4 and 4. The two setters persist their counts at once, and save_on_android then writes
	/// everything else.
	/// </summary>
	public void SkippingLevel()
	{
		Bought_SkipLevel--;
		
		TotalSkipLevelUsed++;

		CurrentLevel++;
		levelsUnlocked[PlayArea]++;
		
		save_on_android();
		
	}
	#endregion

	#region LOAD_SAVE_RESET FUNCTIONS
	
	/// <summary>
	/// Unguarded GetInt calls return 0 for a missing key, which overwrites the reset defaults.
	/// </summary>
	public void Load_Game(){
		money = PlayerPrefs.GetInt("Money");
		TotalStarsCollected = PlayerPrefs.GetInt("TotalStarsCollected");
		
		for(int i = 0; i < Constants.AREA_AMOUNT;i++)
		{
			// If this key is missing, the area loads with 0 unlocked levels rather than the
			// default of 1.
			levelsUnlocked[i] = PlayerPrefs.GetInt("Area_" + i + "LevelsUnlocked");

			for(int j=0; j<Constants.LEVEL_AMOUNT; j++)
			{
				levelScores[i,j] = PlayerPrefs.GetInt("Area_"+ i + "_LevelScore" + j);
			}
		}
		
		amountOfLogins = PlayerPrefs.GetInt("AmountOfLogins");

		TutorialFinished = PlayerPrefs.GetInt("TutorialFinished") == 1 ? true : false;

		FirstSpend = PlayerPrefs.GetInt("FirstSpend") == 1 ? true : false;
		
		totalSkipLevelUsed = PlayerPrefs.GetInt("TotalSkipLevelUsed");
		
		TotalCarCrash = PlayerPrefs.GetInt("TotalCarCrash");

		// A missing key gives the 1 skip that a new game starts with.
		bought_SkipLevel = PlayerPrefs.GetInt("Bought_SkipLevel", 1);
		
		
		// Each setting from here on is read only when its key exists, so an absent key keeps the
		// current in-memory value.
		if(PlayerPrefs.HasKey("HighQualityCars"))
		{
			qualityCar = PlayerPrefs.GetInt("HighQualityCars");
		}
		
		if(PlayerPrefs.HasKey("SoundVolume"))
		{
			soundEffectsVolume = PlayerPrefs.GetInt("SoundVolume");
		}
		
		if(PlayerPrefs.HasKey("MusicVolume"))
		{
			musicVolume = PlayerPrefs.GetInt("MusicVolume");
		}

		if(PlayerPrefs.HasKey("AskForRating"))
		{			
			askForRating = PlayerPrefs.GetInt("AskForRating") == 1 ? true : false;
		}
		
		if(PlayerPrefs.HasKey("DisableAds"))
		{			
			disableAds = PlayerPrefs.GetInt("DisableAds") == 1 ? true : false;
		}
		

		if(PlayerPrefs.HasKey("ReveredToGarage"))
		{			
			reveredToGarage = PlayerPrefs.GetInt("ReveredToGarage") == 1 ? true : false;
		}
		
		if(PlayerPrefs.HasKey("LikedOnFaceBook"))
		{			
			likedOnFaceBook = PlayerPrefs.GetInt("LikedOnFaceBook") == 1 ? true : false;
		}
	}
	
	/// <summary>
	/// Restores in-memory defaults only; nothing is written.
	/// </summary>
	private void reset_variables(){
		Debug.Log ("RESETTING VARS");
		
		for(int i = 0; i < Constants.AREA_AMOUNT;i++)
		{
			// Every area starts with its first level unlocked.
			levelsUnlocked[i] = 1;
			
			for(int j=0; j<Constants.LEVEL_AMOUNT; j++){
			
				levelScores[i,j] = 0;
			}
		}
		 
		 askForRating = true;

		amountOfLogins = 0;
		 
		 money = 0;
		 disableAds = false;
		CurrentLevel = 1;
		level_comp = false; 
		level_failed = false;
		current_score = 0;
		StarsCollected = 0;
		TotalStars = 0;
		TotalStarsCollected = 0;
		TutorialFinished = false;
		FirstSpend = false;
		totalSkipLevelUsed = 0;
		TotalCarCrash = 0;
		
		PlayArea = 0;
		
		musicVolume = 1;
		soundEffectsVolume = 1;
		
		FirstTimePlaying = false;
	}
	
	/// <summary>
	/// Writes all progress keys, and on each call also stamps the day-of-year keys and sets
	/// "DailyReward" back to 0.
	/// </summary>
	private void save_game(){
		for(int i = 0; i < Constants.AREA_AMOUNT; i++)
		{
			PlayerPrefs.SetInt("Area_" + i + "LevelsUnlocked", levelsUnlocked[i]);
		
			for(int j=0; j<Constants.LEVEL_AMOUNT; j++){
				PlayerPrefs.SetInt("Area_" + i + "_LevelScore" + j, levelScores[i,j]);
			}
		}
		
		PlayerPrefs.SetInt("Money", Money);
		PlayerPrefs.SetInt("TotalStarsCollected", TotalStarsCollected);
		
		PlayerPrefs.SetInt("TutorialFinished", TutorialFinished ? 1 : 0);
		
		PlayerPrefs.SetInt("FirstSpend", FirstSpend ? 1 : 0);
		
		PlayerPrefs.SetInt("TotalCarCrash", TotalCarCrash);
		
		PlayerPrefs.SetInt("TotalSkipLevelUsed", TotalSkipLevelUsed);

		PlayerPrefs.SetInt("Bought_SkipLevel", Bought_SkipLevel);
		
		PlayerPrefs.SetInt("LastDayOfSpin", DateTime.Now.DayOfYear);
		
		// This is the key Initialize checks to decide whether a save exists.
		PlayerPrefs.SetInt ("currentdayofyear", DateTime.Now.DayOfYear);

		PlayerPrefs.SetInt("DailyReward", 0);
		
		PlayerPrefs.SetInt("FirstDay", DateTime.Now.DayOfYear);
		
		PlayerPrefs.SetInt("TutorialFinished", TutorialFinished ? 1 : 0);
				
	}

	public void save_on_android()
	{
		save_game();
	}	
	
	/// <summary>
	/// Deleting all keys first means the save_game call at the end leaves only freshly written
	/// default values in storage.
	/// </summary>
	public void Reset_Save(){
	
		PlayerPrefs.DeleteAll();
		reset_variables();
		// Customization data is reset together with the save, so both start again from defaults.
		Singleton<CustomizationManager>.Instance.Reset();
		save_game();
	}
	
	/// <summary>
	/// Changes memory only; nothing reaches storage until the next save_game call.
	/// </summary>
	public void GetCompleteGame()
	{
		money= 1000000;
		
    		for(int i = 0; i < Constants.AREA_AMOUNT;i++)
		{
			levelsUnlocked[i] = Constants.LEVEL_AMOUNT;
			
			for(int j=0; j < Constants.LEVEL_AMOUNT; j++)
			{
				levelScores[i,j] = 1000;
			}
		}
	}
	#endregion

	/// <summary>
	/// Stores current_score only when it beats the stored best. Example: PlayArea 0, CurrentLevel
	/// 3, score 250 against a stored 200 writes 250 into [0, 2]. A full save runs whether or not a
	/// score was stored.
	/// </summary>
	public void SaveScores()
	{
		if (PlayArea >= 0 && PlayArea < Constants.AREA_AMOUNT)
		{
			int n_CurrentLevel= CurrentLevel- 1;
			
			if (n_CurrentLevel >= 0 && n_CurrentLevel < Constants.LEVEL_AMOUNT && current_score > levelScores[PlayArea, n_CurrentLevel])
			{
				levelScores[PlayArea, n_CurrentLevel]= current_score;
			}
			
		}
		
		save_on_android();
	}
	
	/// <summary>
	/// Unlocks the next level only when the player finishes the furthest unlocked level. For
	/// example, with 4 unlocked and CurrentLevel 4 the count becomes 5, while replaying level 2
	/// changes nothing. Only this area's unlock key is written.
	/// </summary>
	public void SaveProgress()
	{
		if (PlayArea >= 0 && PlayArea < 1 && CurrentLevel ==levelsUnlocked[PlayArea])
		{
			levelsUnlocked[PlayArea]++;
			PlayerPrefs.SetInt("Area_" + PlayArea + "LevelsUnlocked", levelsUnlocked[PlayArea]);
		}
		
	}

	/// <summary>
	/// Opens the store search, and opens the store's web page instead if the first call throws.
	/// </summary>
	public void more_games_fun()
	{		
		try
		{
			Application.OpenURL("market://search?q=pub:ZenmerexGames");
		}
		catch 
		{
			Application.OpenURL("https://play.google.com/store/apps/developer?id=ZenmerexGames");
		}
	}

	public void SetPopUp(PopUpState _popUpState)
	{
		thePopUpState = _popUpState;
	}
}
