using UnityEngine;
using System;

[Serializable]
public class ParkingSpot 
{
	public GameObject TheParkingSpot;
	public GameObject[] InteractiveObjects;
	
	/// <summary>
	/// Decides what happens to a spot's InteractiveObjects when that spot is completed.
	/// </summary>
	public enum behaviourObject
	{
		//object order: specificorder you'd like items to show up in
		None,
		SetActivePermanently, 
		SetInactivePermanently, 
		Hook_On_Trailer,
		Hook_Off_Trailer
	}
	
	public behaviourObject BehaviourInteractiveObject; //make sure these are in order of who you interact with them in
}
