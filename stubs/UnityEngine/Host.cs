// Stand-in for the Unity engine, not the engine itself: Host is the engine's part, which the example
// and the tests play. It keeps the scene, runs the frame loop, sends messages by name, keeps the build
// settings and copies prefabs. No rendering, no gravity, no collision solving: physics events are sent
// by the host with SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		internal sealed class Call
		{
			public MonoBehaviour target;

			public string method;

			public float due;

			public float rate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();

		internal static readonly List<Object> doomed = new List<Object>();

		internal static readonly List<Call> calls = new List<Call>();

		private static readonly Dictionary<int, (string name, Action build)> builds = new Dictionary<int, (string, Action)>();

		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		private static int? sceneToLoad;

		internal static Scene scene;

		internal static int frames;

		/// <summary>
		/// Everything Debug wrote since the last Reset.
		/// </summary>
		public static readonly List<string> Log = new List<string>();

		/// <summary>
		/// The project's layer names, by layer number.
		/// </summary>
		public static readonly string[] LayerNames = new string[32];

		/// <summary>
		/// An empty scene, PlayerPrefs cleared, time 0 and input cleared.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject gameObject in objects.ToList())
			{
				Remove(gameObject, quiet: true);
			}
			doomed.Clear();
			calls.Clear();
			sceneToLoad = null;
			scene = default(Scene);
			frames = 0;
			PlayerPrefs.DeleteAll();
			Input.Clear();
			Physics.ignoredLayers.Clear();
			Screen.width = 1920;
			Screen.height = 1080;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			Log.Clear();
			Array.Clear(LayerNames);
			LayerNames[0] = "Default";
			LayerNames[8] = "Motorcycle";
			LayerNames[9] = "Ragdoll";
		}

		public static void Register(int buildIndex, string name, Action build)
		{
			builds[buildIndex] = (name, build);
		}

		internal static void Load(int buildIndex)
		{
			sceneToLoad = buildIndex;
		}

		/// <summary>
		/// Takes the object out of the scene as a prefab: it gets no messages and is not found,
		/// and Instantiate copies it.
		/// </summary>
		public static GameObject Prefab(GameObject gameObject)
		{
			objects.Remove(gameObject);
			return gameObject;
		}

		public static void Press(KeyCode key)
		{
			Input.down.Add(key);
		}

		public static void Release(KeyCode key)
		{
			Input.up.Add(key);
		}

		public static void Run(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds / Time.deltaTime); i > 0; i--)
			{
				Frame();
			}
		}

		/// <summary>
		/// One frame: Awake and OnEnable for new components, Start, FixedUpdate, the physics step,
		/// Update, due Invoke calls, LateUpdate; then key edges clear, destroys and a scene load happen.
		/// </summary>
		public static void Frame()
		{
			frames++;
			foreach (Component component in Live())
			{
				if (!component.awake && component.gameObject.active)
				{
					component.awake = true;
					Send(component, "Awake");
					if (component is Behaviour behaviour && behaviour.enabled)
					{
						Send(component, "OnEnable");
					}
				}
			}
			Each("Start", m => m.awake && !m.started, m => m.started = true);
			Each("FixedUpdate", m => m.started);
			foreach (Component component in Live())
			{
				(component as Rigidbody)?.Step(Time.fixedDeltaTime);
				(component as Rigidbody2D)?.Step(Time.fixedDeltaTime);
			}
			Each("Update", m => m.started);
			foreach (Call call in calls.Where(c => c.due <= Time.time + 0.0001f).OrderBy(c => c.due).ToList())
			{
				call.due += call.rate;
				if (call.rate <= 0f || !call.target)
				{
					calls.Remove(call);
				}
				if (call.target)
				{
					Send(call.target, call.method);
				}
			}
			Each("LateUpdate", m => m.started);
			Input.down.Clear();
			Input.up.Clear();
			foreach (Object obj in doomed.ToList())
			{
				Remove(obj, quiet: false);
			}
			doomed.Clear();
			if (sceneToLoad.HasValue)
			{
				int buildIndex = sceneToLoad.Value;
				sceneToLoad = null;
				foreach (GameObject gameObject in objects.Where(o => !o.keep).ToList())
				{
					Remove(gameObject, quiet: false);
				}
				scene = new Scene(buildIndex, builds[buildIndex].name);
				builds[buildIndex].build();
			}
		}

		/// <summary>
		/// The components of the scene's active objects, as they stand now.
		/// </summary>
		private static List<Component> Live() => objects.Where(o => o.active).SelectMany(o => o.components).ToList();

		private static void Each(string message, Func<MonoBehaviour, bool> when, Action<MonoBehaviour> before = null)
		{
			foreach (MonoBehaviour behaviour in Live().OfType<MonoBehaviour>())
			{
				if (behaviour && behaviour.enabled && behaviour.gameObject.active && when(behaviour))
				{
					before?.Invoke(behaviour);
					Send(behaviour, message);
				}
			}
		}

		/// <summary>
		/// Calls a message by name, private ones too; an exception inside it is logged and the
		/// caller goes on, as in Unity.
		/// </summary>
		internal static void Send(Object target, string message, object value = null)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
				}
				methods[(type, message)] = method;
			}
			try
			{
				method?.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		private static void Remove(Object obj, bool quiet)
		{
			if (obj is GameObject gameObject)
			{
				foreach (Component component in gameObject.components.ToList())
				{
					Remove(component, quiet);
				}
				objects.Remove(gameObject);
			}
			else if (obj is Component component)
			{
				if (!quiet && component is Behaviour behaviour && behaviour.enabled && behaviour.awake && component.gameObject.active)
				{
					Send(component, "OnDisable");
				}
				component.gameObject.components.Remove(component);
			}
			obj.destroyed = true;
		}

		/// <summary>
		/// Copies a prefab into the scene; fields that point at its own object or components point
		/// at the copies.
		/// </summary>
		internal static GameObject Copy(GameObject original)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
			Dictionary<Object, Object> copies = new Dictionary<Object, Object> { [original] = copy, [original.transform] = copy.transform };
			foreach (Component component in original.components.Where(c => !(c is Transform)))
			{
				Component clone = (Component)component.Clone();
				clone.gameObject = copy;
				clone.awake = clone.started = false;
				copy.components.Add(clone);
				copies[component] = clone;
			}
			foreach (Component clone in copy.components)
			{
				for (Type t = clone.GetType(); t != typeof(Object); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (field.GetValue(clone) is Object value && copies.TryGetValue(value, out Object mapped))
						{
							field.SetValue(clone, mapped);
						}
					}
				}
			}
			return copy;
		}
	}
}
