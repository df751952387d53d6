// Stand-in for the Unity engine (not the engine itself): objects, components, the lifecycle
// messages and the hierarchy, as far as the game's scripts and the start use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static void Destroy(Object obj)
		{
			if (obj is GameObject gameObject) gameObject.Remove();
		}

		// There is one scene and it is never unloaded, so nothing needs keeping.
		public static void DontDestroyOnLoad(Object target) { }
	}

	public class GameObject : Object
	{
		// Every live object, in the order it was made: the scene order.
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		private bool destroyed;

		public GameObject(string name)
		{
			this.name = name;
			transform = Attach(new RectTransform());
			all.Add(this);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy =>
			activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = Attach(new T());
			Refresh();
			return component;
		}

		private T Attach<T>(T component) where T : Component
		{
			component.name = name;
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>() =>
			activeInHierarchy
				? components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray()
				: new T[0];

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			Refresh();
		}

		// Brings each behaviour below this object in line with whether it is now active.
		internal void Refresh()
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) {
				behaviour.SetLive(activeInHierarchy);
			}
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.Refresh();
			}
		}

		internal void Remove()
		{
			if (destroyed) return;
			destroyed = true;
			Refresh();
			all.Remove(this);
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.Remove();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localPosition;

		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
			gameObject.Refresh();
		}

		public Transform Find(string childName) => children.Find(child => child.gameObject.name == childName);
	}

	public class RectTransform : Transform { }

	public class MonoBehaviour : Component
	{
		private bool awoken;
		internal bool live;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);

		public Coroutine StartCoroutine(string methodName) =>
			StartCoroutine((IEnumerator)Message(GetType(), methodName).Invoke(this, null));

		public void StopAllCoroutines() => Engine.Stop(this);

		// Awake once, when first active in the hierarchy, then OnEnable; OnDisable when it stops
		// being active, and its coroutines end with it.
		internal void SetLive(bool on)
		{
			if (live == on) return;
			live = on;
			if (on) {
				if (!awoken) {
					awoken = true;
					Send("Awake");
				}
				if (live) Send("OnEnable");
			} else {
				Send("OnDisable");
				StopAllCoroutines();
			}
		}

		internal void Send(string method) =>
			Message(GetType(), method)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		// A message is found by name on the class or a base class, private ones too.
		private static MethodInfo Message(Type type, string method)
		{
			if (messages.TryGetValue((type, method), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				found = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
			}
			return messages[(type, method)] = found;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpaceAttribute : Attribute { }
}
