/*
 * Acts as an on-screen hold button: pointer down calls the do method and pointer up the matching
 * stop method on the bikebody object's Motorcycle_Controller, chosen by the inspector-set action.
 * Leaving the button without lifting the pointer does nothing, so the action stays on until
 * release.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;

public class ControlButtonScriptNew : UIBehaviour, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	public enum myAction
	{
		leanBack,
		LeanForward,
		Brake,
		Accelerate
	}

	public myAction action;

	public void OnPointerDown(PointerEventData eventData)
	{
		// The bike is looked up by tag on every press and release rather than cached, so whichever
		// bikebody object exists at that moment receives the call.
		switch (action)
		{
		case myAction.leanBack:
			GameObject.FindWithTag("bikebody").GetComponent<Motorcycle_Controller>().doLeanBack();
			break;
		case myAction.LeanForward:
			GameObject.FindWithTag("bikebody").GetComponent<Motorcycle_Controller>().doLeanForward();
			break;
		case myAction.Brake:
			GameObject.FindWithTag("bikebody").GetComponent<Motorcycle_Controller>().doBrake();
			break;
		case myAction.Accelerate:
			GameObject.FindWithTag("bikebody").GetComponent<Motorcycle_Controller>().doAccelerate();
			break;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		switch (action)
		{
		case myAction.leanBack:
			GameObject.FindWithTag("bikebody").GetComponent<Motorcycle_Controller>().stopLeanBack();
			break;
		case myAction.LeanForward:
			GameObject.FindWithTag("bikebody").GetComponent<Motorcycle_Controller>().stopLeanForward();
			break;
		case myAction.Brake:
			GameObject.FindWithTag("bikebody").GetComponent<Motorcycle_Controller>().stopBrake();
			break;
		case myAction.Accelerate:
			GameObject.FindWithTag("bikebody").GetComponent<Motorcycle_Controller>().stopAccelerate();
			break;
		}
	}

	public void OnPointerExit(PointerEventData eventData)
	{
	}
}
