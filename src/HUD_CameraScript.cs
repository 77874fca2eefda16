/*
 * Drives the on-screen driving controls and the camera rig's viewing angle. A finger dragged
 * around the wheel widget turns wheelAngle, which is clamped to ±wheelAngleMax and published as
 * wheelAngleScaledToOne in -1..1, while gas and brake callbacks only set flags that FixedUpdate
 * turns into CarThrottle and paddle squash animations. Camera moves are requested by writing
 * GoToWatch; each FixedUpdate, MoveCamera eases the rig toward that side's preset angle and, on
 * arrival, records it in currentWatchingPosition and clears the request. Gear and camera-button
 * clicks pick their next view from currentWatchingPosition. SetTarget must supply the
 * CarController before any gear click, trailer call or TrailerView move, since those read or write
 * it.
 */
using UnityEngine;
public class HUD_CameraScript : MonoBehaviour
{
    /// <summary>
    /// Camera requests: None means no move is pending; Start eases to the Back angle and is
    /// recorded as Back on arrival; TrailerView picks one of two angles by gear mode; every other
    /// value has one preset angle in MoveCamera.
    /// </summary>
    public enum GoToWatchSide
    {
        None,
        TopBack,
        TopFront,
        TopSide,
        Left,
        Right,
        Back,
        Front,
        Finish,
        Start,
        TrailerView,

    }

    public GameObject PauseMenu;

    public GameObject GearBoxO;
    /// <summary>
    /// Set on every FixedUpdate: 1 while gas is held, -1 while only brake is held, 0 otherwise; gas
    /// wins if both are held.
    /// </summary>
    public int CarThrottle;          

    /// <summary>
    /// Last screen position of the finger holding the wheel; only x and y are used in the angle
    /// math.
    /// </summary>
    public Vector3 Tend;
    public GameObject NGUIwheel;

    public Camera UIcam;
    public GameObject GarageMiddleLayer;
    public GameObject GarageTopLayer;

    /// <summary>
    /// Steering output in -1..1, with the opposite sign to wheelAngle; for example wheelAngle 250
    /// with wheelAngleMax 500 gives -0.5.
    /// </summary>
    public float wheelAngleScaledToOne;

    /// <summary>
    /// Parent of the main camera; MoveCamera rotates this rig, not the camera itself.
    /// </summary>
    private Transform cam;
    private Camera cam_script;

    private GameObject GasButton;
    /// <summary>
    /// Resting heights read in Start; a held paddle squashes to three quarters of its height and
    /// grows back when released.
    /// </summary>
    private int GasPaddleHeight;
    private GameObject BrakeButton;
    private int BrakePaddleHeight;
    private GameObject CamObject;
    /// <summary>
    /// Resting size of the camera button; a click shrinks it to four fifths and then lets it grow
    /// back.
    /// </summary>
    private int CamHeight;
    private int CamWidth;

    /// <summary>
    /// True while the camera button is shrinking; set by OnClickCarCam and cleared once either
    /// dimension reaches its four-fifths floor.
    /// </summary>
    private bool CamMovingCenter;

    private MainCarScript carMainScript;
    private CarController carController;

    /// <summary>
    /// Fraction of the remaining angle the rig covers per FixedUpdate step, before the per-target
    /// modifier.
    /// </summary>
    [HideInInspector]
    public float CamSpeed = 0.15f;


    /// <summary>
    /// Angles that MainCarScript.CameraFunction applies to the inner camera pivot when the Start
    /// view is requested.
    /// </summary>
    public Vector3 startCamPosition = new Vector3(77, 180, 360);
    /// <summary>
    /// Preset local Euler angles, in degrees, for the camera rig, one per watch side; the trailer
    /// view has two, chosen by gear mode.
    /// </summary>
    private Vector3 PosTopFront = new Vector3(70, 180, 0);
    private Vector3 PosTopBack = new Vector3(25, 0, 0);
    private Vector3 PosTopSide = new Vector3(54.5f, 0, 180);
    private Vector3 PosLeft = new Vector3(30, 65, 320);
    private Vector3 PosRight = new Vector3(30, 290, 40);
    private Vector3 PosBack = new Vector3(0, 0, 0);
    private Vector3 PosFront = new Vector3(40, 180, 0);
    private Vector3 PosFinish = new Vector3(58, 92, -50);
    private Vector3 PosTrailerView = new Vector3(1, 0, 0);
    private Vector3 PosTrailerView2 = new Vector3(48, 243, 32);

    /// <summary>
    /// Last view the rig arrived at; it starts as None, and while it is None or a side with no
    /// click branch, gear and camera clicks change no view.
    /// </summary>
    private GoToWatchSide currentWatchingPosition = GoToWatchSide.None;
    private GoToWatchSide goToWatch = GoToWatchSide.None;

    /// <summary>
    /// Once Finish is requested the setter ignores every later write, so the finish move cannot be
    /// overridden; only MoveCamera, writing the field directly on arrival, clears it.
    /// </summary>
    public GoToWatchSide GoToWatch
    {
        get
        {
            return goToWatch;
        }
        set
        {
            if (goToWatch != GoToWatchSide.Finish)
            {
                goToWatch = value;
            }
        }
    }

    /// <summary>
    /// Set by GoToTrailerView and cleared by LeaveTrailerView; decides whether shifting out of the
    /// Front view goes to TrailerView or Back.
    /// </summary>
    private bool trailerView = false;

    public Vector3 StartCamPosition
    {
        get { return startCamPosition; }
        set
        {
            Debug.Log(value);
            startCamPosition = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Screen-space centre of the wheel widget, computed once through the UI camera, so touches
        // are compared in screen pixels against its position at Start.
        wheelCenter = UIcam.WorldToScreenPoint(NGUIwheel.GetComponent<UIWidget>().worldCenter);

        cam_script = Camera.main;
        // The rotation target is the main camera's parent, so the camera keeps its own local
        // offset inside the rig.
        cam = cam_script.transform.parent;

        // GameObject.Find returns null for missing or inactive objects, so these objects must
        // exist and be active at Start or the next GetComponent call throws.
        GasButton = GameObject.Find("gasbg");
        GasPaddleHeight = GasButton.GetComponent<UISprite>().height;

        BrakeButton = GameObject.Find("brakebg");
        BrakePaddleHeight = BrakeButton.GetComponent<UISprite>().height;

        CamObject = GameObject.Find("CamTop").transform.Find("bg").gameObject;
        CamHeight = CamObject.GetComponent<UISprite>().height;
        CamWidth = CamObject.GetComponent<UISprite>().width;


    }


    //These are all variables that we use for the steering wheelCam

    public float wheelAngleMax = 500;
    /// <summary>
    /// Degrees per second, so at 1000 and 50 frames per second the wheel returns about 20 degrees
    /// per frame.
    /// </summary>
    public float speedRotateBack = 1000;//Angle to substract from the wheel if you release it
    private Vector3 wheelCenter;
    private float wheelAngle;
    private float wheelOldAngle;
    /// <summary>
    /// -1 while no finger holds the wheel; Update only follows the touch with this fingerId.
    /// </summary>
    private int SteeringWheelTouchID = -1;

    /// <summary>
    /// Set and cleared only by the press and release callbacks below; Update and FixedUpdate read
    /// them.
    /// </summary>
    private bool IsBraking = false;
    private bool IsGas = false;
    private bool IsSteering = false;

    // Update is called once per frame
    void Update()
    {

        // If the tracked finger is not among the current touches, Tend keeps its last value and
        // the wheel holds still.
        if (IsSteering)
        {
            //Obtain the current position of the finger that is touching the wheel
            foreach (Touch myTouch in Input.touches)
            {
                if (myTouch.fingerId == SteeringWheelTouchID)
                {
                    Tend = myTouch.position;
                }
            }

            // The angle must be updated before the widget is rotated so the sprite and output show
            // this frame's turn.
            doSteeringCalculations();
            doSteeringWidgetRotation();

            wheelOldAngle = Vector2.Angle(Vector2.up, new Vector3(Tend.x - wheelCenter.x, Tend.y - wheelCenter.y, 0));


        }
        else
        {
            // With no finger on the wheel it springs back toward zero.
            resetWheel();
        }


    }


    /// <summary>
    /// Vector2.Angle gives the unsigned angle, 0 to 180, between straight up and the finger; its
    /// change is subtracted on the right half and added on the left, so a clockwise drag lowers
    /// wheelAngle on either side. Example: on the right going from 30 to 50 gives -20; on the left
    /// going from 150 to 130 gives +(-20). The unsigned angle is equal on both sides of the
    /// vertical axis, so crossing it causes no jump.
    /// </summary>
    private void doSteeringCalculations()
    {

        float newAngle = Vector2.Angle(Vector2.up, new Vector3(Tend.x - wheelCenter.x, Tend.y - wheelCenter.y, 0));

        // Inside a 10-pixel radius of the centre no turn is applied, but the baseline below is
        // still updated.
        if (Vector2.Distance(new Vector2(Tend.x, Tend.y), new Vector2(wheelCenter.x, wheelCenter.y)) > 10)//Angle Direction based on a 10 pixel area around the center
        {
            if (Tend.x > wheelCenter.x)
            {
                wheelAngle -= (newAngle - wheelOldAngle);
            }
            else
            {
                wheelAngle += (newAngle - wheelOldAngle);
            }
        }

        // Clamp to ±wheelAngleMax; with the default 500 the wheel can turn more than a full circle
        // each way.
        if (wheelAngle > wheelAngleMax)
        {
            wheelAngle = wheelAngleMax;
        }
        else if (wheelAngle < -wheelAngleMax)
        {
            wheelAngle = -wheelAngleMax;
        }

        wheelOldAngle = newAngle;


    }

    /// <summary>
    /// Applies wheelAngle as the sprite's z rotation and divides by wheelAngleMax; for example
    /// wheelAngle 500 shows the sprite at 500 degrees and gives an output of -1.
    /// </summary>
    private void doSteeringWidgetRotation()//Does the rotation of the sprite and extracts the value corresponding -1 to 1
    {
        NGUIwheel.transform.rotation = Quaternion.Euler(0, 0, wheelAngle);

        if (wheelAngle != 0)
        {
            wheelAngleScaledToOne = -wheelAngle / wheelAngleMax;
        }
        else
        {
            wheelAngleScaledToOne = 0;

        }

    }

    /// <summary>
    /// Moves the wheel linearly toward zero by speedRotateBack times deltaTime, snapping to zero
    /// when the step would overshoot. The widget is drawn before the step, so it lags one frame;
    /// for example wheelAngle 15 with a step of 20 is set to 0 and returns, and the next frame's
    /// else branch refreshes the widget and zeroes the output.
    /// </summary>
    private void resetWheel()//Does the rotation of the sprite if not being pressed
    {
        if (!Mathf.Approximately(0, wheelAngle))
        {
            doSteeringWidgetRotation();
            float deltaAngle = speedRotateBack * Time.deltaTime;
            if (Mathf.Abs(deltaAngle) > Mathf.Abs(wheelAngle))
            {
                wheelAngle = 0;
                return;
            }

            if (wheelAngle > 0)
            {
                wheelAngle -= deltaAngle;
            }
            else
            {
                wheelAngle += deltaAngle;
            }


        }
        else
        {
            wheelAngle = 0;
            wheelAngleScaledToOne = 0;
            doSteeringWidgetRotation();
        }


    }


    /// <summary>
    /// Camera easing and the 6-unit size changes below run per fixed step, so their pace does not
    /// follow the frame rate.
    /// </summary>
    void FixedUpdate()//Use FixedUpdate so we dont depend on the framerate for touch detection
    {
        MoveCamera();

        // Both dimensions shrink by 6 per step until either reaches its floor; in that same step
        // the flag clears and the block below starts growing them back. Example: CamHeight 100 has
        // a floor of 80 and goes 100, 94, 88, 82, then 76 clamped to 80, then 86.
        if (CamMovingCenter)
        {
            CamObject.GetComponent<UISprite>().height -= 6;
            if (CamObject.GetComponent<UISprite>().height < CamHeight - (CamHeight / 5))
            {
                CamObject.GetComponent<UISprite>().height = CamHeight - (CamHeight / 5);
                CamMovingCenter = false;
            }

            CamObject.GetComponent<UISprite>().width -= 6;
            if (CamObject.GetComponent<UISprite>().width < CamWidth - (CamWidth / 5))
            {
                CamObject.GetComponent<UISprite>().width = CamWidth - (CamWidth / 5);
                CamMovingCenter = false;
            }
        }
        if (!CamMovingCenter)
        {
            // A centred pivot keeps the resize symmetric about the button's middle.
            CamObject.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;

            // Grows back to the resting size, clamped; once at rest this does nothing.
            CamObject.GetComponent<UISprite>().height += 6;
            if (CamObject.GetComponent<UISprite>().height > CamHeight)
            {
                CamObject.GetComponent<UISprite>().height = CamHeight;
            }

            CamObject.GetComponent<UISprite>().width += 6;
            if (CamObject.GetComponent<UISprite>().width > CamWidth)
            {
                CamObject.GetComponent<UISprite>().width = CamWidth;
            }
        }


        // Gas is checked first, so it wins over brake. Example: GasPaddleHeight 120 has a floor of
        // 90, reached in 5 steps of 6.
        if (IsGas)
        {
            GasButton.GetComponent<UISprite>().height -= 6;
            if (GasButton.GetComponent<UISprite>().height < GasPaddleHeight - (GasPaddleHeight / 4))
            {
                GasButton.GetComponent<UISprite>().height = GasPaddleHeight - (GasPaddleHeight / 4);
            }

            BrakeButton.GetComponent<UISprite>().height += 6;
            if (BrakeButton.GetComponent<UISprite>().height > BrakePaddleHeight)
            {
                BrakeButton.GetComponent<UISprite>().height = BrakePaddleHeight;
            }
            CarThrottle = 1;
        }
        else if (IsBraking)
        {
            // Braking mirrors the gas case: the brake paddle squashes and the gas paddle grows
            // back.
            CarThrottle = -1;

            GasButton.GetComponent<UISprite>().height += 6;
            if (GasButton.GetComponent<UISprite>().height > GasPaddleHeight)
            {
                GasButton.GetComponent<UISprite>().height = GasPaddleHeight;
            }

            BrakeButton.GetComponent<UISprite>().height -= 6;
            if (BrakeButton.GetComponent<UISprite>().height < BrakePaddleHeight - (BrakePaddleHeight / 4))
            {
                BrakeButton.GetComponent<UISprite>().height = BrakePaddleHeight - (BrakePaddleHeight / 4);
            }
        }
        else
        {
            // With neither held, both paddles grow back to rest and the throttle is zero.
            CarThrottle = 0;

            GasButton.GetComponent<UISprite>().height += 6;
            if (GasButton.GetComponent<UISprite>().height > GasPaddleHeight)
            {
                GasButton.GetComponent<UISprite>().height = GasPaddleHeight;
            }

            BrakeButton.GetComponent<UISprite>().height += 6;
            if (BrakeButton.GetComponent<UISprite>().height > BrakePaddleHeight)
            {
                BrakeButton.GetComponent<UISprite>().height = BrakePaddleHeight;
            }
        }
    }

    /// <summary>
    /// The press and release callbacks only set flags; FixedUpdate turns them into throttle and
    /// paddle animation.
    /// </summary>
    public void OnGasPress()
    {
        IsGas = true;
    }

    public void OnGasRelease()
    {
        IsGas = false;
    }


    public void OnBrakePress()
    {
        IsBraking = true;
    }

    public void OnBrakeRelease()
    {
        IsBraking = false;
    }


    public AudioClip SwitchGear;
    public AudioClip SwitchGearCrack;

    /// <summary>
    /// Takes the fingerId of a touch in the Began phase this frame; if several began, the last one
    /// in Input.touches wins, and if none did, the ID keeps its earlier value.
    /// </summary>
    public void OnPressSteeringWheel()
    {
        IsSteering = true;
        foreach (Touch myTouch in Input.touches)
        {
            if (myTouch.phase == TouchPhase.Began)
            {
                SteeringWheelTouchID = myTouch.fingerId;
                // The new grip's angle, so the first frame turns the wheel from where it is held.
                wheelOldAngle = Vector2.Angle(Vector2.up, new Vector3(myTouch.position.x - wheelCenter.x, myTouch.position.y - wheelCenter.y, 0));
            }
        }

    }

    /// <summary>
    /// Dropping the ID and flag makes Update call resetWheel from the next frame on.
    /// </summary>
    public void OnReleaseSteeringWheel()
    {
        IsSteering = false;
        SteeringWheelTouchID = -1;
    }


    /// <summary>
    /// Only while the level is neither completed nor failed. Near standstill a click swaps the
    /// camera to the facing view and sets GearMode 1 (drive) or 2 (reverse) with the matching
    /// sprite: TopFront to TopBack in drive, TopBack to TopFront in reverse, Back or TrailerView to
    /// Front in reverse, Front to TrailerView or Back in drive. When moving, only a half-volume
    /// crack sound plays.
    /// </summary>
    public void OnClickGear()
    {
        if (
            !(Singleton<SaveScore>.Instance.level_comp) &&
            !(Singleton<SaveScore>.Instance.level_failed)
            )
        {
            // The speed must be strictly inside -0.5 to 0.5; exactly 0.5 counts as moving.
            if (carController.CurrentSpeed < 0.5f && carController.CurrentSpeed > -0.5f)
            {

                if (currentWatchingPosition == GoToWatchSide.TopFront)
                {
                    GoToWatch = GoToWatchSide.TopBack;
                    carController.GearMode = 1;
                    GearBoxO.GetComponent<UISprite>().spriteName = "drive";

                }
                else if (currentWatchingPosition == GoToWatchSide.TopBack)
                {
                    GoToWatch = GoToWatchSide.TopFront;
                    carController.GearMode = 2;
                    GearBoxO.GetComponent<UISprite>().spriteName = "reverse";

                }
                else if ((currentWatchingPosition == GoToWatchSide.Back) ||
                    (currentWatchingPosition == GoToWatchSide.TrailerView))
                {
                    GoToWatch = GoToWatchSide.Front;
                    carController.GearMode = 2;
                    GearBoxO.GetComponent<UISprite>().spriteName = "reverse";
                }
                else if (currentWatchingPosition == GoToWatchSide.Front)
                {
                    if (trailerView)
                    {
                        GoToWatch = GoToWatchSide.TrailerView;
                    }
                    else
                    {
                        GoToWatch = GoToWatchSide.Back;
                    }
                    carController.GearMode = 1;
                    GearBoxO.GetComponent<UISprite>().spriteName = "drive";

                }

                // The shift sound plays even when the current view matched no branch and nothing
                // changed.
                Singleton<AudioManager>.Instance.PlaySound(SwitchGear,
                        AudioManager.TypeOfSound.SoundEffect,
                        AudioManager.SoundBehavior.Ignore_If_Same_Sound_Is_Playing
                    );

            }
            else
            {
                Singleton<AudioManager>.Instance.PlaySoundChangeVolume(SwitchGearCrack,
                        AudioManager.TypeOfSound.SoundEffect,
                        AudioManager.SoundBehavior.Ignore_If_Same_Sound_Is_Playing,
                        0.5f);
            }
        }


    }

    /// <summary>
    /// Forcing GearMode 1 makes MoveCamera use the first trailer angle, PosTrailerView.
    /// </summary>
    public void GoToTrailerView()
    {
        trailerView = true;
        GoToWatch = GoToWatchSide.TrailerView;
        carController.GearMode = 1;
        GearBoxO.GetComponent<UISprite>().spriteName = "Drivingstick_R";
    }

    /// <summary>
    /// Returns to the plain Back view in drive and clears the flag, so a later shift out of Front
    /// goes to Back.
    /// </summary>
    public void LeaveTrailerView()
    {
        trailerView = false;
        GoToWatch = GoToWatchSide.Back;
        carController.GearMode = 1;
        GearBoxO.GetComponent<UISprite>().spriteName = "Drivingstick_R";
    }

    /// <summary>
    /// Acts only with no popup open and no camera move pending, reading the field directly. It
    /// toggles between the top and close views: TopFront goes to Front and TopBack to Back,
    /// disabling TouchCameraOrbit on the rig; Back goes to TopBack and Front to TopFront, enabling
    /// it again. The button animation and click sound run even when no branch matches. The
    /// component is found by name, so if it is absent the cast gives null and setting enabled
    /// throws.
    /// </summary>
    public void OnClickCarCam()
    {
        if (Singleton<SaveScore>.Instance.ThePopUpState == SaveScore.PopUpState.NoPopUp
            && ( goToWatch == GoToWatchSide.None))
        {
            CamMovingCenter = true;

            if (currentWatchingPosition == GoToWatchSide.TopFront)
            {
                GoToWatch = GoToWatchSide.Front;
                MonoBehaviour scriptC = Camera.main.transform.parent.GetComponent("TouchCameraOrbit") as MonoBehaviour;
                scriptC.enabled = false;//We disable the touch camera rotation script so CameraRotation does not interfere
            }
            else if (currentWatchingPosition == GoToWatchSide.TopBack)
            {
                GoToWatch = GoToWatchSide.Back;
                MonoBehaviour scriptC = Camera.main.transform.parent.GetComponent("TouchCameraOrbit") as MonoBehaviour;
                scriptC.enabled = false;//We disable the touch camera rotation script so CameraRotation does not interfere
            }
            else if (currentWatchingPosition == GoToWatchSide.Back)
            {
                GoToWatch = GoToWatchSide.TopBack;
                (Camera.main.transform.parent.GetComponent("TouchCameraOrbit") as MonoBehaviour).enabled = true;
            }
            else if (currentWatchingPosition == GoToWatchSide.Front)
            {
                GoToWatch = GoToWatchSide.TopFront;
                (Camera.main.transform.parent.GetComponent("TouchCameraOrbit") as MonoBehaviour).enabled = true;
            }

            Singleton<AudioManager>.Instance.PlayClickSound();
        }
    }

    /// <summary>
    /// Returns new absolute angles, not a delta: each axis moves by LerpAngle from the rig's
    /// current angle toward the target, covering CamSpeed times speedModifier of the gap along the
    /// shorter way round. Example: y at 350 toward 10 with t 0.15 gives 353. Each step covers a
    /// fixed fraction of what remains, so the target is approached but not hit exactly, which is
    /// why MoveCamera checks arrival with RoughlyEqual.
    /// </summary>
    Vector3 CheckHowMuchTheCameraMustBeMoved(Vector3 requiredAngle, float speedModifier,
                                                          float margin = 1.5f)
    {
        Vector3 moveAmount = Vector3.zero;

        moveAmount.x = Mathf.LerpAngle(cam.transform.localEulerAngles.x,
                                               requiredAngle.x,
                                               CamSpeed * speedModifier);
        moveAmount.y = Mathf.LerpAngle(cam.transform.localEulerAngles.y,
                                               requiredAngle.y,
                                               CamSpeed * speedModifier);
        moveAmount.z = Mathf.LerpAngle(cam.transform.localEulerAngles.z,
                                               requiredAngle.z,
                                               CamSpeed * speedModifier);

        return moveAmount; //It is not as complicated as it seems, only uses Lerp for the angle to use as a speed manager.
    }


    /// <summary>
    /// Each FixedUpdate, eases the rig toward the preset of the pending request; once
    /// UtilityFunctions.RoughlyEqual accepts the current angles with that case's arguments, the
    /// view is recorded and the request cleared through the field, which also lifts the Finish
    /// lock.
    /// </summary>
    void MoveCamera()
    {
        switch (GoToWatch)
        {
            // Finish moves at a quarter speed and on arrival opens the game-over screen through
            // the GamePopUpScript on this object.
            case GoToWatchSide.Finish:
                cam.localEulerAngles = CheckHowMuchTheCameraMustBeMoved(PosFinish, 0.25f);
                if (UtilityFunctions.RoughlyEqual(cam.transform.localEulerAngles, PosFinish, 3f, 1))
                {
                    currentWatchingPosition = goToWatch;
                    goToWatch = GoToWatchSide.None;
                    transform.GetComponent<GamePopUpScript>().ShowGameOverScreen();
                }
                break;
            // Start reuses the Back angle and records Back, so the following clicks see a view
            // they handle.
            case GoToWatchSide.Start:
                cam.localEulerAngles = CheckHowMuchTheCameraMustBeMoved(PosBack, 1f);
                if (UtilityFunctions.RoughlyEqual(cam.transform.localEulerAngles, PosBack, 1.5f, 3))
                {
                    currentWatchingPosition = GoToWatchSide.Back;
                    goToWatch = GoToWatchSide.None;
                }
                break;
            case GoToWatchSide.TopFront:
                cam.localEulerAngles = CheckHowMuchTheCameraMustBeMoved(PosTopFront, 1f);
                if (UtilityFunctions.RoughlyEqual(cam.transform.localEulerAngles, PosTopFront, 1.5f, 3))
                {
                    currentWatchingPosition = goToWatch;
                    goToWatch = GoToWatchSide.None;
                }
                break;
            case GoToWatchSide.TopBack:
                cam.localEulerAngles = CheckHowMuchTheCameraMustBeMoved(PosTopBack, 1f);
                if (UtilityFunctions.RoughlyEqual(cam.transform.localEulerAngles, PosTopBack, 1.5f, 3))
                {
                    currentWatchingPosition = goToWatch;
                    goToWatch = GoToWatchSide.None;
                }
                break;
            case GoToWatchSide.TopSide:
                cam.localEulerAngles = CheckHowMuchTheCameraMustBeMoved(PosTopSide, 1f);
                if (UtilityFunctions.RoughlyEqual(cam.transform.localEulerAngles, PosTopSide, 1.5f, 1))
                {
                    currentWatchingPosition = goToWatch;
                    goToWatch = GoToWatchSide.None;
                }
                break;
            // Any gear mode other than 1 or 2 leaves the TrailerView request pending without
            // moving the rig.
            case GoToWatchSide.TrailerView:
                if (carController.GearMode == 1)
                {
                    //AUTOMATIC TRAILER VIEW
                    cam.localEulerAngles = CheckHowMuchTheCameraMustBeMoved(PosTrailerView, 1f);
                    if (UtilityFunctions.RoughlyEqual(cam.transform.localEulerAngles, PosTrailerView, 1.5f, 3))
                    {
                        currentWatchingPosition = goToWatch;
                        goToWatch = GoToWatchSide.None;
                    }
                }
                else if (carController.GearMode == 2)
                {
                    //MANUAL TRAILER VIEW
                    cam.localEulerAngles = CheckHowMuchTheCameraMustBeMoved(PosTrailerView2, 1f);
                    if (UtilityFunctions.RoughlyEqual(cam.transform.localEulerAngles, PosTrailerView2, 1.5f, 3))
                    {
                        currentWatchingPosition = goToWatch;
                        goToWatch = GoToWatchSide.None;
                    }
                }

                break;
            case GoToWatchSide.Left:
                cam.localEulerAngles = CheckHowMuchTheCameraMustBeMoved(PosLeft, 1f);
                if (UtilityFunctions.RoughlyEqual(cam.transform.localEulerAngles, PosLeft, 1.5f, 3))
                {
                    currentWatchingPosition = goToWatch;
                    goToWatch = GoToWatchSide.None;
                }
                break;
            case GoToWatchSide.Right:
                cam.localEulerAngles = CheckHowMuchTheCameraMustBeMoved(PosRight, 1f);
                if (UtilityFunctions.RoughlyEqual(cam.transform.localEulerAngles, PosRight, 1.5f, 3))
                {
                    currentWatchingPosition = goToWatch;
                    goToWatch = GoToWatchSide.None;
                }
                break;
            case GoToWatchSide.Back:
                cam.localEulerAngles = CheckHowMuchTheCameraMustBeMoved(PosBack, 1f);
                if (UtilityFunctions.RoughlyEqual(cam.transform.localEulerAngles, PosBack, 1.5f, 3))
                {
                    currentWatchingPosition = goToWatch;
                    goToWatch = GoToWatchSide.None;
                }
                break;
            case GoToWatchSide.Front:
                cam.localEulerAngles = CheckHowMuchTheCameraMustBeMoved(PosFront, 1f);
                if (UtilityFunctions.RoughlyEqual(cam.transform.localEulerAngles, PosFront, 1.5f, 3))
                {
                    currentWatchingPosition = goToWatch;
                    goToWatch = GoToWatchSide.None;
                }
                break;
            // Idle: no move pending.
            case GoToWatchSide.None:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Zeroes the steering values only; IsSteering and the touch ID are left as they are.
    /// </summary>
    public void reset()
    {
        wheelAngleScaledToOne = 0;
        wheelAngle = 0;
        wheelOldAngle = 0;
    }

    /// <summary>
    /// A null argument is logged and leaves the earlier reference in place.
    /// </summary>
    public void SetTarget(MainCarScript _mainCarScript, CarController _carController)
    {
        if (_mainCarScript != null)
        {
            carMainScript = _mainCarScript;
        }
        else
        {
            Debug.LogError("MainCarScript is null.");
        }

        if (_carController != null)
        {
            carController = _carController;

        }
        else
        {
            Debug.LogError("Car Controller is null.");
        }
    }


}
