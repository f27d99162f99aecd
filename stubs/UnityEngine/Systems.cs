// Stand-in for the game engine's systems (UnityEngine): rendering, physics, audio, animation,
// input, time, screen, application, saved preferences, logging and the Java bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class GUISkin : Object { }
	public class AudioClip : Object { }
	public class AnimationClip : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
		/// <summary>
		/// The nameID is ignored and the main texture is always replaced, unlike Unity, which sets
		/// the texture property that the id names.
		/// </summary>
		public void SetTexture(int nameID, Texture texture) { mainTexture = texture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };
		/// <summary>
		/// Unity's renderer.material gives a per-renderer copy on first access; this stub returns
		/// the shared array element, so a change reaches every holder of that material.
		/// </summary>
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
		/// <summary>
		/// Bounds are the scale-sized box at the position, not the mesh's extents as in Unity.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class Shader
	{
		public static void WarmupAllShaders() { }
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, panLevel = 1;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, since no clip is ever played to its end, unlike Unity.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationState
	{
		public float speed = 1;
		public WrapMode wrapMode;
	}

	public class Animation : Behaviour
	{
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string playing;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		/// <summary>
		/// Always returns true, even for a name with no clip, whereas Unity returns false when it
		/// cannot play.
		/// </summary>
		public bool Play(string animation) { playing = animation; return true; }
		public void CrossFade(string animation) { playing = animation; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5, nearClipPlane = 0.3f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Orthographic math is used whatever the orthographic field says, unlike Unity's
		/// perspective projection.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			Quaternion r = transform.rotation;
			return transform.position + r * new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			Vector3 d = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(d.x / unit + Screen.width / 2f, d.y / unit + Screen.height / 2f, d.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;

		internal void Box(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + Vector3.Scale(s, center);
			Vector3 half = Vector3.Scale(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)), size) / 2;
			min = c - half;
			max = c + half;
		}
	}

	public class CharacterController : Collider { }
	public class Terrain : Behaviour { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool freezeRotation;
		/// <summary>
		/// Position is ignored, so no torque arises. Unlike Unity, where the force is applied in
		/// the physics step, the velocity changes at once by force / mass * deltaTime.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { velocity += force / mass * Time.deltaTime; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody { get { return collider == null ? null : collider.GetComponent<Rigidbody>(); } }
	}

	public class ContactPoint
	{
		public Collider otherCollider;
	}

	public class Collision
	{
		public ContactPoint[] contacts = new ContactPoint[0];
	}

	public static class Physics
	{
		static IEnumerable<BoxCollider> Boxes(int layerMask)
		{
			return EngineHost.Live().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
				.SelectMany(g => g.components.OfType<BoxCollider>()).Where(b => b.enabled);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			float best = maxDistance;
			bool found = false;
			foreach (BoxCollider box in Boxes(layerMask))
			{
				Vector3 min, max, normal;
				box.Box(out min, out max);
				float t;
				// Only enabled BoxColliders can be hit; other collider types are never found,
				// unlike Unity.
				if (!Enter(origin, direction, min, max, out t, out normal) || t > best) continue;
				best = t;
				found = true;
				hitInfo = new RaycastHit { point = origin + direction * t, normal = normal, distance = t, collider = box };
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		// Slab test: the distance at which the ray enters the box; a ray starting inside enters nothing.
		static bool Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float enter, out Vector3 normal)
		{
			enter = float.NegativeInfinity;
			normal = Vector3.zero;
			float exit = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) return false;
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				float sign = -1;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1; }
				if (t1 > enter)
				{
					enter = t1;
					normal = new Vector3(i == 0 ? sign : 0, i == 1 ? sign : 0, i == 2 ? sign : 0);
				}
				exit = Math.Min(exit, t2);
			}
			return enter >= 0 && enter <= exit;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Boxes(-1).Where(b =>
			{
				Vector3 min, max;
				b.Box(out min, out max);
				Vector3 c = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				return Vector3.Distance(c, position) <= radius;
			}).ToArray<Collider>();
		}
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
		public static float unscaledDeltaTime { get { return EngineHost.FrameTime; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
		public Touch(int fingerId, Vector2 position, TouchPhase phase) { this.fingerId = fingerId; this.position = position; this.phase = phase; }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Touch[] touches { get; internal set; }
		public static Vector3 mousePosition;
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool anyKey { get { return keys.Count > 0 || touches.Any(t => t.phase != TouchPhase.Ended); } }
		internal static void Clear() { keys.Clear(); touches = new Touch[0]; mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720, sleepTimeout;
		public static float dpi;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ThreadPriority { Low, BelowNormal, Normal, High }
	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public static class Application
	{
		public static int targetFrameRate;
		public static ThreadPriority backgroundLoadingPriority;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName = "";

		public static void LoadLevel(string name) { EngineHost.RequestLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestLoad(name, true); }
		public static void Quit() { Debug.Log("Application.Quit"); EngineHost.quitRequested = true; }

		internal static void Reset()
		{
			targetFrameRate = 0;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			loadedLevelName = "";
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		internal static string file;
		static T Get<T>(string key, T defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		/// <summary>
		/// The host keeps the preferences in a file: read now, written whenever a value is set, a line
		/// "key TAB type TAB value" each.
		/// </summary>
		public static void KeepIn(string path)
		{
			file = path;
			if (!File.Exists(path)) return;
			foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split(new[] { '\t' }, 3)))
				prefs[line[0]] = line[1] == "int" ? int.Parse(line[2], CultureInfo.InvariantCulture)
					: line[1] == "float" ? float.Parse(line[2], CultureInfo.InvariantCulture) : (object)line[2];
		}

		static void Set(string key, object value)
		{
			prefs[key] = value;
			if (file != null)
				File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string")
					+ "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}
	}

	public static class Debug
	{
		public static TextWriter writer = TextWriter.Null;
		public static void Log(object message) { writer.WriteLine(message); }
		public static void LogWarning(object message) { writer.WriteLine("Warning: " + message); }
	}

	/// <summary>
	/// Calls the public static methods of the C# class whose full name is the Java class name.
	/// </summary>
	public class AndroidJavaClass
	{
		readonly Type type;

		public AndroidJavaClass(string className)
		{
			type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
			if (type == null) throw new Exception("AndroidJavaClass: no class " + className);
		}

		public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			MethodInfo m = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
			return (T)m.Invoke(null, args);
		}
	}
}
