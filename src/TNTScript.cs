/*
 * On start, pushes every box-tagged 2D collider within radius away from this object. The force
 * falls off linearly from full power at the centre to zero at the edge.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class TNTScript : MonoBehaviour
{
	public float radius;

	public float power;

	public TNTScript()
	{
		radius = 1000f;
		power = 100000f;
	}

	private void Start()
	{
		Vector2 vector = base.transform.position;
		Debug.Log(vector);
		Collider2D[] array = Physics2D.OverlapCircleAll(vector, radius);
		foreach (Collider2D val in array)
		{
			if (val.tag == "box")
			{
				Debug.Log("boom");
				Vector2 val2 = val.transform.position;
				Vector2 vector2 = val2 - vector;
				float num = default(float);
				// Example: a box 250 units away with radius 1000 gets 1 − 0.25 = 0.75 of power,
				// i.e. 75 000 units of force along the direction away from the blast.
				num = 1f - vector2.magnitude / radius;
				((Component)val).GetComponent<Rigidbody2D>().AddForce(vector2.normalized * power * num);
			}
		}
	}

	private void Update()
	{
	}
}
