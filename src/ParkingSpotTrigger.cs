/*
 * Combines two HitTrigger reports into one parking check. When both hit spots become occupied it
 * tells the level manager, optionally after checking the car's rotation. When either spot empties
 * after both were occupied, it reports that the car left. Start looks up an object named
 * LevelManager if none is assigned.
 */
using UnityEngine;

public class ParkingSpotTrigger : MonoBehaviour {
	
	public BaseParkingLevelManager theLevelManager;
	
	private bool hitSpot1 = false;
	private bool hitSpot2 = false;
	
	
	
	public bool CarShouldBeFacingTheSameDirection = false;
	private bool facingRightDirection = true;
	
	#region METHODS AND FUNCTIONS
	// Use this for initialization
	void Start () 
	{
		//in case we forgot to serialize it
		if(theLevelManager == null)
		{
			GameObject levelManagerGameObject = GameObject.Find("LevelManager");
			if(levelManagerGameObject != null)
			{
				theLevelManager = levelManagerGameObject.GetComponent<BaseParkingLevelManager>();
			}
		}
	}
	
	
	public void EnteredTrigger(HitTrigger.HitSpot hitSpot, bool entered)
	{
		// Taken before the update, so only the change into or out of full occupancy is reported.
		bool oldEnteredAlready = hitSpot1 && hitSpot2;
		switch(hitSpot)
		{
		case HitTrigger.HitSpot.HitSpot1:
			if(hitSpot1 == !entered) hitSpot1 = entered;
			break;
		case HitTrigger.HitSpot.HitSpot2:
			if(hitSpot2 == !entered) hitSpot2 = entered;
			break;
		default:
			return;
		}
		
		if(!oldEnteredAlready && hitSpot1 && hitSpot2) 
		{
			// Rotations within 75 degrees count as facing the right way; when no direction is
			// required, facingRightDirection stays true.
			if(CarShouldBeFacingTheSameDirection)
			{
				if(UtilityFunctions.RoughlyEqualRotations(theLevelManager.TheMainCarScript.MyCar.transform.eulerAngles, 
				                                          this.transform.eulerAngles, 75f, true, true, true))
				{
					facingRightDirection = true;
				}
				else 
				{
					facingRightDirection = false;
				}
			}
			theLevelManager.EnteredBothHitSpots(this.gameObject, facingRightDirection);
		}
		else if(oldEnteredAlready)
		{
			if(!hitSpot1 || !hitSpot2)
			{
				theLevelManager.LeftHitSpots(this.gameObject);
			}
		}
	}
	#endregion
}
