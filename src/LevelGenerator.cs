/*
 * Editor-time generator that fills the level manager's level array with randomly laid-out parking
 * levels. Ticking CreateLevelsNOW makes the next OnDrawGizmos call run once. That call obtains or
 * rebuilds the manager and parent objects, gathers tagged marker transforms as candidates, then
 * builds each level in the requested range. In every level, each entry of
 * generalBehaviorParkingSpots becomes one parking phase with a spawned trigger spot, and stars and
 * obstacles then go onto the remaining candidates. The unUsed lists are copied from the possible
 * lists for each level so a marker is not picked twice within one level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelGenerator : MonoBehaviour {
	/// <summary>
	/// Per-phase task: plain parking, parking at a trailer to hook it on, or parking at a trailer
	/// marker to unhook the trailer hooked earlier.
	/// </summary>
	private enum GeneralBehavior{
		Park,
		Hook_On_Trailer,
		Hook_Off_Trailer
	}

	/// <summary>
	/// Receives each generated Level in its LevelArray; set in GetParents and handed to every
	/// spawned trigger.
	/// </summary>
	private BaseParkingLevelManager theLevelManager;
	
	/// <summary>
	/// Parents for spawned spots and per-level objects, both created under levelManager in
	/// GetParents.
	/// </summary>
	private GameObject parkingSpotsParent;
	private GameObject levelObjects;
    [SerializeField]
    private GameObject parkingSpotPrefab;
    [SerializeField]
    private GameObject starPrefab;
    [SerializeField]
    private GameObject[] shortObstacles;
    [SerializeField]
    private GameObject[] longObstacles;
    
    [SerializeField]
	private GameObject levelManager;

	/// <summary>
	/// One entry per parking phase: Generate copies its length into timesToPark, so this array sets
	/// how many spots each level has and what kind each one is.
	/// </summary>
	[SerializeField]
	private GeneralBehavior[] generalBehaviorParkingSpots;

    //These are the Ranges in which the points can be selected. If they become too small, it gets difficult to find possible locations.
    [SerializeField]
    private float minimalDistanceToTravel;
    [SerializeField]
    private float maximalDistanceToTravel = float.PositiveInfinity;
    /// <summary>
    /// Overwritten from generalBehaviorParkingSpots.Length in Generate before any AddLevel call.
    /// </summary>
    private int timesToPark = 3;
    [SerializeField]
    private int amountOfCoinsToSpawn = 4;
    /// <summary>
    /// Distance band, measured from a randomly chosen parking spot of the same level, in which star
    /// markers are preferred.
    /// </summary>
    [SerializeField]
    private float minimalDistanceToCoin;
    [SerializeField]
    private float maximalDistanceToCoin = float.PositiveInfinity;
    /// <summary>
    /// When set, each obstacle has an even chance of an extra 180 degree turn about Y.
    /// </summary>
    [SerializeField]
    private bool randomizeRotationObstacles = true;
    [SerializeField]
    private int amountOfObstaclesToSpawn = 10;


    /// <summary>
    /// Builds levels StartCreatingFromLevel through StartCreatingFromLevel + AmountOfLevelsToCreate
    /// - 1, capped at Constants.LEVEL_AMOUNT.
    /// </summary>
    public int StartCreatingFromLevel;
	public int AmountOfLevelsToCreate = 50;

    /// <summary>
    /// True destroys and recreates the manager object before generating; false reuses the existing
    /// parents.
    /// </summary>
    [SerializeField]
    private bool resetAll = true;
    /// <summary>
    /// Inspector trigger: OnDrawGizmos clears it and generates, so each tick causes one pass.
    /// </summary>
    [SerializeField]
    private bool CreateLevelsNOW;

    [SerializeField]
    private bool SetObjectsManuallyInactive = true;

    /// <summary>
    /// possible lists hold every marker in the scene; unUsed lists are per-level copies that shrink
    /// as markers are picked.
    /// </summary>
    private List<Transform> possibleSpots = new List<Transform>();
	private List<Transform> unUsedSpots = new List<Transform>();

    private List<Transform> possibleCoinSpots = new List<Transform>();
    private List<Transform> unUsedCoinSpots = new List<Transform>();

    private List<Transform> possibleTrailerSpots = new List<Transform>();
	private List<Transform> unUsedTrailerSpots = new List<Transform>();


	/// <summary>
	/// Star markers are gathered only when a star prefab is assigned. FindGameObjectsWithTag
	/// returns active objects only, so markers that are already deactivated are not found.
	/// </summary>
	private void SearchForPossibleSpots(){
		possibleSpots.Clear ();
		possibleCoinSpots.Clear ();
		possibleTrailerSpots.Clear ();
		GameObject[] savedPossibleSpots =  GameObject.FindGameObjectsWithTag("NewParkingSpot");
		for (int i = 0; i < savedPossibleSpots.Length; i++){
			possibleSpots.Add(savedPossibleSpots[i].transform);
		}


		if(starPrefab != null)
		{
			GameObject[] savedPossibleCoinSpots =  GameObject.FindGameObjectsWithTag("Coin");
			for (int i = 0; i < savedPossibleCoinSpots.Length; i++){
				possibleCoinSpots.Add(savedPossibleCoinSpots[i].transform);
			}
		}
       
        GameObject[] savedPossibleTrailerSpots =  GameObject.FindGameObjectsWithTag("TrailerSpot");
		for (int i = 0; i < savedPossibleTrailerSpots.Length; i++){
			possibleTrailerSpots.Add(savedPossibleTrailerSpots[i].transform);
		}
	}

	/// <summary>
	/// Grows the array when the index is past its end but below Constants.LEVEL_AMOUNT, keeping
	/// existing entries. For example, length 20, LEVEL_AMOUNT 60 and level 25 give a 60-slot array
	/// with entries 0-19 kept. Indices at or above LEVEL_AMOUNT are skipped, and nothing is built
	/// without a parking spot prefab.
	/// </summary>
	private void AddLevel(int levelNumber)
    {
        if (levelNumber >= theLevelManager.LevelArray.Length)
        {
            if (levelNumber < Constants.LEVEL_AMOUNT)
            {
                Level[] resizedLevels = new Level[Constants.LEVEL_AMOUNT];
                Array.Copy(theLevelManager.LevelArray, resizedLevels, theLevelManager.LevelArray.Length);
                theLevelManager.LevelArray = resizedLevels;
            }
            else
            {
                return;
            }
        }

        if (parkingSpotPrefab != null)
        {

			// Fresh copies for each level: every marker is available again, but each pick below
			// removes it from these lists.
			unUsedSpots = new List<Transform>(possibleSpots);
			unUsedCoinSpots = new List<Transform>(possibleCoinSpots);
            unUsedTrailerSpots = new List<Transform>(possibleTrailerSpots);
            Level currentLevel = new Level();
			currentLevel.TheParkingSpots = new ParkingSpot[timesToPark];
			for (int levelPhase = 0; levelPhase < timesToPark; levelPhase++){
				ParkingSpot currentParkingSpot = new ParkingSpot();
				GameObject theSpot = (GameObject) Instantiate(parkingSpotPrefab);
                theSpot.name = "parking_spot_" + levelNumber + "_" + levelPhase;

                theSpot.transform.parent = parkingSpotsParent.transform;
                
                ParkingSpotTrigger theTrigger = UtilityFunctions.ForceComponent<ParkingSpotTrigger>(theSpot);
                
                theTrigger.theLevelManager = theLevelManager;

				Transform position;

				// The phase index selects the behaviour, so phases are built in array order and
				// later phases can read earlier ones.
				GeneralBehavior currentBehaviour =	generalBehaviorParkingSpots[levelPhase];

				switch(currentBehaviour)
				{
					case GeneralBehavior.Park:
						MakeNormalParkingSpot (ref currentParkingSpot, ref theTrigger, ref theSpot, currentLevel, levelNumber, levelPhase);

						break;

					case GeneralBehavior.Hook_On_Trailer:
						// With no trailer markers the error is only logged and building continues.
						if(possibleTrailerSpots.Count <= 0)
						{
							Debug.LogError("You didnt make any trailer spots. Trailer Spots are tagged with the 'TrailerSpot' Tag.");
						}
						currentParkingSpot.BehaviourInteractiveObject = ParkingSpot.behaviourObject.Hook_On_Trailer;
						// The trailer marker itself becomes this phase's interactive object, and
						// the spot takes its rotation.
						position = GetTrailerPosition(currentLevel, levelNumber, levelPhase);
						theTrigger.CarShouldBeFacingTheSameDirection = true;
						currentParkingSpot.InteractiveObjects =	new GameObject[] {position.gameObject};
						theSpot.transform.eulerAngles = position.eulerAngles;
						// A child named ParkingSpot under the trailer marker, when present, sets
						// the trigger position; otherwise the marker's own position is used.
						Transform offsetToTruck = position.Find("ParkingSpot");
						if (offsetToTruck != null)
						{
							theSpot.transform.position = offsetToTruck.position;
						}
						else	
						{
							theSpot.transform.position = position.position;
						}


                        break;

					case GeneralBehavior.Hook_Off_Trailer:
                        if(possibleTrailerSpots.Count <= 0) Debug.LogError("You didnt make any trailer spots. Trailer Spots are tagged with the 'TrailerSpot' Tag.");

                        ParkingSpot foundTrailer = null;
						// Walks back to the nearest earlier Hook_On_Trailer phase; for example,
						// behaviours Park, Hook_On, Park, Hook_Off find phase 1.
						for(int t = levelPhase - 1; t >= 0; t--)
						{
                            ParkingSpot savedparkingSpot = currentLevel.TheParkingSpots [t];
							if (savedparkingSpot.BehaviourInteractiveObject == ParkingSpot.behaviourObject.Hook_On_Trailer)
							{
                                foundTrailer = savedparkingSpot;
								break;
							}
							foundTrailer = null;
						}

						if(foundTrailer != null)
						{
							currentParkingSpot.BehaviourInteractiveObject = ParkingSpot.behaviourObject.Hook_Off_Trailer;
							theTrigger.CarShouldBeFacingTheSameDirection = true;
							// Reuses the hooked phase's objects so the same trailer is referenced,
							// while the drop-off position comes from a new trailer marker.
							currentParkingSpot.InteractiveObjects =	foundTrailer.InteractiveObjects;
							position = GetTrailerPosition(currentLevel, levelNumber, levelPhase);
							theSpot.transform.eulerAngles = position.eulerAngles;
							
							offsetToTruck = position.Find("ParkingSpot");
							if (offsetToTruck != null)
							{
								theSpot.transform.position = offsetToTruck.position;
							}
							else	
							{
								theSpot.transform.position = position.position;
							}
						}
						else
						{
							// Unhooking with no earlier hook-on falls back to a normal parking
							// spot.
							Debug.LogWarning("You have decided to hook off a trailer before hooking a trailer on. This is impossible.");
							MakeNormalParkingSpot (ref currentParkingSpot, ref theTrigger, ref theSpot, currentLevel, levelNumber, levelPhase);
						}
						break;
				}
                // Stored after the switch so the next phase can use this spot's transform as its
                // distance reference.
                currentParkingSpot.TheParkingSpot = theSpot;
				currentLevel.TheParkingSpots[levelPhase] = currentParkingSpot;
			}

			if(amountOfCoinsToSpawn > 0 || amountOfObstaclesToSpawn > 0){

				GameObject theLevelObjectsParent = new GameObject();
				theLevelObjectsParent.name = "LevelObjects_" + levelNumber;
				theLevelObjectsParent.transform.parent = levelObjects.transform;

				if(amountOfCoinsToSpawn > 0){
					if(possibleCoinSpots .Count > 0){

						if(starPrefab != null) {

							GameObject starsParentObject = new GameObject();
							starsParentObject.name = "Stars_" + levelNumber;
							starsParentObject.transform.parent = theLevelObjectsParent.transform;

							// Stars are spawned inactive and recorded on the level.
							currentLevel.Stars = new GameObject[amountOfCoinsToSpawn];
							for(int i = 0; i < amountOfCoinsToSpawn;i++){
								GameObject currentCoin = (GameObject) Instantiate(starPrefab);
								currentCoin.name = "star_" + levelNumber +"_" + i;
								currentCoin.transform.parent = starsParentObject.transform;
								
								StarTrigger levelTrigger = UtilityFunctions.ForceComponent<StarTrigger>(currentCoin);
								
								levelTrigger.theLevelManager = theLevelManager;
								
								// Each star draws its own marker, which is removed from the unused
								// star markers.
								Transform coinPosition = GetCoinPosition(currentLevel, levelNumber, i);
								currentCoin.transform.position = coinPosition.position;
								currentCoin.transform.eulerAngles = coinPosition.eulerAngles;

								currentLevel.Stars[i] = currentCoin;
								currentCoin.SetActive(false);
							}
						}
						else 
							Debug.LogWarning("You didnt assign a coin/star prefab.");
					}
					else Debug.LogWarning("You didnt make any possible coin spots. Possible Coin Spots are tagged with the 'Coin' tag.");

				}


				// Obstacles go only onto markers this level left unused: short ones on parking
				// markers, long ones on trailer markers, so they do not land on a marker chosen
				// for this level.
				if(amountOfObstaclesToSpawn > 0)
				{
					int shortObs = shortObstacles.Length;
					int longObs = longObstacles.Length;

					if(shortObs > 0 || longObs > 0)
					{

						GameObject obstaclesParentObject = new GameObject();
						obstaclesParentObject.name = "Obstacles_" + levelNumber;
						obstaclesParentObject.transform.parent = theLevelObjectsParent.transform;


						int obstaclesSpawned = 0;
						int freeSpots = unUsedSpots.Count;
						int freeTrailerSpots = unUsedTrailerSpots.Count;
						// Each flag says whether its pool can still take an obstacle and is
						// recomputed after that pool shrinks.
						bool shorttruck = (shortObs > 0 && freeSpots > 0) ? true : false;
						bool longtruck = (longObs > 0 && freeTrailerSpots > 0) ? true : false;

						// Stops at the requested count or when both pools are empty; for example,
						// 10 requested, 3 free parking markers and no trailer markers yield 3
						// short obstacles.
						while( (shorttruck || longtruck) && obstaclesSpawned < amountOfObstaclesToSpawn){
							obstaclesSpawned++;
							int option = 0;
							// With int bounds, Random.Range excludes the upper bound, so (1, 3)
							// picks 1 or 2; when only one pool is open, its option is forced.
							if(shorttruck == true){
								if(longtruck == true)
									option = UnityEngine.Random.Range(1, 3);
								else
									option = 1;
							}
							else option = 2;
							GameObject currentObject = null;
							switch(option){
								case 1:
									
								currentObject = (GameObject) Instantiate(shortObstacles[UnityEngine.Random.Range(0, shortObs)]);
								currentObject.transform.parent = obstaclesParentObject.transform;

								// freeSpots mirrors unUsedSpots.Count, and the index is drawn
								// before the decrement, so it stays inside the list.
								int randomint = UnityEngine.Random.Range(0, freeSpots);
								Transform chosenSpot = unUsedSpots[randomint];
								freeSpots--;
								
								
								unUsedSpots.Remove(chosenSpot);
								currentObject.transform.position = chosenSpot.position;
								currentObject.transform.eulerAngles = chosenSpot.eulerAngles;
								
								shorttruck = (shortObs > 0 && freeSpots > 0) ? true : false;
								break;

								case 2:
								
								currentObject = (GameObject) Instantiate(longObstacles[UnityEngine.Random.Range(0, longObs)]);
								currentObject.transform.parent = obstaclesParentObject.transform;
								
								randomint = UnityEngine.Random.Range(0, freeTrailerSpots);
								chosenSpot = unUsedTrailerSpots[randomint];
								freeTrailerSpots--;
								
								
								unUsedTrailerSpots.Remove(chosenSpot);
								currentObject.transform.position = chosenSpot.position;
								currentObject.transform.eulerAngles = chosenSpot.eulerAngles;
								
								longtruck = (longObs > 0 && freeTrailerSpots > 0) ? true : false;
								break;
							}

							if(currentObject != null)
							{ 
								// Range(0, 2) returns 0 or 1, which adds either 0 or 180 degrees
								// of yaw on top of the marker rotation.
								int randomrotation = 0;
								if(randomizeRotationObstacles)
									randomrotation = UnityEngine.Random.Range(0, 2);
								currentObject.transform.eulerAngles += new Vector3(0, 180 * randomrotation, 0);
							}
						}

					}
					else Debug.LogWarning("You didnt assign any obstacles. Assign long obstacles (such as busses) to the longobstacle array, and short obstacles (like regular cars) to the shortobstacle array.");
				}


			}
			// The level is stored even when star or obstacle placement was skipped with a warning.
			theLevelManager.LevelArray[levelNumber] = currentLevel;

		}
		
	}

    /// <summary>
    /// Sets up a plain parking phase with no interactive object and no facing requirement, placed
    /// at a chosen parking marker.
    /// </summary>
    private void MakeNormalParkingSpot(ref ParkingSpot _theParkingSpot, ref ParkingSpotTrigger _theParkingSpotTrigger, ref GameObject _theSpot, Level _currentLevel, int _levelNumber, int _levelPhase)
    {
        // An empty marker list only logs an error here; selection still runs.
        if (possibleSpots.Count <= 0)
        {
            Debug.LogError("You didnt make any parking spots. Parking Spots are tagged with the 'NewParkingSpot' Tag.");
        }
        _theParkingSpot.BehaviourInteractiveObject = ParkingSpot.behaviourObject.None;
        Transform position = GetNormalParkingSpotPosition(_currentLevel, _levelNumber, _levelPhase);
        _theParkingSpotTrigger.CarShouldBeFacingTheSameDirection = false;
        _theSpot.transform.position = position.position;
        _theSpot.transform.eulerAngles = position.eulerAngles;
    }

	/// <summary>
	/// True when the candidate is within the inclusive travel band of the reference and is not at
	/// roughly the same position by UtilityFunctions.RoughlyEqual. With bounds 10 and infinity, 12
	/// units passes and 8 fails.
	/// </summary>
	private bool CheckIfWithinDistance(Transform _transform, Transform compareTransform)
	{
		if(UtilityFunctions.RoughlyEqual(_transform.position, compareTransform.position, 0.125f, 3))
		{
			return false;
		}

		float distanceYouTravel = Vector3.Distance(_transform.position, compareTransform.position);
		
		if(distanceYouTravel >= minimalDistanceToTravel && distanceYouTravel <= maximalDistanceToTravel)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same test against the star distance band.
	/// </summary>
	private bool CheckIfCoinWithinDistance(Transform _transform, Transform compareTransform)
	{
		if(UtilityFunctions.RoughlyEqual(_transform.position, compareTransform.position, 0.125f, 3))
		{
			return false;
		}
		
		float distanceYouTravel = Vector3.Distance(_transform.position, compareTransform.position);
		
		if(distanceYouTravel >= minimalDistanceToCoin && distanceYouTravel <= maximalDistanceToCoin)
		{
			return true;
		}
		return false;
	}

	
	/// <summary>
	/// From the second phase on, prefers unused markers within the travel band of the previous
	/// phase's spot; the first phase, or a phase with no match, takes any unused marker. The pick
	/// is removed from unUsedSpots. With none left, a random marker from the full list is returned
	/// with a warning and may repeat one already used in this level.
	/// </summary>
	private Transform GetNormalParkingSpotPosition(Level _level, int _levelNumber, int _levelPhase)
	{	
		int randomint;
		Transform chosenSpot = null;
		if(unUsedSpots.Count > 0){
			
			List<Transform> possiblePoints = new List<Transform>();
			if(_levelPhase > 0){
				Transform prevPoint = _level.TheParkingSpots[_levelPhase - 1].TheParkingSpot.transform;
				for (int i=unUsedSpots.Count - 1;i>=0; i--) {
					Transform checkingPoint = unUsedSpots[i];
					
					if(CheckIfWithinDistance(checkingPoint, prevPoint))
					{
						possiblePoints.Add(checkingPoint);
					}
				}
			}
			if(possiblePoints.Count == 0)
			{
				randomint = UnityEngine.Random.Range(0, unUsedSpots.Count);
				chosenSpot = unUsedSpots[randomint];
			}
			else
			{
				randomint = UnityEngine.Random.Range(0, possiblePoints.Count);
				chosenSpot = possiblePoints[randomint];
			}
		}
		if(chosenSpot != null)
		{
			unUsedSpots.Remove(chosenSpot);
		}
		else 
		{
			Debug.LogWarning("The parking spot of level: " + _levelNumber + ", parkingspot: " + _levelPhase + " is placed at random.");
			randomint = UnityEngine.Random.Range(0 , possibleSpots.Count);
			chosenSpot = possibleSpots[randomint];
		}
		return chosenSpot;
	}

	/// <summary>
	/// Trailer counterpart of GetNormalParkingSpotPosition. The distance reference is the previous
	/// phase's trigger spot, which for trailer phases may sit at the ParkingSpot child rather than
	/// at the marker.
	/// </summary>
	private Transform GetTrailerPosition(Level _level, int _levelNumber, int _levelPhase)
	{
		int randomint;
		Transform chosenSpot = null;
		if(unUsedTrailerSpots.Count > 0){
			
			List<Transform> possiblePoints = new List<Transform>();
			if(_levelPhase > 0){
				Transform prevPoint = _level.TheParkingSpots[_levelPhase - 1].TheParkingSpot.transform;
				for (int i=unUsedTrailerSpots.Count - 1;i>=0; i--) {
					Transform checkingPoint = unUsedTrailerSpots[i];
					
					if(CheckIfWithinDistance(checkingPoint, prevPoint))
					{
						possiblePoints.Add(checkingPoint);
					}
				}
			}
			if(possiblePoints.Count == 0)
			{
				randomint = UnityEngine.Random.Range(0, unUsedTrailerSpots.Count);
				chosenSpot = unUsedTrailerSpots[randomint];
			}
			else
			{
				randomint = UnityEngine.Random.Range(0, possiblePoints.Count);
				chosenSpot = possiblePoints[randomint];
			}
		}
		if(chosenSpot != null)
		{
			unUsedTrailerSpots.Remove(chosenSpot);
		}
		else 
		{
			Debug.LogWarning("The trailer spot of level: " + _levelNumber + ", parkingspot: " + _levelPhase + " is placed at random.");
			randomint = UnityEngine.Random.Range(0 , possibleTrailerSpots.Count);
			chosenSpot = possibleTrailerSpots[randomint];
		}
		return chosenSpot;
	}

	/// <summary>
	/// Measures against a randomly chosen parking spot of this level so stars spread around
	/// different phases. With no match, any unused star marker is taken; once all are used, a
	/// random one is repeated with a warning.
	/// </summary>
	private Transform GetCoinPosition(Level _level, int _levelNumber, int coinNumber)
	{	
        int randomint;
        Transform chosenSpot = null;
		if(unUsedCoinSpots.Count > 0){
			
			List<Transform> possiblePoints = new List<Transform>();
			
			// Relies on every phase being filled, which holds because stars are placed after the
			// phase loop.
			int randomLevelPhase = UnityEngine.Random.Range(0, _level.TheParkingSpots.Length);
			Transform prevPoint = _level.TheParkingSpots[randomLevelPhase].TheParkingSpot.transform;
			
			for (int i=unUsedCoinSpots.Count - 1;i>=0; i--) {
				Transform checkingPoint = unUsedCoinSpots[i];
				
				if(CheckIfCoinWithinDistance(checkingPoint, prevPoint))
				{
					possiblePoints.Add(checkingPoint);
				}
			}
			if(possiblePoints.Count == 0)
			{
				randomint = UnityEngine.Random.Range(0, unUsedCoinSpots.Count);
				chosenSpot = unUsedCoinSpots[randomint];
			}
			else
			{
				randomint = UnityEngine.Random.Range(0, possiblePoints.Count);
				chosenSpot = possiblePoints[randomint];
			}
		}
		if(chosenSpot != null){
			unUsedCoinSpots.Remove(chosenSpot);
		}
		else 
        {
            randomint = UnityEngine.Random.Range(0, possibleCoinSpots.Count);
            chosenSpot = possibleCoinSpots[randomint];
            Debug.LogWarning("Coin: " + coinNumber + " of level: " + _levelNumber + " is placed at random.");
        }
			
		return chosenSpot;

	}

	/// <summary>
	/// Gizmo drawing runs when the Scene view repaints, so this serves as the generation hook; the
	/// flag is cleared first so later repaints do not regenerate.
	/// </summary>
	void OnDrawGizmos()
	{
		if (!CreateLevelsNOW) return;
		CreateLevelsNOW = false;
		if (resetAll) Reset(); else GetParents();
		Generate();
		SetObjectsInactive();
    }

    /// <summary>
    /// Runs only when SetObjectsManuallyInactive is false. It hides spot and star markers and each
    /// trailer marker's ParkingSpot child, but leaves the trailer markers themselves.
    /// </summary>
    private void SetObjectsInactive()
    {
        if (SetObjectsManuallyInactive == false)
        {
            foreach (Transform _transform in possibleSpots)
            {
                UtilityFunctions.ChangeActiveState(_transform.gameObject, false);
            }

            foreach (Transform _transform in possibleCoinSpots)
            {
                UtilityFunctions.ChangeActiveState(_transform.gameObject, false);
            }

            foreach (Transform _transform in possibleTrailerSpots)
            {
                Transform trailerParkingSpot = _transform.Find("ParkingSpot");

                if (trailerParkingSpot != null)
                {
                    UtilityFunctions.ChangeActiveState(trailerParkingSpot.gameObject, false);
                }
            }
        }
        
    }

    /// <summary>
    /// Destroying the manager object also destroys its component and the parents under it, so
    /// Unity's null checks in GetParents treat them as missing and rebuild them all.
    /// </summary>
    private void Reset()
    {
        if (levelManager != null)
        {
            DestroyImmediate(levelManager);
        }

        GetParents();
        
    }

    /// <summary>
    /// Fills in only missing references: the LevelManager object, a TruckParking component on it as
    /// theLevelManager, and the two parents placed under it.
    /// </summary>
    private void GetParents()
    {
        
        if (levelManager == null)
        {
            levelManager = UtilityFunctions.ForceGameObject("LevelManager");
        }

        if (theLevelManager == null)
        {
            theLevelManager = UtilityFunctions.ForceComponent<TruckParking>(levelManager);
        }

        if (parkingSpotsParent == null)
        {
            parkingSpotsParent = UtilityFunctions.ForceGameObject("ParkingSpots");
            parkingSpotsParent.transform.parent = levelManager.transform;

        }

        if (levelObjects == null)
        {
            levelObjects = UtilityFunctions.ForceGameObject("LevelObjects");
            levelObjects.transform.parent = levelManager.transform;

        }

        
    }

    private void Generate()
    {

        // Must precede AddLevel, which loops timesToPark phases and indexes
        // generalBehaviorParkingSpots by phase.
        timesToPark = generalBehaviorParkingSpots.Length;


        SearchForPossibleSpots();

        int startlevel = StartCreatingFromLevel;
        // Exclusive, capped upper bound; start 40, amount 50 and LEVEL_AMOUNT 60 give maxlevel 60,
        // building levels 40-59.
        int maxlevel = ((startlevel + AmountOfLevelsToCreate) < Constants.LEVEL_AMOUNT) ? (startlevel + AmountOfLevelsToCreate) : Constants.LEVEL_AMOUNT;
            
        if(startlevel < 0) startlevel = 0;

        for (int i = startlevel; i < maxlevel ; i++)
        {
            AddLevel(i);
        }
        
    }

	
}
