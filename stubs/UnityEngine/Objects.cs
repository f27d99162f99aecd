// Stand-in for the game engine's object model (UnityEngine): objects, game objects, components,
// behaviours and the transform hierarchy. Written for this project; only what the game uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] readonly int id = ++lastId;
		[NonSerialized] string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return id; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o == null ? IsNull(this) : ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name; }

		/// <summary>
		/// Casting to GameObject means a component argument throws InvalidCastException here, while
		/// Unity's Instantiate also accepts a component and clones its whole game object.
		/// </summary>
		public static Object Instantiate(Object original) { return EngineHost.Clone((GameObject)original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = EngineHost.Clone((GameObject)original);
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}

		public static void Destroy(Object obj, float t = 0f) { EngineHost.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			// Unity only honours DontDestroyOnLoad for root objects and warns otherwise; this stub
			// marks the root of any object passed, so a child keeps its whole hierarchy alive.
			go.transform.root.gameObject.kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return EngineHost.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, kept;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			EngineHost.objects.Add(this);
		}

		public GameObject() : this("New Game Object") { }

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy { get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			if (value) EngineHost.WakeTree(this);
			else EngineHost.StopTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (!EngineHost.building && activeInHierarchy) EngineHost.Awake(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found) where T : class
		{
			found.AddRange(go.components.OfType<T>());
			foreach (Transform child in go.transform.children)
				if (child.gameObject.activeSelf) Collect(child.gameObject, found);
		}

		public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = options == SendMessageOptions.DontRequireReceiver;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo m = EngineHost.Method(mb.GetType(), methodName, value == null ? 0 : 1);
				if (m == null) continue;
				received = true;
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			// A missing receiver only writes a plain log line here, while Unity reports an error
			// when RequireReceiver is set.
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
		}

		/// <summary>
		/// Only the whole name is compared, so the "/"-separated paths that Unity's GameObject.Find
		/// accepts never match here.
		/// </summary>
		public static GameObject Find(string name) { return EngineHost.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineHost.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		[NonSerialized] GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : class { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public void Invoke(string methodName, float time) { EngineHost.invokes.Add(new EngineHost.Call(this, methodName, Time.time + time, -1)); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.invokes.Add(new EngineHost.Call(this, methodName, Time.time + time, repeatRate));
		}

		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(c => c.owner == (object)this && c.method == methodName); }
		public void CancelInvoke() { EngineHost.invokes.RemoveAll(c => c.owner == (object)this); }

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.Start(new Coroutine(this, routine, null)); }

		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = (IEnumerator)EngineHost.Method(GetType(), methodName).Invoke(this, null);
			return EngineHost.Start(new Coroutine(this, routine, methodName));
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineHost.coroutines.Where(c => c.owner == (object)this && c.name == methodName)) c.done = true;
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] Transform parentValue;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentValue; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentValue != null) parentValue.children.Remove(this);
				parentValue = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform root { get { return parentValue == null ? this : parentValue.root; } }

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { if (value != Vector3.zero) rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 d = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
		}

		public void Rotate(float x, float y, float z) { rotation = rotation * Quaternion.Euler(x, y, z); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }
		/// <summary>
		/// Only direct children are searched by exact name; Unity's Transform.Find also follows
		/// "a/b" paths.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
