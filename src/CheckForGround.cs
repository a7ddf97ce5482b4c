using UnityEngine;

/// <summary>
/// The bike's ground sensor: a trigger that counts the colliders tagged "ground" it touches.
/// </summary>
public class CheckForGround : MonoBehaviour
{
	private int groundCount;

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (((Component)other).tag == "ground")
		{
			groundCount++;
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (((Component)other).tag == "ground")
		{
			groundCount--;
		}
	}

	public bool isOnGroundCheck()
	{
		return groundCount > 0;
	}
}
