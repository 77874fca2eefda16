/*
 * Holds the road network as waypoints and the lines between them, with each line's curve kept as
 * BezierPoints. It also holds lane settings read by the traffic code.
 */
using UnityEngine;
using System.Collections.Generic;
public class WayPointManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Start, not Awake, so it is null until this component's Start has run.
	/// </summary>
	public static WayPointManager instance;
	[System.Serializable]
	public class BezierPoint
	{
		public Vector3 myPosition;
		public int Connection;
		public Vector3 maxPos;
		public Vector3 minPos;
	
	}
	[System.Serializable]
	public class Line
	{
		public Waypoint Start;
		public Waypoint End;
		public List<BezierPoint> bPoints = new List<BezierPoint>();
	
	}
	public List<Waypoint> WaypointList = new List<Waypoint>();
	public List<Line> Lines = new List<Line>();
	public int division = 10;
	public bool useBezier = true;

	public bool DoubleLaned = false;
	void Start()
	{
		instance = this;
	}

	public float DoubleLaneModifier = 5;
	public float minDistance = 60;
	public float maxDistance = 160;

	public float laneSize;
	public float laneAmountLeft;
	public float laneAmountRight;
}
