// Stand-in for the engine (Unity): objects, components and the frame loop that calls the scripts.
// Nothing is drawn or simulated; only what the scripts, the example and the tests call is here.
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
		internal bool destroyed;

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Does nothing in this stub; Unity keeps the object when a scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>
		/// Destruction happens at once here, removing the object from the lists straight away,
		/// unlike Unity, which destroys at the end of the frame.
		/// </summary>
		public static void Destroy(Object target)
		{
			if (!target) return;
			if (target is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
				foreach (Component c in go.components.ToArray()) Destroy(c);
				Engine.objects.Remove(go);
			}
			else if (target is Component c)
			{
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour b && b.awoken) Engine.Call(b, "OnDestroy");
				Engine.behaviours.Remove(c as MonoBehaviour);
			}
			target.destroyed = true;
		}

		/// <summary>Clones the object and its components; references to the original's own components point at the clone's.</summary>
		public static GameObject Instantiate(GameObject original)
		{
			// Copies every field by reflection, private ones included, unlike Unity, which copies
			// only serialized fields.
			var clone = new GameObject(original.name + "(Clone)") { layer = original.layer, active = original.active };
			clone.transform.position = original.transform.position;
			clone.transform.rotation = original.transform.rotation;
			var map = new Dictionary<object, object> { [original] = clone, [original.transform] = clone.transform };
			foreach (Component c in original.components.Skip(1))
				map[c] = clone.Attach((Component)Activator.CreateInstance(c.GetType()));
			foreach (Component c in original.components.Skip(1))
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(c);
						f.SetValue(map[c], value != null && map.TryGetValue(value, out object own) ? own : value);
					}
			if (clone.active) clone.AwakeAll();
			return clone;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public Transform transform;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = Attach(new Transform());
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;

		internal T Attach<T>(T c) where T : Component
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) Engine.behaviours.Add(b);
			return c;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = Attach(new T());
			if (active) AwakeAll();
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			active = value;
			if (value) AwakeAll();
		}

		internal void AwakeAll()
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				if (!b.awoken && !b.destroyed)
				{
					b.awoken = true;
					Engine.Call(b, "Awake");
				}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parent;
		// World position: a parent adds no offset.
		public Vector3 position;
		public Quaternion rotation;

		public void Rotate(float x, float y, float z)
		{
			Vector3 e = rotation.eulerAngles;
			rotation = Quaternion.Euler(e.x + x, e.y + y, e.z + z);
		}

		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			parent?.children.Add(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) Engine.coroutines.Add((this, routine, Time.frameCount));
		}
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only constructs the object, unlike Unity, which also calls the new instance's Awake and
		/// OnEnable.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}

	/// <summary>The engine's frame loop: Frame runs one frame, Reset clears everything.</summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();

		internal static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (m?.Invoke(b, null) is IEnumerator routine) b.StartCoroutine(routine);
		}

		static void Each(Action<MonoBehaviour> act)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.awoken && b.enabled && b.gameObject.active && !b.destroyed) act(b);
		}

		public static void Frame(float deltaTime = 1f / 60)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.unscaledTime += deltaTime;
			Input.NextFrame();
			Each(b => { if (!b.started) { b.started = true; Call(b, "Start"); } });
			Each(b => { if (b.started) Call(b, "Update"); });
			foreach (var c in coroutines.ToArray())
				if (c.frame < Time.frameCount && (!c.owner || !c.routine.MoveNext())) coroutines.Remove(c);
			Each(b => { if (b.started) Call(b, "LateUpdate"); });
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) Object.Destroy(go);
			coroutines.Clear();
			Time.frameCount = 0;
			Time.deltaTime = Time.time = Time.unscaledTime = 0;
			Input.Reset();
		}
	}
}
