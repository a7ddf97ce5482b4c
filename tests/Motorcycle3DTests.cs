/*
 * Drives the motorcycle level through simulated keys, touch buttons, tilt and forced collisions,
 * then checks wheel spin, braking, rider lean, crash handling, stage clearing and camera
 * following. Each test reloads level 2 with Stage.Load, which resets the host first, so every test
 * starts from a fresh scene. The helper properties look their objects up by name on each read, so
 * they reach the current scene's instances rather than ones from an earlier test. Time moves with
 * Host.Run and Host.Frame, so each assertion reads state after a set span of simulated seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class Motorcycle3DTests
{
	private static Motorcycle_Controller Bike => Stage.Get<Motorcycle_Controller>("Motorcycle");

	private static Rigidbody Rear => Stage.Get<Rigidbody>("RearWheel");

	private static Rigidbody Body => Stage.Get<Rigidbody>("Motorcycle");

	private static ConfigurableJoint Hips => Stage.Get<ConfigurableJoint>("Hips");

	private static bool Dirt => Stage.Get<ParticleSystem>("Dirt").isPlaying;

	[Fact]
	public void KeysSpinBrakeAndLeanTheBike()
	{
		// Starts with a 5 m/s push so that throttle, dirt, engine pitch and camera movement can
		// all be checked after one 1.5 s run.
		Stage.Load(2, Level.Build);
		Body.velocity = new Vector3(5f, 0f, 0f);
		Host.Press(KeyCode.RightArrow);
		Host.Run(1.5f);
		Assert.Equal(60f, Rear.angularVelocity.magnitude, 3);
		Assert.True(Dirt);
		Assert.NotEqual("", Stage.Timer);
		Assert.Equal(1.76f, Body.GetComponent<AudioSource>().pitch, 3);
		Assert.True(Camera.main.transform.position.x > 1f);
		// Velocity is cleared before braking so that the zero spin asserted below comes from the
		// brake alone.
		Body.velocity = Vector3.zero;
		Host.Release(KeyCode.RightArrow);
		Host.Press(KeyCode.LeftArrow);
		Host.Run(0.1f);
		Assert.True(Rear.freezeRotation);
		Assert.Equal(0f, Rear.angularVelocity.magnitude);
		Host.Release(KeyCode.LeftArrow);
		Host.Press(KeyCode.DownArrow);
		Host.Run(0.5f);
		// Leaning back moves the hips target past -0.1 and pitches the body with positive z spin;
		// the up arrow below must reverse both signs.
		Assert.True(Hips.targetPosition.x < -0.1f);
		Assert.True(Body.angularVelocity.z > 0f);
		Host.Release(KeyCode.DownArrow);
		Host.Press(KeyCode.UpArrow);
		Host.Run(1f);
		Assert.True(Hips.targetPosition.x > 0.1f);
		Assert.True(Body.angularVelocity.z < 0f);
	}

	[Fact]
	public void LandscapeTiltLeansPastTheDeadZone()
	{
		// The inspector hook sets the mobile and accelerometer flags between the scene's first and
		// second frames, before the bike reads them in play.
		Stage.Load(2, Level.Build, delegate
		{
			Bike.forMobile = true;
			Bike.usingAccelerometer = true;
		});
		// A 0.004 tilt lies inside the dead zone, so the hips target must stay exactly zero.
		Input.acceleration = new Vector3(0.004f, 0f, 0f);
		Host.Run(0.2f);
		Assert.Equal(Vector3.zero, Hips.targetPosition);
		Input.acceleration = new Vector3(0.5f, 0f, 0f);
		Host.Run(0.2f);
		Assert.True(Hips.targetPosition.x > 0f);
		Input.acceleration = new Vector3(-0.5f, 0f, 0f);
		Host.Run(1f);
		float x = Hips.targetPosition.x;
		Assert.True(x < 0f);
		// In portrait the same 0.5 tilt must not push the lean back up as it did in landscape, so
		// the target ends below the recorded x.
		Screen.orientation = ScreenOrientation.Portrait;
		Input.acceleration = new Vector3(0.5f, 0f, 0f);
		Host.Run(0.2f);
		Assert.True(Hips.targetPosition.x < x);
	}

	[Fact]
	public void GroundAngleDecidesGroundedOrInAirTorque()
	{
		Stage.Load(2, Level.Build, delegate
		{
			Bike.forMobile = true;
			Bike.usingAccelerometer = true;
		});
		// The first throttle unlocks the other controls (see
		// NothingButThrottleBeforeTheFirstThrottle), so it is pressed and released once before
		// torque is measured.
		Bike.doAccelerate();
		Host.Frame();
		Bike.stopAccelerate();
		Body.angularVelocity = new Vector3(0f, 0f, 5f);
		Host.Frame();
		// While the ground sits under the bike the z spin of 5 is left untouched.
		Assert.Equal(5f, Body.angularVelocity.z, 4);
		// Moving the ground far below leaves the bike in the air, where one frame of torque takes
		// the z spin from 5 to 4.5.
		GameObject.Find("Ground").transform.position = new Vector3(50f, -100f, 0f);
		Host.Frame();
		Assert.Equal(4.5f, Body.angularVelocity.z, 4);
	}

	[Fact]
	public void CrashIn3DFreesTheRiderAndEndsTheRun()
	{
		Stage.Load(2, Level.Build, () => Bike.is2D = false);
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.5f);
		Transform hand = GameObject.Find("LeftHand").transform;
		// The crash is forced by sending the ragdoll a ground collision directly instead of
		// waiting for one in play.
		GameObject.Find("Vincent Ragdoll").SendMessage("OnCollisionEnter", new Collision(Stage.Get<Collider>("Ground")));
		Host.Frame();
		// The timer is read right after the crash; the last assertion shows it stopped there.
		string time = Stage.Timer;
		Assert.Empty(GameObject.Find("LeftHand").GetComponents<Joint>());
		Assert.Empty(GameObject.Find("Hips").GetComponents<Joint>());
		// Collision between layers 8 and 9 is ignored during 3D play (see
		// ThreeDModeStartsWithoutAnException) and must be restored on a crash.
		Assert.False(Physics.GetIgnoreLayerCollision(8, 9));
		Assert.Equal(RigidbodyConstraints.None, Body.constraints);
		Assert.Same(hand, Camera.main.GetComponent<SmoothFollow>().target);
		Assert.False(Motorcycle_Controller.isControllable);
		// The ragdoll stays visible at 0.4 s and is gone by 0.6 s, when the fell popup takes its
		// place.
		Host.Run(0.4f);
		Assert.True(Stage.Shown("Vincent Ragdoll"));
		Host.Run(0.2f);
		Assert.False(Stage.Shown("Vincent Ragdoll"));
		Assert.True(Stage.Shown("FellPopup"));
		Assert.Equal(time, Stage.Timer);
	}

	[Fact]
	public void CrashIn2DModeKeepsConstraintsAndIsHandledOnce()
	{
		Stage.Load(2, Level.Build);
		// Sets the static crash flag directly, the 2D path, so the body constraints must stay in
		// place.
		Motorcycle_Controller.crash = true;
		Host.Run(0.6f);
		Assert.NotEqual(RigidbodyConstraints.None, Body.constraints);
		GameObject popup = GameObject.Find("FellPopup");
		// Hiding the popup and raising the flag again checks that a second crash is ignored, since
		// the popup stays hidden.
		popup.SetActive(false);
		Motorcycle_Controller.crash = true;
		Host.Run(1f);
		Assert.False(popup.activeSelf);
	}

	[Fact]
	public void FlagClearsTheStage()
	{
		Stage.Load(2, Level.Build);
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.5f);
		// Sends the trigger straight to the flag; PlayerPrefs must record level 2 as highest and
		// stage 2 as cleared immediately.
		GameObject.Find("Flag").SendMessage("OnTriggerEnter", Stage.Get<Collider>("Vincent Ragdoll"));
		string time = Stage.Timer;
		Assert.Equal(2, PlayerPrefs.GetInt("highestLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("Stage2"));
		// The clear popup must still be hidden after 0.06 s and shown by 0.12 s.
		Host.Run(0.06f);
		Assert.False(Stage.Shown("ClearPopup"));
		Host.Run(0.06f);
		Assert.True(Stage.Shown("ClearPopup"));
		Assert.True(Stage.Get<GameController>("GameController").isGameOver);
		Assert.Equal(time, Stage.Timer);
	}

	[Fact]
	public void TouchButtonsReachTheBike()
	{
		Stage.Load(2, Level.Build);
		PointerEventData pointer = new PointerEventData();
		ControlButtonScriptNew accelerate = Stage.Get<ControlButtonScriptNew>("accelerateBtn");
		accelerate.OnPointerDown(pointer);
		Host.Run(0.2f);
		accelerate.OnPointerUp(pointer);
		// Spin is sampled at release; the equal reading 0.2 s later shows the wheel keeps its
		// speed without throttle.
		float spin = Rear.angularVelocity.magnitude;
		Host.Run(0.2f);
		Assert.True(spin > 0f);
		Assert.Equal(spin, Rear.angularVelocity.magnitude);
		Stage.Get<ControlButtonScriptNew>("breakBtn").OnPointerDown(pointer);
		Host.Frame();
		Assert.True(Rear.freezeRotation);
		Stage.Get<ControlButtonScriptNew>("breakBtn").OnPointerUp(pointer);
		Host.Frame();
		Assert.False(Rear.freezeRotation);
		Stage.Get<ControlButtonScriptNew>("lean_left").OnPointerDown(pointer);
		Host.Run(0.2f);
		Stage.Get<ControlButtonScriptNew>("lean_left").OnPointerUp(pointer);
		float x = Hips.targetPosition.x;
		Host.Run(0.2f);
		// The lean holds at its released value rather than springing back.
		Assert.True(x < 0f && Hips.targetPosition.x == x);
		Stage.Get<ControlButtonScriptNew>("lean_right").OnPointerDown(pointer);
		Host.Run(0.2f);
		Assert.True(Hips.targetPosition.x > x);
	}

	[Fact]
	public void SmoothFollowSitsBehindTheTargetLookingAtIt()
	{
		Host.Reset();
		GameObject target = new GameObject("Target");
		GameObject camera = new GameObject("Camera");
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.AddComponent<SmoothFollow>().target = target.transform;
		Host.Frame();
		// After one frame the height has eased only to 0.2, while z stays at -10.
		Assert.Equal(0.2f, camera.transform.position.y, 4);
		Assert.Equal(-10f, camera.transform.position.z, 4);
		// Turning the target 90° about y makes its forward +x, so after 5 s the camera must settle
		// 10 units behind at x -10 and 5 units up, facing the target.
		target.transform.eulerAngles = new Vector3(0f, 90f, 0f);
		Host.Run(5f);
		Assert.Equal(-10f, camera.transform.position.x, 1);
		Assert.Equal(5f, camera.transform.position.y, 1);
		Assert.True(Vector3.Angle(camera.transform.forward, target.transform.position - camera.transform.position) < 0.1f);
	}

	[Fact]
	public void RaycastFindsTheGroundUnderTheWheels()
	{
		Stage.Load(2, Level.Build);
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.2f);
		Assert.True(Dirt);
		// Dropping the ground 100 units lets the wheel raycast miss, and the dirt particles must
		// stop within 0.1 s.
		GameObject.Find("Ground").transform.position = new Vector3(50f, -100f, 0f);
		Host.Run(0.1f);
		Assert.False(Dirt);
	}

	[Fact]
	public void NothingButThrottleBeforeTheFirstThrottle()
	{
		Stage.Load(2, Level.Build);
		// Brake and lean are held before any throttle and must have no effect.
		Host.Press(KeyCode.LeftArrow);
		Host.Press(KeyCode.DownArrow);
		Host.Run(0.2f);
		Assert.False(Rear.freezeRotation);
		Assert.Equal(0f, Body.angularVelocity.z);
		// Once the throttle is pressed the still-held brake and lean take effect.
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.1f);
		Assert.True(Rear.freezeRotation);
		Assert.True(Body.angularVelocity.z > 0f);
	}

	[Fact]
	public void ThreeDModeStartsWithoutAnException()
	{
		Stage.Load(2, Level.Build, () => Bike.is2D = false);
		Host.Run(0.1f);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
		Assert.Same(Body.transform, Camera.main.GetComponent<SmoothFollow>().target);
		// Unlike after a crash, layers 8 and 9 ignore each other at the start of 3D play.
		Assert.True(Physics.GetIgnoreLayerCollision(8, 9));
	}
}
