/*
 * Holds the run's start and game-over flags and drives a camera switch between the 3D following
 * view and an orthographic overview sized to span from the start to the flag. Start finds the
 * scene controller, button controller, bike and flag by tag and fixes a per-scene start offset and
 * overview size. For build indexes above 1 it also shows the controls. zoomout and zoomin are
 * DOTween chains in which each step starts in the previous step's OnComplete. Their buttons are
 * hidden at the start and shown only when the chain ends. Space restarts the scene.
 */
using System;
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
	private GameObject bike;

	private GameObject flag;

	private float bikeStartPositionX;

	private float startXPosition;

	private float orgOrthoSize;

	private float scaleOrthoSize;

	private float moveX;

	private float orgFieldOfView;

	private float scaleFieldOfView;

	private float followSpeed;

	private float zoominoutTime;

	private float zoomMoveTime;

	public bool isStart;

	public bool isGameOver;

	private SceneConrtollerNew sceneController;

	private GameButtonController gameButton;

	public static bool isTestMode;

	private float bikeWidth;

	private float flagWidth;

	private int zoom;

	private int normal;

	private int smooth;

	private bool isZoomed;

	public GameController()
	{
		followSpeed = 1000f;
		zoominoutTime = 2f;
		zoomMoveTime = 1f;
		bikeWidth = 7f;
		flagWidth = 4.68f;
		zoom = 100;
		normal = 60;
		smooth = 5;
	}

	private void Start()
	{
		sceneController = GameObject.FindWithTag("gamemnu").GetComponent<SceneConrtollerNew>();
		gameButton = GameObject.FindWithTag("controllbtn").GetComponent<GameButtonController>();
		bike = GameObject.FindWithTag("bikebody");
		flag = GameObject.FindWithTag("flag");
		// Named for the bike but read from the main camera's x at start; both zoom targets are
		// measured from it.
		bikeStartPositionX = ((Component)Camera.main).transform.position.x;
		// Scene-specific left offsets for the overview; any scene not listed uses 0.
		if (SceneManager.GetActiveScene().buildIndex == 19)
		{
			startXPosition = -90f;
		}
		else if (SceneManager.GetActiveScene().buildIndex == 23)
		{
			startXPosition = -90f;
		}
		else if (SceneManager.GetActiveScene().buildIndex == 40)
		{
			startXPosition = -10f;
		}
		else if (SceneManager.GetActiveScene().buildIndex == 43)
		{
			startXPosition = -50f;
		}
		else if (SceneManager.GetActiveScene().buildIndex == 48)
		{
			startXPosition = -30f;
		}
		else if (SceneManager.GetActiveScene().buildIndex == 56)
		{
			startXPosition = -10f;
		}
		else if (SceneManager.GetActiveScene().buildIndex == 57)
		{
			startXPosition = -10f;
		}
		else if (SceneManager.GetActiveScene().buildIndex == 58)
		{
			startXPosition = -15f;
		}
		else if (SceneManager.GetActiveScene().buildIndex == 60)
		{
			startXPosition = -20f;
		}
		else
		{
			startXPosition = 0f;
		}
		orgFieldOfView = Camera.main.fieldOfView;
		orgOrthoSize = Camera.main.orthographicSize;
		// The overview's right edge is the flag's x plus two flag widths. Example: flag at 300,
		// camera at 0, offset 0 gives (300 + 9.36) × 0.6216216 / 2 ≈ 96.2 orthographic size.
		float num = flag.transform.position.x + flagWidth * 2f;
		scaleOrthoSize = 0.6216216f * (num - bikeStartPositionX - startXPosition) / 2f;
		// These scenes replace the computed overview size with fixed values.
		if (SceneManager.GetActiveScene().buildIndex == 15)
		{
			scaleOrthoSize = 65f;
		}
		else if (SceneManager.GetActiveScene().buildIndex == 46)
		{
			scaleOrthoSize = 60f;
		}
		else if (SceneManager.GetActiveScene().buildIndex == 49)
		{
			scaleOrthoSize = 50f;
		}
		else if (SceneManager.GetActiveScene().buildIndex == 50)
		{
			scaleOrthoSize = 70f;
		}
		else if (SceneManager.GetActiveScene().buildIndex == 52)
		{
			scaleOrthoSize = 45f;
		}
		// Scenes with build index 0 or 1 do not show the zoom or control buttons here.
		if (SceneManager.GetActiveScene().buildIndex > 1)
		{
			ready();
		}
	}

	public void ready()
	{
		// In test mode the control buttons still require a build index above 1; outside test mode
		// both sets are shown unconditionally.
		if (isTestMode)
		{
			sceneController.zoomOutButtonShowHide(isShow: true);
			if (SceneManager.GetActiveScene().buildIndex > 1)
			{
				gameButton.gameReady();
			}
		}
		else
		{
			sceneController.zoomOutButtonShowHide(isShow: true);
			gameButton.gameReady();
		}
	}

	public void setGameOver()
	{
		isGameOver = true;
	}

	private void Update()
	{
		if (isStart && !isGameOver)
		{
		}
		// Space reloads through the scene controller at any time, including before the start or
		// after game over.
		if (Input.GetKeyDown(KeyCode.Space))
		{
			sceneController.repeat();
		}
	}

	public void zoomin()
	{
		// Moves the camera back to the bike-follow x offset, restores the saved orthographic size,
		// switches to perspective and rotates to the fixed 3D angle; only then do the zoom-out and
		// control buttons return.
		sceneController.zoomInButtonShowHide(isShow: false);
		((Component)Camera.main).transform.DOMoveX(Motorcycle_Controller.cameraPositionGapX + bikeStartPositionX, zoomMoveTime).OnComplete((TweenCallback)delegate
		{
			Camera.main.DOOrthoSize(orgOrthoSize, zoominoutTime).OnComplete((TweenCallback)delegate
			{
				Camera.main.orthographic = false;
				((Component)Camera.main).transform.DORotate(new Vector3(3.37f, 46.16f, 0f), 2f).OnComplete((TweenCallback)delegate
				{
					sceneController.zoomOutButtonShowHide(isShow: true);
					gameButton.showHide(isShow: true);
				});
			});
		});
	}

	public void zoomout()
	{
		// Reverses zoomin. The camera rotates back to zero, switches to orthographic at the
		// overview size, then moves along x so the bike sits at the left edge.
		sceneController.zoomOutButtonShowHide(isShow: false);
		gameButton.showHide(isShow: false);
		((Component)Camera.main).transform.DORotate(new Vector3(0f, 0f, 0f), 2f).OnComplete((TweenCallback)delegate
		{
			Camera.main.orthographic = true;
			Camera.main.DOOrthoSize(scaleOrthoSize, zoominoutTime).OnComplete((TweenCallback)delegate
			{
				// Half the visible width minus half the bike width puts the camera centre that far
				// right of the start. This runs after the switch to orthographic, since a
				// perspective camera yields width 0. Example: size 96.2 on a 16:9 screen is 342
				// wide, so moveX = 171 − 3.5 = 167.5.
				moveX = OrthographicBounds(Camera.main).size.x / 2f - bikeWidth / 2f;
				((Component)Camera.main).transform.DOMoveX(moveX + bikeStartPositionX + startXPosition, zoomMoveTime).OnComplete((TweenCallback)delegate
				{
					sceneController.zoomInButtonShowHide(isShow: true);
				});
			});
		});
	}

	private Bounds OrthographicBounds(Camera camera)
	{
		// For a perspective camera this returns an empty Bounds, whose size is zero.
		if (!camera.orthographic)
		{
			Debug.Log((object)string.Format("The camera {0} is not Orthographic!", ((UnityEngine.Object)camera).name), (UnityEngine.Object)camera);
			return default(Bounds);
		}
		Transform transform = ((Component)camera).transform;
		float x = transform.position.x;
		float y = transform.position.y;
		float orthographicSize = camera.orthographicSize;
		// Height is 2 × orthographicSize, and width is height × screen aspect; the z size is 0
		// because only x and y are used.
		float num = orthographicSize * 2f * (float)Screen.width / (float)Screen.height;
		float num2 = orthographicSize * 2f;
		return new Bounds(new Vector3(x, y, 0f), new Vector3(num, num2, 0f));
	}

	public void setStart()
	{
		// Only the first call raises isStart and notifies the scene controller; later throttle
		// presses change nothing here.
		if (!isStart)
		{
			isStart = true;
			sceneController.gameStartState();
		}
	}
}
