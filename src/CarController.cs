using UnityEngine;

/// <summary>
/// A plain arcade car: gas accelerates in the gear's direction up to MaxSpeed, brake slows it,
/// steering turns it while it moves. It drives the car through its Rigidbody's velocity.
/// </summary>
[RequireComponent(typeof (Rigidbody))]
public class CarController : MonoBehaviour
{
	[SerializeField] private float maxSpeed = 20f;
	[SerializeField] private float acceleration = 8f;
	[SerializeField] private float brakeDeceleration = 15f;
	[SerializeField] private float rollingDeceleration = 2f;
	[SerializeField] private float maxTurnRate = 60f;

	/// <summary>
	/// 1 drives forward, 2 reverses; set by the HUD.
	/// </summary>
	[HideInInspector] public int GearMode = 1;

	private float accelInput;
	private float avgSkid;

	public bool GoReverse { get { return GearMode == 2; } }
	public float MaxSpeed { get { return maxSpeed; } }
	public float AccelInput { get { return accelInput; } }
	public float AvgSkid { get { return avgSkid; } }
	public float SpeedFactor { get { return Mathf.Clamp01(Mathf.Abs(CurrentSpeed) / maxSpeed); } }
	public float RevsFactor { get { return SpeedFactor; } }

	/// <summary>
	/// Signed speed along the car's forward.
	/// </summary>
	public float CurrentSpeed
	{
		get { return rigidbody == null ? 0 : Vector3.Dot(rigidbody.velocity, transform.forward); }
	}

	/// <summary>
	/// One physics step: steer from -1 to 1, throttle 1 for gas, -1 for brake, 0 to roll.
	/// </summary>
	public void Move(float steer, float throttle)
	{
		steer = Mathf.Clamp(steer, -1, 1);
		throttle = Mathf.Clamp(throttle, -1, 1);
		float speed = CurrentSpeed;
		float direction = GoReverse ? -1 : 1;

		if (throttle > 0)
		{
			speed = Mathf.Clamp(speed + direction * acceleration * throttle * Time.deltaTime, -maxSpeed, maxSpeed);
		}
		else if (throttle < 0)
		{
			speed = Mathf.MoveTowards(speed, 0, brakeDeceleration * -throttle * Time.deltaTime);
		}
		else
		{
			speed = Mathf.MoveTowards(speed, 0, rollingDeceleration * Time.deltaTime);
		}

		if (speed != 0)
		{
			transform.Rotate(0, steer * maxTurnRate * (speed / maxSpeed) * Time.deltaTime, 0);
		}

		rigidbody.velocity = transform.forward * speed + Vector3.up * rigidbody.velocity.y;
		accelInput = throttle;
		avgSkid = throttle < 0 ? SpeedFactor : Mathf.Abs(steer) * SpeedFactor * 0.5f;
	}

	/// <summary>
	/// Gives the wheels this throttle with no steering and no skid; 0 stops them while a popup
	/// shows.
	/// </summary>
	public void ProcessWheels(float throttle)
	{
		accelInput = throttle;
		avgSkid = 0;
	}
}
