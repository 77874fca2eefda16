/*
 * Runs ParkingGate and RotatingScript frame by frame. Gate builds a trigger gate and a car, Drive
 * moves the car into or out of the trigger, and Angle reads the bar's local z angle for the
 * asserts. Only a car tagged Player moves the gate.
 */
using UnityEngine;
using Xunit;

public class PropsTests : EngineTest
{
	Transform bar, player;

	// A trigger gate at the origin swinging its bar 90 degrees in 0.5 s, open for 1 s after the
	// player's car leaves; the car starts outside.
	void Gate()
	{
		World.Build(delegate
		{
			GameObject gate = new GameObject("Gate");
			gate.AddComponent<BoxCollider>().isTrigger = true;
			bar = new GameObject("Bar").transform;
			bar.parent = gate.transform;
			bar.localEulerAngles = new Vector3(0, 0, 30);
			ParkingGate script = gate.AddComponent<ParkingGate>();
			SetField(script, "parkingGate", bar);
			SetField(script, "openedRotation", new Vector3(0, 0, 90));
			SetField(script, "timeInSecondsToRotate", 0.5f);
			SetField(script, "timeInSecondsToStayOpen", 1f);
			GameObject car = new GameObject("Car");
			car.AddComponent<BoxCollider>();
			car.AddComponent<Rigidbody>();
			player = car.transform;
			Drive(false);
		});
	}

	void Drive(bool inside) { player.position = inside ? Vector3.zero : new Vector3(0, 0, 10); }
	float Angle { get { return bar.localEulerAngles.z; } }

	[Fact]
	public void GateOpensForThePlayerAndClosesAfterTheWait()
	{
		Gate();
		Drive(true);
		World.Frames(30);
		// The bar was set to 30 degrees yet reads 0. The gate puts it at its closed angle at
		// start, and the untagged car does not open it.
		Assert.Equal(0f, Angle);
		Drive(false);
		World.Frame();

		player.tag = "Player";
		Drive(true);
		World.Frames(12);
		Assert.InRange(Angle, 30f, 60f);
		World.Frames(15);
		Assert.Equal(90f, Angle);
		Drive(false);
		World.Frames(45);
		Assert.Equal(90f, Angle);
		World.Frames(40);
		Assert.Equal(0f, Angle);
	}

	[Fact]
	public void ReenteringTurnsAClosingGateRoundAndDropsTheWaitingClose()
	{
		Gate();
		player.tag = "Player";
		Drive(true);
		World.Frames(30);
		Drive(false);
		World.Frames(60);
		float closing = Angle;
		Assert.InRange(closing, 20f, 80f);
		Drive(true);
		World.Frame();
		// One frame after the car re-enters, the angle has risen by at most 4 degrees from where
		// closing left it. The bar turns round from its current angle instead of jumping.
		Assert.InRange(Angle - closing, 0f, 4f);
		World.Frames(30);
		Assert.Equal(90f, Angle);

		Drive(false);
		World.Frames(25);
		Drive(true);
		World.Frames(60);
		// Re-entering during the open wait cancels the pending close, so the bar stays at 90 long
		// after the one-second wait.
		Assert.Equal(90f, Angle);
		Drive(false);
		World.Frames(90);
		Assert.Equal(0f, Angle);
	}

	[Fact]
	public void PropTurnsByItsRotationPerSecond()
	{
		Transform prop = null;
		World.Build(delegate { prop = new GameObject("Prop").AddComponent<RotatingScript>().transform; });
		World.Frames(25);
		Assert.True(Vector3.Distance(prop.up, Vector3.down) < 0.01f);
		Assert.True(Vector3.Distance(prop.forward, Vector3.forward) < 0.01f);
	}
}
