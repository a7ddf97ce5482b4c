/*
 * Drives a 2D physics bike from the keyboard arrows or the public do/stop methods. Those methods
 * only set intent flags, and FixedUpdate turns the flags into joint motor speed, wheel torque,
 * body drag and lean torque until crashed is set. Start swaps in the bike model stored under the
 * selectedBike PlayerPrefs key by spawning a prefab, copying the tuning fields onto it and
 * destroying this object. A repeating playSound call every 0.2 s picks the engine, free-spin or
 * fall clip from the crash, start and ground state. The first throttle step on the ground starts
 * the scene timer, and dropping below y = -100 ends the run.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class BikeControllerNew : MonoBehaviour
{
	public int maxMotorSpeed;

	public int maxBackTireTorque;

	public HingeJoint2D backTire;

	public int maxPiderSpeed;

	public int speedStepPlus;

	public float BackTireTorqueStep;

	public int speedStepMinus;

	public int piderSpeedStepPlus;

	public HingeJoint2D pider;

	public int brakeStep;

	public float torqgueForce;

	private Rigidbody2D bikeBody;

	public CheckForGround groundChecker;

	public GameObject bike1;

	public GameObject bike2;

	public GameObject bike3;

	public int myBikeNumber;

	private bool accelerateOn;

	private bool brakeOn;

	private bool leanBackOn;

	private bool leanForwardOn;

	private bool crashed;

	private bool playerStarted;

	public AudioClip freeSpinSound;

	public AudioClip ridingSound;

	public AudioClip fallingSound;

	private SceneConrtollerNew sceneController;

	private bool freeSpinSoundIsPlaying;

	private bool ridingSoundIsPlaying;

	private bool crashedSoundPlaying;

	private bool levelFinished;

	private bool leanBack;

	private bool leanForward;

	private bool brake;

	private bool accelerate;

	private float m_GroundCheckDistance3d;

	private float m_GroundCheckDistance2d;

	private GameController controller;

	public BikeControllerNew()
	{
		maxMotorSpeed = 1500;
		// Negative because it is compared with the back tire's angular velocity, which the
		// negative BackTireTorqueStep drives downward; torque is added only while angularVelocity
		// is still above this value.
		maxBackTireTorque = -1500;
		maxPiderSpeed = 400;
		speedStepPlus = 300;
		BackTireTorqueStep = -50f;
		speedStepMinus = 100;
		// Per-second rate at which the pider motor speed rises while accelerating; speedStepMinus
		// is the per-second fall-off when not accelerating.
		piderSpeedStepPlus = 800;
		brakeStep = 10;
		torqgueForce = 4000f;
		m_GroundCheckDistance3d = 0.6f;
		m_GroundCheckDistance2d = 0.6f;
	}

	private void OnEnable()
	{
	}

	private void Start()
	{
		bikeBody = ((Component)this).GetComponent<Rigidbody2D>();
		controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		GameObject val = GameObject.FindWithTag("gamemnu");
		sceneController = val.GetComponent<SceneConrtollerNew>();
		showSelectedBike();
		InvokeRepeating("playSound", 0f, 0.2f);
	}

	private void Update()
	{
		if (!crashed)
		{
			// Falling below y = -100 counts as leaving the level. Crashed is set first, so this
			// branch and all input handling run only once; then the timer stops and game over
			// shows with isFell true.
			if (((Component)this).transform.position.y < -100f)
			{
				setCrashed(par: true);
				GameObject val = GameObject.FindWithTag("gamemnu");
				sceneController = val.GetComponent<SceneConrtollerNew>();
				sceneController.stopTimer();
				sceneController.showGameOver(isFell: true);
				Debug.Log((object)"###################### call GameOver 333");
				return;
			}
			// Each key-down/key-up pair sets and clears the same flag as the matching public
			// method, so an action lasts from press to release.
			if (Input.GetKeyDown(KeyCode.LeftArrow))
			{
				doBrake();
			}
			if (Input.GetKeyUp(KeyCode.LeftArrow))
			{
				stopBrake();
			}
			if (Input.GetKeyDown(KeyCode.RightArrow))
			{
				doAccelerate();
			}
			if (Input.GetKeyUp(KeyCode.RightArrow))
			{
				stopAccelerate();
			}
			if (Input.GetKeyDown(KeyCode.UpArrow))
			{
				doLeanForward();
			}
			if (Input.GetKeyUp(KeyCode.UpArrow))
			{
				stopLeanForward();
			}
			if (Input.GetKeyDown(KeyCode.DownArrow))
			{
				doLeanBack();
			}
			if (Input.GetKeyUp(KeyCode.DownArrow))
			{
				stopLeanBack();
			}
		}
	}

	private void FixedUpdate()
	{
		// The four actions run in a fixed order each physics step. brakeFunction runs after
		// accelerateFunction2, so the brakeOn it sets is read by acceleration on the next step.
		// After a crash, the back wheel's velocity and spin are zeroed every step instead.
		if (!crashed)
		{
			accelerateFunction2();
			brakeFunction();
			leanBackFunction();
			leanForwardFunction();
		}
		else
		{
			((Component)backTire).GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			((Component)backTire).GetComponent<Rigidbody2D>().angularVelocity = 0f;
		}
	}

	private void accelerateFunction2()
	{
		// JointMotor2D is a struct, so motor is a copy taken before this step's change; it is
		// reused to write the clamped value back.
		JointMotor2D motor = pider.motor;
		// Power is applied only while throttle is held, the brake was not active on the previous
		// step and the ground checker reports contact; otherwise the motor decays.
		if (accelerate && !brakeOn && groundChecker.isOnGroundCheck())
		{
			callStartTimer();
			if (((Component)backTire).GetComponent<Rigidbody2D>().angularVelocity > (float)maxBackTireTorque)
			{
				((Component)backTire).GetComponent<Rigidbody2D>().AddTorque(BackTireTorqueStep);
			}
			pider.useMotor = true;
			JointMotor2D motor2 = pider.motor;
			// Example at a 0.02 s step: speed rises 800 × 0.02 = 16 per step and reaches the 400
			// cap after 25 steps.
			motor2.motorSpeed = pider.motor.motorSpeed + Time.deltaTime * (float)piderSpeedStepPlus;
			pider.motor = motor2;
			if (pider.motor.motorSpeed > (float)maxPiderSpeed)
			{
				motor.motorSpeed = maxPiderSpeed;
				pider.motor = motor;
			}
		}
		else
		{
			accelerateOn = false;
			JointMotor2D motor3 = pider.motor;
			// Decay is 100 × deltaTime per step, clamped at 0, so a speed of 400 takes 4 seconds
			// to reach zero. Both motors are switched off so the wheels roll freely.
			motor3.motorSpeed = pider.motor.motorSpeed - Time.deltaTime * (float)speedStepMinus;
			pider.motor = motor3;
			if (pider.motor.motorSpeed < 0f)
			{
				motor.motorSpeed = 0f;
				pider.motor = motor;
			}
			backTire.useMotor = false;
			pider.useMotor = false;
		}
	}

	private void brakeFunction()
	{
		// Drag grows by brakeStep per second while braking on the ground, e.g. 10 × 0.02 = 0.2 per
		// step. It drops straight back to 0 on release or when leaving the ground.
		if (brake && groundChecker.isOnGroundCheck())
		{
			backTire.useMotor = false;
			brakeOn = true;
			bikeBody.drag += brakeStep * Time.deltaTime;
		}
		else
		{
			brakeOn = false;
			bikeBody.drag = 0f;
		}
	}

	private void leanBackFunction()
	{
		// Lean back adds positive (counter-clockwise) torque every step while held, and lean
		// forward adds the same amount negative; holding both cancels out.
		if (leanBack)
		{
			leanBackOn = true;
			bikeBody.AddTorque(torqgueForce);
		}
		else
		{
			leanBackOn = false;
		}
	}

	private void leanForwardFunction()
	{
		if (leanForward)
		{
			leanForwardOn = true;
			bikeBody.AddTorque(0f - torqgueForce);
		}
		else
		{
			leanForwardOn = false;
		}
	}

	public void setCrashed(bool par)
	{
		// Public so the rider's collision handler can end the run; once true, Update ignores input
		// and FixedUpdate freezes the back wheel.
		crashed = par;
		Debug.Log((object)("###################### setCrashed par:" + par));
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Snaps the bike's x to the arch platform's x and keeps y and z; trigger and solid contact
		// are handled the same way.
		if (((Component)other).gameObject.tag == "archplatform")
		{
			Vector3 position = ((Component)this).transform.position;
			position.x = ((Component)other).gameObject.transform.position.x;
			((Component)this).transform.position = position;
			Debug.Log((object)"arch triggered");
		}
	}

	private void OnCollisionEnter2D(Collision2D other)
	{
		if (other.gameObject.tag == "archplatform")
		{
			Vector3 position = ((Component)this).transform.position;
			position.x = other.gameObject.transform.position.x;
			((Component)this).transform.position = position;
			Debug.Log((object)"arch triggered");
		}
	}

	private void callStartTimer()
	{
		// playerStarted makes the timer start only once per bike instance, on the first throttle
		// step that has ground contact.
		if (!playerStarted)
		{
			sceneController.startTimer();
			playerStarted = true;
		}
	}

	private void showSelectedBike()
	{
		// Defaults to bike 1 when no selection is stored; if this instance already is the chosen
		// bike, nothing is replaced.
		int num = 1;
		GameObject val = ((Component)this).gameObject;
		if (PlayerPrefs.HasKey("selectedBike"))
		{
			num = PlayerPrefs.GetInt("selectedBike");
		}
		if (myBikeNumber == num)
		{
			return;
		}
		switch (num)
		{
		case 1:
			val = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)bike1, ((Component)this).gameObject.transform.position, Quaternion.identity);
			break;
		case 2:
			val = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)bike2, ((Component)this).gameObject.transform.position, Quaternion.identity);
			break;
		case 3:
			val = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)bike3, ((Component)this).gameObject.transform.position, Quaternion.identity);
			break;
		}
		// The spawned bike receives this object's tuning values, so tuning set on the placed bike
		// carries over to whichever model is chosen.
		BikeControllerNew component = val.GetComponent<BikeControllerNew>();
		component.maxMotorSpeed = maxMotorSpeed;
		component.maxBackTireTorque = maxBackTireTorque;
		component.maxPiderSpeed = maxPiderSpeed;
		component.speedStepPlus = speedStepPlus;
		component.BackTireTorqueStep = BackTireTorqueStep;
		component.speedStepMinus = speedStepMinus;
		component.piderSpeedStepPlus = piderSpeedStepPlus;
		component.brakeStep = brakeStep;
		component.torqgueForce = torqgueForce;
		UnityEngine.Object.Destroy((UnityEngine.Object)((Component)this).gameObject);
	}

	private void playSound()
	{
		// Once the fall sound has played or the level has finished, sound is left untouched.
		if (crashedSoundPlaying || levelFinished)
		{
			return;
		}
		if (crashed && !crashedSoundPlaying)
		{
			((Component)this).GetComponent<AudioSource>().Stop();
			((Component)this).GetComponent<AudioSource>().volume = 10f;
			((Component)this).GetComponent<AudioSource>().PlayOneShot(fallingSound);
			crashedSoundPlaying = true;
			return;
		}
		if (!playerStarted)
		{
			return;
		}
		// Below 10 units/s of back-wheel speed all sound stops. Above it, the clip follows ground
		// contact, and the playing flags stop a clip from restarting on every 0.2 s tick.
		if (((Component)backTire).GetComponent<Rigidbody2D>().velocity.magnitude <= 10f)
		{
			((Component)this).GetComponent<AudioSource>().Stop();
			freeSpinSoundIsPlaying = false;
			ridingSoundIsPlaying = false;
			return;
		}
		if (((Component)backTire).GetComponent<Rigidbody2D>().velocity.magnitude >= 10f && !groundChecker.isOnGroundCheck() && !freeSpinSoundIsPlaying)
		{
			((Component)this).GetComponent<AudioSource>().Stop();
			((Component)this).GetComponent<AudioSource>().clip = freeSpinSound;
			((Component)this).GetComponent<AudioSource>().Play();
			freeSpinSoundIsPlaying = true;
			ridingSoundIsPlaying = false;
		}
		else if (((Component)backTire).GetComponent<Rigidbody2D>().velocity.magnitude >= 10f && groundChecker.isOnGroundCheck() && !ridingSoundIsPlaying)
		{
			((Component)this).GetComponent<AudioSource>().Stop();
			((Component)this).GetComponent<AudioSource>().clip = ridingSound;
			((Component)this).GetComponent<AudioSource>().Play();
			freeSpinSoundIsPlaying = false;
			ridingSoundIsPlaying = true;
		}
	}

	public void stopSounds()
	{
		levelFinished = true;
		((Component)this).GetComponent<AudioSource>().Stop();
	}

	public void doLeanBack()
	{
		leanBack = true;
	}

	public void stopLeanBack()
	{
		leanBack = false;
	}

	public void doLeanForward()
	{
		leanForward = true;
	}

	public void stopLeanForward()
	{
		leanForward = false;
	}

	public void doAccelerate()
	{
		// Throttle also tells the GameController the run has begun; setStart acts only on its
		// first call.
		accelerate = true;
		controller.setStart();
	}

	public void stopAccelerate()
	{
		accelerate = false;
	}

	public void doBrake()
	{
		brake = true;
	}

	public void stopBrake()
	{
		brake = false;
	}

	private bool CheckGroundStatus3d()
	{
		Debug.DrawLine(((Component)this).transform.position + Vector3.up * 0.1f, ((Component)this).transform.position + Vector3.up * 0.1f + Vector3.down * m_GroundCheckDistance3d);
		RaycastHit val = default(RaycastHit);
		// Casts 0.6 units straight down in the 3D physics world, starting 0.1 above the pivot.
		if (Physics.Raycast(((Component)this).transform.position + Vector3.up * 0.1f, Vector3.down, out val, m_GroundCheckDistance3d))
		{
			return true;
		}
		return false;
	}

	private bool CheckGroundStatus2d()
	{
		return true;
	}
}
