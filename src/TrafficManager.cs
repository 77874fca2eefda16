using UnityEngine;
using System.Collections.Generic;

public class TrafficManager : MonoBehaviour 
{
	#region Basic variables
	//Player car transform
	private Transform playerCar;
	//The Waypoints that we need to look at
	[SerializeField]
	private WayPointManager theWayPointManager;
	//All the traffic prefabs
	[SerializeField]
	private TrafficCar[] trafficPrefabs;
	#endregion
	#region Spawning variables
	//Length of the array with the traffic prefabs, cached to optimize the code
	private int trafficPrefabsLength;
	//Every frame we check if there is room for more cars
	[SerializeField]
	private int minAmountOfCars = 10;
	[SerializeField]
	private int maxAmountOfCars = 20;
	private int amountOfCars;
	//Only allow new cars to spawn if the newspawned car is at least this many meters away
	[SerializeField]
	private int minDistanceToSpawn = 20;
	//Only allow new cars to spawn at this distance or further away
	[SerializeField]
	private int maxDistanceToPlayer = 200;
	//Timer to spawn a new car every x seconds
	[SerializeField]
	private float timeTillNextCarSpawns = 5;
	private float baseTimeTillNextCarSpawns;
	#endregion
	private List<TrafficCar> allTrafficCars = new List<TrafficCar> ();

	/// <summary>
	/// This scripts own instance, using the singleton design pattern.
	/// </summary>
	public static TrafficManager Instance { get; private set; }

	/// <summary>
	/// Gets called before the Start function of all scripts. Used to set the own instance.
	/// </summary>
	private void Awake ()
	{
		Instance = this;
	}

	/// <summary>
	/// Used for caching the length of the trafficPrefab array. And to cache the timer to reset it.
	/// </summary>
	private void Start ()
	{
		// With zero prefabs, no car is ever spawned.
		trafficPrefabsLength = trafficPrefabs.Length;
		baseTimeTillNextCarSpawns = timeTillNextCarSpawns;
		// Only logged. With a player set, every waypoint is then either too close or too far, so
		// RandomizeLocation never finds one.
		if (minDistanceToSpawn > maxDistanceToPlayer)
		{
			Debug.LogError ("Minimum distance is bigger than maximum distance. This is not possible.");
		}
	}

	/// <summary>
	/// Set the player car transform, used to determine the amount of traffic
	/// </summary>
	/// <value>The player car.</value>
	public Transform PlayerCar
{
		set
		{
			playerCar = value;
		}
	}

	/// <summary>
	/// Every physics update, update all traffic cars, from last to first in the list,
	/// so the first traffic cars don't get moved from underneath them.
	/// Every physics update check if you need to spawn new cars, instead of beforehand, 
	/// because instantiate causes a spike in performance, and you don't want that do happen every update.
	/// </summary>
	private void FixedUpdate ()
	{
		int counter = allTrafficCars.Count - 1;
		for (int i = counter; i >= 0; i--)
		{
			TrafficCar tempCar = allTrafficCars [i];
			if (CheckIfCarMustBeRemoved (tempCar)) RemoveCar (tempCar);
			else tempCar.CarUpdate ();
		}
		SpawnNewCars ();
	}

	/// <summary>
	/// Checks if the car is too far away
	/// </summary>
	/// <returns><c>true</c>, if car must be removed, <c>false</c> otherwise.</returns>
	/// <param name="car">The car.</param>
	private bool CheckIfCarMustBeRemoved (TrafficCar car)
	{
		// Without a player transform, no car counts as too far away.
		if (playerCar != null && Vector3.Distance (car.transform.position, playerCar.position) > maxDistanceToPlayer)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Removes the car.
	/// </summary>
	/// <param name="car">The car.</param>
	private void RemoveCar (TrafficCar car)
	{
		Singleton<PrefabPoolManager>.Instance.RemoveTrafficCar (car);
		allTrafficCars.Remove (car);
		// amountOfCars must change together with allTrafficCars, because spawning compares the
		// counter, not the list.
		amountOfCars--;
	}

	/// <summary>
	/// Spawns new cars. Until the minimum number of cars in the level has been reach.
	/// If the maximum amount is not reach, and the spawn timer hits zero, spawn a new car
	/// and reset the timer
	/// </summary>
	private void SpawnNewCars ()
	{
		if (trafficPrefabsLength > 0)
		{
			// Fills up to minAmountOfCars in a single call; with 0 cars and a minimum of 10, up to
			// 10 cars appear in one physics step. Stops at the first failure, since each failure
			// already cost 10 random picks.
			for (int i = amountOfCars; i < minAmountOfCars; i++)
			{
				if (!MakeCar ())
				{
					break;
				}
			}
			
			// Between the minimum and maximum, one extra car is added every
			// baseTimeTillNextCarSpawns seconds. The timer only counts down while below the
			// maximum.
			if (amountOfCars < maxAmountOfCars)
			{
				if (timeTillNextCarSpawns > 0)
				{
					timeTillNextCarSpawns -= Time.deltaTime;
					if (timeTillNextCarSpawns <= 0)
					{
						MakeCar ();
						timeTillNextCarSpawns = baseTimeTillNextCarSpawns;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Makes a new car, and initialize it
	/// </summary>
	private bool MakeCar ()
	{
		Waypoint startWayPoint = RandomizeLocation ();
		if (startWayPoint != null)
		{
			TrafficCar tempCar = trafficPrefabs [Random.Range (0, trafficPrefabsLength)];
			// The pool returns the instance to use, and Initialize resets its route and history.
			tempCar = Singleton<PrefabPoolManager>.Instance.MakeTrafficCar (tempCar);
			tempCar.Initialize (startWayPoint, theWayPointManager.laneSize);
			allTrafficCars.Add (tempCar);
			amountOfCars++;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Randomizes the location for a new car. It returns a starting way point
	/// </summary>
	/// <returns>The start point.</returns>
	private Waypoint RandomizeLocation ()
	{
		Waypoint startWayPoint = null;
		int count = theWayPointManager.WaypointList.Count;
		// Up to 10 random picks, returning null if all of them fall outside the min/max distance.
		// Without a player, the first pick is accepted.
		for (int i = 0; i < 10; i++)
		{
			startWayPoint = theWayPointManager.WaypointList [Random.Range (0, count)];
			if (playerCar != null)
			{
				float dist = Vector3.Distance (startWayPoint.transform.position, playerCar.transform.position);
				if (dist < minDistanceToSpawn || dist > maxDistanceToPlayer)
				{
					startWayPoint = null;
				}
			}
			if (startWayPoint != null)
			{
				break;
			}
		}
		return startWayPoint;
	}
}
