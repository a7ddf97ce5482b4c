using UnityEngine;

public class tk2dTileMapDemoCoin : MonoBehaviour
{
    public tk2dSpriteAnimator animator;
	
	
	
	/// <summary>
	/// The animator starts off and only runs once OnBecameVisible fires. A missing animator
	/// disables this component.
	/// </summary>
	private void Awake() {
		if (animator == null) { // save debugging the silly way
			Debug.LogError("Coin - Assign animator in the inspector before proceeding.");
			enabled = false;
		}
		else {
			animator.enabled = false; // turn animator off on awake
		}
	}
	
	
	private void OnBecameInvisible() {
		if (animator.enabled) {
			animator.enabled = false; // if the animator is on and we're not visible, turn the animation off
		}
	}
	
	
	private void OnBecameVisible() {
		if (!animator.enabled) {
			animator.enabled = true; // if the animator is off and the object becomes visible, turn the animator back on
		}
	}
}
