// Stand-in for the game engine's player loop (UnityEngine): scenes, the frame loop, coroutines,
// invokes, cloning and destroying. EngineHost is the hook through which a host program (the
// example, the tests) registers scenes, steps frames and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameTime = 1f / 60f;

		internal class Call
		{
			public MonoBehaviour owner;
			public string method;
			public float due, repeat;
			public Call(MonoBehaviour owner, string method, float due, float repeat) { this.owner = owner; this.method = method; this.due = due; this.repeat = repeat; }
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Call> invokes = new List<Call>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool building;
		static Dictionary<string, KeyValuePair<string, Action>> scenes = new Dictionary<string, KeyValuePair<string, Action>>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingScene;
		static AsyncOperation pendingOperation;
		static int loadFrames;
		static Dictionary<int, Vector2?> fingers = new Dictionary<int, Vector2?>();
		static Dictionary<int, Vector2> down = new Dictionary<int, Vector2>();

		public static bool quitRequested;
		public static int frameCount;

		/// <summary>Forgets every object, scene, input and setting, as a fresh start of the player.</summary>
		public static void Reset()
		{
			objects.Clear(); invokes.Clear(); coroutines.Clear(); scenes.Clear(); doomed.Clear();
			fingers.Clear(); down.Clear();
			pendingScene = null; pendingOperation = null; quitRequested = false; frameCount = 0;
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
			Input.Clear();
			PlayerPrefs.prefs.Clear(); PlayerPrefs.file = null;
			Application.Reset();
			Screen.width = 1280; Screen.height = 720; Screen.dpi = 0;
			GUI.color = Color.white;
			Random.InitState(1);
		}

		public static void RegisterScene(string name, Action build) { scenes[name.ToLowerInvariant()] = new KeyValuePair<string, Action>(name, build); }

		// A load happens at the next frame; an asynchronous one takes a second of loading first.
		internal static AsyncOperation RequestLoad(string name, bool async)
		{
			pendingScene = name;
			loadFrames = async ? 60 : 0;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		// Input for the coming frames: a finger down at a point, moved, or lifted (null).
		public static void Finger(int id, Vector2? position) { fingers[id] = position; }
		public static void KeyDown(KeyCode key) { Input.keys.Add(key); }
		public static void MousePosition(Vector3 position) { Input.mousePosition = position; }

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !quitRequested; i++) Step();
		}

		public static void Step()
		{
			if (pendingScene != null && loadFrames-- <= 0) LoadScene();
			// Each frame advances game time by exactly FrameTime times timeScale (1/60 s at a
			// scale of 1), however much real time passes, whereas Unity's deltaTime follows the
			// measured length of each frame.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			UpdateTouches();

			// Each frame this loop sends behaviours only Start, Update and OnGUI; Unity also sends
			// FixedUpdate, LateUpdate and other messages, which this loop does not send.
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started || !mb.awoken || !mb.enabled || !Alive(mb)) continue;
				mb.started = true;
				CallMethod(mb, "Start");
			}
			// Bodies only drift by their own velocity once per frame, with no gravity, drag or
			// collisions, whereas Unity's physics simulates those on its fixed time step, so
			// falling or colliding objects behave differently here.
			foreach (Rigidbody body in Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToArray())
				body.transform.position += body.velocity * Time.deltaTime;
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.enabled && Alive(mb)) CallMethod(mb, "Update");

			foreach (Coroutine c in coroutines.ToArray()) c.Step();
			coroutines.RemoveAll(c => c.done);

			foreach (Call call in invokes.Where(c => c.due <= Time.time).ToArray())
			{
				if (call.repeat < 0) invokes.Remove(call); else call.due += call.repeat;
				if (call.owner.destroyed) { invokes.Remove(call); continue; }
				Method(call.owner.GetType(), call.method).Invoke(call.owner, null);
			}
			// OnGUI runs once per frame here, while Unity calls it once per GUI event, at least a
			// layout pass and a repaint pass each frame.
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.enabled && Alive(mb)) CallMethod(mb, "OnGUI");

			foreach (var d in doomed.Where(d => d.Value <= Time.time).ToArray())
			{
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
			Input.keys.Clear();
			frameCount++;
		}

		static void UpdateTouches()
		{
			List<Touch> touches = new List<Touch>();
			foreach (var f in fingers.ToArray())
			{
				Vector2 before;
				bool wasDown = down.TryGetValue(f.Key, out before);
				if (f.Value == null)
				{
					fingers.Remove(f.Key);
					down.Remove(f.Key);
					if (wasDown) touches.Add(new Touch(f.Key, before, TouchPhase.Ended));
					continue;
				}
				Vector2 p = f.Value.Value;
				TouchPhase phase = !wasDown ? TouchPhase.Began : (Vector2.Distance(p, before) > 0.01f ? TouchPhase.Moved : TouchPhase.Stationary);
				down[f.Key] = p;
				touches.Add(new Touch(f.Key, p, phase));
			}
			Input.touches = touches.ToArray();
		}

		static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.gameObject.activeInHierarchy; }

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToArray(); }

		static MonoBehaviour[] Behaviours() { return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray(); }

		// The method of that name, public or not, with no parameter (or else one) when arguments is 0.
		internal static MethodInfo Method(Type type, string name, int arguments = 0)
		{
			string key = type.FullName + "." + name + "/" + arguments;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(flags).Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length != arguments).FirstOrDefault();
			return methods[key] = m;
		}

		static void CallMethod(MonoBehaviour mb, string name)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return;
			object result = m.Invoke(mb, null);
			if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
		}

		internal static void Awake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null || mb.awoken) return;
			mb.awoken = true;
			CallMethod(mb, "Awake");
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				foreach (GameObject g in Tree(child.gameObject)) yield return g;
		}

		internal static void WakeTree(GameObject go)
		{
			if (building || !go.activeInHierarchy) return;
			foreach (GameObject g in Tree(go).ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) Awake(c);
		}

		internal static void StopTree(GameObject go)
		{
			HashSet<GameObject> tree = new HashSet<GameObject>(Tree(go));
			foreach (Coroutine c in coroutines) if (tree.Contains(c.owner.gameObject)) c.done = true;
		}

		internal static Coroutine Start(Coroutine c)
		{
			coroutines.Add(c);
			c.Step();
			return c;
		}

		static void LoadScene()
		{
			string name = pendingScene;
			AsyncOperation operation = pendingOperation;
			pendingScene = null;
			KeyValuePair<string, Action> scene;
			if (!scenes.TryGetValue(name.ToLowerInvariant(), out scene))
			{
				Debug.LogWarning("Scene " + name + " is not registered");
				return;
			}
			foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.kept)) DestroyNow(go);
			Application.loadedLevelName = scene.Key;
			int first = objects.Count;
			building = true;
			try { scene.Value(); }
			finally { building = false; }
			foreach (GameObject go in objects.Skip(first).Where(g => g.transform.parent == null).ToArray()) WakeTree(go);
			operation.isDone = true;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if ((object)obj == null) return;
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			Component component = obj as Component;
			if ((object)component != null)
			{
				component.gameObject.components.Remove(component);
				Dispose(component);
				return;
			}
			GameObject go = (GameObject)obj;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (GameObject g in Tree(go).ToArray())
			{
				foreach (Component c in g.components.ToArray()) Dispose(c);
				g.destroyed = true;
			}
			objects.RemoveAll(g => g.destroyed);
		}

		static void Dispose(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null && mb.awoken) CallMethod(mb, "OnDestroy");
			c.destroyed = true;
		}

		/// <summary>
		/// Clones a hierarchy: each component's serialized fields are copied, references into the
		/// hierarchy pointed at the clones, and renderers given their own materials.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasBuilding = building;
			building = true;
			GameObject clone = CloneTree(original, null, map);
			clone.name = original.name + "(Clone)";
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToArray())
				CopyFields(pair.Key, pair.Value, map);
			building = wasBuilding;
			WakeTree(clone);
			return clone;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			if (parent != null)
			{
				typeof(Transform).GetField("parentValue", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(go.transform, parent);
				parent.children.Add(go.transform);
			}
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) && t.Assembly != engine) continue;
					object value;
					if (Copy(f.GetValue(source), map, out value)) f.SetValue(copy, value);
				}
			Renderer r = copy as Renderer;
			if (r != null) r.materials = r.materials.Select(m => new Material(m)).ToArray();
		}

		static bool Copy(object value, Dictionary<Object, Object> map, out object result)
		{
			result = value;
			if (value == null || value is string || value.GetType().IsValueType) return true;
			Object o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped)) result = mapped;
				return true;
			}
			Array a = value as Array;
			if (a != null)
			{
				Array c = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					Copy(a.GetValue(i), map, out e);
					c.SetValue(e, i);
				}
				result = c;
				return true;
			}
			if (!value.GetType().IsDefined(typeof(SerializableAttribute), false) || value is Delegate) return false;
			result = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
			return true;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal bool done;
		IEnumerator routine;
		object waiting;
		float until;
		int lastFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name) { this.owner = owner; this.routine = routine; this.name = name; }

		internal void Step()
		{
			if (done || lastFrame == EngineHost.frameCount) return;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
			if (waiting is WaitForSeconds && Time.time < until) return;
			if (waiting is Coroutine && !((Coroutine)waiting).done) return;
			if (waiting is AsyncOperation && !((AsyncOperation)waiting).isDone) return;
			lastFrame = EngineHost.frameCount;
			if (!routine.MoveNext()) { done = true; return; }
			waiting = routine.Current;
			if (waiting is WaitForSeconds) until = Time.time + ((WaitForSeconds)waiting).seconds;
		}
	}
}
