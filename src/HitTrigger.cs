/*
 * Counts Player-tagged colliders inside this trigger and tells its ParkingSpotTrigger only on the
 * edges. It reports entered when the count goes from zero to one, and left when the count falls
 * back to zero. A car with several colliders therefore gives one report per entry.
 */
using UnityEngine;

public class HitTrigger : MonoBehaviour {
	
	public enum HitSpot 
	{
		None,
		HitSpot1,
		HitSpot2
	}
	
	[SerializeField]
	private ParkingSpotTrigger myParkingSpotTrigger;
	
	
	private int previousAmountOfTriggersEntered = 0;
	private int amountOfTriggersEntered = 0;
	
	[SerializeField]
	private HitSpot myHitSpot;
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.tag != "Player")
		{
			return;
		}
		
		amountOfTriggersEntered++;
		
		
		if(previousAmountOfTriggersEntered <= 0 && amountOfTriggersEntered > 0)
		{
			myParkingSpotTrigger.EnteredTrigger(myHitSpot, true);
		}
		
		previousAmountOfTriggersEntered++;
		
		
	}
	
	private void OnTriggerExit(Collider other)
	{
		if(other.tag != "Player")
		{
			return;
		}
		
		amountOfTriggersEntered--;
		
		
		if(previousAmountOfTriggersEntered > 0 && amountOfTriggersEntered <= 0)
		{
			myParkingSpotTrigger.EnteredTrigger(myHitSpot, false);
		}
		
		previousAmountOfTriggersEntered--;
	}
}
