/*
 * Shows the control buttons that fit the bike's input mode. With accelerometer steering, only the
 * second brake and accelerate pair appear; otherwise the two lean buttons and the first pair
 * appear. Hiding turns off all six buttons whatever the mode.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class GameButtonController : MonoBehaviour
{
	public Button lean_left;

	public Button lean_right;

	public Button breakBtn;

	public Button accelerateBtn;

	public Button breakBtn2;

	public Button accelerateBtn2;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void gameReady()
	{
		// gameReady only activates buttons and never deactivates the other mode's set;
		// showHide(false) is the only path here that hides them.
		if (!GameObject.FindWithTag("bikebody").GetComponent<Motorcycle_Controller>().usingAccelerometer)
		{
			((Component)lean_left).gameObject.SetActive(true);
			((Component)lean_right).gameObject.SetActive(true);
			((Component)breakBtn).gameObject.SetActive(true);
			((Component)accelerateBtn).gameObject.SetActive(true);
		}
		else
		{
			((Component)breakBtn2).gameObject.SetActive(true);
			((Component)accelerateBtn2).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// GameController hides the buttons at the start of a zoom-out and shows them again when a
	/// zoom-in finishes.
	/// </summary>
	public void showHide(bool isShow)
	{
		if (isShow)
		{
			if (!GameObject.FindWithTag("bikebody").GetComponent<Motorcycle_Controller>().usingAccelerometer)
			{
				((Component)lean_left).gameObject.SetActive(true);
				((Component)lean_right).gameObject.SetActive(true);
				((Component)breakBtn).gameObject.SetActive(true);
				((Component)accelerateBtn).gameObject.SetActive(true);
			}
			else
			{
				((Component)breakBtn2).gameObject.SetActive(true);
				((Component)accelerateBtn2).gameObject.SetActive(true);
			}
		}
		else
		{
			((Component)lean_left).gameObject.SetActive(false);
			((Component)lean_right).gameObject.SetActive(false);
			((Component)breakBtn).gameObject.SetActive(false);
			((Component)accelerateBtn).gameObject.SetActive(false);
			((Component)breakBtn2).gameObject.SetActive(false);
			((Component)accelerateBtn2).gameObject.SetActive(false);
		}
	}
}
