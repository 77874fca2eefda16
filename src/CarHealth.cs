/*
 * Lowers the car's health on each collision during play, except against objects with a listed tag,
 * and scales damage linearly with the car's speed relative to its top speed. It then plays a crash
 * sound and reports current and maximum health to the level manager found at wake-up.
 */
using UnityEngine;

[RequireComponent(typeof (CarController))]
public class CarHealth : MonoBehaviour
{
	private BaseParkingLevelManager theLevelManager;
	private CarController car;

	[SerializeField] private string[] dontTakeDamageFromTag = { "Player" };

	[SerializeField] private int minDamageOnCollision = 1;
	[SerializeField] private int maxDamageOnCollision = 30;

	[SerializeField]
	private float health = 100.0f;
	private float maxHealth = 100.0f;

	void Awake ()
	{
		// The inspector value of health becomes the maximum, so the ratio reported to the level
		// manager starts at full.
		maxHealth = health;
		car = GetComponent<CarController> ();
		if (Application.loadedLevel != Constants.CUSTOMIZE_MENU_SCENE_NUMBER) {
			GameObject theLevelManagerObj = UtilityFunctions.SecureGameObjectFind ("LevelManager");
			if (theLevelManagerObj != null) {
				theLevelManager = theLevelManagerObj.GetComponent<BaseParkingLevelManager> ();
			}
		}
	}

	void OnCollisionEnter (Collision _collision)
	{
		if (UtilityFunctions.IsInGame ()) {
			//if car collition with target do not reduce health
			for (int i = 0; i < dontTakeDamageFromTag.Length; i++) {
				if (_collision.gameObject.CompareTag (dontTakeDamageFromTag [i])) {
					return;
				}
			}


			// Speed is taken as an absolute fraction of top speed, so reversing into something
			// hurts as much as driving forward. With the defaults 1 and 30, a crash at half top
			// speed costs 1 + 29 * 0.5 = 15.5.
			float speedPercentage = Mathf.Abs (car.CurrentSpeed) / car.MaxSpeed;
			float damage = minDamageOnCollision + (maxDamageOnCollision - minDamageOnCollision) * speedPercentage;

			health -= damage;

			Singleton<AudioManager>.Instance.PlayCrashSound ();

			if (theLevelManager != null) {

				theLevelManager.CarIsDamaged (health, maxHealth);
			}

		}
	}
}
