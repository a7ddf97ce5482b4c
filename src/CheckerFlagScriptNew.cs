/*
 * Acts as a finish-line trigger. When a player-tagged 2D collider enters, it silences the bike,
 * stops the timer and plays the flag's sound. It also stores the current level name in PlayerPrefs
 * with value 1 and shows the non-fall game over two seconds later. A 3D trigger instead reports
 * success to the Motorcycle_Controller on the bikebody object.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckerFlagScriptNew : MonoBehaviour
{
	private SceneConrtollerNew sceneController;

	private BikeControllerNew bikeController;

	private GameController controller;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (((Component)other).gameObject.tag == "player")
		{
			controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
			bikeController = GameObject.FindGameObjectWithTag("bikebody").GetComponent<BikeControllerNew>();
			bikeController.stopSounds();
			GameObject val = GameObject.FindWithTag("gamemnu");
			// sceneController is cached here so callGameOver, run two seconds later by Invoke, can
			// use it.
			sceneController = val.GetComponent<SceneConrtollerNew>();
			sceneController.stopTimer();
			swingFlag();
			((Component)this).GetComponent<AudioSource>().Play();
			((MonoBehaviour)this).Invoke("callGameOver", 2f);
			string loadedLevelName = Application.loadedLevelName;
			PlayerPrefs.SetInt(loadedLevelName, 1);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (((Component)other).gameObject.tag == "player")
		{
			GameObject.FindGameObjectWithTag("bikebody").GetComponent<Motorcycle_Controller>().successStage();
		}
	}

	private void OnCollisionEnter2D(Collision2D other)
	{
		if (other.gameObject.tag == "player")
		{
			swingFlag();
		}
	}

	private void swingFlag()
	{
	}

	private void callGameOver()
	{
		sceneController.showGameOver(isFell: false);
	}
}
