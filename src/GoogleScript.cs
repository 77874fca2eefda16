/*
 * Connects game progress to a Play Games leaderboard and achievement service through
 * PlayGameServices calls, and runs as one persistent object named GoogleGamesManager. Start copies
 * the codes set in the inspector on GoogleServiceSettings into the numbered LB_ and ACH_ string
 * fields. SendScoresNow and UnlockAchievementNow later find those fields by building their names
 * at runtime. Update polls the login and logout request flags, raycasts left clicks from the
 * UICamera to react to named buttons, and submits a score while SendScore is set.
 * CheckAchievements reads counters from the SaveScore, CustomizationManager and GameManager
 * singletons and requests an unlock for each threshold reached, but only once the LoginGooglePlus
 * pref reads 1.
 */
using UnityEngine;

public class GoogleScript : MonoBehaviour 
{
	 /// <summary>
	 /// Set by CheckAchievements on the CustomizeMenu scene to the spawned clone of the selected
	 /// car, whose CarUserControl flags are then read by reflection.
	 /// </summary>
	 GameObject TempCar;
	/// <summary>
	/// Request flag polled by Update: while it is true and the LoginGooglePlus pref is 1, Update
	/// submits the current score and then clears it. A Send_btn click sets it when the player is
	/// already signed in.
	/// </summary>
	public bool SendScore = false;
	public bool UnlockAchievement = false;
	public int ACH_Unlock_ID;

	/// <summary>
	/// Request flags that other code can set. Update clears each one on the next frame it runs past
	/// its early return, then signs in or out only if the current sign-in state calls for it.
	/// </summary>
	public bool TryLoginNow = false;
	public bool TryLogoutNow = false;
	
	/// <summary>
	/// Found lazily in Update by looking up the object named UICamera; clicks are raycast through
	/// this camera.
	/// </summary>
	Camera MyCam3;
	
	/// <summary>
	/// LB_1 to LB_20 hold leaderboard codes and are read by name through reflection in
	/// SendScoresNow, so their names must keep the LB_&lt;number&gt; form. SetAllCodes fills only
	/// LB_1 to LB_4, so the rest stay empty.
	/// </summary>
	[HideInInspector]
	public string LB_1 = string.Empty;
	[HideInInspector]
	public string LB_2 = string.Empty;
	[HideInInspector]
	public string LB_3 = string.Empty;
	[HideInInspector]
	public string LB_4 = string.Empty;
	[HideInInspector]
	public string LB_5 = string.Empty;
	[HideInInspector]
	public string LB_6 = string.Empty;
	[HideInInspector]
	public string LB_7 = string.Empty;
	[HideInInspector]
	public string LB_8 = string.Empty;
	[HideInInspector]
	public string LB_9 = string.Empty;
	[HideInInspector]
	public string LB_10 = string.Empty;
	[HideInInspector]
	public string LB_11 = string.Empty;
	[HideInInspector]
	public string LB_12 = string.Empty;
	[HideInInspector]
	public string LB_13 = string.Empty;
	[HideInInspector]
	public string LB_14 = string.Empty;
	[HideInInspector]
	public string LB_15 = string.Empty;
	[HideInInspector]
	public string LB_16 = string.Empty;
	[HideInInspector]
	public string LB_17 = string.Empty;
	[HideInInspector]
	public string LB_18 = string.Empty;
	[HideInInspector]
	public string LB_19 = string.Empty;
	[HideInInspector]
	public string LB_20 = string.Empty;
	
	
	/// <summary>
	/// ACH_1 to ACH_46 hold achievement codes that UnlockAchievementNow looks up as ACH_&lt;ID&gt;,
	/// so each ID maps to a field by name. For example, ID 17 reads ACH_17, which SetAllCodes fills
	/// from BuyAllCars.
	/// </summary>
	[HideInInspector]
	public string ACH_1 = string.Empty;
	[HideInInspector]
	public string ACH_2 = string.Empty;
	[HideInInspector]
	public string ACH_3 = string.Empty;
	[HideInInspector]
	public string ACH_4 = string.Empty;
	[HideInInspector]
	public string ACH_5 = string.Empty;
	[HideInInspector]
	public string ACH_6 = string.Empty;
	[HideInInspector]
	public string ACH_7 = string.Empty;
	[HideInInspector]
	public string ACH_8 = string.Empty;
	[HideInInspector]
	public string ACH_9 = string.Empty;
	[HideInInspector]
	public string ACH_10 = string.Empty;
	[HideInInspector]
	public string ACH_11 = string.Empty;
	[HideInInspector]
	public string ACH_12 = string.Empty;
	[HideInInspector]
	public string ACH_13 = string.Empty;
	[HideInInspector]
	public string ACH_14 = string.Empty;
	[HideInInspector]
	public string ACH_15 = string.Empty;
	[HideInInspector]
	public string ACH_16 = string.Empty;
	[HideInInspector]
	public string ACH_17 = string.Empty;
	[HideInInspector]
	public string ACH_18 = string.Empty;
	[HideInInspector]
	public string ACH_19 = string.Empty;
	[HideInInspector]
	public string ACH_20 = string.Empty;
	[HideInInspector]
	public string ACH_21 = string.Empty;
	[HideInInspector]
	public string ACH_22 = string.Empty;
	[HideInInspector]
	public string ACH_23 = string.Empty;
	[HideInInspector]
	public string ACH_24 = string.Empty;
	[HideInInspector]
	public string ACH_25 = string.Empty;
	[HideInInspector]
	public string ACH_26 = string.Empty;
	[HideInInspector]
	public string ACH_27 = string.Empty;
	[HideInInspector]
	public string ACH_28 = string.Empty;
	[HideInInspector]
	public string ACH_29 = string.Empty;
	[HideInInspector]
	public string ACH_30 = string.Empty;
	[HideInInspector]
	public string ACH_31 = string.Empty;
	[HideInInspector]
	public string ACH_32 = string.Empty;
	[HideInInspector]
	public string ACH_33 = string.Empty;
	[HideInInspector]
	public string ACH_34 = string.Empty;
	[HideInInspector]
	public string ACH_35 = string.Empty;
	[HideInInspector]
	public string ACH_36 = string.Empty;
	[HideInInspector]
	public string ACH_37 = string.Empty;
	[HideInInspector]
	public string ACH_38 = string.Empty;
	[HideInInspector]
	public string ACH_39 = string.Empty;
	[HideInInspector]
	public string ACH_40 = string.Empty;
	[HideInInspector]
	public string ACH_41 = string.Empty;
	[HideInInspector]
	public string ACH_42 = string.Empty;
	[HideInInspector]
	public string ACH_43 = string.Empty;
	[HideInInspector]
	public string ACH_44 = string.Empty;
	[HideInInspector]
	public string ACH_45 = string.Empty;
	[HideInInspector]
	public string ACH_46 = string.Empty;
	
	
	// Our achivement sounds
	public AudioClip AchievementUnlocked;
	/// <summary>
	/// Start overwrites any inspector value with the source returned by SetUpEngineAudioSource, and
	/// UnlockAchievementSound plays through it.
	/// </summary>
	public AudioSource AchievementUnlockedSource;
	

	/// <summary>
	/// Sets up an AudioSource for the achievement sound
	/// </summary>
	/// <param name='clip'>
	/// Clip.
	/// </param>
	private AudioSource SetUpEngineAudioSource(AudioClip clip, float vol = 0.5f)
	{
		// Create a new AudioSource
		AudioSource source = Singleton<AudioManager>.Instance.GetOrMakeSound(clip, AudioManager.TypeOfSound.SoundEffect);

		// Set the clip 
		source.clip = clip;
		
		// Set the volume
		source.volume = vol;
		
		// Don't loop the clip
		source.loop = false;
		
		// Within 5 units of the listener the clip plays at its set volume; distance attenuation
		// only starts beyond that point.
		source.minDistance = 5f;
		
		// We don't want a doppler effect
		source.dopplerLevel = 0f;
		
		// The source comes from the AudioManager singleton rather than being added here, so the
		// settings above apply to whatever GetOrMakeSound returned.
		return source;
	}

	
	/// <summary>
	/// Serializable so the nested block appears in the inspector. Each field holds one code entered
	/// there, and SetAllCodes copies the fields into the numbered fields.
	/// </summary>
	[System.Serializable]
	public class GoogleServicesSet
	{
		/// <summary>
		/// Carries only a label text; SetAllCodes never copies it.
		/// </summary>
		public string _1 = "Leaderboard/Achievement Codes";

		/// <summary>
		/// Leaderboard_1 to Leaderboard_4 feed LB_1 to LB_4, which SendScoresNow picks by PlayArea
		/// plus one.
		/// </summary>
		public string Leaderboard_1 = string.Empty;
		public string Leaderboard_2 = string.Empty;
		public string Leaderboard_3 = string.Empty;
		public string Leaderboard_4 = string.Empty;
		
		/// <summary>
		/// From FinArea1 on, each field maps to the next ACH number: FinArea1 is ACH_1, Stars50 is
		/// ACH_5 and Crash1000 is ACH_46.
		/// </summary>
		public string FinArea1 = string.Empty;
		public string FinArea2 = string.Empty;
		public string FinArea3 = string.Empty;
		public string FinArea4 = string.Empty;
		public string Stars50 = string.Empty;
		public string Stars100 = string.Empty;
		public string Stars150 = string.Empty;
		public string Stars200 = string.Empty;
		public string StarsAll = string.Empty;
		public string Earn10k = string.Empty;
		public string Earn20k = string.Empty;
		public string Earn40k = string.Empty;
		public string Earn60k = string.Empty;
		public string Earn80k = string.Empty;
		public string Earn100k = string.Empty;
		public string FinAllAreas = string.Empty;
		public string BuyAllCars = string.Empty;
		public string BuyAllPaint = string.Empty;
		public string BuyAllDecals = string.Empty;
		public string BuyAllGlass = string.Empty;
		public string BuyLicensePlate = string.Empty;
		public string FinTutorial = string.Empty;
		public string FirstPlay = string.Empty;
		public string SpendFirstMoney = string.Empty;
		public string Play10LVL = string.Empty;
		public string Play20LVL = string.Empty;
		public string Play40LVL = string.Empty;
		public string Play80LVL = string.Empty;
		public string FlashBack3 = string.Empty;
		public string FlashBack6 = string.Empty;
		public string FlashBack9 = string.Empty;
		public string FlashBack12 = string.Empty;
		public string SkipLevel3 = string.Empty;
		public string SkipLevel6 = string.Empty;
		public string SkipLevel9 = string.Empty;
		public string SkipLevel12 = string.Empty;
		public string Crash1 = string.Empty;
		public string Crash5 = string.Empty;
		public string Crash10 = string.Empty;
		public string Crash20 = string.Empty;
		public string Crash50 = string.Empty;
		public string Crash100 = string.Empty;
		public string Crash200 = string.Empty;
		public string Crash400 = string.Empty;
		public string Crash800 = string.Empty;
		public string Crash1000 = string.Empty;
	}
	
	/// <summary>
	/// Private but serialized, so it is edited in the inspector, and in this class only SetAllCodes
	/// reads it.
	/// </summary>
	[SerializeField]
	private GoogleServicesSet GoogleServiceSettings;


	void Start () 
	{
     // Built before the services check, so the unlock sound source exists even when the services
     // are disabled.
     AchievementUnlockedSource = SetUpEngineAudioSource(AchievementUnlocked, 0.5f);
	
	if( Constants.USE_GOOGLE_SERVICES == true )
	{
	
		// Codes must be copied before any score or unlock call, because those calls read the LB_
		// and ACH_ fields, which start empty.
		SetAllCodes ();
		
		// here were going to make sure were logged out
		// when we startup the games. Expected Functionality
		if( PlayGameServices.isSignedIn() == true )
			PlayGameServices.signOut();
	}
	else
	{
		// this is only for gingerbread
		GameObject go = GameObject.Find("FirstLogin");
		// Find returns null when no active object has that name, so the prompt is hidden only if
		// the current scene shows it.
		if(go != null){
			go.SetActive(false);
			}
	}
	
		
	}
	
	
	/// <summary>
	/// Any instance other than the object that GameObject.Find returns for the name
	/// GoogleGamesManager is destroyed, and the object is marked to persist across scene loads.
	/// </summary>
	void Awake()
	{
	
		if(GameObject.Find("GoogleGamesManager") != gameObject)
		{
			Destroy(gameObject);
		}
		
		DontDestroyOnLoad(transform.gameObject);
		
		// init runs in Awake, which comes before this object's Start, so the service is set up
		// before Start checks the signed-in state.
		if( Constants.USE_GOOGLE_SERVICES == true )
		{
			// enable the debuglog
			PlayGameServices.enableDebugLog( true );
			// authenticate has parameters allowing you to authenticate on GameClient startup
			PlayGameServices.init( "YOUR_CLIENT_ID.apps.googleusercontent.com", true, true, true );
		}
	}
	

	
	// Update is called once per frame
	void Update () 
	{
		// if were in the initialization 
		// we don't want this to happen
		if(Constants.USE_GOOGLE_SERVICES==false || Application.loadedLevel==Constants.INITIALIZATION_SCENE_NUMBER)
			return;
		
	// here were going to check for
	// login tries
	if(TryLoginNow == true)
	{	
		// Cleared before anything else, so one request triggers at most one attempt even when the
		// sign-in state then skips it.
		TryLoginNow = false;
		
		if(Constants.USE_GOOGLE_SERVICES == true && PlayGameServices.isSignedIn() == false)
		{
			PlayGameServices.authenticate();
			
			// this is a system to make sure that the player has logged in properly
			PlayerPrefs.SetInt("LoginGooglePlus",1);
			
			// The pref is set just before this call because CheckAchievements does nothing unless
			// LoginGooglePlus reads 1.
			CheckAchievements ();			
		}
		
		
	}
	
	if(TryLogoutNow == true)
		{	
			// Cleared the same way as the login flag; signOut is called only while signed in.
			TryLogoutNow = false;
			
			if(Constants.USE_GOOGLE_SERVICES == true && PlayGameServices.isSignedIn() == true)
			{
				PlayGameServices.signOut();
			}
		}
	
		
		
		// Looked up once and then reused; Find and GetComponent run only while the cached camera
		// is null.
		if (MyCam3 == null)
		MyCam3 = GameObject.Find("UICamera").GetComponent<Camera>();
	
		Ray ray = MyCam3.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		
		
		// Only the frame the left button goes down is handled, and buttons are told apart by the
		// name of the hit object, so renaming a button object in a scene changes which branch it
		// triggers. Buttons need 3D colliders within 1000 units of the UICamera to be hit.
		if(Input.GetMouseButtonDown(0))
		{
			if (Physics.Raycast(ray, out hit, 1000))
			{
				
			Debug.Log (hit.transform.name);

				// this buttons shows the achievement scene
				if(hit.transform.name == "ach_btn" && Constants.USE_GOOGLE_SERVICES==true)
				{
				// When not signed in, this starts sign-in instead of showing the list, sets the
				// pref and runs the achievement pass.
				if( PlayGameServices.isSignedIn () == true)
				{
					PlayGameServices.showAchievements();
					
				}
				else
				{
					PlayGameServices.authenticate();
					
					// this is a system to make sure that the player has logged in properly
					PlayerPrefs.SetInt("LoginGooglePlus",1);
					
					CheckAchievements ();
				}
				}
				
				// When signed in, this only sets SendScore; the SendScore block further down in
				// this same Update then does the submit.
				if(hit.transform.name == "Send_btn" && Constants.USE_GOOGLE_SERVICES==true)
				{
					
					if( PlayGameServices.isSignedIn () == true)
					{
						// were going to try and send the scores now
						// we already know that we are logged in
						SendScore=true;
					
					}
					else
					{
						PlayGameServices.authenticate();
						
						// this is a system to make sure that the player has logged in properly
						PlayerPrefs.SetInt("LoginGooglePlus",1);
						
						CheckAchievements ();					
					}
							
				}
				
				// Uses the same sign-in fallback as ach_btn but opens the leaderboards list
				// instead.
				if(hit.transform.name == "Menu_Highscore_Button" && Constants.USE_GOOGLE_SERVICES==true)
				{
					
					if( PlayGameServices.isSignedIn () == true)
					{
						PlayGameServices.showLeaderboards();
					
					}
					else
					{
						PlayGameServices.authenticate();
						
						// this is a system to make sure that the player has logged in properly
						PlayerPrefs.SetInt("LoginGooglePlus",1);
						
				
						CheckAchievements ();
					}
							
				}
				
				// login or not
				if(hit.transform.name == "LoginYes"&& Constants.USE_GOOGLE_SERVICES==true)
				{
					// FirstLogin must be active in the scene when LoginYes is hit, because Find
					// only returns active objects and the result is used directly.
					GameObject myobject = GameObject.Find("FirstLogin");
					myobject.SetActive(false);

					PlayerPrefs.SetInt("LoginGooglePlus",1);
					PlayGameServices.authenticate();
					CheckAchievements ();
				}
				
				// login or not
				if(hit.transform.name == "LoginNo"&& Constants.USE_GOOGLE_SERVICES==true)
				{
					// LoginNo only hides the prompt; the pref and the sign-in state stay
					// unchanged.
					GameObject myobject = GameObject.Find("FirstLogin");
					myobject.SetActive(false);
				}
				
			}	
			}
		
			// SendScore is cleared only inside the LoginGooglePlus branch, so while the pref is
			// not 1 the flag stays set and this block is checked again every frame.
			if(SendScore == true)
			{
				// your going to use this to check when the score screen is active
				if( PlayerPrefs.GetInt("LoginGooglePlus") == 1)
				{
				
				if(Constants.USE_GOOGLE_SERVICES==true)
				{

				if( PlayGameServices.isSignedIn () == true)
				{
					SendScoresNow();
				}
				else
				{
					// were going to try and login
					// you could try again but this will always give you an error.
					
					PlayGameServices.authenticate();
					// this is a system to make sure that the player has logged in properly
					PlayerPrefs.SetInt("LoginGooglePlus",1);
					
					
					
					// isSignedIn is checked right after authenticate. Either way SendScoresNow is
					// called, and on the else path only after a further authenticate.
					if(PlayGameServices.isSignedIn () == true)
					{
						SendScoresNow();
					}
					else
					{
						PlayGameServices.authenticate();
						// this is a system to make sure that the player has logged in properly
						PlayerPrefs.SetInt("LoginGooglePlus",1);
						
						SendScoresNow();
					
					}	
					
					// Runs after the submit attempt, with the pref already set to 1 above.
					CheckAchievements ();
				}
				}
				SendScore = false;
				}
				
			}
	}
	
	
	
	/// <summary>
	/// Picks the leaderboard by play area: PlayArea 2 builds the name LB_3 and submits
	/// current_score from SaveScore with the code stored there. A PlayArea of 4 or more reaches
	/// LB_5 and up, which SetAllCodes leaves empty.
	/// </summary>
	public void SendScoresNow()
	{
		if(Constants.USE_GOOGLE_SERVICES==true)
		{
		// shortened version
		PlayGameServices.submitScore ( (string)this.GetType().GetField("LB_" + (Singleton<SaveScore>.Instance.PlayArea + 1)).GetValue(this), Singleton<SaveScore>.Instance.current_score );
		}
		
	}
	
	/// <summary>
	/// Turns the ID into a field name, so ID 24 sends the code held in ACH_24 (SpendFirstMoney),
	/// with true passed on to unlockAchievement. Each call sends a request whether or not the same
	/// ID was sent before.
	/// </summary>
	public void UnlockAchievementNow(int ID)
	{
		if(Constants.USE_GOOGLE_SERVICES==true)
		{
		PlayGameServices.unlockAchievement((string)this.GetType().GetField("ACH_" + ID).GetValue(this),true);
		}
	}
	
	public void UnlockAchievementSound()
	{
		// PlayOneShot lets overlapping unlock sounds play together instead of restarting the
		// source's clip.
		AchievementUnlockedSource.PlayOneShot(AchievementUnlocked);
		// play sound
	}
	
	
	// we need to check our achiecments and make sure they're not already
	// unlocked on our terms
	public void CheckAchievements()
		{
							
		// Both gates must pass: services must be on and the LoginGooglePlus pref must be 1, which
		// every sign-in path in Update sets before calling here.
		if(Constants.USE_GOOGLE_SERVICES==true)
		{
		
						if( PlayerPrefs.GetInt("LoginGooglePlus") == 1)
						{
		
		
		Debug.Log("Check Achievements!");
		

		// FirstPlay is a pref flag that this pass consumes and saves at once, so ACH_23 is
		// requested once each time the flag is raised to 1.
		if(PlayerPrefs.GetInt("FirstPlay") == 1)
			{
			// always reset to 0	
			PlayerPrefs.SetInt("FirstPlay",0);
			
			//unlock achievement
			UnlockAchievementNow(23);
			Singleton<SaveScore>.Instance.save_on_android();
			}
		
		// Spend my first money
		if(Application.loadedLevelName == "CustomizeMenu")
		{
		
		
		// FirstSpend is cleared and saved after the request, so later passes skip ACH_24 until it
		// is set again.
		if(Singleton<SaveScore>.Instance.FirstSpend == true)
		{
		UnlockAchievementNow(24);
		Singleton<SaveScore>.Instance.FirstSpend = false;
		 Singleton<SaveScore>.Instance.save_on_android();
		 }
		
		
	 // The car is found by its spawned name, so SelectedCar 3 gives Car_3(Clone). The paint, decal
	 // and glass checks below read that object, so it must exist in CustomizeMenu.
	 TempCar = GameObject.Find("Car_" + Singleton<CustomizationManager>.Instance.SelectedCar + "(Clone)");
		
		
		
		// were going to go ahead and check for all the cars info first

		
		// then Buy every car
		if(bought_Cars(1,10))
			UnlockAchievementNow(17);

	
	
	//Bought_Paint_ checking
	bool go = true;
	// Each loop starts with go set to true and reads the boolean fields Bought_Paint_1 to
	// Bought_Paint_10 by name from the car's CarUserControl. Any false blocks the unlock, so all
	// ten must be bought for ACH_18.
	for(int i=1;i<=10;i++)
	{
		if((bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Paint_" + i).GetValue(TempCar.GetComponent<CarUserControl>()) == false)
			go = false; 
	}
	
	if(go)
		UnlockAchievementNow(18);


	go = true;
	//Bought_Decals_ checking
	for(int i=1;i<=7;i++)
	{
		// Decals use seven fields, Bought_Decals_1 to Bought_Decals_7, and gate ACH_19.
		if(!(bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Decals_" + i).GetValue(TempCar.GetComponent<CarUserControl>()))
			go = false; 
	}
	
	if(go)
		UnlockAchievementNow(19);


	go = true;
	//Bought_Glass_ checking
	for(int i=1;i<=10;i++)
	{
		// Glass uses ten fields and gates ACH_20. These field names must match the strings exactly
		// because they are resolved by reflection.
		if(!(bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Glass_" + i).GetValue(TempCar.GetComponent<CarUserControl>()))
		go = false; 
	}
	
	if(go)
		UnlockAchievementNow(20);

	
		// buy apalte
	if(Singleton<CustomizationManager>.Instance.CustomLicensePlate == true)
		UnlockAchievementNow(21);
		}
		
		
		
		
		//REACHED A LEVEL STUFF
		
		if(Singleton<GameManager>.Instance.CurrentGameState == GameManager.GameState.INGAME_LEVEL_COMPLETE)
				{
				
				// finishing areas
				if(finished_Current_Area() == true)
				{
					// Area achievements are offset by one from PlayArea, so PlayArea 0 unlocks
					// ACH_1 (FinArea1) and PlayArea 3 unlocks ACH_4, as PlayArea 0 sends to LB_1 in
					// SendScoresNow.
					UnlockAchievementNow(Singleton<SaveScore>.Instance.PlayArea + 1);
				}
				
				
				// finished all areas
				if(finished_Game() == true)
				{
					// finished_Game needs every LevelsUnlocked entry to reach LEVEL_AMOUNT.
					UnlockAchievementNow(16);
				}
				
				
				// Star Collections
				
	
				
				if(Singleton<SaveScore>.Instance.TotalStarsCollected >= 50)
					UnlockAchievementNow(5);
				
				// Star thresholds are checked independently, so 160 stars requests ACH_5, ACH_6
				// and ACH_7 on every level-complete pass, and 300 stars also reaches ACH_9
				// (StarsAll).
				if(Singleton<SaveScore>.Instance.TotalStarsCollected >= 100)
					UnlockAchievementNow(6);
				
				if(Singleton<SaveScore>.Instance.TotalStarsCollected >= 150)
					UnlockAchievementNow(7);
				
				if(Singleton<SaveScore>.Instance.TotalStarsCollected >= 200)
					UnlockAchievementNow(8);
				
				if(Singleton<SaveScore>.Instance.TotalStarsCollected >= 300)
					UnlockAchievementNow(9);
					
					
					
				// Money Collections
				if(Singleton<SaveScore>.Instance.Money >= 10000)
					UnlockAchievementNow(10);
				
				// Money works the same way: 45000 requests ACH_10, ACH_11 and ACH_12.
				if(Singleton<SaveScore>.Instance.Money >= 20000)
					UnlockAchievementNow(11);
				
				if(Singleton<SaveScore>.Instance.Money >= 40000)
					UnlockAchievementNow(12);
				
				if(Singleton<SaveScore>.Instance.Money >= 60000)
					UnlockAchievementNow(13);
				
				if(Singleton<SaveScore>.Instance.Money >= 80000)
					UnlockAchievementNow(14);
				
				if(Singleton<SaveScore>.Instance.Money >= 100000)
					UnlockAchievementNow(15);
					
				
				// here were going to unlock the
				// Finished a certain amount of levels heading
				if(finished_Levels(10) == true)
				{
					// finished_Levels(10) holds only when every entry of LevelsUnlocked is at
					// least 10.
					UnlockAchievementNow(25);
				}
				
				if(finished_Levels(20) == true)
				{
					UnlockAchievementNow(26);
				}
				
				if(finished_Levels(40) == true)
				{
					UnlockAchievementNow(27);
				}
				
				}
		
		
		
				

				
						// ACTION STUFF
				
				// Finished Tutoiral
				if(Singleton<SaveScore>.Instance.TutorialFinished== true)
				{
				// Cleared before the request, so ACH_22 is sent once each time the flag is set;
				// unlike FirstSpend, no save call follows here.
				Singleton<SaveScore>.Instance.TutorialFinished= false;
				UnlockAchievementNow(22);
				}
				
				// Skip level 3 times
				if(Singleton<SaveScore>.Instance.TotalSkipLevelUsed >= 3)
				UnlockAchievementNow(33);
				
				// The skip and crash counts are checked on every pass, whatever the scene or game
				// state; for example, 7 skips requests ACH_33 and ACH_34.
				if(Singleton<SaveScore>.Instance.TotalSkipLevelUsed >= 6)
				UnlockAchievementNow(34);
				
				if(Singleton<SaveScore>.Instance.TotalSkipLevelUsed >= 9)
				UnlockAchievementNow(35);
				
				if(Singleton<SaveScore>.Instance.TotalSkipLevelUsed >= 12)
				UnlockAchievementNow(36);
				
				
				// Crashing
				if(Singleton<SaveScore>.Instance.TotalCarCrash >= 1)
				UnlockAchievementNow(37);
								
				// Crash thresholds run from 1 to 1000; 120 crashes requests ACH_37 through ACH_42
				// on each pass.
				if(Singleton<SaveScore>.Instance.TotalCarCrash >= 5)
				UnlockAchievementNow(38);
				
				if(Singleton<SaveScore>.Instance.TotalCarCrash >= 10)
				UnlockAchievementNow(39);
				
				if(Singleton<SaveScore>.Instance.TotalCarCrash >= 20)
				UnlockAchievementNow(40);
				
				if(Singleton<SaveScore>.Instance.TotalCarCrash >= 50)
				UnlockAchievementNow(41);
			
				if(Singleton<SaveScore>.Instance.TotalCarCrash >= 100)
				UnlockAchievementNow(42);
				
				if(Singleton<SaveScore>.Instance.TotalCarCrash >= 200)
				UnlockAchievementNow(43);
				
				if(Singleton<SaveScore>.Instance.TotalCarCrash >= 400)
				UnlockAchievementNow(44);
				
				if(Singleton<SaveScore>.Instance.TotalCarCrash >= 800)
				UnlockAchievementNow(45);
				
				if(Singleton<SaveScore>.Instance.TotalCarCrash >= 1000)
				UnlockAchievementNow(46);
						}
		}
	}
	
	//Achievement functions
	
	// if first is one, you must include it somehow so you need 
	// to subtract one
	bool bought_Cars( int first, int last)
	{
		// first and last are 1-based and inclusive, so (1,10) checks Bought_Cars[0] to [9]. When
		// the guard fails, for example when last exceeds CARS_AVAILABLE_AMOUNT or first equals
		// last, the loop is skipped and the method returns true.
		if(first > 0 && last <= Constants.CARS_AVAILABLE_AMOUNT && first < last)
		{	
		for(int i=first-1;i<last;i++)
		{
			if(Singleton<CustomizationManager>.Instance.Bought_Cars[i] == false)
				return false;
		}
		}
		
		return true;
	}
	
	// this is either finishing every level OR all levels
	
	bool finished_Game()
	{
	// Counts as finished when every entry of LevelsUnlocked has reached LEVEL_AMOUNT.
	return finished_Levels(Constants.LEVEL_AMOUNT);
	}
	
	/// <summary>
	/// Returns false at the first LevelsUnlocked entry below levels: entries {12, 9} with levels 10
	/// fail on 9. An empty collection returns true.
	/// </summary>
	bool finished_Levels(int levels)
	{
		foreach(int value in Singleton<SaveScore>.Instance.LevelsUnlocked)
			if(value < levels)
				return false;
		

	return true;
	}
	
	// if you finished the currentlevel
	// then you returned to the menu
	bool finished_Current_Area()
	{
		// True only when CurrentLevel equals LEVEL_AMOUNT exactly; any other value, higher or
		// lower, returns false.
		if(Singleton<SaveScore>.Instance.CurrentLevel == Constants.LEVEL_AMOUNT)
			return true;
		
	return false;
	}
	
	
	
	/// <summary>
	/// Must run before any SendScoresNow or UnlockAchievementNow call. In this class only Start
	/// calls it, so inspector codes changed later take effect only after another call.
	/// </summary>
	public void SetAllCodes()
	{
		if(Constants.USE_GOOGLE_SERVICES==true)
		{
			LB_1 = GoogleServiceSettings.Leaderboard_1;
			LB_2 = GoogleServiceSettings.Leaderboard_2;
			LB_3 = GoogleServiceSettings.Leaderboard_3;
			LB_4 = GoogleServiceSettings.Leaderboard_4;
			
			ACH_1 = GoogleServiceSettings.FinArea1;
			ACH_2 = GoogleServiceSettings.FinArea2;
			ACH_3 = GoogleServiceSettings.FinArea3;
			ACH_4 = GoogleServiceSettings.FinArea4;
			ACH_5 = GoogleServiceSettings.Stars50;
			ACH_6 = GoogleServiceSettings.Stars100;
			ACH_7 = GoogleServiceSettings.Stars150;
			ACH_8 = GoogleServiceSettings.Stars200;
			ACH_9 = GoogleServiceSettings.StarsAll;
			ACH_10 = GoogleServiceSettings.Earn10k;
			ACH_11 = GoogleServiceSettings.Earn20k;
			ACH_12 = GoogleServiceSettings.Earn40k;
			ACH_13 = GoogleServiceSettings.Earn60k;
			ACH_14 = GoogleServiceSettings.Earn80k;
			ACH_15 = GoogleServiceSettings.Earn100k;
			ACH_16 = GoogleServiceSettings.FinAllAreas;
			ACH_17 = GoogleServiceSettings.BuyAllCars;
			ACH_18 = GoogleServiceSettings.BuyAllPaint;
			ACH_19 = GoogleServiceSettings.BuyAllDecals;
			ACH_20 = GoogleServiceSettings.BuyAllGlass;
			ACH_21 = GoogleServiceSettings.BuyLicensePlate;
			ACH_22 = GoogleServiceSettings.FinTutorial;
			ACH_23 = GoogleServiceSettings.FirstPlay;
			ACH_24 = GoogleServiceSettings.SpendFirstMoney;
			ACH_25 = GoogleServiceSettings.Play10LVL;
			ACH_26 = GoogleServiceSettings.Play20LVL;
			ACH_27 = GoogleServiceSettings.Play40LVL;
			ACH_28 = GoogleServiceSettings.Play80LVL;
			ACH_29 = GoogleServiceSettings.FlashBack3;
			ACH_30 = GoogleServiceSettings.FlashBack6;
			ACH_31 = GoogleServiceSettings.FlashBack9;
			ACH_32 = GoogleServiceSettings.FlashBack12;
			ACH_33 = GoogleServiceSettings.SkipLevel3;
			ACH_34 = GoogleServiceSettings.SkipLevel6;
			ACH_35 = GoogleServiceSettings.SkipLevel9;
			ACH_36 = GoogleServiceSettings.SkipLevel12;
			ACH_37 = GoogleServiceSettings.Crash1;
			ACH_38 = GoogleServiceSettings.Crash5;
			ACH_39 = GoogleServiceSettings.Crash10;
			ACH_40 = GoogleServiceSettings.Crash20;
			ACH_41 = GoogleServiceSettings.Crash50;
			ACH_42 = GoogleServiceSettings.Crash100;
			ACH_43 = GoogleServiceSettings.Crash200;
			ACH_44 = GoogleServiceSettings.Crash400;
			ACH_45 = GoogleServiceSettings.Crash800;
			ACH_46 = GoogleServiceSettings.Crash1000;
			}
	}
}
