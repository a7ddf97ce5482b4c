using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for the tests: loads a level as its scene holds it, with a hook for inspector values
/// before its first frame, and finds its parts by name.
/// </summary>
internal static class Stage
{
	public static void Load(int buildIndex, Action build, Action inspector = null)
	{
		Host.Reset();
		Host.Register(buildIndex, "Stage" + buildIndex, build);
		SceneManager.LoadScene(buildIndex);
		Host.Frame();
		inspector?.Invoke();
		Host.Frame();
	}

	public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

	public static bool Shown(string name) => GameObject.Find(name) != null;

	public static string Timer => Get<Text>("Timer").text;

	/// <summary>
	/// A 2D level at build index 1: the course with the 2D bike, its tire, pider, ground sensor and rider.
	/// </summary>
	public static void Build2D()
	{
		Level.Course();
		GameObject.Find("Ground").AddComponent<BoxCollider2D>();
		GameObject bike = new GameObject("Bike") { tag = "bikebody" };
		bike.transform.position = new Vector3(0f, 1f, 0f);
		bike.AddComponent<Rigidbody2D>();
		bike.AddComponent<AudioSource>();
		BikeControllerNew controller = bike.AddComponent<BikeControllerNew>();
		controller.myBikeNumber = 1;
		controller.backTire = new GameObject("BackTire").AddComponent<HingeJoint2D>();
		controller.backTire.gameObject.AddComponent<Rigidbody2D>();
		controller.pider = new GameObject("Pider").AddComponent<HingeJoint2D>();
		controller.groundChecker = new GameObject("GroundSensor").AddComponent<CheckForGround>();
		controller.ridingSound = new AudioClip("riding");
		controller.freeSpinSound = new AudioClip("freeSpin");
		controller.fallingSound = new AudioClip("falling");
		GameObject rider = new GameObject("Rider") { tag = "player" };
		rider.AddComponent<BoxCollider2D>();
		rider.AddComponent<RiderFallNew>();
	}

	/// <summary>
	/// The 2D bike's ground sensor starts or stops touching the ground.
	/// </summary>
	public static void Ground(bool touching)
	{
		GameObject.Find("GroundSensor").SendMessage(touching ? "OnTriggerEnter2D" : "OnTriggerExit2D", Get<Collider2D>("Ground"));
	}
}
