/*
 * Spawns the player's car at scene start and links it to the HUD and level. Start creates the car
 * through CustomizationManager, registers it with TrafficManager, caches its rigidbody and Joint
 * child, hands it to the HUD_CameraScript on UI Root, and requests the Start camera view. It then
 * places the car on the level's first parking spot and enables the driving components. If UI Root
 * or its HUD script is missing, no target is set and no camera move is requested.
 */
using UnityEngine;

public class MainCarScript : MonoBehaviour
{
    public bool ActivateFlashBack = false;
    [HideInInspector]
    public bool FlashBackCrash;
    [HideInInspector]
    public bool FlashBackDrive;
    [HideInInspector]
    public bool FBD;
    [HideInInspector]
    public Texture2D APzero;

    GameObject myCar = null;
    public GameObject MyCar
    {
        get
        {
           return myCar;
        }
    }

    Rigidbody carRigidBody = null;
    public Rigidbody CarRigidBody
    {
        get { return carRigidBody; }
    }

    Transform carJoint = null;
    public Transform CarJoint
    {
        get { return carJoint; }
    }

    private HUD_CameraScript myCameraScript = null;

    private BaseParkingLevelManager theLevelManager = null;

    // Use this for initialization
    void Start()
    {
        // The star count is reset each time this object starts.
        Singleton<SaveScore>.Instance.StarsCollected = 0;

        myCar = Singleton<CustomizationManager>.Instance.InstantiateCar();

        TrafficManager.Instance.PlayerCar = myCar.transform;


        carRigidBody = UtilityFunctions.GetSafeComponent<Rigidbody>(myCar);
        carJoint = myCar.transform.Find("Joint");

        GameObject theUIRoot = UtilityFunctions.SecureGameObjectFind("UI Root");

        if (theUIRoot != null)
        {
            myCameraScript = theUIRoot.GetComponent<HUD_CameraScript>();

            if (myCameraScript == null)
            {
                Debug.LogError("No Hud CameraScript was found.");
            }
            else
            {
                // SetTarget gives the HUD the CarController that gear clicks and trailer views
                // use.
                myCameraScript.SetTarget(this, MyCar.GetComponent<CarController>());
                CameraFunction(HUD_CameraScript.GoToWatchSide.Start);
            }
        }

        // The same variable is reused for the level manager lookup.
        theUIRoot = UtilityFunctions.SecureGameObjectFind("LevelManager");
        GameObject tempArrow;
        if (theUIRoot != null)
        {
            theLevelManager = theUIRoot.GetComponent<BaseParkingLevelManager>();

            if (theLevelManager != null)
            {
                tempArrow = UtilityFunctions.SecureGameObjectFind("Arrow");
                theLevelManager.SetDirectionalArrow(tempArrow.GetComponent<DirectionalArrow>());

                SetCarPosition();
            }


        }


        CarFunction(true);

    }

    /// <summary>
    /// Enables or disables the driving, input and audio components by SET, but always shows the
    /// Arrow and always frees the rigidbody's constraints and turns on gravity, even when SET is
    /// false.
    /// </summary>
    public void CarFunction(bool SET)
    {
        GameObject theArrowAlert = UtilityFunctions.SecureGameObjectFind("Arrow");
        if (theArrowAlert != null)
        {
            theArrowAlert.renderer.enabled = true;
        }

        MyCar.GetComponent<CarController>().enabled = SET;
        MyCar.GetComponent<CarUserControl>().enabled = SET;
        MyCar.GetComponent<CarAudio>().enabled = SET;
        MyCar.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        MyCar.GetComponent<Rigidbody>().useGravity = true;

    }

    /// <summary>
    /// Start also snaps the inner Pivot under Car Camera Rig1 to StartCamPosition; every value goes
    /// through the GoToWatch setter, so a pending Finish ignores it.
    /// </summary>
    public void CameraFunction(HUD_CameraScript.GoToWatchSide direction)
    {
        switch (direction)
        {
            case HUD_CameraScript.GoToWatchSide.Start:
                myCameraScript.GoToWatch = myCameraScript.GoToWatch = direction;
                transform.Find("Car Camera Rig1").Find("Pivot").Find("Pivot").localEulerAngles = myCameraScript.StartCamPosition;
                break;
            default:
                myCameraScript.GoToWatch = direction;
                break;
        }
    }




    /// <summary>
    /// Copies position and rotation from parking spot 0 and counts a park only when that spot
    /// exists.
    /// </summary>
    void SetCarPosition()
    {
        if (theLevelManager != null)
        {
            GameObject tempGO = theLevelManager.GetLevel().GetParkingSpotGameObject(0);
            if (tempGO != null)
            {
                myCar.transform.position = tempGO.transform.position;
                myCar.transform.eulerAngles = tempGO.transform.eulerAngles;
                theLevelManager.TimesParked++;
            }
        }
    }


}
