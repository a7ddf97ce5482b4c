/*
 * Builds level 2 in code: Build first calls Course, which lays out the ground, finish flag, game
 * and scene controllers with their UI and the camera. It then creates the motorcycle's body,
 * wheels, forks, dirt particles, rider and rider joint points and stores them in the
 * Motorcycle_Controller's fields. Every object comes from Make, which sets name, position, tag and
 * layer. Hidden starts an object inactive, Body gives a part a box collider and a Rigidbody held
 * to the x-y plane, and TouchButton makes a hidden Button carrying a ControlButtonScriptNew with
 * its action.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level 2 as its scene holds it, built in code with the inspector values set here: the 3D motorcycle
/// in 2D camera mode with its wheels, forks, rider joints, hips, dirt and engine sound; the rider; the
/// ground; the flag; the game and scene controllers with their UI; the main camera.
/// </summary>
public static class Level
{
	/// <summary>
	/// Positions may change only in x and y, and rotation only about z, so every body made by Body
	/// stays in the 2D plane.
	/// </summary>
	private const RigidbodyConstraints Flat = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

	public static void Build()
	{
		Course();
		// Bike parts go on layer 8 and rider parts on layer 9, the layers Host.Reset names
		// Motorcycle and Ragdoll.
		Motorcycle_Controller bike = Make("Motorcycle", new Vector3(0.75f, 1f, 0f), "bikebody", 8).AddComponent<Motorcycle_Controller>();
		bike.is2D = true;
		bike.body = Body(bike.gameObject, new Vector3(2f, 0.6f, 1f));
		bike.gameObject.AddComponent<AudioSource>();
		bike.frontWheel = Body(Make("FrontWheel", new Vector3(1.5f, 0.35f, 0f), "Untagged", 8), new Vector3(0.7f, 0.7f, 0.7f));
		bike.rearWheel = Body(Make("RearWheel", new Vector3(0f, 0.35f, 0f), "Untagged", 8), new Vector3(0.7f, 0.7f, 0.7f));
		bike.frontFork = Body(Make("FrontFork", new Vector3(1.3f, 0.8f, 0f), "Untagged", 8), new Vector3(0.2f, 0.8f, 0.2f));
		bike.rearFork = Body(Make("RearFork", new Vector3(0.3f, 0.6f, 0f), "Untagged", 8), new Vector3(0.8f, 0.2f, 0.2f));
		bike.dirt = Make("Dirt", Vector3.zero).AddComponent<ParticleSystem>();
		GameObject rider = Make("Vincent Ragdoll", new Vector3(0.6f, 1.9f, 0f), "player", 9);
		rider.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1f, 0.5f);
		rider.AddComponent<RiderFallNew>();
		// The left and right joints sit 0.2 either side of the z = 0 plane; no connected bodies
		// are set here.
		bike.leftHand = Make("LeftHand", new Vector3(1.2f, 1.8f, -0.2f), "player", 9).AddComponent<HingeJoint>();
		bike.rightHand = Make("RightHand", new Vector3(1.2f, 1.8f, 0.2f), "player", 9).AddComponent<HingeJoint>();
		bike.leftFoot = Make("LeftFoot", new Vector3(0.7f, 0.9f, -0.2f), "player", 9).AddComponent<HingeJoint>();
		bike.rightFoot = Make("RightFoot", new Vector3(0.7f, 0.9f, 0.2f), "player", 9).AddComponent<HingeJoint>();
		bike.hips = Make("Hips", new Vector3(0.5f, 1.5f, 0f), "player", 9).AddComponent<ConfigurableJoint>();
		// The two lean targets mirror each other: 0.4 back or forward in x, both 0.1 down.
		bike.leanBackwardTargetPosition = new Vector3(-0.4f, -0.1f, 0f);
		bike.leanForwardTargetPosition = new Vector3(0.4f, -0.1f, 0f);
	}

	/// <summary>
	/// All but the bike: the ground, the flag, the controllers with their UI and the main camera.
	/// </summary>
	public static void Course()
	{
		// A box 200 wide centred at x = 50, y = -1 spans x from -50 to 150 with its top at y = 0,
		// so both the bike's start near x = 0 and the flag at x = 100 lie over it.
		Make("Ground", new Vector3(50f, -1f, 0f), "ground").AddComponent<BoxCollider>().size = new Vector3(200f, 2f, 10f);
		GameObject flag = Make("Flag", new Vector3(100f, 1f, 0f), "flag");
		flag.AddComponent<CheckerFlagScriptNew>();
		flag.AddComponent<AudioSource>();
		// The tag matters: SceneConrtollerNew.showGameOver finds this controller by the tag
		// GameController.
		GameController controller = Make("GameController", Vector3.zero, "GameController").AddComponent<GameController>();
		SceneConrtollerNew menu = Make("SceneController", Vector3.zero, "gamemnu").AddComponent<SceneConrtollerNew>();
		menu.timerText = Make("Timer", Vector3.zero).AddComponent<Text>();
		menu.fellPopup = Hidden("FellPopup");
		menu.clearPopup = Hidden("ClearPopup");
		menu.zoomOutBtn = Hidden("ZoomOutBtn").AddComponent<Button>();
		menu.zoomOutBtn.onClick.AddListener(controller.zoomout);
		menu.zoomInBtn = Hidden("ZoomInBtn").AddComponent<Button>();
		menu.zoomInBtn.onClick.AddListener(controller.zoomin);
		GameButtonController buttons = Make("GameButtons", Vector3.zero, "controllbtn").AddComponent<GameButtonController>();
		buttons.lean_left = TouchButton("lean_left", ControlButtonScriptNew.myAction.leanBack);
		buttons.lean_right = TouchButton("lean_right", ControlButtonScriptNew.myAction.LeanForward);
		buttons.breakBtn = TouchButton("breakBtn", ControlButtonScriptNew.myAction.Brake);
		buttons.accelerateBtn = TouchButton("accelerateBtn", ControlButtonScriptNew.myAction.Accelerate);
		// These second brake and accelerate buttons get no ControlButtonScriptNew, so they carry
		// no action of their own.
		buttons.breakBtn2 = Hidden("breakBtn2").AddComponent<Button>();
		buttons.accelerateBtn2 = Hidden("accelerateBtn2").AddComponent<Button>();
		GameObject camera = Make("Main Camera", new Vector3(-4f, 3f, -12f), "MainCamera");
		camera.transform.eulerAngles = new Vector3(3.37f, 46.16f, 0f);
		camera.AddComponent<Camera>();
		camera.AddComponent<SmoothFollow>();
	}

	private static GameObject Make(string name, Vector3 position, string tag = "Untagged", int layer = 0)
	{
		GameObject gameObject = new GameObject(name) { tag = tag, layer = layer };
		gameObject.transform.position = position;
		return gameObject;
	}

	private static GameObject Hidden(string name)
	{
		GameObject gameObject = Make(name, Vector3.zero);
		gameObject.SetActive(false);
		return gameObject;
	}

	private static Rigidbody Body(GameObject part, Vector3 size)
	{
		part.AddComponent<BoxCollider>().size = size;
		Rigidbody body = part.AddComponent<Rigidbody>();
		body.constraints = Flat;
		return body;
	}

	private static Button TouchButton(string name, ControlButtonScriptNew.myAction action)
	{
		Button button = Hidden(name).AddComponent<Button>();
		button.gameObject.AddComponent<ControlButtonScriptNew>().action = action;
		return button;
	}
}
