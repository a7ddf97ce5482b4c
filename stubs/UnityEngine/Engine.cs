// Stand-in for the Unity engine, not the engine itself: time, input, screen, PlayerPrefs, logging,
// scenes, camera, audio, particles and meshes hold their state with Unity's meaning; nothing is drawn
// or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 seconds here, unlike Unity, where deltaTime is the measured length of the
		/// last frame.
		/// </summary>
		public static float deltaTime => 0.02f;

		public static float fixedDeltaTime => 0.02f;

		public static float time => Host.frames * deltaTime;
	}

	public enum KeyCode
	{
		Space = 32,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

		/// <summary>
		/// Set by the host to tilt the device.
		/// </summary>
		public static Vector3 acceleration { get; set; }

		public static bool multiTouchEnabled { get; set; }

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);

		public static bool GetKeyUp(KeyCode key) => up.Contains(key);

		internal static void Clear()
		{
			down.Clear();
			up.Clear();
			acceleration = Vector3.zero;
		}
	}

	public enum ScreenOrientation
	{
		Portrait = 1,
		LandscapeLeft = 3,
		LandscapeRight = 4
	}

	public static class Screen
	{
		public static int width { get; set; } = 1920;

		public static int height { get; set; } = 1080;

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory here and only ints are kept, unlike Unity, which also stores
		/// floats and strings and saves them to disk.
		/// </summary>
		private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}

		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;

		public static bool HasKey(string key) => ints.ContainsKey(key);

		public static void DeleteAll()
		{
			ints.Clear();
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Write(message?.ToString());

		public static void Log(object message, Object context) => Write(message?.ToString());

		public static void LogError(object message) => Write("Error: " + message);

		public static void LogException(Exception exception) => Write("Exception: " + exception);

		/// <summary>
		/// Draws nothing here, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		private static void Write(string line)
		{
			Host.Log.Add(line);
			Console.WriteLine(line);
		}
	}

	public static class Application
	{
		public static string loadedLevelName => Host.scene.name;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public class Camera : Behaviour
	{
		public bool orthographic;

		public float orthographicSize = 5f;

		public float fieldOfView = 60f;

		/// <summary>
		/// The camera on the object tagged "MainCamera".
		/// </summary>
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public float volume = 1f;

		public float pitch = 1f;

		/// <summary>
		/// The clips PlayOneShot played, in order.
		/// </summary>
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			oneShots.Add(clip);
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class Material : Object
	{
		public Material(string name)
		{
			this.name = name;
		}
	}

	public class Mesh : Object
	{
		private List<int[]> triangles = new List<int[]> { new int[0] };

		public Vector3[] vertices = new Vector3[0];

		public Vector3[] normals = new Vector3[0];

		public Vector2[] uv = new Vector2[0];

		public Vector2[] uv2 = new Vector2[0];

		public Color[] colors = new Color[0];

		public Bounds bounds;

		public int subMeshCount
		{
			get => triangles.Count;
			set => triangles = Enumerable.Range(0, value).Select(i => i < triangles.Count ? triangles[i] : new int[0]).ToList();
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			this.triangles[submesh] = triangles;
		}

		public int[] GetTriangles(int submesh) => triangles[submesh];

		public void Clear()
		{
			vertices = normals = new Vector3[0];
			uv = uv2 = new Vector2[0];
			colors = new Color[0];
			triangles = triangles.Select(t => new int[0]).ToList();
		}

		public void RecalculateBounds()
		{
			Vector3 min = vertices.Length == 0 ? Vector3.zero : new Vector3(vertices.Min(v => v.x), vertices.Min(v => v.y), vertices.Min(v => v.z));
			Vector3 max = vertices.Length == 0 ? Vector3.zero : new Vector3(vertices.Max(v => v.x), vertices.Max(v => v.y), vertices.Max(v => v.z));
			bounds = new Bounds((min + max) / 2f, max - min);
		}

		/// <summary>
		/// Each vertex gets the normalized sum of the faces it belongs to.
		/// </summary>
		public void RecalculateNormals()
		{
			normals = new Vector3[vertices.Length];
			foreach (int[] list in triangles)
			{
				for (int i = 0; i + 2 < list.Length; i += 3)
				{
					Vector3 face = Vector3.Cross(vertices[list[i + 1]] - vertices[list[i]], vertices[list[i + 2]] - vertices[list[i]]);
					normals[list[i]] += face;
					normals[list[i + 1]] += face;
					normals[list[i + 2]] += face;
				}
			}
			normals = normals.Select(n => n.normalized).ToArray();
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Renderer : Component
	{
		public Material[] materials = new Material[0];

		public string sortingLayerName = "Default";

		public int sortingOrder;
	}

	public class MeshRenderer : Renderer
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public Scene(int buildIndex, string name)
		{
			this.buildIndex = buildIndex;
			this.name = name;
		}

		public int buildIndex { get; }

		public string name { get; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => Host.scene;

		/// <summary>
		/// The scene registered under this build index replaces the current one at the end of the
		/// frame.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex)
		{
			Host.Load(sceneBuildIndex);
		}
	}
}
