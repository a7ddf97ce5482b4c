// Stand-in for the Unity engine, not the engine itself: bodies, colliders, joints and queries hold
// their state with Unity's meaning. The physics step only moves bodies by their velocities: no
// gravity, no contacts, no joint solving. Collision and trigger messages are sent by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public Vector3 angularVelocity;

		public float mass = 1f;

		/// <summary>
		/// Caps the spin in radians per second.
		/// </summary>
		public float maxAngularVelocity = 7f;

		public bool freezeRotation;

		public RigidbodyConstraints constraints;

		public Vector3 position { get => transform.position; set => transform.position = value; }

		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			angularVelocity += Change(torque, mode);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			velocity += Change(force, mode);
			AddTorque(Vector3.Cross(position - this.position, force), mode);
		}

		private Vector3 Change(Vector3 force, ForceMode mode) => mode == ForceMode.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;

		internal void Step(float dt)
		{
			if (freezeRotation)
			{
				angularVelocity = Vector3.zero;
			}
			if (angularVelocity.magnitude > maxAngularVelocity)
			{
				angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			}
			position += velocity * dt;
			if (angularVelocity.magnitude > 0f)
			{
				rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Mathf.Rad2Deg * dt, angularVelocity) * rotation;
			}
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		/// <summary>
		/// Degrees per second about z.
		/// </summary>
		public float angularVelocity;

		public float drag;

		public float mass = 1f;

		public void AddForce(Vector2 force)
		{
			velocity += force / mass * Time.fixedDeltaTime;
		}

		public void AddTorque(float torque)
		{
			angularVelocity += torque / mass * Time.fixedDeltaTime;
		}

		internal void Step(float dt)
		{
			transform.position += (Vector3)(velocity * dt);
			transform.rotation = Quaternion.Euler(0f, 0f, angularVelocity * dt) * transform.rotation;
		}
	}

	public class Collider : Component
	{
	}

	/// <summary>
	/// An axis-aligned box around the object's position; rays hit it.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1f, 1f, 1f);
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
	}

	/// <summary>
	/// What OnCollisionEnter receives; the host makes it from the other collider.
	/// </summary>
	public class Collision
	{
		public Collision(Collider collider)
		{
			this.collider = collider;
		}

		public Collider collider { get; }

		public GameObject gameObject => collider.gameObject;
	}

	public class Collision2D
	{
		public Collision2D(Collider2D collider)
		{
			this.collider = collider;
		}

		public Collider2D collider { get; }

		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit
	{
		public float distance;

		public Vector3 point;

		public Collider collider;

		public Transform transform => collider.transform;
	}

	public struct LayerMask
	{
		private int mask;

		public static implicit operator int(LayerMask layerMask) => layerMask.mask;

		public static implicit operator LayerMask(int intVal) => new LayerMask { mask = intVal };

		public static int NameToLayer(string layerName) => Array.IndexOf(Host.LayerNames, layerName);
	}

	public static class Physics
	{
		internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		/// <summary>
		/// Nothing collides in the stand-in, so there is nothing to ignore.
		/// </summary>
		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (ignore)
			{
				ignoredLayers.Add(Pair(layer1, layer2));
			}
			else
			{
				ignoredLayers.Remove(Pair(layer1, layer2));
			}
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignoredLayers.Contains(Pair(layer1, layer2));

		private static (int, int) Pair(int layer1, int layer2) => (Math.Min(layer1, layer2), Math.Max(layer1, layer2));

		/// <summary>
		/// The nearest box collider on the ray within maxDistance, on the mask's layers (by default all
		/// but "Ignore Raycast"); a box around the origin is not hit.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -5)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			foreach (BoxCollider box in Host.objects.Where(o => o.active && (layerMask & (1 << o.layer)) != 0).SelectMany(o => o.GetComponents<BoxCollider>()))
			{
				Vector3 min = box.transform.position - box.size / 2f;
				Vector3 max = min + box.size;
				float near = 0f;
				float far = hitInfo.collider == null ? maxDistance : hitInfo.distance;
				bool inside = true;
				for (int i = 0; i < 3; i++)
				{
					inside &= origin[i] > min[i] && origin[i] < max[i];
					if (Mathf.Abs(d[i]) < 1E-06f)
					{
						far = origin[i] < min[i] || origin[i] > max[i] ? -1f : far;
						continue;
					}
					float t1 = (min[i] - origin[i]) / d[i];
					float t2 = (max[i] - origin[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (!inside && near <= far)
				{
					hitInfo = new RaycastHit { distance = near, point = origin + d * near, collider = box };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public static class Physics2D
	{
		/// <summary>
		/// The 2D colliders whose objects lie within the radius.
		/// </summary>
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Host.objects.Where(o => o.active && ((Vector2)o.transform.position - point).magnitude <= radius).SelectMany(o => o.GetComponents<Collider2D>()).ToArray();
	}

	public struct JointMotor2D
	{
		public float motorSpeed;
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
	}

	public class HingeJoint2D : Joint2D
	{
		public JointMotor2D motor { get; set; }

		public bool useMotor;
	}

	public class SpringJoint2D : Joint2D
	{
	}

	public class Joint : Component
	{
	}

	public class HingeJoint : Joint
	{
	}

	public class ConfigurableJoint : Joint
	{
		public Vector3 targetPosition;
	}
}
