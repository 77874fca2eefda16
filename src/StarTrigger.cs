using UnityEngine;

public class StarTrigger : MonoBehaviour 
{
	public BaseParkingLevelManager theLevelManager;
	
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
	
	/// <summary>
	/// Any collider, not only the player, collects the star; EnteredStar ignores stars already
	/// hidden.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
		theLevelManager.EnteredStar(this.gameObject);
	}
}
