/*
 * Detects the rider striking the ground, a box or a loop and ends the run. In 2D it marks the
 * bikebody object's BikeControllerNew as crashed and shows the fall game over one second later; in
 * 3D it sets the static Motorcycle_Controller.crash flag. Trigger contact with ground or boxes
 * tracks how long the rider stays there in stayTime.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class RiderFallNew : MonoBehaviour
{
	public BikeControllerNew bikeController;

	private SceneConrtollerNew sceneController;

	private float dieTime;

	private bool fallen;

	private bool isFallState;

	private float stayTime;

	public RiderFallNew()
	{
		dieTime = 2f;
	}

	private void Start()
	{
		isFallState = false;
		stayTime = 0f;
	}

	private void Update()
	{
		if (isFallState)
		{
			stayTime += Time.deltaTime;
			if (stayTime >= dieTime)
			{
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (!(((Component)other).tag == "ground") && ((Component)other).gameObject.tag == "box")
		{
		}
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		if (((Component)other).tag == "ground" || ((Component)other).gameObject.tag == "box")
		{
			isFallState = true;
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		// Leaving ground or box contact clears the fall state and restarts the stay timer from
		// zero.
		if (((Component)other).tag == "ground" || ((Component)other).gameObject.tag == "box")
		{
			isFallState = false;
			stayTime = 0f;
		}
	}

	private void OnCollisionEnter2D(Collision2D other)
	{
		if (other.gameObject.tag == "ground" || other.gameObject.tag == "box" || other.gameObject.tag == "loop")
		{
			bikeController = GameObject.FindGameObjectWithTag("bikebody").GetComponent<BikeControllerNew>();
			bikeController.setCrashed(par: true);
			((MonoBehaviour)this).Invoke("callGameOver2", 1f);
			Debug.Log((object)"###################### call GameOver 111");
		}
	}

	private void OnCollisionEnter(Collision other)
	{
		// The 3D bike runs its own crash once this flag is set.
		if (other.gameObject.tag == "ground" || other.gameObject.tag == "box" || other.gameObject.tag == "loop")
		{
			Motorcycle_Controller.crash = true;
		}
	}

	private void DestroyJoints(GameObject par)
	{
		// Disables, rather than removes, every hinge and spring joint on par that connects to the
		// bike body, pider or player. Two hinge cases stay enabled: a pider-tagged joint attached
		// to the bike body, and a player-tagged joint attached to another player part.
		HingeJoint2D[] components = par.GetComponents<HingeJoint2D>();
		HingeJoint2D[] array = components;
		foreach (HingeJoint2D val in array)
		{
			if (((Component)((Joint2D)val).connectedBody).gameObject.tag == "bikebody" || ((Component)((Joint2D)val).connectedBody).gameObject.tag == "pider" || ((Component)((Joint2D)val).connectedBody).gameObject.tag == "player")
			{
				if (((Component)val).tag == "pider" && ((Component)((Joint2D)val).connectedBody).gameObject.tag == "bikebody")
				{
					continue;
				}
				if (((Component)val).tag == "player" && ((Component)((Joint2D)val).connectedBody).gameObject.tag == "player")
				{
					continue;
				}
				((Behaviour)val).enabled = false;
			}
		}
		SpringJoint2D[] components2 = par.GetComponents<SpringJoint2D>();
		SpringJoint2D[] array2 = components2;
		foreach (SpringJoint2D val2 in array2)
		{
			if (((Component)((Joint2D)val2).connectedBody).gameObject.tag == "bikebody" || ((Component)((Joint2D)val2).connectedBody).gameObject.tag == "pider" || ((Component)((Joint2D)val2).connectedBody).gameObject.tag == "player")
			{
				((Behaviour)val2).enabled = false;
			}
		}
	}

	private void callGameOver2()
	{
		// fallen lets only the first scheduled call show game over; it is also passed as isFell,
		// which is true by then. The scene controller is looked up on first use.
		if (!fallen)
		{
			fallen = true;
			if (sceneController == null)
			{
				sceneController = GameObject.FindWithTag("gamemnu").GetComponent<SceneConrtollerNew>();
			}
			sceneController.showGameOver(fallen);
		}
	}
}
