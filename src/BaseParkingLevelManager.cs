/*
 * Runs one level of a parking game. It tracks which parking spot the player must reach next and
 * counts down while the car sits correctly in it. It then moves through the level's ordered spots
 * until all are used, the score decays to zero or the car is wrecked. Trigger components report
 * into EnteredBothHitSpots, LeftHitSpots, EnteredStar and CarIsDamaged. When the countdown
 * finishes it raises TimesParked, whose setter closes the current phase and either loads the next
 * spot or ends the level. Progress, money and results are read from and written to the SaveScore
 * singleton.
 */
using UnityEngine;

public class BaseParkingLevelManager : MonoBehaviour 
{
	#region VARIABLES
	/// <summary>
	/// Update acts only in InGame and ShowingCountDown, so once EndLevel sets FinishedLevel the
	/// score stops decaying and no countdown runs.
	/// </summary>
	enum LevelState
	{		
		None,
		InGame,
		ShowingCountDown,
		FinishedLevelPhase,//player done with individual trial
		FinishedLevel,// level is over, and the score and players awarded etc
	}
	

	/// <summary>
	/// Also serves as the index of the current spot in the level's TheParkingSpots, so spot 0
	/// counts as parked once SetCarStartPosition runs.
	/// </summary>
	protected int timesParked = 0;	//how many spots the player has parked in so far
	
	/// <summary>
	/// Seconds left before the current park counts; reset to baseCountDownTimer whenever the car
	/// leaves the spot or a park completes.
	/// </summary>
	protected float countDownTimer = 3f;
	protected float baseCountDownTimer = 3f;

	protected GameObject currentParkingSpotGameObject; //each parking spot has one of these assigned to them, and it is used to determined wether it has been intersected, reused, or the correct one entered
	protected ParkingSpot currentParkingSpot;
	protected DirectionalArrow theDirectionalArrow;
	
	/// <summary>
	/// Starts at 1000, loses 2 per second of unpaused play and gains 150 per star; its rounded-up
	/// value becomes money in EndLevel.
	/// </summary>
	[SerializeField]
	private float score = 1000;
	/// <summary>
	/// Indexed by level number minus one, so level 1 uses element 0.
	/// </summary>
	public Level[] LevelArray = new Level[Constants.LEVEL_AMOUNT];

	protected GamePopUpScript theLevelComplete;
	protected HUD_CameraScript theHudCameraScript;
	protected MainCarScript theMainCarScript;

	protected UILabel timeLabel;
	protected UILabel starLabel;
	protected UILabel scoreLabel;
	protected UILabel moneyLabel;
	protected UISprite healthBarEmpty;

	private LevelState currentLevelState;

	#endregion
	

	
	#region METHODS AND FUNCTIONS

	public int TimesParked
	{
		get{return timesParked;}
		set{SetTimesParked(value);}
	} 

	public Level GetLevel()
	{
		// Returns null when the saved level number is outside 1..LevelArray.Length, for example
		// level 0.
		int levelNum = Singleton<SaveScore>.Instance.CurrentLevel - 1;
		if(levelNum >= 0 && levelNum < LevelArray.Length)
		{
			return LevelArray[levelNum];
		}
		else return null;
	}

	public void SetDirectionalArrow(DirectionalArrow _directionalArrow)
	{
		theDirectionalArrow = _directionalArrow;
	}

	public MainCarScript TheMainCarScript
	{
		get{

			return theMainCarScript;
		}
	}

	
	protected virtual void Awake()
	{
		Level currentLevel = GetLevel();
		if(currentLevel != null)
		{
			currentParkingSpot = currentLevel.GetParkingSpot(timesParked);
			if(currentParkingSpot != null)
			{
				currentParkingSpotGameObject = currentParkingSpot.TheParkingSpot;
				// Obstacles are spawned only when both the level and its first spot exist.
				if(currentLevel.ObstaclesPrefab != null)
				{
					Instantiate(currentLevel.ObstaclesPrefab);
				}
			}
		}

		// Hides every spot of the played level so that LoadNextLevelPhase shows them one at a
		// time; the objects of Hook_On_Trailer spots are shown from the start.
		Level playedLevel = LevelArray[Singleton<SaveScore>.Instance.CurrentLevel - 1];
		foreach(ParkingSpot pspot in playedLevel.TheParkingSpots)
		{
			if(pspot.TheParkingSpot != null && pspot.TheParkingSpot.activeSelf)
			{
				pspot.TheParkingSpot.SetActive(false);
			}

			switch(pspot.BehaviourInteractiveObject)
			{
			case ParkingSpot.behaviourObject.Hook_On_Trailer:
				foreach(GameObject obj in pspot.InteractiveObjects)
				{
					UtilityFunctions.ChangeActiveState(obj, true);
				}
				break;
			default:
				break;
			}
		}

		// Levels numbered below the current one count as completed, so the permanent changes they
		// made stay applied; the current and later levels get their objects in the unchanged
		// state. For example, while playing level 3, levels 1 and 2 count as completed.
		for(int i = 0; i < LevelArray.Length; ++i)
		{
			Level level = LevelArray[i];
			int campaignNum = i + 1;
			bool comp = campaignNum < Singleton<SaveScore>.Instance.CurrentLevel;
			bool current = campaignNum == Singleton<SaveScore>.Instance.CurrentLevel;

			if(current) //only the stars of the level being played are active
			{
				foreach(GameObject star in level.Stars)
				{
					UtilityFunctions.ChangeActiveState(star, true);
				}
			}
			else
			{
				foreach(GameObject star in level.Stars)
				{
					UtilityFunctions.ChangeActiveState(star, false);
				}
			}

			//setting objects active and inactive as well
			foreach(ParkingSpot pspot in level.TheParkingSpots)
			{
				//always turn the parking spot's to inactive, LoadNextLevel takes care of it from there
				if(pspot.TheParkingSpot != null && pspot.TheParkingSpot.activeSelf)
				{
					pspot.TheParkingSpot.SetActive(false);
				}
				
				switch(pspot.BehaviourInteractiveObject)
				{
				case ParkingSpot.behaviourObject.SetActivePermanently:
					if(comp)
					{
						foreach(GameObject obj in pspot.InteractiveObjects)
						{
							UtilityFunctions.ChangeActiveState(obj, true);
						}
					}
					else
					{
						foreach(GameObject obj in pspot.InteractiveObjects)
						{
							UtilityFunctions.ChangeActiveState(obj, false);
						}
					}
					break;
				case ParkingSpot.behaviourObject.SetInactivePermanently:
					if(comp)
					{
						foreach(GameObject obj in pspot.InteractiveObjects)
						{
							UtilityFunctions.ChangeActiveState(obj, false);
						}
					}
					else
					{
						foreach(GameObject obj in pspot.InteractiveObjects)
						{
							UtilityFunctions.ChangeActiveState(obj, true);
						}
					}
					break;
				default:
					break;
				}
			}
		}

		GameObject obj2 = UtilityFunctions.SecureGameObjectFind("TimeLabel");
		if(obj2 != null) 
		{
			timeLabel = UtilityFunctions.ForceComponent<UILabel>(obj2);
			timeLabel.text = string.Empty;
		}

		obj2 = UtilityFunctions.SecureGameObjectFind("MoneyLabel");
		if(obj2 != null) 
		{
			moneyLabel = UtilityFunctions.ForceComponent<UILabel>(obj2);
			UpdateMoneyLabel();
		}

		// Pads the level number to two digits, so level 3 shows as "Level: 03".
		string strFormat = "00.";
		obj2 = UtilityFunctions.SecureGameObjectFind("LevelLabel");
		if(obj2 != null) { UtilityFunctions.ForceComponent<UILabel>(obj2).text = "Level: " + Singleton<SaveScore>.Instance.CurrentLevel.ToString(strFormat); }

		obj2 = GameObject.Find("StarsLabel");
		if(obj2 != null) 
		{
			starLabel = UtilityFunctions.ForceComponent<UILabel>(obj2);
			SetStarLabelText();
		}

		obj2 = UtilityFunctions.SecureGameObjectFind("ScoreLabel");
		if(obj2 != null) 
		{
			scoreLabel = UtilityFunctions.ForceComponent<UILabel>(obj2);
			UpdateLabel();
		}

		obj2 = GameObject.Find("HealthBarEmpty");
		if(obj2 != null) 
		{
			healthBarEmpty = obj2.GetComponent<UISprite>();
			// The empty part of the health bar starts at zero width; CarIsDamaged widens it.
			if(healthBarEmpty != null) healthBarEmpty.transform.localScale = new Vector3(0, 1, 1);
		}

		//get the components that I need
		obj2 = UtilityFunctions.SecureGameObjectFind("UI Root");
		if(obj2 != null) 
		{
			theLevelComplete = obj2.GetComponent<GamePopUpScript>();
			theHudCameraScript = obj2.GetComponent<HUD_CameraScript>();
		}
		
		obj2 = UtilityFunctions.SecureGameObjectFind("Car");
		if(obj2 != null) 
		{
			theMainCarScript = UtilityFunctions.GetSafeComponent<MainCarScript>(obj2);
		}

		countDownTimer = baseCountDownTimer;
		Singleton<MainManager>.Instance.ShowAd();
		currentLevelState = LevelState.InGame;
	}

	public void UpdateMoneyLabel()
	{
		if(moneyLabel != null)
		{
			moneyLabel.text = Singleton<SaveScore>.Instance.Money.ToString();
		}
	}
	
	private void Update()
	{
		switch(currentLevelState)
		{
		case LevelState.InGame:
			UpdateLabel();
			break;
		case LevelState.ShowingCountDown:
			UpdateLabel();

			countDownTimer -= Time.deltaTime;
			string strFormat = "0.";
			// Rounds to whole seconds, e.g. 2.6 shows as "3".
			timeLabel.text = countDownTimer.ToString(strFormat);
			if(countDownTimer <= 0)
			{
				// Going through the property runs SetTimesParked, which may load the next spot or
				// call EndLevel.
				TimesParked++;
				countDownTimer = baseCountDownTimer;
				timeLabel.text = string.Empty;
				// Rechecked because SetTimesParked may have ended the level and set FinishedLevel;
				// without the check the state would fall back to InGame and the score would keep
				// decaying.
				if(currentLevelState == LevelState.ShowingCountDown) currentLevelState = LevelState.InGame;
			}

			break;
		}


		
		
	}
	
	/// <summary>
	/// Lowers the score by 2 per second only while no popup is open, e.g. 1000 becomes 880 after 60
	/// seconds, and pads it to four digits ("0880"). Reaching zero ends the level as lost.
	/// </summary>
	private void UpdateLabel()
	{
		if(Singleton<SaveScore>.Instance.ThePopUpState == SaveScore.PopUpState.NoPopUp)
		{
			score -= Time.deltaTime * 2;
			if(scoreLabel != null)
			{
				string strFormat = "0000.";
				scoreLabel.text = score.ToString(strFormat);
			}
			
			if(score <= 0)
			{
				EndLevel(true);
			}
		}

	}
	
	public virtual void EnteredBothHitSpots(GameObject sender, bool rightDirection)
	{
		// Reports from any spot other than the current one are ignored; a wrong direction changes
		// no state and only shows a prompt.
		if(currentParkingSpotGameObject == sender)
		{
			if(rightDirection)
			{
				currentLevelState = LevelState.ShowingCountDown;
			}
			else
			{
				timeLabel.text = "Turn Around";

			}
		}
	}
	
	/// <summary>
	/// Any exit from the current spot aborts the countdown, so the car must stay until the timer
	/// reaches zero.
	/// </summary>
	public virtual void LeftHitSpots(GameObject sender)
	{

		if(currentParkingSpotGameObject == sender)
		{
			currentLevelState = LevelState.InGame;
			countDownTimer = baseCountDownTimer;
			timeLabel.text = string.Empty;
		}
	}
	
	public void EnteredStar(GameObject sender)
	{
		// Hiding the star makes any later entry a no-op, so each star counts once.
		if(sender.activeSelf)
		{
			sender.SetActive(false);
			Singleton<SaveScore>.Instance.StarsCollected++;
			SetStarLabelText();
			score += 150;
			Singleton<AudioManager>.Instance.PlayStarSound();
		}
	}
	
	private void SetStarLabelText()
	{
		// Shows the collected count over the level's star count, e.g. "2/5".
		if(starLabel != null) starLabel.text = Singleton<SaveScore>.Instance.StarsCollected + "/" + GetLevel().Stars.Length;
	}
	
	/// <summary>
	/// The old spot is closed before the count is checked, so the final spot's behaviour still
	/// applies when the level ends.
	/// </summary>
	protected virtual void SetTimesParked(int newTimesParked)
	{
		
		timesParked = newTimesParked;
		EndCurrentLevelPhase();
		if(!CheckIfEndLevelPhase()) 
		{
			LoadNextLevelPhase();
		}
		
	}
	
	
	/// <summary>
	/// Spot 0 marks the start pose rather than a target, so a level with N spots needs N-1 parks:
	/// TimesParked becomes 1 here, and the level ends when it reaches N.
	/// </summary>
	public void SetCarStartPosition()
	{
		GameObject firstParkingSpotGameObject = GetLevel().GetParkingSpotGameObject(0);
		
		if(firstParkingSpotGameObject != null)
		{
			theMainCarScript.MyCar.transform.position = firstParkingSpotGameObject.transform.position;
			theMainCarScript.MyCar.transform.eulerAngles = firstParkingSpotGameObject.transform.eulerAngles;
			// Ends spot 0's phase through SetTimesParked and loads spot 1.
			TimesParked++;
		}
		
	}
	
	/// <summary>
	/// Hides the finished spot and applies its behaviour: permanent activation or deactivation of
	/// its objects, or hooking a trailer on or off.
	/// </summary>
	protected virtual void EndCurrentLevelPhase()
	{
		//switches members of the parking spot lists states if need be

		if(currentParkingSpotGameObject.activeSelf)
		{
			currentParkingSpotGameObject.gameObject.SetActive(false);
			
		}
		
		switch(currentParkingSpot.BehaviourInteractiveObject)
		{
		case ParkingSpot.behaviourObject.SetActivePermanently:
			foreach(GameObject obj in currentParkingSpot.InteractiveObjects)
			{
				if(!obj.activeSelf)
				{
					obj.SetActive(true);
				}
			}
			break;
		case ParkingSpot.behaviourObject.SetInactivePermanently:
			foreach(GameObject obj in currentParkingSpot.InteractiveObjects)
			{
				if(obj.activeSelf) 
				{
					obj.SetActive(false);
				}

			}
			break;
		// The car is made kinematic and snapped onto the spot's pose, so the joints are built at a
		// known offset. Each object gets a SpringJoint to the car's rigidbody with a 0.05 maximum
		// distance. A "Joint" child sets both anchors explicitly from itself and the car's
		// CarJoint; without one, Unity configures the connected anchor. The object's rigidbody is
		// then made dynamic so it follows the car.
		case ParkingSpot.behaviourObject.Hook_On_Trailer:
			//set the position of the car so the joint can work
			theMainCarScript.CarRigidBody.isKinematic = true;
			theMainCarScript.MyCar.transform.position = currentParkingSpot.TheParkingSpot.transform.position;
			theMainCarScript.MyCar.transform.eulerAngles = currentParkingSpot.TheParkingSpot.transform.eulerAngles;

			foreach(GameObject obj in currentParkingSpot.InteractiveObjects)
			{

				SpringJoint joint = obj.AddComponent<SpringJoint>();
				Transform jointTransform = obj.transform.Find("Joint");
				joint.enableCollision = true;
				joint.maxDistance = 0.05f;
				joint.spring = 20;
				joint.damper = 15;
				joint.connectedBody = theMainCarScript.CarRigidBody;

				if(jointTransform != null)
				{
					joint.anchor = jointTransform.localPosition;
					joint.autoConfigureConnectedAnchor = false;
					joint.connectedAnchor = new Vector3(theMainCarScript.CarJoint.localPosition.x, theMainCarScript.CarJoint.localPosition.y,  theMainCarScript.CarJoint.localPosition.z);
				}

				Rigidbody oldBody = obj.GetComponent<Rigidbody>();
				if(oldBody != null) oldBody.isKinematic = false;
				

			}

			// Car physics is restored only after every joint exists.
			theMainCarScript.CarRigidBody.isKinematic = false;
			theHudCameraScript.GoToTrailerView();
			break;
		// Reverses the hook-up: the car is snapped to the spot, each object is frozen as kinematic
		// and loses its SpringJoint, and the camera leaves trailer view.
		case ParkingSpot.behaviourObject.Hook_Off_Trailer:
			theMainCarScript.CarRigidBody.isKinematic = true;
			theMainCarScript.MyCar.transform.position = currentParkingSpot.TheParkingSpot.transform.position;
			theMainCarScript.MyCar.transform.eulerAngles = currentParkingSpot.TheParkingSpot.transform.eulerAngles;
			
			foreach(GameObject obj in currentParkingSpot.InteractiveObjects)
			{
				Rigidbody oldBody = obj.GetComponent<Rigidbody>();
				if(oldBody != null) oldBody.isKinematic = true;
				SpringJoint oldJoint = obj.GetComponent<SpringJoint>();
				if(oldJoint != null) Destroy(oldJoint); 

			}

			theMainCarScript.CarRigidBody.isKinematic = false;
			theHudCameraScript.LeaveTrailerView();
			break;
		}

	}
	
	public bool CheckIfEndLevelPhase()
	{
		// Ends the level as won once TimesParked reaches the spot count, e.g. 6 with six spots,
		// and returns true so SetTimesParked loads no further spot.
		if(TimesParked >= GetLevel().TheParkingSpots.Length)
		{
			EndLevel(false);
			return true;
		}
		return false;
	}
	
	public void CarIsDamaged(float remainingLife, float maxLife)
	{
		if(healthBarEmpty != null) 
		{
			// The fraction of life lost, e.g. 75 of 100 remaining gives an empty bar 0.25 wide.
			// The level is lost only below zero.
			float amount = 1 - (remainingLife / maxLife);
			
			healthBarEmpty.transform.localScale = new Vector3(amount, 1, 1); 
		}
		
		if(remainingLife < 0)
		{
			EndLevel(true);
		}
		
	}
	
	private void EndLevel(bool lost)
	{
		// Freezes the car, turns the score into money, writes the results to SaveScore and sends
		// the HUD camera to the finish view.
		theMainCarScript.CarRigidBody.isKinematic = true;
		
		// Rounded up, e.g. 879.3 becomes 880.
		int newScore = Mathf.CeilToInt(score);
		if(!lost)
		{
			Singleton<SaveScore>.Instance.level_comp = true;
			if(Analytics.gua != null)
			{
				Analytics.gua.sendEventHit("Levels", Singleton<SaveScore>.Instance.PlayArea + "_" + Singleton<SaveScore>.Instance.CurrentLevel, "Completed", 20);
			}

			Singleton<SaveScore>.Instance.SaveProgress();
			Singleton<MainManager>.Instance.ShowAd();
			Singleton<SaveScore>.Instance.AddMoney(newScore);
		}
		else 
		{
			Singleton<SaveScore>.Instance.level_failed = true;
			// A loss pays 10 percent rounded up, e.g. 880 gives 88 and 875 gives 88.
			Singleton<SaveScore>.Instance.AddMoney(Mathf.CeilToInt(newScore * 0.10f));
		}
		
		// FinishedLevel stops Update, so UpdateLabel cannot call EndLevel again.
		currentLevelState = LevelState.FinishedLevel;
		Singleton<SaveScore>.Instance.current_score = newScore;
		
		UpdateMoneyLabel();

		Singleton<SaveScore>.Instance.SaveScores();
		Singleton<SaveScore>.Instance.TotalStars = GetLevel().Stars.Length;
		theHudCameraScript.GoToWatch = HUD_CameraScript.GoToWatchSide.Finish;
	}
	
	private void LoadNextLevelPhase()
	{
		// Activates the spot at index timesParked and aims the arrow at it, which needs
		// SetDirectionalArrow to have run first.
		currentParkingSpot = GetLevel().GetParkingSpot(timesParked);
		if(currentParkingSpot != null)
		{
			currentParkingSpotGameObject = currentParkingSpot.TheParkingSpot;
			if(!currentParkingSpotGameObject.activeSelf)
			{
				currentParkingSpotGameObject.gameObject.SetActive(true);
			}
			theDirectionalArrow.Target = currentParkingSpotGameObject.transform;
		}

	}
	#endregion
}
