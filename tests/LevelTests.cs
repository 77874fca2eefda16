// Scene 4 built as the level would hold it, played through the scripts' own Start,
// Update and FixedUpdate after the start scene; the car is driven with the HUD's pedals and wheel.
using System;
using System.Collections;
using UnityEngine;
using Xunit;

public class LevelTests : EngineTest
{
	/// <summary>
	/// The manager holds this many levels, and only the last is filled. CurrentLevel 5 therefore
	/// selects LevelArray[4].
	/// </summary>
	int level = 5;
	/// <summary>
	/// Z positions of the spots along the car's path. The car starts on the first spot at the
	/// origin, and tests replace the array before Play.
	/// </summary>
	float[] spotZ = { 0, 15, 30 };
	/// <summary>
	/// Runs at the end of BuildLevel, after the level objects exist and before any Start, so a test
	/// can alter them.
	/// </summary>
	Action extra;
	Level lvl;
	GameObject[] spot;
	GameObject star, arrow, car, pivot, truck, failScreen, winScreen;
	BaseParkingLevelManager manager;
	HUD_CameraScript hud;
	MainCarScript main;
	CarController ctrl;
	SaveScore save;

	/// <summary>
	/// At is a local position, which is the world position when no parent is given.
	/// </summary>
	static GameObject Box(string name, Vector3 at, Vector3 size, bool trigger, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.transform.localPosition = at;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// SetParent with false keeps the child's local transform at identity under the parent.
	/// </summary>
	static GameObject Child(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	static T Widget<T>(string name, Transform parent = null) where T : UIWidget { return Child(name, parent).AddComponent<T>(); }

	/// <summary>
	/// A one-second mono clip at 44100 Hz. Its content is irrelevant, and a playing source can be
	/// found by the clip object.
	/// </summary>
	static AudioClip Clip() { return AudioClip.Create("clip", 44100, 1, 44100, false); }

	void BuildLevel()
	{
		manager = new GameObject("LevelManager").AddComponent<TruckParking>();
		manager.LevelArray = new Level[level];
		// Every level gets empty arrays, so the levels before the played one hold no null entries.
		for (int i = 0; i < level; i++) manager.LevelArray[i] = new Level { Stars = new GameObject[0], TheParkingSpots = new ParkingSpot[0] };
		lvl = manager.LevelArray[level - 1];
		lvl.TheParkingSpots = new ParkingSpot[spotZ.Length];
		spot = new GameObject[spotZ.Length];
		for (int i = 0; i < spotZ.Length; i++)
		{
			spot[i] = new GameObject("Spot" + i);
			spot[i].transform.position = new Vector3(0, 0, spotZ[i]);
			ParkingSpotTrigger trigger = spot[i].AddComponent<ParkingSpotTrigger>();
			// Two 3x3x1 trigger boxes per spot, 1.5 in front (HitSpot 1) and 1.5 behind (HitSpot
			// 2). Both point at the spot's ParkingSpotTrigger, and the enum values come from
			// casting 1 and 2.
			for (int h = 1; h <= 2; h++)
			{
				HitTrigger zone = Box("Hit" + h, new Vector3(0, 0, h == 1 ? 1.5f : -1.5f), new Vector3(3, 3, 1), true, spot[i].transform).AddComponent<HitTrigger>();
				SetField(zone, "myParkingSpotTrigger", trigger);
				SetField(zone, "myHitSpot", (HitTrigger.HitSpot)h);
			}
			lvl.TheParkingSpots[i] = new ParkingSpot { TheParkingSpot = spot[i], InteractiveObjects = new GameObject[0] };
		}
		// The star stands at z 8, between spots 0 and 1. At 3 high it reaches both the body and
		// the cabin, which sits one unit up.
		star = Box("Star", new Vector3(0, 0, 8), new Vector3(1, 3, 1), true);
		star.AddComponent<StarTrigger>();
		// The second star is off the path at x 9 and is never collected, so the count ends at 1/2.
		lvl.Stars = new GameObject[] { star, Box("Star2", new Vector3(9, 0, 8), Vector3.one, true) };

		GameObject ui = new GameObject("UI Root");
		GamePopUpScript popups = ui.AddComponent<GamePopUpScript>();
		SetField(popups, "levelFinishScreen", winScreen = new GameObject("LevelFinish"));
		SetField(popups, "levelFailedScreen", failScreen = new GameObject("LevelFailed"));
		hud = ui.AddComponent<HUD_CameraScript>();
		hud.UIcam = new GameObject("UICamera").AddComponent<Camera>();
		hud.NGUIwheel = Widget<UIWidget>("NGUIwheel", ui.transform).gameObject;
		hud.NGUIwheel.transform.position = new Vector3(-5, -2, 0);
		hud.GearBoxO = Widget<UISprite>("GearBoxO", ui.transform).gameObject;
		hud.SwitchGear = Clip();
		hud.SwitchGearCrack = Clip();
		Widget<UISprite>("gasbg", ui.transform);
		Widget<UISprite>("brakebg", ui.transform);
		Widget<UISprite>("bg", Child("CamTop", ui.transform).transform);
		// Labels the HUD looks up by name.
		foreach (string label in new string[] { "TimeLabel", "ScoreLabel", "LevelLabel", "StarsLabel", "MoneyLabel" }) Widget<UILabel>(label, ui.transform);
		Widget<UISprite>("HealthBarEmpty", ui.transform);
		Child("HouseAds", ui.transform).AddComponent<HouseAd>();

		main = new GameObject("Car").AddComponent<MainCarScript>();
		// Camera rig hierarchy Car Camera Rig1/Pivot/Pivot; the innermost pivot carries the orbit
		// script and the main camera.
		pivot = Child("Pivot", Child("Pivot", Child("Car Camera Rig1", main.transform).transform).transform);
		pivot.AddComponent<TouchCameraOrbit>();
		GameObject camera = Child("MainCamera", pivot.transform);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		arrow = new GameObject("Arrow");
		arrow.AddComponent<DirectionalArrow>();
		// The arrow's renderer starts disabled; the first test expects the level start to enable
		// it.
		arrow.AddComponent<MeshRenderer>().enabled = false;
		SetField(new GameObject("TrafficManager").AddComponent<TrafficManager>(), "trafficPrefabs", new TrafficCar[0]);

		// The car data's prefab: a truck with a cabin collider whose front lines up with the body's.
		GameObject prefabs = new GameObject("Prefabs");
		// The truck body is 4 long (z -2 to 2). The prefab stands at x 50, yet the spawned clone
		// is expected at the origin.
		truck = Box("Truck", new Vector3(50, 0, 0), new Vector3(2, 1, 4), false, prefabs.transform);
		truck.tag = "Player";
		// The cabin's centre z 1 and depth 2 span z 0 to 2, so its front meets the body's front at
		// z 2.
		Box("Cabin", new Vector3(0, 1, 1), new Vector3(2, 1, 2), false, truck.transform).tag = "Player";
		CarUserControl control = truck.AddComponent<CarUserControl>();
		control.LenseFlare_1 = Child("Flare1", truck.transform);
		control.LenseFlare_2 = Child("Flare2", truck.transform);
		// This joint point lies on the body's rear face at z -2; the trailer test expects it as
		// the connected anchor.
		Child("Joint", truck.transform).transform.localPosition = new Vector3(0, 0, -2);
		CarAudio sound = truck.AddComponent<CarAudio>();
		sound.ThrottleClip = sound.skidClip = sound.StartEngine = sound.BrakeSound = Clip();
		truck.AddComponent<CarHealth>();
		CustomizeBehaviour looks = truck.AddComponent<CustomizeBehaviour>();
		MeshRenderer body = Child("Body", truck.transform).AddComponent<MeshRenderer>();
		body.sharedMaterials = new Material[] { new Material(Shader.Find("Glass")), new Material(Shader.Find("Paint")) };
		SetField(looks, "body", body);
		SetField(looks, "wheels", new MeshRenderer[] { Child("Wheel", truck.transform).AddComponent<MeshRenderer>() });
		SetField(looks, "licenseTexts", new TextMesh[] { Child("Plate", truck.transform).AddComponent<TextMesh>() });
		// The prefab is deactivated only after all its parts are attached, so its components do
		// not run as a scene object.
		prefabs.SetActive(false);
		CarCustomization data = ScriptableObject.CreateInstance<CarCustomization>();
		SetField(data, "carPrefab", truck);
		SetField(data, "carPaints", new CarCustomization.CarPaintCustomization[0]);
		SetField(data, "decals", new CarCustomization.DecalCustomization[0]);
		SetField(data, "roofAccesories", new CarCustomization.RoofAccesoryCustomization[0]);
		SetField(data, "wheels", new CarCustomization.WheelCustomization[0]);
		SetField(data, "glasses", new CarCustomization.GlassCustomization[0]);
		SetField(data, "neons", new CarCustomization.NeonCustomization[0]);
		// A single car entry, with empty lists for every customization option.
		SetField(Singleton<CustomizationManager>.Instance, "carData", new CarCustomization[] { data });
		if (extra != null) extra();
	}

	/// <summary>
	/// The start scene up to the menu, then the level with levels up to it unlocked; one frame
	/// runs the level's Start.
	/// </summary>
	void Play()
	{
		// Build order gives the scene indices: Start 0, MainMenu 1, LevelSelection 2, Shop 3,
		// GameLevel 4.
		World.AddScene("Start", StartScene.Build);
		foreach (string scene in new string[] { "MainMenu", "LevelSelection", "Shop" }) World.AddScene(scene, null);
		World.AddScene("GameLevel", BuildLevel);
		World.LoadScene(0);
		// The start scene must move on to the menu, index 1, within 100 frames.
		Assert.True(World.RunUntil(() => Application.loadedLevel == 1, 100));
		save = Singleton<SaveScore>.Instance;
		// Set on the singleton that outlives the start scene. LevelsUnlocked[0] = 5 makes level 5
		// playable.
		save.CurrentLevel = level;
		save.LevelsUnlocked[0] = level;
		World.LoadScene(4);
		// One frame runs the level's Start, which spawns the car, so MyCar is read only after it.
		World.Frame();
		car = main.MyCar;
		ctrl = car.GetComponent<CarController>();
	}

	/// <summary>
	/// Gas until the brake would stop the car at z, then brake to a stop.
	/// </summary>
	void DriveTo(float z)
	{
		hud.OnGasPress();
		// Braking is assumed to take v²/30, a deceleration of 15 (v²/(2·15)), plus a 0.2 margin.
		// At speed 6 the brake starts 1.2 + 0.2 = 1.4 before z. The absolute distance also suits
		// reversing.
		Assert.True(World.RunUntil(() => Mathf.Abs(z - car.transform.position.z) <= ctrl.CurrentSpeed * ctrl.CurrentSpeed / 30 + 0.2f, 3000));
		hud.OnGasRelease();
		hud.OnBrakePress();
		Assert.True(World.RunUntil(() => ctrl.CurrentSpeed == 0, 500));
		hud.OnBrakeRelease();
	}

	UILabel Label(string name) { return GameObject.Find(name).GetComponent<UILabel>(); }
	int Height(string name) { return GameObject.Find(name).GetComponent<UISprite>().height; }
	/// <summary>
	/// The camera view read from a private field; tests compare it with the public GoToWatch
	/// separately.
	/// </summary>
	HUD_CameraScript.GoToWatchSide View() { return GetField<HUD_CameraScript.GoToWatchSide>(hud, "currentWatchingPosition"); }
	/// <summary>
	/// Tests expect null for a clip that has not been played.
	/// </summary>
	AudioSource Sound(AudioClip clip) { return Singleton<AudioManager>.Instance.GetSound(clip); }
	/// <summary>
	/// Always finger 1, with movement reported only along x.
	/// </summary>
	static void Finger(float x, float y, TouchPhase phase, float dx = 0) { Input.AddTouch(new Touch { fingerId = 1, position = new Vector2(x, y), deltaPosition = new Vector2(dx, 0), phase = phase }); }

	/// <summary>
	/// Calls the action inside the next frame, after Update, as NGUI's press event would.
	/// </summary>
	static IEnumerator InFrame(Action act) { yield return null; act(); }

	[Fact]
	public void ALevelIsDrivenFromItsStartToAWin()
	{
		Play();
		Assert.Equal("Truck(Clone)", car.name);
		Assert.Equal(Vector3.zero, car.transform.position);
		// The start spot counts as the first park, so the arrow already points at spot 1 and spot
		// 2 stays hidden.
		Assert.Equal(1, manager.TimesParked);
		Assert.Equal(HUD_CameraScript.GoToWatchSide.Start, hud.GoToWatch);
		Assert.True(spot[1].activeSelf);
		Assert.False(spot[2].activeSelf);
		Assert.Same(spot[1].transform, arrow.GetComponent<DirectionalArrow>().Target);
		Assert.True(arrow.GetComponent<Renderer>().enabled);
		// The level number is shown with two digits.
		Assert.Equal("Level: 05", Label("LevelLabel").text);
		Assert.Equal("0/2", Label("StarsLabel").text);

		// Body and cabin meet the star in the same step: it counts once.
		DriveTo(15);
		Assert.Equal("1/2", Label("StarsLabel").text);
		// The countdown shows 3 as soon as the car stops inside spot 1, and the label clears once
		// the park counts.
		Assert.Equal("3", Label("TimeLabel").text);
		Assert.True(World.RunUntil(() => manager.TimesParked == 2, 200));
		Assert.Equal(string.Empty, Label("TimeLabel").text);
		Assert.False(spot[1].activeSelf);
		Assert.True(spot[2].activeSelf);
		Assert.Same(spot[2].transform, arrow.GetComponent<DirectionalArrow>().Target);

		DriveTo(30);
		Assert.True(World.RunUntil(() => save.level_comp, 200));
		// Winning level 5 unlocks level 6.
		Assert.Equal(6, save.LevelsUnlocked[0]);
		Assert.InRange(save.current_score, 1100, 1150);
		Assert.Equal(save.current_score.ToString(), Label("MoneyLabel").text);
		Assert.Equal(save.current_score, save.Money);
		// Scores are indexed by level minus one, so level 5's score sits at [0, 4].
		Assert.Equal(save.current_score, save.LevelScores[0, 4]);
		Assert.Equal(HUD_CameraScript.GoToWatchSide.Finish, hud.GoToWatch);
		string score = Label("ScoreLabel").text;
		Assert.True(World.RunUntil(() => winScreen.activeSelf, 200));
		Assert.Equal(SaveScore.PopUpState.ShowingPopUp, save.ThePopUpState);
		// The score label stays frozen once the win pop-up shows.
		Assert.Equal(score, Label("ScoreLabel").text);
	}

	[Fact]
	public void TheHudsWheelPedalsGearAndCameraButtonDriveTheCar()
	{
		Play();
		Assert.True(World.RunUntil(() => View() == HUD_CameraScript.GoToWatchSide.Back, 200));
		Finger(500, 300, TouchPhase.Moved, 40);
		World.Frame();
		// A 40-pixel horizontal drag turns the camera pivot to 8 degrees.
		Assert.Equal(8, pivot.transform.eulerAngles.y, 1);

		// The wheel (centre 160, 144 on screen) grabbed at its top and turned a quarter clockwise.
		Finger(160, 244, TouchPhase.Began);
		// The press handler runs through a coroutine so it fires after the touch frame's Update.
		hud.StartCoroutine(InFrame(hud.OnPressSteeringWheel));
		World.Frame();
		// The finger circles the wheel's centre at radius 100 from 15 to 90 degrees. At 90 it
		// stands at (260, 144), a quarter turn clockwise.
		for (int a = 15; a <= 90; a += 15)
		{
			Finger(160 + 100 * Mathf.Sin(a * Mathf.Deg2Rad), 144 + 100 * Mathf.Cos(a * Mathf.Deg2Rad), TouchPhase.Moved);
			World.Frame();
		}
		Assert.Equal(0.18f, hud.wheelAngleScaledToOne, 3);
		// The NGUI wheel turns to z 270, which is -90 degrees, while the input scales to 0.18.
		Assert.Equal(270, hud.NGUIwheel.transform.eulerAngles.z, 2);
		hud.OnGasPress();
		World.Frames(50);
		// While the gas is held its background shrinks from 100 to 75; the brake's stays 100.
		Assert.Equal(75, Height("gasbg"));
		Assert.Equal(100, Height("brakebg"));
		Assert.InRange(ctrl.CurrentSpeed, 7.9f, 8.1f);
		Assert.InRange(car.transform.position.x, 0.01f, 1);
		Assert.InRange(car.transform.eulerAngles.y, 1, 10);
		// The first flare stays off while not braking and turns on while the brake is held.
		Assert.False(car.GetComponent<CarUserControl>().LenseFlare_1.activeSelf);

		hud.OnReleaseSteeringWheel();
		hud.OnGasRelease();
		hud.OnBrakePress();
		World.Frames(10);
		Assert.Equal(0, hud.wheelAngleScaledToOne);
		// Releasing the wheel recentres both the input and the widget.
		Assert.Equal(Quaternion.identity, hud.NGUIwheel.transform.rotation);
		// Grabbed again at its bottom and held still: the wheel stays straight.
		Finger(160, 44, TouchPhase.Began);
		hud.StartCoroutine(InFrame(hud.OnPressSteeringWheel));
		World.Frame();
		Finger(160, 44, TouchPhase.Stationary);
		World.Frame();
		Assert.Equal(0, hud.wheelAngleScaledToOne);
		hud.OnReleaseSteeringWheel();
		// The brake background shrinks to 75 while the brake is held.
		Assert.Equal(75, Height("brakebg"));
		Assert.True(car.GetComponent<CarUserControl>().LenseFlare_1.activeSelf);
		Assert.True(World.RunUntil(() => ctrl.CurrentSpeed == 0, 100));
		hud.OnBrakeRelease();

		// At standstill the gear switches to reverse (GearMode 2). The sprite changes, the switch
		// sound plays and the view turns to Front.
		hud.OnClickGear();
		Assert.Equal(2, ctrl.GearMode);
		Assert.Equal("reverse", hud.GearBoxO.GetComponent<UISprite>().spriteName);
		Assert.True(Sound(hud.SwitchGear).isPlaying);
		Assert.True(World.RunUntil(() => View() == HUD_CameraScript.GoToWatchSide.Front, 100));
		hud.OnGasPress();
		World.Frames(10);
		Assert.True(ctrl.CurrentSpeed < 0);
		// Reversing gives a negative speed and lights the second flare.
		Assert.True(car.GetComponent<CarUserControl>().LenseFlare_2.activeSelf);

		// The car camera button toggles between TopFront and Front, and the touch orbit is enabled
		// only in TopFront.
		hud.OnClickCarCam();
		Assert.True(World.RunUntil(() => View() == HUD_CameraScript.GoToWatchSide.TopFront, 100));
		hud.OnClickCarCam();
		Assert.True(World.RunUntil(() => View() == HUD_CameraScript.GoToWatchSide.Front, 100));
		Assert.False(pivot.GetComponent<TouchCameraOrbit>().enabled);
		hud.OnClickCarCam();
		Assert.True(World.RunUntil(() => View() == HUD_CameraScript.GoToWatchSide.TopFront, 100));
		Assert.True(pivot.GetComponent<TouchCameraOrbit>().enabled);
	}

	[Fact]
	public void TheGearIsRefusedWhileMovingWithTheCrunchAtHalfVolume()
	{
		Play();
		Assert.True(World.RunUntil(() => View() == HUD_CameraScript.GoToWatchSide.Back, 200));
		hud.OnGasPress();
		World.Frames(10);
		// While moving, the gear stays at 1 and the view does not change. Only the crunch plays,
		// at half volume.
		hud.OnClickGear();
		Assert.Equal(1, ctrl.GearMode);
		Assert.Equal(HUD_CameraScript.GoToWatchSide.None, hud.GoToWatch);
		Assert.Null(Sound(hud.SwitchGear));
		Assert.Equal(0.5f, Sound(hud.SwitchGearCrack).volume);
		Assert.True(Sound(hud.SwitchGearCrack).isPlaying);
	}

	[Fact]
	public void APopupFreezesTheCarAndTheScore()
	{
		Play();
		hud.OnGasPress();
		World.Frames(30);
		GamePopUpScript popups = hud.GetComponent<GamePopUpScript>();
		popups.Pause();
		Vector3 at = car.transform.position;
		float speed = ctrl.CurrentSpeed;
		string score = Label("ScoreLabel").text;
		World.Frames(20);
		// The pop-up is maximized while paused; the car and score must not move through either
		// state.
		save.SetPopUp(SaveScore.PopUpState.Maximized);
		World.Frames(20);
		Assert.Equal(at, car.transform.position);
		Assert.Equal(score, Label("ScoreLabel").text);
		Assert.Equal(0, ctrl.AccelInput);
		// While frozen, the rigidbody is expected to have all constraints set and no throttle
		// input.
		Assert.Equal(RigidbodyConstraints.FreezeAll, car.rigidbody.constraints);
		popups.Resume();
		World.Frames(30);
		Assert.True(ctrl.CurrentSpeed > speed);
		Assert.True(car.transform.position.z > at.z);
		Assert.NotEqual(score, Label("ScoreLabel").text);
	}

	[Fact]
	public void LeavingResetsTheCountdownAndAWrongWaySpotSaysTurnAround()
	{
		// Four spots so that two parks still leave a level to finish.
		spotZ = new float[] { 0, 15, 30, 45 };
		extra = () =>
		{
			// Both spots require the facing rule, and spot 2 is turned 180 degrees, so a car
			// arriving forward faces it the wrong way.
			spot[1].GetComponent<ParkingSpotTrigger>().CarShouldBeFacingTheSameDirection = true;
			spot[2].GetComponent<ParkingSpotTrigger>().CarShouldBeFacingTheSameDirection = true;
			spot[2].transform.eulerAngles = new Vector3(0, 180, 0);
		};
		Play();
		Assert.True(World.RunUntil(() => View() == HUD_CameraScript.GoToWatchSide.Back, 200));
		DriveTo(15);
		World.Frames(50);
		// Out of the spot and back in reverse: the full 3 s are needed again.
		DriveTo(21);
		// Leaving clears the countdown label.
		Assert.Equal(string.Empty, Label("TimeLabel").text);
		hud.OnClickGear();
		// Back in reverse gear after the switch to reverse above.
		DriveTo(15);
		World.Frames(100);
		// After 100 frames back in the spot it has not yet counted, so the earlier 50 frames were
		// not kept.
		Assert.Equal(1, manager.TimesParked);
		Assert.True(World.RunUntil(() => manager.TimesParked == 2, 60));

		// Spot 2 faces the other way.
		Assert.True(World.RunUntil(() => View() == HUD_CameraScript.GoToWatchSide.Front, 100));
		// Switches back to forward gear before driving on to spot 2.
		hud.OnClickGear();
		DriveTo(30);
		World.Frames(200);
		// Inside a spot faced the wrong way the label asks to turn around, and the park never
		// counts.
		Assert.Equal("Turn Around", Label("TimeLabel").text);
		Assert.Equal(2, manager.TimesParked);
	}

	[Fact]
	public void RunningOutOfScoreLosesAndThenTheGearStays()
	{
		// A score of 3 runs out almost at once after the start.
		extra = () => SetField(manager, "score", 3f);
		Play();
		Assert.True(World.RunUntil(() => save.level_failed, 100));
		// The view stays Back after the loss.
		Assert.Equal(HUD_CameraScript.GoToWatchSide.Back, View());
		Assert.False(save.level_comp);
		Assert.Equal(0, save.Money);
		// After failing, the gear button changes nothing and plays no switch sound.
		hud.OnClickGear();
		Assert.Equal(1, ctrl.GearMode);
		Assert.Null(Sound(hud.SwitchGear));
		Assert.True(World.RunUntil(() => failScreen.activeSelf, 200));
	}

	[Fact]
	public void CrashesCostHealthBySpeedAndBelowZeroLoseWithATenthPaidRoundedUp()
	{
		AudioClip crash = Clip();
		// The second spot is far off at z 60, so the run ends by crashing rather than parking.
		spotZ = new float[] { 0, 60 };
		extra = () =>
		{
			SetField(Singleton<AudioManager>.Instance, "crashSound", crash);
			SetField(manager, "score", 455f);
			SetField(truck.GetComponent<CarHealth>(), "health", 40f);
			// Low boxes: only the body meets them; one tagged like the player costs nothing.
			Box("Mate", new Vector3(0, 0, 5), new Vector3(4, 0.5f, 1), false).tag = "Player";
			Box("Curb", new Vector3(0, -0.25f, 12), new Vector3(4, 0.5f, 1), false);
			Box("Curb", new Vector3(0, -0.25f, 24), new Vector3(4, 0.5f, 1), false);
		};
		Play();
		Transform bar = GameObject.Find("HealthBarEmpty").transform;
		hud.OnGasPress();
		// Passing the Player-tagged box at z 5 leaves the health bar empty and plays no crash.
		Assert.True(World.RunUntil(() => car.transform.position.z > 8, 200));
		Assert.Equal(0, bar.localScale.x);
		Assert.Null(Sound(crash));
		Assert.True(World.RunUntil(() => bar.localScale.x > 0, 200));
		// The bar shows damage over the 40 health: 1 + 29 * speed / 20, from 1 at rest to 30 at
		// speed 20. At speed 10 that is 15.5 / 40 = 0.3875.
		Assert.Equal((1 + 29 * ctrl.CurrentSpeed / 20) / 40, bar.localScale.x, 4);
		Assert.True(Sound(crash).isPlaying);
		Assert.False(save.level_failed);
		// 455 + 150 for the star, drained to 601, of which a tenth rounded up is paid.
		Assert.True(World.RunUntil(() => save.level_failed, 200));
		Assert.Equal(601, save.current_score);
		// A tenth of 601 is 60.1, rounded up to 61.
		Assert.Equal(61, save.Money);
		Assert.True(World.RunUntil(() => failScreen.activeSelf, 200));
	}

	[Fact]
	public void ATrailerIsHookedOnWithItsJointAndViewAndOffAgain()
	{
		GameObject trailer = null;
		spotZ = new float[] { 0, 15, 30, 45 };
		extra = () =>
		{
			// The trailer starts kinematic and inactive, with its joint point 3 ahead of its
			// origin.
			trailer = new GameObject("Trailer");
			trailer.AddComponent<Rigidbody>().isKinematic = true;
			Child("Joint", trailer.transform).transform.localPosition = new Vector3(0, 0, 3);
			trailer.SetActive(false);
			lvl.TheParkingSpots[1].BehaviourInteractiveObject = ParkingSpot.behaviourObject.Hook_On_Trailer;
			lvl.TheParkingSpots[2].BehaviourInteractiveObject = ParkingSpot.behaviourObject.Hook_Off_Trailer;
			// One array is shared by both spots, so the same trailer is hooked on at spot 1 and
			// off at spot 2.
			lvl.TheParkingSpots[1].InteractiveObjects = lvl.TheParkingSpots[2].InteractiveObjects = new GameObject[] { trailer };
		};
		Play();
		// Starting the level activates the trailer.
		Assert.True(trailer.activeSelf);
		DriveTo(15);
		Assert.True(World.RunUntil(() => manager.TimesParked == 2, 200));
		SpringJoint joint = trailer.GetComponent<SpringJoint>();
		Assert.Same(car.rigidbody, joint.connectedBody);
		// The anchors come from the trailer's joint point (z 3) and the truck's (z -2).
		Assert.Equal(new Vector3(0, 0, 3), joint.anchor);
		Assert.Equal(new Vector3(0, 0, -2), joint.connectedAnchor);
		Assert.False(trailer.rigidbody.isKinematic);
		Assert.False(car.rigidbody.isKinematic);
		// On hook-on the car is expected exactly on spot 1 at z 15.
		Assert.Equal(new Vector3(0, 0, 15), car.transform.position);
		Assert.Equal(HUD_CameraScript.GoToWatchSide.TrailerView, hud.GoToWatch);
		Assert.Equal("Drivingstick_R", hud.GearBoxO.GetComponent<UISprite>().spriteName);

		DriveTo(30);
		Assert.True(World.RunUntil(() => manager.TimesParked == 3, 200));
		// One more frame, since Destroy takes effect only at the end of a frame.
		World.Frame();
		Assert.Null(trailer.GetComponent<SpringJoint>());
		Assert.True(trailer.rigidbody.isKinematic);
		Assert.Equal(HUD_CameraScript.GoToWatchSide.Back, View());
	}

	[Fact]
	public void TheGuiWheelTurnsWithADraggedTouchWithinSixtyDegrees()
	{
		RotatableGuiItem wheel = null;
		World.Build(() =>
		{
			wheel = new GameObject("GuiWheel").AddComponent<RotatableGuiItem>();
			wheel.wheel = wheel.gameObject.AddComponent<GUITexture>();
			wheel.wheel.pixelInset = new Rect(20, 20, 200, 200);
		});
		World.Frame();
		// The wheel is 200 wide centred at (120, 360) in GUI space, y downwards: (120, 120) on screen.
		Finger(200, 120, TouchPhase.Began);
		World.Frame();
		// The finger moves to 30 degrees clockwise on a radius of 80: x = 120 + 80·cos30 ≈ 189.3,
		// y = 120 − 80·sin30 = 80.
		Finger(120 + 80 * Mathf.Cos(30 * Mathf.Deg2Rad), 80, TouchPhase.Moved);
		World.Frame();
		Assert.Equal(30, wheel.jangle, 2);
		// The turn input is the angle over sixty: 30 / 60 = 0.5.
		Assert.Equal(0.5f, wheel.rotateAngle, 3);
		// The last GUI matrix carries the start point (200, 360) onto the finger. GUI y 400 is
		// screen y 80 flipped on a screen 480 high.
		Vector3 p = GUI.lastMatrix.MultiplyPoint(new Vector3(200, 360, 0));
		Assert.Equal(120 + 80 * Mathf.Cos(30 * Mathf.Deg2Rad), p.x, 2);
		Assert.Equal(400, p.y, 2);
		// A move to 90 degrees lies outside the sixty-degree window and leaves the angle at 30.
		Finger(120, 20, TouchPhase.Moved);
		World.Frame();
		Assert.Equal(30, wheel.jangle, 2);
		// Lifted off outside the wheel.
		Finger(400, 400, TouchPhase.Ended);
		World.Frame();
		// Lifting the finger resets both the angle and the input.
		Assert.Equal(0, wheel.jangle);
		Assert.Equal(0, wheel.rotateAngle);
	}
}
