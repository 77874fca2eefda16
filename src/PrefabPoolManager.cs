using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Singleton Class responsible for the Pooling of Prefabs on all screens 
/// </summary>
public class PrefabPoolManager : Singleton<PrefabPoolManager>
{

	// Traffic Car prefabs
	private Dictionary<string, List<TrafficCar>> trafficPool = new Dictionary<string, List<TrafficCar>>();

	#region Generating prefabs
	/// <summary>
	/// Makes the traffic car.
	/// </summary>
	/// <returns>The traffic car.</returns>
	/// <param name="prefab">Prefab.</param>
	public TrafficCar MakeTrafficCar(TrafficCar prefab)
	{	
		// Return null if null argument
		if (prefab == null)
		{
			Debug.LogWarning("Tried to make a traffic car with a null argument.");
			return null;
		}

		// Get name of prefab
		string name = prefab.gameObject.name;


		// Find an inactive car to return
		TrafficCar car = null;

		// Makes List of prefabs with same name if none exists
		if (!trafficPool.ContainsKey(name))
		{
			List<TrafficCar> tempList = new List<TrafficCar>();

			trafficPool.Add(name, tempList);
		}

		List<TrafficCar> prefabList = trafficPool[name];

		// Check an existing car in list to reuse
		foreach (TrafficCar existingCar in prefabList)
		{	
			// Use first car which is inactive
			if (!existingCar.gameObject.activeSelf)
			{	
				// Make it active and reuse it
				existingCar.gameObject.SetActive(true);
				car = existingCar;

				break;
			}
		}

		// Make new prefab if there exists none
		if (car == null)
		{	
			GameObject newCarObject = (GameObject) GameObject.Instantiate(prefab.gameObject);
			// The copy's name is set from the prefab component's name, which Unity takes from the
			// same GameObject.
			newCarObject.name = prefab.name;

			// Parenting under the pool keeps copies in the manager's hierarchy; since the manager
			// is a singleton, they are meant to live as long as it does.
			newCarObject.transform.parent = this.transform;
			// Returns null if the prefab has no TrafficCar on its root, and that null is still
			// added to the list.
			car = newCarObject.GetComponent<TrafficCar>();

			// Add car to list
			prefabList.Add(car);
		}

		// Return car
		return car;
	}
	#endregion

	#region Destroying and Resetting prefabs
	/// <summary>
	/// Removes the traffic car.
	/// </summary>
	/// <param name="existingCar">Existing car.</param>
	public void RemoveTrafficCar(TrafficCar existingCar)
	{	
		// Cars are only disabled, never destroyed, so they stay in the pool for reuse.
		if (existingCar == null) return;

		// Disable
		if (existingCar.gameObject.activeSelf)
		{
			existingCar.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Sets all prefabs to false.
	/// </summary>
	void SetAllPrefabsInactive()
	{
		foreach (KeyValuePair<string, List<TrafficCar>> pair in trafficPool)
		{
			foreach (TrafficCar car in pair.Value)
			{
				// A destroyed car left in a list makes car.gameObject throw here.
				UtilityFunctions.ChangeActiveState(car.gameObject, false);
			}
		}
	}
	#endregion

	#region Callbacks
	/// <summary>
	/// Diactivate all prefabs when the world changes
	/// </summary>
	/// <param name="level">Level.</param>
	void OnLevelWasLoaded(int level)
	{
		SetAllPrefabsInactive ();
	}
	#endregion
}
