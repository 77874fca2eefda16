/*
 * A road waypoint that stores its connections and lines. Traffic cars read its lane offsets and
 * LanesPerSide.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class Waypoint : MonoBehaviour
{
	public int myIndex;
	public int divisionIndex;


	public Vector3 maxPos;
	public Vector3 minPos;

	public List<Waypoint> WaypointConnections = new List<Waypoint> ();
	public List<Waypoint> WaypointConnectWithoutLine = new List<Waypoint>();
	
	
	public List<int> LineConnection = new List<int>();
	
	public List<WayPointManager.Line> Lines = new List<WayPointManager.Line>();

	public Vector3 bezierLeft = -Vector3.one*5;
	public Vector3 bezierRight = Vector3.one*5;

	public bool useLeft = true;
	public bool useRight = true;

	/// <summary>
	/// Traffic cars pick a lane from 1 to this value.
	/// </summary>
	public int LanesPerSide = 1;
}
