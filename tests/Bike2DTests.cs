/*
 * Checks the 2D bike scene from input to result. Most tests load build index 1 through Stage.Load
 * with Stage.Build2D, may mark the ground as touched, and hold arrow keys with Host.Press. They
 * then advance simulated time with Host.Run, or a single Host.Frame, and assert on the hinge
 * motor, the tire and body spin, drag, the timer text, popups, audio and the host log. The camera
 * and TNT tests instead begin from Host.Reset and build their own objects.
 */
using UnityEngine;
using Xunit;

public class Bike2DTests
{
	/// <summary>
	/// Looked up by tag on every use, so it gives whichever active object carries the bikebody tag,
	/// which is the replacement bike in the selection test.
	/// </summary>
	private static BikeControllerNew Bike => GameObject.FindWithTag("bikebody").GetComponent<BikeControllerNew>();

	private static Rigidbody2D Tire => Stage.Get<Rigidbody2D>("BackTire");

	private static HingeJoint2D Pider => Stage.Get<HingeJoint2D>("Pider");

	[Fact]
	public void ArrowKeysDriveBrakeAndLean()
	{
		Stage.Load(1, Stage.Build2D);
		// Without this the bike counts as airborne, and the next test shows that throttle then
		// does nothing.
		Stage.Ground(touching: true);
		Rigidbody2D body = Stage.Get<Rigidbody2D>("Bike");
		Host.Press(KeyCode.RightArrow);
		Host.Run(1f);
		Assert.Equal(400f, Pider.motor.motorSpeed);
		// Rigidbody2D spin is in degrees per second about z, so the negative value is the tire
		// being driven clockwise.
		Assert.Equal(-49f, Tire.angularVelocity, 3);
		Host.Release(KeyCode.RightArrow);
		Host.Run(0.2f);
		// After release the motor is switched off and the speed has fallen from 400 to 382 in 0.2
		// s, not dropped to zero.
		Assert.Equal(382f, Pider.motor.motorSpeed, 3);
		Assert.False(Pider.useMotor);
		Host.Press(KeyCode.LeftArrow);
		Host.Run(0.5f);
		// Holding brake raises the body's drag, and 0.04 s after release it is back to exactly
		// zero.
		Assert.Equal(4.8f, body.drag, 3);
		Host.Release(KeyCode.LeftArrow);
		Host.Run(0.04f);
		Assert.Equal(0f, body.drag);
		Host.Press(KeyCode.DownArrow);
		Host.Run(0.1f);
		// Down leans one way (+320) and up the other (-320), with the same magnitude.
		Assert.Equal(320f, body.angularVelocity, 3);
		Host.Release(KeyCode.DownArrow);
		Host.Press(KeyCode.UpArrow);
		Host.Run(0.2f);
		Assert.Equal(-320f, body.angularVelocity, 3);
	}

	[Fact]
	public void NoThrottleOrTimerOffTheGroundOrWhileBraking()
	{
		Stage.Load(1, Stage.Build2D);
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.5f);
		Assert.Equal(0f, Pider.motor.motorSpeed);
		// An empty timer text means the run has not started while the bike is off the ground.
		Assert.Equal("", Stage.Timer);
		Host.Press(KeyCode.LeftArrow);
		Stage.Ground(touching: true);
		Host.Run(0.5f);
		Assert.Equal(0f, Pider.motor.motorSpeed);
		Host.Release(KeyCode.LeftArrow);
		Host.Run(0.5f);
		// Right is still held, so releasing the brake on the ground is what lets the timer start.
		Assert.NotEqual("", Stage.Timer);
	}

	[Fact]
	public void TireTorqueStopsAtTheCapAndTheMotorNeverGoesBelowZero()
	{
		Stage.Load(1, Stage.Build2D);
		Stage.Ground(touching: true);
		// The tire starts just under a spin of 1500 in size; after 0.5 s of throttle it is only 1
		// further, at -1500.5, so the push stopped once the size passed 1500.
		Tire.angularVelocity = -1499.5f;
		Pider.motor = new JointMotor2D { motorSpeed = 1f };
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.5f);
		Assert.Equal(-1500.5f, Tire.angularVelocity, 3);
		Host.Release(KeyCode.RightArrow);
		Host.Run(5f);
		// Five seconds without throttle wind the motor from 1 down to 0 and no further.
		Assert.Equal(0f, Pider.motor.motorSpeed);
	}

	[Fact]
	public void FallingOffTheLevelEndsTheRunOnce()
	{
		Stage.Load(1, Stage.Build2D);
		Stage.Ground(touching: true);
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.5f);
		// Putting the bike below -100 in y counts as falling off the level, which the next frame
		// detects.
		Bike.transform.position = new Vector3(0f, -101f, 0f);
		Host.Frame();
		string time = Stage.Timer;
		Host.Run(1f);
		// The timer text captured right after the fall must not change for another second.
		Assert.Equal(time, Stage.Timer);
		Assert.True(Stage.Shown("FellPopup"));
		// Assert.Single requires the game-over line to be logged exactly once, even though frames
		// keep running.
		Assert.Single(Host.Log, line => line.Contains("GameOver 333"));
	}

	[Fact]
	public void SelectedBikeReplacesThisOneWithItsTuning()
	{
		// The builder adds a second bike, number 2, tagged bikebody and sharing the first bike's
		// tire, hinge and ground checker, and stores a prefab of it on the first bike; the last
		// hook sets selectedBike to 2.
		Stage.Load(1, delegate
		{
			Stage.Build2D();
			BikeControllerNew bike = Stage.Get<BikeControllerNew>("Bike");
			bike.maxPiderSpeed = 555;
			GameObject other = new GameObject("Bike2") { tag = "bikebody" };
			other.AddComponent<Rigidbody2D>();
			other.AddComponent<AudioSource>();
			BikeControllerNew second = other.AddComponent<BikeControllerNew>();
			second.myBikeNumber = 2;
			second.backTire = bike.backTire;
			second.pider = bike.pider;
			second.groundChecker = bike.groundChecker;
			bike.bike2 = Host.Prefab(other);
		}, () => PlayerPrefs.SetInt("selectedBike", 2));
		Host.Frame();
		// After one frame the original bike is hidden and the tag lookup finds the replacement.
		Assert.False(Stage.Shown("Bike"));
		Assert.Equal(2, Bike.myBikeNumber);
		Stage.Ground(touching: true);
		Host.Press(KeyCode.RightArrow);
		Host.Run(1f);
		// The replacement reaches 555, the top speed set on the bike it replaced, so the tuning
		// carried over.
		Assert.Equal(555f, Pider.motor.motorSpeed);
	}

	[Fact]
	public void SoundsFollowGroundSpeedAndCrash()
	{
		Stage.Load(1, Stage.Build2D);
		Stage.Ground(touching: true);
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.1f);
		AudioSource audio = Stage.Get<AudioSource>("Bike");
		// A ground speed of 20 plays the riding clip; in the air the clip becomes freeSpin, and 10
		// falls below the speed at which any sound plays.
		Tire.velocity = new Vector2(20f, 0f);
		Host.Run(0.4f);
		Assert.True(audio.isPlaying);
		Assert.Equal("riding", audio.clip.name);
		Stage.Ground(touching: false);
		Host.Run(0.4f);
		Assert.Equal("freeSpin", audio.clip.name);
		Tire.velocity = new Vector2(10f, 0f);
		Host.Run(0.4f);
		Assert.False(audio.isPlaying);
		Tire.velocity = new Vector2(20f, 0f);
		Host.Run(0.4f);
		Assert.True(audio.isPlaying);
		Bike.setCrashed(par: true);
		Host.Run(1f);
		// The crash must add exactly one one-shot, the falling clip.
		Assert.Equal(new[] { "falling" }, audio.oneShots.ConvertAll(clip => clip.name));
	}

	[Fact]
	public void ArchPlatformSnapsTheBikeToItsX()
	{
		Stage.Load(1, Stage.Build2D);
		GameObject arch = new GameObject("Arch") { tag = "archplatform" };
		arch.transform.position = new Vector3(7f, 3f, 0f);
		Collider2D collider = arch.AddComponent<BoxCollider2D>();
		Bike.gameObject.SendMessage("OnTriggerEnter2D", collider);
		// The trigger takes the arch's x of 7; the y of 1 does not come from the arch's y of 3.
		Assert.Equal(new Vector3(7f, 1f, 0f), Bike.transform.position);
		arch.transform.position = new Vector3(9f, 3f, 0f);
		Bike.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(collider));
		// A collision with the arch snaps x the same way as the trigger.
		Assert.Equal(9f, Bike.transform.position.x);
	}

	[Fact]
	public void RiderHittingTheGroundCrashesAndShowsTheFallOnce()
	{
		Stage.Load(1, Stage.Build2D);
		GameObject rider = GameObject.Find("Rider");
		Collision2D hit = new Collision2D(Stage.Get<Collider2D>("Ground"));
		rider.SendMessage("OnCollisionEnter2D", hit);
		Host.Run(0.5f);
		// A second hit 0.5 s after the first must not show the popup early or schedule another
		// one.
		rider.SendMessage("OnCollisionEnter2D", hit);
		Assert.False(Stage.Shown("FellPopup"));
		Host.Run(0.6f);
		GameObject popup = GameObject.Find("FellPopup");
		Assert.True(popup);
		Assert.Contains("###################### setCrashed par:True", Host.Log);
		popup.SetActive(false);
		// Once hidden by hand, the popup stays hidden, so only one fall was scheduled.
		Host.Run(1f);
		Assert.False(popup.activeSelf);
	}

	[Fact]
	public void FinishFlagStopsSoundsAndTimerSavesAndShowsTheClear()
	{
		Stage.Load(1, Stage.Build2D);
		Stage.Ground(touching: true);
		Host.Press(KeyCode.RightArrow);
		Tire.velocity = new Vector2(20f, 0f);
		Host.Run(0.5f);
		// The rider's collider entering the flag's trigger is what finishes the run.
		GameObject.Find("Flag").SendMessage("OnTriggerEnter2D", Stage.Get<Collider2D>("Rider"));
		string time = Stage.Timer;
		Host.Run(1.9f);
		Assert.False(Stage.Get<AudioSource>("Bike").isPlaying);
		Assert.True(Stage.Get<AudioSource>("Flag").isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("Stage1"));
		// The clear popup is expected between 1.9 s and 2.1 s after the finish, while sounds and
		// the Stage1 save have already happened.
		Assert.False(Stage.Shown("ClearPopup"));
		Host.Run(0.2f);
		Assert.True(Stage.Shown("ClearPopup"));
		Assert.Equal(time, Stage.Timer);
	}

	[Fact]
	public void CameraFollowsTheTargetInXAndY()
	{
		Host.Reset();
		GameObject camera = new GameObject("Camera");
		camera.transform.position = new Vector3(0f, 0f, -10f);
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(3f, 4f, 5f);
		camera.AddComponent<CameraFollow2D>().target = target.transform;
		Host.Frame();
		// x and y come from the target, but z stays at the camera's own -10 rather than the
		// target's 5.
		Assert.Equal(new Vector3(3f, 4f, -10f), camera.transform.position);
	}

	[Fact]
	public void TntPushesBoxesAwayLessWithDistance()
	{
		Host.Reset();
		Rigidbody2D near = Thing("box", 100f);
		Rigidbody2D far = Thing("box", -500f);
		Rigidbody2D other = Thing("ground", 50f);
		// The TNT object sits at the origin, since a new GameObject starts there.
		new GameObject("TNT").AddComponent<TNTScript>();
		Host.Frame();
		Assert.Equal(1800f, near.velocity.x, 2);
		Assert.Equal(-1000f, far.velocity.x, 2);
		// The ground-tagged body is nearer than either box yet gets no push, because only
		// box-tagged bodies are pushed.
		Assert.Equal(0f, other.velocity.magnitude);
	}

	private static Rigidbody2D Thing(string tag, float x)
	{
		GameObject thing = new GameObject(tag) { tag = tag };
		thing.transform.position = new Vector3(x, 0f, 0f);
		// The stub's OverlapCircleAll finds an object by its position alone, but it returns only
		// Collider2D components, so every thing needs one.
		thing.AddComponent<BoxCollider2D>();
		return thing.AddComponent<Rigidbody2D>();
	}
}
