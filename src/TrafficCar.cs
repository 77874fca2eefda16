using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Driven by TrafficManager through CarUpdate rather than Update. Initialize must run before the
/// first CarUpdate.
/// </summary>
public class TrafficCar : MonoBehaviour
{
	#region Movement variables
	[SerializeField]
	private float movementSpeed; //Movement Speed of the traffic
	[SerializeField]
	private float rotationSpeed; //Rotation Speed of the traffic
	[SerializeField]
	private AudioClip hornSound; //Sound the car makes when it is blocked
	private AudioSource myAudioSource; //Audio source component

	private Waypoint startWayPoint; //Waypoint where it is coming from
	private Vector3 startPosition; //Position where it is coming from
	private Waypoint targetWayPoint; //Waypoint where it wants to go
	
	private WayPointManager.Line currentLine; //The line it is currently driving on
	private int bezierIndex; //Which bezier point it is currently driving to
	private int currentLane; //Which lane it is driving on
	private float laneModifier; //How much should the point move to the side to avoid overlapping

	private Transform targetTransform; //Where it is driving towards
	private WayPointManager.BezierPoint targetBezier; //The bezierpoint it is driving to
	private Vector3 targetPosition; //Exact position it needs to drive to

	private bool move = true; //Determines its movement state
	private bool inverse = true; //Is it driving backwards or forwards on the curve
	private float startTime; //Variable from where the time started to count to get to the next point
	private float journeyLength; //Distance it needs to travel to reach the next point
	private float laneSize; //Distance between the lanes

	private List<Waypoint> previouslyVisitedStartWayPoints = new List<Waypoint>(); //Waypoints it recently visited, to avoid going back and forwards
	private List<Waypoint> previouslyVisitedEndWayPoints = new List<Waypoint>(); //End points it recently visited, to avoid going to the same line twice
	private int maxCheckWayPoints = 5; //Amount of recently visited waypoints it checks
	private bool alreadyGotNewLine;  //Determines whether wether it already search for a new start point for a line
	#endregion

	#region Blocking variables
	private bool checkForModifier = true; //Determines if it needs to check if its can move to a different lane when its blocked

	private float timeTillNextRayCast = 1; //Time till the next raycast
	private float baseTimetillNextRaycast = 1; //Base time between each raycast
	[SerializeField]
	private float changeOfHornSound = 0.5f; //Change of playing the sound
	#endregion

	/// <summary>
	/// Initialize the specified _startWayPoint and _laneSize.
	/// </summary>
	/// <param name="_startWayPoint">Start way point.</param>
	/// <param name="_laneSize">Lane size.</param>
	public void Initialize(Waypoint _startWayPoint, float _laneSize)
	{
		previouslyVisitedStartWayPoints = new List<Waypoint> ();
		previouslyVisitedEndWayPoints = new List<Waypoint> ();
		startWayPoint = _startWayPoint;
		targetWayPoint = _startWayPoint;
		laneSize = _laneSize;
		alreadyGotNewLine = false;
		GetNewLine (true);
	}
	
	/// <summary>
	/// Carupdate, which gets run from the traffic manager
	/// </summary>
	public void CarUpdate()
	{
		// Obstacles are checked once every baseTimetillNextRaycast seconds, not on every call.
		if (timeTillNextRayCast > 0)
		{
			timeTillNextRayCast -= Time.deltaTime;
			if (timeTillNextRayCast <= 0)
			{
				timeTillNextRayCast = baseTimetillNextRaycast;
				CheckForModifier();
			}
		}
		if (move)
		{
			Move ();
		}
	}

	/// <summary>
	/// Moving around the curve, orienting itself towards the target, start new trajectories when reaching a new point
	/// </summary>
	private void Move()
	{
		// Cleared here and in Initialize, so GetNewLine can run at most once per Move step.
		alreadyGotNewLine = false;
		// Position is a time-based lerp from startPosition. With speed 10 and a journey of 20, one
		// second in gives t = 0.5. Lerp clamps t at 1, so the car rests on the target until
		// UpdatePoint gives it a new one.
		float distCovered = (Time.time - startTime) * movementSpeed;
		float t = distCovered / journeyLength;
		transform.position = Vector3.Lerp (startPosition, targetPosition, t);
		if (Vector3.Distance(transform.position, targetPosition) < 0.1f)
		{
			UpdatePoint ();
		}
		
		Quaternion targetRotation = Quaternion.LookRotation (targetPosition - transform.position);
		float singleStep = rotationSpeed * Time.deltaTime;
		transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, singleStep);
	}

	/// <summary>
	/// Used to alter the target position by moving it by the lane size and lane modifier (depending on which lane it is driving on), so cars don't overlap
	/// </summary>
	private void CalculateTargetPosition ()
	{
		// Lane 0 is only the value before ChangeModifier first runs; on lane 0 the car drives on
		// the line itself.
		if (currentLane > 0)
		{
			if (!inverse)
			{
				if (targetBezier != null)
				{
					Vector3 newDir = (targetBezier.maxPos - targetBezier.myPosition).normalized;
					// Offset is laneSize / laneModifier with laneModifier = 2.5 - lane. With
					// laneSize 6, lane 1 gives 4 and lane 2 gives 12. Lane 3 gives -12, which puts
					// it on the opposite side.
					targetPosition = targetBezier.myPosition + newDir * (laneSize / laneModifier);
				}
				else if (targetWayPoint != null)
				{
					Vector3 newDir = (targetWayPoint.maxPos - targetWayPoint.transform.position).normalized;
					targetPosition = targetWayPoint.transform.position + newDir * (laneSize / laneModifier);
				}
			}
			else if (inverse)
			{
				if (targetBezier != null)
				{
					Vector3 newDir = (targetBezier.minPos - targetBezier.myPosition).normalized;
					targetPosition = targetBezier.myPosition + newDir * (laneSize / laneModifier);
				}
				else if (targetWayPoint != null)
				{
					Vector3 newDir = (targetWayPoint.minPos - targetWayPoint.transform.position).normalized;
					targetPosition = targetWayPoint.transform.position + newDir * (laneSize / laneModifier);
				}
			}
		}
		else if (targetBezier != null)
		{
			targetPosition = targetBezier.myPosition;
		}
		else if (targetWayPoint != null)
		{
			targetPosition = targetWayPoint.transform.position;
		}
	}
	
	/// <summary>
	/// Used to calculate the trajectory towards the next point
	/// </summary>
	private void RecalculateTrajectory ()
	{
		// Restarting the clock and the start point makes the lerp begin again from where the car
		// is now.
		startTime = Time.time;
		startPosition = transform.position;
		CalculateTargetPosition ();
		journeyLength = Vector3.Distance(startPosition, targetPosition);
	}

	/// <summary>
	/// Update to a new target point
	/// </summary>
	private void UpdatePoint ()
	{
		// Going forward, bezierIndex runs from 0 to Count-1 over the bezier points. Count targets
		// the end waypoint, and Count+1 fetches a new line. Inverse mirrors this: Count-1 down to
		// 0, then -1 for the waypoint, then -2 for a new line.
		if (!inverse)
		{
			bezierIndex++;
			if (bezierIndex >= currentLine.bPoints.Count)
			{
				if (bezierIndex > currentLine.bPoints.Count)
				{
					GetNewLine (false);
				}
				else
				{
					targetTransform = targetWayPoint.transform;
					targetBezier = null;
					RecalculateTrajectory ();
				}
			}
			else
			{
				targetBezier = currentLine.bPoints [bezierIndex];
				targetTransform = null;
				RecalculateTrajectory ();
			}
		}
		else
		{
			bezierIndex--;
			if (bezierIndex < 0)
			{
				
				if (bezierIndex < -1)
				{
					GetNewLine (false);
				}
				else
				{
					targetTransform = targetWayPoint.transform;
					targetBezier = null;
					RecalculateTrajectory ();
				}
			}
			else
			{
				targetBezier = currentLine.bPoints [bezierIndex];
				targetTransform = null;
				RecalculateTrajectory ();
			}
		}
	}

	/// <summary>
	/// Checks if there is an obstacle in frond of this car, if so, stop driving
	/// </summary>
	private bool CheckForObstacles ()
	{
		bool result = false;
		RaycastHit hit;
		// Only objects on layers 9 and 14 block. The ray starts one unit above the car and reaches
		// movementSpeed units ahead.
		var layerMask = (1 << 9) | (1 << 14);
		if (Physics.Raycast (transform.position + Vector3.up, transform.forward, out hit, movementSpeed, layerMask))
		{
			result = true;
			if (hornSound != null)
			{
				// changeOfHornSound is a probability from 0 to 1; 0.5 honks on about half of the
				// blocked checks.
				float randomNumber = Random.Range (0f, 1f);
				if (randomNumber <= changeOfHornSound)
				{
					// The AudioSource is added on the first honk and reused afterwards.
					if (myAudioSource == null)
					{
						myAudioSource = gameObject.AddComponent<AudioSource> ();
						myAudioSource.clip = hornSound;
					}
					Singleton<AudioManager>.Instance.PlaySound (myAudioSource, AudioManager.TypeOfSound.SoundEffect, Random.Range (0.95f, 1.05f), 1f);
				}
			}
		}
		// ResumeMoving recalculates the trajectory first; otherwise the time spent stopped would
		// count as distance covered and the car would jump ahead.
		if (!move && !result)
		{
			ResumeMoving ();
		}
		move = !result;
		return result;
	}

	/// <summary>
	/// Resume moving again after blocking
	/// </summary>
	private void ResumeMoving ()
	{
		RecalculateTrajectory ();
		move = true;
	}

	/// <summary>
	/// Check if it needs to switch to a different lane, if blocked
	/// </summary>
	public void CheckForModifier ()
	{
		if (checkForModifier)
		{
			if (CheckForObstacles ())
			{
				ChangeModifier (true);
			}
		}
	}

	/// <summary>
	/// Changes the lane modifier to a new lane
	/// </summary>
	/// <param name="forceDifferent">If set true, it will always switch to a different lane</param>
	public void ChangeModifier (bool forceDifferent)
	{
		// Redraws until the lane differs. The break prevents an endless loop when only one lane
		// exists; in that case the lane stays the drawn value, 1.
		if (forceDifferent)
		{
			int number = currentLane;
			while (number == currentLane)
			{
				number = Random.Range (1, startWayPoint.LanesPerSide + 1);
				if (startWayPoint.LanesPerSide <= 1)
				{
					break;
				}
			}
			currentLane = number;
		}
		else
		{
			currentLane = Random.Range (1, startWayPoint.LanesPerSide + 1);
		}
		// Lane 1 gives 1.5 and lane 2 gives 0.5; see CalculateTargetPosition for the resulting
		// offsets.
		laneModifier = 2.5f - currentLane * 1;
	}

	/// <summary>
	/// Update the wayPoint depending on whether we go forwards or backwards. And make sure it doesn't visit the same waypoints multiple times
	/// </summary>
	private void UpdateWayPoint ()
	{
		if (!inverse)
		{
			startWayPoint = currentLine.Start;
			targetWayPoint = currentLine.End;
		}
		else
		{
			targetWayPoint = currentLine.Start;
			startWayPoint = currentLine.End;
		}
		
		// Each history keeps only the last maxCheckWayPoints (5) entries, dropping the oldest
		// first.
		previouslyVisitedStartWayPoints.Add (startWayPoint);
		previouslyVisitedEndWayPoints.Add (targetWayPoint);
		int count = previouslyVisitedStartWayPoints.Count;
		for (; count > maxCheckWayPoints; count--)
		{
			previouslyVisitedStartWayPoints.RemoveAt (0);
		}
		count = previouslyVisitedEndWayPoints.Count;
		for (; count > maxCheckWayPoints; count--)
		{
			previouslyVisitedEndWayPoints.RemoveAt (0);
		}
	}

	/// <summary>
	/// Gets a new Line this car can visit. Make sure it doesn't go to a waypoint or line that it previously visited. 
	/// If there is no suitable route, go back and use an old one.
	/// </summary>
	/// <param name="firstTime">If set to <c>true</c> first time.</param>
	private void GetNewLine (bool firstTime)
	{
		if (!alreadyGotNewLine)
		{
			alreadyGotNewLine = true;
			// With no lines at this waypoint, the current line and target are kept unchanged.
			if (targetWayPoint.Lines.Count > 0)
			{
				List<WayPointManager.Line> possibleLines = new List<WayPointManager.Line> ();
				if (!firstTime)
				{
					foreach (WayPointManager.Line tempLine in targetWayPoint.Lines)
					{
						// A line is rejected if either end is a recent start point, or if its far
						// end, away from the waypoint reached, is a recent end point.
						if (!previouslyVisitedStartWayPoints.Contains (tempLine.Start) && !previouslyVisitedStartWayPoints.Contains (tempLine.End))
						{
							if (!previouslyVisitedEndWayPoints.Contains (tempLine.Start == targetWayPoint ? tempLine.End : tempLine.Start))
							{
								possibleLines.Add (tempLine);
							}
						}
					}
				}
				//If there are no possible Lines left to take, just take a old one
				if (possibleLines.Count == 0)
				{
					// Only the start history is cleared; the end history is kept.
					previouslyVisitedStartWayPoints.Clear ();
					currentLine = targetWayPoint.Lines [Random.Range (0, targetWayPoint.Lines.Count)];
					//If it is the first entry on the way, there needs to be an inverse and different lane and position as well
					if (firstTime)
					{
						// On the first line, the direction is chosen so the car leaves
						// targetWayPoint, and the car is placed straight onto its lane-offset
						// position.
						if (currentLine.Start == targetWayPoint)
						{
							inverse = false;
						}
						else
						{
							inverse = true;
						}
						ChangeModifier (true);
						targetBezier = null;
						CalculateTargetPosition ();
						transform.position = targetPosition;
					}
				}
				else
				{
					currentLine = possibleLines [Random.Range (0, possibleLines.Count)];
				}
				// Every new line is driven away from the waypoint the car has reached.
				inverse = currentLine.Start != targetWayPoint;
				//Set parameters depending on the inversion
				if (!inverse)
				{
					// UpdatePoint steps the index once before use, so -1 or Count makes it start
					// at the first point in the driving direction.
					bezierIndex = -1;
				}
				else
				{
					bezierIndex = currentLine.bPoints.Count;
				}
				//Update the waypoints and update to the new point
				UpdateWayPoint ();
				UpdatePoint ();
			}
			//If it is not first time, else the ChangeModifier will get run twice if this traffic car got moved
			if (!firstTime)
			{
				ChangeModifier (false);
			}
		}
	}
}
