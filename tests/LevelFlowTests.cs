/*
 * Covers the 3D level's flow: which buttons show after loading in keyboard or tilt mode, the
 * camera preview that zooms out over the course and back, restarting with Space, and starting and
 * freezing the run timer. It also checks the start notice that must only fire once. Tests load a
 * build index with Stage.Load and Level.Build, sometimes passing a hook that adjusts the scene,
 * then drive it by button clicks, keys and Host.Run.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelFlowTests
{
	/// <summary>
	/// The keyboard-mode controls; tilt mode must show breakBtn2 and accelerateBtn2 instead of all
	/// four.
	/// </summary>
	private static readonly string[] KeyButtons = { "lean_left", "lean_right", "breakBtn", "accelerateBtn" };

	[Fact]
	public void LevelReadyShowsZoomOutAndTheKeyButtons()
	{
		Stage.Load(2, Level.Build);
		Assert.True(Stage.Shown("ZoomOutBtn"));
		Assert.All(KeyButtons, name => Assert.True(Stage.Shown(name)));
		Assert.False(Stage.Shown("breakBtn2") || Stage.Shown("accelerateBtn2"));
	}

	[Fact]
	public void TiltModeShowsOnlyTheSecondBrakeAndAccelerate()
	{
		Stage.Load(2, Level.Build, () => Stage.Get<Motorcycle_Controller>("Motorcycle").usingAccelerometer = true);
		Assert.True(Stage.Shown("breakBtn2") && Stage.Shown("accelerateBtn2"));
		Assert.All(KeyButtons, name => Assert.False(Stage.Shown(name)));
	}

	[Fact]
	public void BuildIndexOneShowsNoControls()
	{
		Stage.Load(1, Level.Build);
		// At build index 1 neither the zoom button nor the driving buttons appear.
		Assert.False(Stage.Shown("ZoomOutBtn") || Stage.Shown("accelerateBtn"));
	}

	[Fact]
	public void PreviewZoomsOutToTheWholeCourseAndBack()
	{
		Stage.Load(2, Level.Build);
		Button zoomIn = Stage.Get<SceneConrtollerNew>("SceneController").zoomInBtn;
		Camera camera = Camera.main;
		Stage.Get<Button>("ZoomOutBtn").onClick.Invoke();
		// Opening the preview hides both the zoom-out button and the driving controls at once.
		Assert.False(Stage.Shown("ZoomOutBtn") || Stage.Shown("accelerateBtn"));
		Host.Run(5.1f);
		// (100 + 9.36 + 4) / 2 = 56.68, times 0.6216216 gives a size of about 35.23, so the
		// expected x is about 35.23 × 16/9 − 7.5 ≈ 55.14.
		float size = 0.6216216f * (100f + 4.68f * 2f + 4f) / 2f;
		Assert.True(camera.orthographic);
		Assert.Equal(size, camera.orthographicSize, 3);
		Assert.Equal(size * 16f / 9f - 3.5f - 4f, camera.transform.position.x, 3);
		Assert.True(Vector3.Angle(camera.transform.forward, Vector3.forward) < 0.01f);
		Assert.True(zoomIn.gameObject.activeSelf);
		Assert.False(Stage.Shown("accelerateBtn"));
		zoomIn.onClick.Invoke();
		Host.Run(5.1f);
		Assert.False(camera.orthographic);
		// Zooming back in restores the perspective view at x = -4 and the 3.37°, 46.16° tilt; the
		// orthographic size of 5 is checked even though the view is no longer orthographic.
		Assert.Equal(5f, camera.orthographicSize, 3);
		Assert.Equal(-4f, camera.transform.position.x, 3);
		Assert.True(Vector3.Angle(camera.transform.forward, Quaternion.Euler(3.37f, 46.16f, 0f) * Vector3.forward) < 0.01f);
		Assert.False(zoomIn.gameObject.activeSelf);
		Assert.True(Stage.Shown("ZoomOutBtn") && Stage.Shown("accelerateBtn"));
	}

	[Fact]
	public void ListedSceneUsesItsFixedPreviewSize()
	{
		Stage.Load(15, Level.Build);
		Stage.Get<Button>("ZoomOutBtn").onClick.Invoke();
		Host.Run(5.1f);
		// Scene 15 previews at a fixed size of 65 instead of one worked out from the course.
		Assert.Equal(65f, Camera.main.orthographicSize, 3);
	}

	[Fact]
	public void SpaceRestartsTheLevelFresh()
	{
		Stage.Load(2, Level.Build);
		GameObject bike = GameObject.Find("Motorcycle");
		Host.Press(KeyCode.RightArrow);
		Host.Run(1f);
		Host.Press(KeyCode.Space);
		Host.Frame();
		Host.Frame();
		// The old motorcycle tests false because it was destroyed when the level reloaded.
		Assert.False(bike);
		Assert.Equal("Stage2", Application.loadedLevelName);
		Assert.False(Stage.Get<GameController>("GameController").isStart);
		Assert.Equal(0f, Stage.Get<Rigidbody>("RearWheel").angularVelocity.magnitude);
		Assert.True(Stage.Shown("ZoomOutBtn"));
	}

	[Fact]
	public void FirstThrottleHidesZoomAndTimesTheRunToTheFinish()
	{
		Stage.Load(2, Level.Build);
		Stage.Get<SceneConrtollerNew>("SceneController").zoomInButtonShowHide(isShow: true);
		Host.Press(KeyCode.RightArrow);
		Host.Run(1f);
		Assert.False(Stage.Shown("ZoomOutBtn") || Stage.Shown("ZoomInBtn"));
		// The timer runs only after the first throttle; the flag then freezes it at the value it
		// showed.
		Assert.Equal("0.98", Stage.Timer);
		GameObject.Find("Flag").SendMessage("OnTriggerEnter", Stage.Get<Collider>("Vincent Ragdoll"));
		Host.Run(1f);
		Assert.Equal("0.98", Stage.Timer);
	}

	[Fact]
	public void SetStartNotifiesOnlyOnce()
	{
		Stage.Load(2, Level.Build);
		GameController controller = Stage.Get<GameController>("GameController");
		controller.setStart();
		Assert.False(Stage.Shown("ZoomOutBtn"));
		Stage.Get<SceneConrtollerNew>("SceneController").zoomOutButtonShowHide(isShow: true);
		// The second call must not hide the zoom-out button that was shown again by hand.
		controller.setStart();
		Assert.True(Stage.Shown("ZoomOutBtn"));
	}

	[Fact]
	public void CameraTestFitsTheTargetThenSlides()
	{
		Host.Reset();
		// The MainCamera tag is what Camera.main looks for.
		Camera camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		camera.orthographic = true;
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(95f, 0f, 0f);
		new GameObject("Test").AddComponent<CameraTest2>().target = target;
		Host.Run(10.1f);
		// 0.6216216 × 100 / 2 ≈ 31.08, so the expected x is about 31.08 × 16/9 − 2.5 ≈ 52.76.
		float size = 0.6216216f * 100f / 2f;
		Assert.Equal(size, camera.orthographicSize, 3);
		Assert.Equal(size * 16f / 9f - 2.5f, camera.transform.position.x, 3);
		Assert.Contains(Host.Log, line => line.StartsWith("333:"));
	}
}
