/*
 * Runs LevelGenerator in a built scene and checks the levels it writes into a TruckParking level
 * manager. Scene places normal spots tagged NewParkingSpot along x, three TrailerSpot objects at z
 * 50 and coin spots at z -20. It then fills the generator's private prefab and obstacle fields by
 * reflection. Behaviours writes the phase list into the generator, so it must run after the
 * generator exists. Create sets the start level, raises CreateLevelsNOW and runs one gizmo pass.
 * The tests expect that pass to generate the levels, clear the flag and leave the manager in the
 * levelManager field.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LevelGeneratorTests : EngineTest
{
	/// <summary>
	/// Assigned inside Scene's build delegate and stays null until Scene has run.
	/// </summary>
	LevelGenerator generator;
	/// <summary>
	/// World positions of the normal spots Scene made, so a test can check that a phase's spot
	/// stands on one of them.
	/// </summary>
	List<Vector3> spots = new List<Vector3>();

	/// <summary>
	/// The position is set in world space; a null parent leaves the object at the scene root.
	/// </summary>
	static GameObject Make(string name, string tag, Vector3 position, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = position;
		return go;
	}

	/// <summary>
	/// The level scene in the editor: tagged spots, the prefabs under an inactive holder and the
	/// generator with its behaviour list.
	/// </summary>
	void Scene(int normalSpots, float step, int coinSpots, params string[] behaviours)
	{
		World.Build(delegate
		{
			// Spot i sits at x = i * step, so four spots with step 10 lie at x 0, 10, 20 and 30.
			for (int i = 0; i < normalSpots; i++) spots.Add(Make("Spot", "NewParkingSpot", new Vector3(i * step, 0, 0), null).transform.position);
			for (int i = 0; i < 3; i++)
			{
				// Three trailers at x 0, 10 and 20. Only the first two get a ParkingSpot child
				// five units further along z, so the third trailer has no offset child.
				GameObject trailer = Make("Trailer", "TrailerSpot", new Vector3(i * 10, 0, 50), null);
				if (i < 2) Make("ParkingSpot", "Untagged", new Vector3(i * 10, 0, 55), trailer);
			}
			// Coin spots lie on a line at z -20; a count of zero leaves the scene without any Coin
			// tag.
			for (int i = 0; i < coinSpots; i++) Make("CoinSpot", "Coin", new Vector3(i * 10, 0, -20), null);
			// The prefabs sit under an inactive holder, so the prefab objects themselves never act
			// in the scene.
			GameObject prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);
			generator = new GameObject("Generator").AddComponent<LevelGenerator>();
			SetField(generator, "parkingSpotPrefab", Make("Spot", "Untagged", Vector3.zero, prefabs));
			SetField(generator, "starPrefab", Make("Star", "Untagged", Vector3.zero, prefabs));
			SetField(generator, "shortObstacles", new GameObject[] { Make("Car", "Untagged", Vector3.zero, prefabs) });
			SetField(generator, "longObstacles", new GameObject[] { Make("Bus", "Untagged", Vector3.zero, prefabs) });
			// Called last because Behaviours writes into the generator assigned a few lines above.
			Behaviours(behaviours);
		});
	}

	void Behaviours(params string[] names)
	{
		// GeneralBehavior is a non-public nested enum, so the array is built with its runtime
		// type. Enum.Parse throws for any name that is not a member.
		Type type = typeof(LevelGenerator).GetNestedType("GeneralBehavior", BindingFlags.NonPublic);
		Array list = Array.CreateInstance(type, names.Length);
		for (int i = 0; i < names.Length; i++) list.SetValue(Enum.Parse(type, names[i]), i);
		SetField(generator, "generalBehaviorParkingSpots", list);
	}

	/// <summary>
	/// Ticks CreateLevelsNOW in the inspector and lets the editor repaint.
	/// </summary>
	TruckParking Create(int fromLevel)
	{
		generator.StartCreatingFromLevel = fromLevel;
		SetField(generator, "CreateLevelsNOW", true);
		World.DrawGizmos();
		// Fails the test when the gizmo pass did not consume the flag, which means generation did
		// not run.
		Assert.False(GetField<bool>(generator, "CreateLevelsNOW"));
		return GetField<GameObject>(generator, "levelManager").GetComponent<TruckParking>();
	}

	[Fact]
	public void LevelsAreGeneratedFromTheTaggedSpots()
	{
		// Four spots 10 apart, five coin spots and three phases: park, hook a trailer on, hook it
		// off.
		Scene(4, 10, 5, "Park", "Hook_On_Trailer", "Hook_Off_Trailer");
		TruckParking manager = Create(48);
		Assert.Equal("LevelManager", manager.name);
		// Levels below the start level are expected to stay empty, while levels 48 and 49 are
		// filled.
		Assert.Null(manager.LevelArray[47]);
		for (int n = 48; n < 50; n++)
		{
			ParkingSpot[] phases = manager.LevelArray[n].TheParkingSpots;
			Assert.Equal(3, phases.Length);
			for (int p = 0; p < 3; p++)
			{
				GameObject spot = phases[p].TheParkingSpot;
				Assert.Equal("parking_spot_" + n + "_" + p, spot.name);
				Assert.Equal("ParkingSpots", spot.transform.parent.name);
				Assert.Same(manager.transform, spot.transform.parent.parent);
				Assert.Same(manager, spot.GetComponent<ParkingSpotTrigger>().theLevelManager);
				// Only the first phase is exempt from the facing rule.
				Assert.Equal(p > 0, spot.GetComponent<ParkingSpotTrigger>().CarShouldBeFacingTheSameDirection);
			}
			Assert.Equal(ParkingSpot.behaviourObject.None, phases[0].BehaviourInteractiveObject);
			Assert.Contains(phases[0].TheParkingSpot.transform.position, spots);
			Assert.Equal(ParkingSpot.behaviourObject.Hook_On_Trailer, phases[1].BehaviourInteractiveObject);
			Assert.Equal(ParkingSpot.behaviourObject.Hook_Off_Trailer, phases[2].BehaviourInteractiveObject);
			// Hook-on and hook-off share one array instance, so the trailer dropped is the one
			// picked up.
			Assert.Same(phases[1].InteractiveObjects, phases[2].InteractiveObjects);
			Transform trailer = phases[1].InteractiveObjects[0].transform;
			Assert.Equal("TrailerSpot", trailer.tag);
			Transform offset = trailer.Find("ParkingSpot");
			// The hook-on spot stands on the trailer's ParkingSpot child when it has one, and
			// otherwise on the trailer itself, as for the third trailer.
			Assert.Equal((offset != null ? offset : trailer).position, phases[1].TheParkingSpot.transform.position);

			Transform stars = manager.transform.Find("LevelObjects/LevelObjects_" + n + "/Stars_" + n);
			GameObject[] levelStars = manager.LevelArray[n].Stars;
			// Four stars per level, each inactive, parented under Stars_n and placed on a distinct
			// coin spot.
			Assert.Equal(4, levelStars.Length);
			Assert.Equal(4, stars.childCount);
			List<Vector3> starSpots = new List<Vector3>();
			foreach (GameObject star in levelStars)
			{
				Assert.False(star.activeSelf);
				Assert.Same(stars, star.transform.parent);
				Assert.Same(manager, star.GetComponent<StarTrigger>().theLevelManager);
				Assert.DoesNotContain(star.transform.position, starSpots);
				starSpots.Add(star.transform.position);
			}
			// Three normal spots and one trailer spot stay unused.
			Transform obstacles = manager.transform.Find("LevelObjects/LevelObjects_" + n + "/Obstacles_" + n);
			Assert.Equal(4, obstacles.childCount);
			// No obstacle may stand on the level's starting spot.
			foreach (Transform o in obstacles) Assert.NotEqual(phases[0].TheParkingSpot.transform.position, o.position);
		}
	}

	[Fact]
	public void SpotsKeepTheDistanceWindowAndAreNotReused()
	{
		// Five spots 20 apart (x 0 to 80) and two Park phases.
		Scene(5, 20, 5, "Park", "Park");
		// A 15 to 25 window admits only neighbouring spots, so every level's two phases must
		// differ by exactly 20 in x.
		SetField(generator, "minimalDistanceToTravel", 15f);
		SetField(generator, "maximalDistanceToTravel", 25f);
		TruckParking first = Create(30);
		foreach (Level level in first.LevelArray)
		{
			if (level == null) continue;
			float d = level.TheParkingSpots[1].TheParkingSpot.transform.position.x - level.TheParkingSpots[0].TheParkingSpot.transform.position.x;
			Assert.Equal(20f, Math.Abs(d));
		}

		// With no upper bound and five Park phases over five spots, each level must use every spot
		// once without repeats.
		SetField(generator, "maximalDistanceToTravel", float.PositiveInfinity);
		Behaviours("Park", "Park", "Park", "Park", "Park");
		TruckParking second = Create(40);
		// Unity's overloaded == is true for a destroyed object, so the second run is expected to
		// destroy the first manager.
		Assert.True(first == null);
		Assert.Null(second.LevelArray[30]);
		for (int n = 40; n < 50; n++)
		{
			List<Vector3> used = new List<Vector3>();
			foreach (ParkingSpot spot in second.LevelArray[n].TheParkingSpots)
			{
				Assert.DoesNotContain(spot.TheParkingSpot.transform.position, used);
				used.Add(spot.TheParkingSpot.transform.position);
			}
		}
	}

	[Fact]
	public void HookOffWithoutHookOnParksAndNoCoinSpotsGiveNoStars()
	{
		const string noTrailerSpots = "Error: You didnt make any trailer spots. Trailer Spots are tagged with the 'TrailerSpot' Tag.";
		// Three spots and no coin spots, and the first phase hooks a trailer off before any was
		// hooked on.
		Scene(3, 10, 0, "Hook_Off_Trailer", "Park");
		TruckParking manager = Create(49);
		// Trailers still exist here, so the missing-trailer error must not appear yet.
		Assert.DoesNotContain(noTrailerSpots, Debug.Messages);
		ParkingSpot spot = manager.LevelArray[49].TheParkingSpots[0];
		// The impossible hook-off is expected to fall back to a plain park on a normal spot.
		Assert.Equal(ParkingSpot.behaviourObject.None, spot.BehaviourInteractiveObject);
		Assert.Contains(spot.TheParkingSpot.transform.position, spots);
		Assert.Contains("Warning: You have decided to hook off a trailer before hooking a trailer on. This is impossible.", Debug.Messages);
		Assert.Contains("Warning: You didnt make any possible coin spots. Possible Coin Spots are tagged with the 'Coin' tag.", Debug.Messages);
		// Without coin spots no star array or Stars group is made, but the Obstacles group still
		// is.
		Assert.Null(manager.LevelArray[49].Stars);
		Assert.Null(manager.transform.Find("LevelObjects/LevelObjects_49/Stars_49"));
		Assert.NotNull(manager.transform.Find("LevelObjects/LevelObjects_49/Obstacles_49"));

		// Without any TrailerSpot, both trailer behaviours say so.
		foreach (GameObject trailer in GameObject.FindGameObjectsWithTag("TrailerSpot")) trailer.tag = "Untagged";
		Create(49);
		Assert.Contains(noTrailerSpots, Debug.Messages);
		// Cleared so the next check sees only the messages of the hook-on run.
		Debug.Messages.Clear();
		Behaviours("Hook_On_Trailer");
		// Triggers generation by the flag and a gizmo pass without reading the manager back.
		SetField(generator, "CreateLevelsNOW", true);
		World.DrawGizmos();
		Assert.Contains(noTrailerSpots, Debug.Messages);
	}

	[Fact]
	public void AGeneratedLevelCanBePlayed()
	{
		Scene(4, 10, 5, "Park", "Hook_On_Trailer");
		// The manager is supplied inactive and activated only after generation, so its start-up
		// runs against the generated levels.
		GameObject given = null;
		World.Build(delegate
		{
			given = new GameObject("LevelManager");
			given.AddComponent<TruckParking>();
			given.SetActive(false);
		});
		SetField(generator, "levelManager", given);
		// Both flags are switched off for this run; the checks below show which scene objects
		// remain.
		SetField(generator, "resetAll", false);
		SetField(generator, "SetObjectsManuallyInactive", false);
		TruckParking manager = Create(0);
		Assert.Same(given, manager.gameObject);
		// The spot and coin markers are expected gone, the trailers kept and their ParkingSpot
		// children removed.
		Assert.Empty(GameObject.FindGameObjectsWithTag("NewParkingSpot"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Coin"));
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("TrailerSpot").Length);
		Assert.Null(GameObject.Find("Trailer/ParkingSpot"));

		// CurrentLevel is 1-based: level 1 is LevelArray[0], whose stars are active while level
		// 2's stay hidden.
		Singleton<SaveScore>.Instance.CurrentLevel = 1;
		given.SetActive(true);
		Assert.True(manager.LevelArray[0].Stars[0].activeSelf);
		Assert.False(manager.LevelArray[1].Stars[0].activeSelf);
		Assert.False(manager.LevelArray[0].TheParkingSpots[0].TheParkingSpot.activeSelf);
		// Any logged message starting with "Exception" fails the playthrough.
		Assert.DoesNotContain(Debug.Messages, delegate(string m) { return m.StartsWith("Exception"); });
	}
}
