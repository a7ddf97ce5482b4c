// Stand-in for the Unity engine, not the engine itself: the object model the game's scripts use
// (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform), with Unity's meaning.
// Host plays the engine's part; nothing here renders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed object compares equal to null and tests false, as in Unity.
		public static implicit operator bool(Object obj) => !(obj is null) && !obj.destroyed;

		public static bool operator ==(Object a, Object b) => (!a && !b) || ReferenceEquals(a, b);

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => base.Equals(other);

		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj)
		{
			if (obj)
			{
				Host.doomed.Add(obj);
			}
		}

		/// <summary>
		/// Only a GameObject passes this cast, so a component throws, unlike Unity, which keeps the
		/// component's GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).keep = true;
		}

		/// <summary>
		/// The original must be a GameObject here, whereas Unity also clones a component along with
		/// its GameObject and returns the copy's component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Host.Copy((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		internal Object Clone() => (Object)MemberwiseClone();
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";

		public int layer;

		internal bool active = true;

		internal bool keep;

		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public Transform transform { get; }

		public bool activeSelf => active;

		public void SetActive(bool value)
		{
			if (active != value)
			{
				active = value;
				foreach (Behaviour behaviour in GetComponents<Behaviour>())
				{
					if (behaviour.enabled && behaviour.awake)
					{
						Host.Send(behaviour, value ? "OnEnable" : "OnDisable");
					}
				}
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public void SendMessage(string methodName, object value = null)
		{
			if (active)
			{
				foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
				{
					Host.Send(behaviour, methodName, value);
				}
			}
		}

		/// <summary>
		/// Only an exact name matches, unlike Unity, which also treats a name containing '/' as a
		/// path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.active && o.name == name);

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Host.objects.FirstOrDefault(o => o.active && o.tag == tag);

		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
	}

	public class Component : Object
	{
		internal bool awake;

		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		private bool on = true;

		public bool enabled
		{
			get => on;
			set
			{
				if (on != value)
				{
					on = value;
					if (awake && gameObject.active)
					{
						Host.Send(this, value ? "OnEnable" : "OnDisable");
					}
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.calls.Add(new Host.Call { target = this, method = methodName, due = Time.time + time, rate = repeatRate });
		}
	}

	/// <summary>
	/// World space only: the stand-in has no parenting.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 position { get; set; }

		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

		public Vector3 up => rotation * Vector3.up;

		public Vector3 forward => rotation * Vector3.forward;

		public void LookAt(Transform target)
		{
			rotation = Quaternion.LookRotation(target.position - position);
		}
	}
}
