/*
 * Builds small road scenes for TrafficManager and TrafficCar and checks spawning, driving,
 * blocking, lane changes and pooling. Scene places the player at the origin, waypoints along z
 * joined by Join, a single TrafficCar prefab, and a manager whose private settings are written by
 * reflection. Helpers read private fields of the cars and the manager, and Wall adds an obstacle
 * on a chosen layer.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TrafficTests : EngineTest
{
	/// <summary>
	/// Set by Scene. The road list starts empty in each test because xUnit makes a new class
	/// instance per test.
	/// </summary>
	TrafficManager manager;
	Transform player;
	List<Waypoint> road = new List<Waypoint>();

	// A road along z from the player at the origin: waypoints joined in order by lines, each line
	// with one bezier point 10 to the side; cars spawn at the first waypoint, or at any.
	void Scene(int min, int max, int maxDistance, float speed, bool spawnAnywhere, params float[] zs)
	{
		World.Build(delegate
		{
			player = new GameObject("Player").transform;
			WayPointManager ways = new GameObject("WayPoints").AddComponent<WayPointManager>();
			ways.laneSize = 3;
			foreach (float z in zs)
			{
				Waypoint w = new GameObject("W" + z).AddComponent<Waypoint>();
				w.transform.position = new Vector3(0, 0, z);
				w.maxPos = new Vector3(5, 0, z);
				w.minPos = new Vector3(-5, 0, z);
				// Each waypoint after the first is joined to the one before it, so the road is a
				// chain with one line between neighbours.
				if (road.Count > 0) Join(road[road.Count - 1], w);
				road.Add(w);
				if (spawnAnywhere || road.Count == 1) ways.WaypointList.Add(w);
			}
			TrafficCar car = new GameObject("Car").AddComponent<TrafficCar>();
			// Its own box on a blocking layer, up to the height its ray starts at.
			car.gameObject.layer = 9;
			BoxCollider body = car.gameObject.AddComponent<BoxCollider>();
			body.center = new Vector3(0, 0.5f, 0);
			body.size = new Vector3(2, 1, 4);
			SetField(car, "movementSpeed", speed);
			SetField(car, "rotationSpeed", 50f);
			SetField(car, "hornSound", AudioClip.Create("horn", 44100, 1, 44100, false));
			SetField(car, "changeOfHornSound", 1f);
			manager = new GameObject("Traffic").AddComponent<TrafficManager>();
			SetField(manager, "theWayPointManager", ways);
			SetField(manager, "trafficPrefabs", new TrafficCar[] { car });
			SetField(manager, "minAmountOfCars", min);
			SetField(manager, "maxAmountOfCars", max);
			SetField(manager, "maxDistanceToPlayer", maxDistance);
			SetField(manager, "timeTillNextCarSpawns", 0.1f);
			manager.PlayerCar = player;
		});
	}

	static void Join(Waypoint a, Waypoint b)
	{
		WayPointManager.Line line = new WayPointManager.Line();
		line.Start = a;
		line.End = b;
		WayPointManager.BezierPoint p = new WayPointManager.BezierPoint();
		// The bezier point sits midway between the two waypoints and 10 to the right, with a
		// one-unit range on either side. For waypoints at z 50 and 100 it is at (10, 0, 75).
		p.myPosition = (a.transform.position + b.transform.position) / 2 + Vector3.right * 10;
		p.maxPos = p.myPosition + Vector3.right;
		p.minPos = p.myPosition - Vector3.right;
		line.bPoints.Add(p);
		// The same line is added to both ends, so a middle waypoint holds its incoming line first
		// and its outgoing line second.
		a.Lines.Add(line);
		b.Lines.Add(line);
	}

	List<TrafficCar> Cars() { return GetField<List<TrafficCar>>(manager, "allTrafficCars"); }
	static Waypoint From(TrafficCar car) { return GetField<Waypoint>(car, "startWayPoint"); }
	static bool Moving(TrafficCar car) { return GetField<bool>(car, "move"); }
	static float Dist(Component a, Component b) { return Vector3.Distance(a.transform.position, b.transform.position); }

	// A thin wide box across the road from z on, which a car at speed 10 sees one check ahead.
	static GameObject Wall(int layer, float z)
	{
		GameObject wall = new GameObject("Wall");
		wall.layer = layer;
		wall.transform.position = new Vector3(10, 1, z + 1);
		wall.AddComponent<BoxCollider>().size = new Vector3(60, 4, 2);
		return wall;
	}

	[Fact]
	public void CarsSpawnUpToTheMaximumAndDriveAlongTheLines()
	{
		Scene(2, 3, 1000, 50, false, 50, 100, 150, 200, 250);
		World.Frame();
		Assert.Equal(2, Cars().Count);
		TrafficCar car = Cars()[0];
		Assert.Equal(2f, Dist(car, road[0]), 3);
		Vector3 start = car.transform.position;
		World.Frames(5);
		Assert.Equal(5f, Vector3.Distance(start, car.transform.position), 2);
		Assert.True(World.RunUntil(delegate { return Cars().Count == 3; }, 20));
		World.Frames(30);
		Assert.Equal(3, Cars().Count);

		float maxX = 0;
		Assert.True(World.RunUntil(delegate
		{
			maxX = Mathf.Max(maxX, car.transform.position.x);
			return From(car) == road[3];
		}, 300));
		// The path bows out to x 12 on its way toward the bezier point at x 10.
		Assert.Equal(12f, maxX, 3);
		// Each car goes on to the next waypoint, never back.
		foreach (TrafficCar c in Cars())
		{
			List<Waypoint> seen = GetField<List<Waypoint>>(c, "previouslyVisitedStartWayPoints");
			// Consecutive visited waypoints are 50 apart in z, so no car turned back along a line.
			for (int i = 1; i < seen.Count; i++) Assert.Equal(seen[i - 1].transform.position.z + 50, seen[i].transform.position.z);
		}
	}

	[Fact]
	public void ALineStoredTheOtherWayIsDrivenAwayFromTheWaypointReached()
	{
		Scene(1, 1, 1000, 50, false, 50, 100, 150);
		// Lines[1] of the second waypoint is its line to the third. Flipping the line's ends
		// checks that a car leaves by the end it did not arrive at, whatever Start and End say.
		WayPointManager.Line back = road[1].Lines[1];
		back.Start = road[2];
		back.End = road[1];
		World.Frame();
		TrafficCar car = Cars()[0];
		Assert.True(World.RunUntil(delegate { return Dist(car, road[2]) < 2.01f; }, 300));
	}

	[Fact]
	public void CarsSpawnOnlyWithinTheDistanceWindow()
	{
		Scene(20, 20, 200, 10, true, 0, 20, 60, 100, 140, 180, 200, 300);
		World.Frame();
		Assert.Equal(20, Cars().Count);
		foreach (TrafficCar car in Cars())
		{
			// Spawn waypoints at z 0 and 300 lie outside 20..200 from the player. Only the six
			// between are used, so several cars share each one.
			Assert.InRange(Dist(From(car), player), 20f, 200f);
			Assert.True(Dist(car, From(car)) < 2.01f);
		}
	}

	[Fact]
	public void BlockedCarStopsHonksOnceSourcedAndResumesWithoutAJump()
	{
		Scene(1, 1, 1000, 10, false, 50, 100, 150);
		World.Frame();
		TrafficCar car = Cars()[0];
		// The first check passes a wall on layer 0; the second stops at one on layer 14.
		Wall(0, 62);
		GameObject wall = Wall(14, 72);
		World.Frames(60);
		Assert.True(Moving(car));
		Assert.True(World.RunUntil(delegate { return !Moving(car); }, 60));
		Vector3 stopped = car.transform.position;
		World.Frames(60);
		Assert.Equal(stopped, car.transform.position);
		// There is exactly one source, and it is playing the horn, so blocked checks did not each
		// add a horn source.
		AudioSource horn = Assert.Single(car.GetComponents<AudioSource>());
		Assert.Equal("horn", horn.clip.name);
		Assert.True(horn.isPlaying);

		wall.SetActive(false);
		Assert.True(World.RunUntil(delegate { return Moving(car); }, 60));
		World.Frame();
		// One frame after moving again, the car is less than 0.3 from where it stopped. It resumes
		// from that point rather than jumping ahead.
		Assert.True(Vector3.Distance(stopped, car.transform.position) < 0.3f);
	}

	[Fact]
	public void BlockedCarChangesLane()
	{
		Scene(1, 1, 1000, 10, false, 50, 100, 150);
		road[0].LanesPerSide = 2;
		World.Frame();
		TrafficCar car = Cars()[0];
		int lane = GetField<int>(car, "currentLane");
		World.Frames(30);
		Assert.True(Moving(car));
		Assert.Equal(lane, GetField<int>(car, "currentLane"));

		GameObject wall = Wall(9, 62);
		Assert.True(World.RunUntil(delegate { return !Moving(car); }, 60));
		// The car moves to lane 3 - lane, for example from 1 to 2.
		lane = 3 - lane;
		Assert.Equal(lane, GetField<int>(car, "currentLane"));
		wall.SetActive(false);
		Assert.True(World.RunUntil(delegate { return Moving(car); }, 60));
		// Expected target x is 10 + 3 / (2.5 - lane): lane 2 gives 10 + 6 = 16, and lane 1 gives
		// 10 + 2 = 12.
		Assert.Equal(10 + 3 / (2.5f - lane), GetField<Vector3>(car, "targetPosition").x, 3);
	}

	[Fact]
	public void FarCarGoesBackToThePoolAndIsHandedOutAgain()
	{
		Scene(1, 1, 200, 50, false, 50, 100, 150, 200);
		World.Frame();
		TrafficCar car = Cars()[0];
		// Leaves range just as it takes its next line.
		Assert.True(World.RunUntil(delegate { return From(car) == road[1]; }, 100));
		// Moving the player 5000 away puts the car past the 200 limit, so the next frame disables
		// it and drops it from the list.
		player.position = new Vector3(0, 0, 5000);
		World.Frame();
		Assert.False(car.gameObject.activeSelf);
		Assert.Empty(Cars());

		player.position = Vector3.zero;
		World.Frame();
		Assert.Same(car, Assert.Single(Cars()));
		Assert.True(car.gameObject.activeSelf);
		// The car is alone under its parent, so the pool reused it instead of making another.
		Assert.Equal(1, car.transform.parent.childCount);
		Assert.Equal(road[0], From(car));
		Assert.Equal(2f, Dist(car, road[0]), 3);

		World.LoadScene(0);
		Assert.False(car.gameObject.activeSelf);
	}
}
