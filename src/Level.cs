/*
 * Holds one level's stars, optional obstacles prefab and parking spots in play order. Index
 * lookups return null outside the array, e.g. index 6 with the default six spots.
 */
using UnityEngine;
using System;

[Serializable]
public class Level
{
	public GameObject[] Stars;
	public GameObject ObstaclesPrefab;
	public ParkingSpot[] TheParkingSpots = new ParkingSpot[6];
	#region METHODS AND FUNCTIONS
	public ParkingSpot GetParkingSpot(int index)
	{
		if(index >= 0 && index < TheParkingSpots.Length)
		{
			ParkingSpot retval =  TheParkingSpots[index];
			return retval;
		}
		else return null;
		
		
	}
	
	public GameObject GetParkingSpotGameObject(int index)
	{
		ParkingSpot parkingSpot = GetParkingSpot(index);
		if(parkingSpot == null) return null;
		
		return parkingSpot.TheParkingSpot;
		
	}
	#endregion
}
