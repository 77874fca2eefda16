/*
 * Each physics step reads steering and throttle from the HUD and passes them to the car, but only
 * outside the customize menu and while no popup is shown. While any popup is up, the wheels are
 * zeroed and the body is frozen. It also switches two lens flare objects on or off as brake and
 * reverse lights.
 */
using UnityEngine;

[RequireComponent(typeof (CarController))]
public class CarUserControl : MonoBehaviour
{
	[HideInInspector] public float h;
	[HideInInspector] public float v;
	private CarController car;

	[HideInInspector]
	public bool Braking = false;

	private HUD_CameraScript theHudCameraScript;

	public GameObject LenseFlare_1;
	public GameObject LenseFlare_2;

	private int frameskip  = 0;

	void Awake ()
	{
		car = GetComponent<CarController>();
		
		GameObject uiRoot = UtilityFunctions.SecureGameObjectFind("UI Root");
		if(uiRoot != null)
		{
			theHudCameraScript = uiRoot.GetComponent<HUD_CameraScript>();
		}

	}

	void FixedUpdate ()
	{
		if(Singleton<SaveScore>.Instance.ThePopUpState == SaveScore.PopUpState.NoPopUp)
		{
			frameskip++;
			if(frameskip > 5)
			{
				frameskip = 0;
			}
		}
		if (Application.loadedLevelName != "CustomizeMenu") 
		{
			// pass the input to the car!
			if(Singleton<SaveScore>.Instance.ThePopUpState == SaveScore.PopUpState.Maximized)
			{
				car.ProcessWheels(0);

				// Freezing every constraint holds the car in place until the NoPopUp branch
				// releases it.
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			}
			else if(Singleton<SaveScore>.Instance.ThePopUpState == SaveScore.PopUpState.NoPopUp)
			{
				if(rigidbody != null)
				{
					rigidbody.constraints = RigidbodyConstraints.None;
				}


				// While reversing, both flares stay lit whatever the braking flag says.
				if(car.GoReverse == false)
				{
					if (Braking) 
					{
						LenseFlare_1.SetActive(true);
						LenseFlare_2.SetActive(true);
					} 
					else 
					{
						LenseFlare_1.SetActive(false);
						LenseFlare_2.SetActive(false);
					}
				}
				else
				{
					LenseFlare_1.SetActive(true);
					LenseFlare_2.SetActive(true);
				}


				if (!Singleton<SaveScore>.Instance.level_comp && !Singleton<SaveScore>.Instance.level_failed) {
					v = theHudCameraScript.GetComponent<HUD_CameraScript>().CarThrottle;

					h = theHudCameraScript.GetComponent<HUD_CameraScript>().wheelAngleScaledToOne;
				
					if(car.GoReverse == false)
					{
						// Only when going forward does a negative throttle count as braking, and
						// the flares show this on the next step.
						if (v < 0) {
							Braking = true;
						} else {
							Braking = false;
						}
					}
				
					car.Move (h, v);


				} else {
					// After the level is completed or failed, input is ignored and the braking
					// flag keeps the flares lit.
					Braking = true;
				}
			}
			else
			{
				car.ProcessWheels(0);
				
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;				
			}
		}
	}
}
