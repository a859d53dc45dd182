// A plain stand-in for the Unity engine, so the scripts in src/ build and run outside it:
// objects, GameObjects, components, behaviours and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		[NonSerialized] internal bool destroyed;

		/// <summary>Copies the original's GameObject with its children and components, as a scene copy does.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			return Serialization.Copy(source)[original] as Object;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t) { Engine.DestroyLater(obj, Time.time + t); }

		/// <summary>
		/// Unity returns the name followed by the type in brackets; this stub returns the name
		/// alone.
		/// </summary>
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		Transform ownTransform;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>
		/// Only sets the flag: Unity sends OnEnable or OnDisable at once, while this stub sends
		/// neither and leaves Awake to the next Engine.Frame.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(require.type) == null) AddComponent(require.type);
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			Serialization.FillDefaults(component, 0);
			// Unity calls Awake on an active object as soon as the component is added; here Awake
			// waits for the next Engine.Frame.
			Engine.Register(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		/// <summary>
		/// Searches inactive children too, unlike Unity, whose default skips objects that are not
		/// active.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
				if (found == null) found = child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		/// <summary>Calls the named method on every behaviour of this object; no receiver is not an error.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				if (!behaviour.destroyed) Engine.Call(behaviour, methodName, value);
		}

		public void BroadcastMessage(string methodName)
		{
			SendMessage(methodName);
			foreach (Transform child in transform.children.ToList())
				child.gameObject.BroadcastMessage(methodName);
		}
	}

	public class Component : Object
	{
		[NonSerialized] GameObject owner;

		public GameObject gameObject { get { return owner; } internal set { owner = value; name = value.name; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
		public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }

		/// <summary>Called on each component a copy made by Instantiate holds, once its fields are in place.</summary>
		internal virtual void OnCopied() { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			coroutine.Step();
			if (!coroutine.done) Engine.coroutines.Add(coroutine);
			return coroutine;
		}

		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>Runs to its first yield when started, then on once a frame; a yielded Coroutine is waited for.</summary>
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal void Step()
		{
			if (waitFor != null && !waitFor.done) return;
			done = !routine.MoveNext();
			waitFor = done ? null : routine.Current as Coroutine;
		}
	}

	/// <summary>Position, scale and a turn about the up axis; a child's world position is its parent's plus its local one.</summary>
	public sealed class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		float yaw;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 forward { get { return new Vector3((float)Math.Sin(yaw), 0, (float)Math.Cos(yaw)); } }
		public Vector3 right { get { return new Vector3((float)Math.Cos(yaw), 0, -(float)Math.Sin(yaw)); } }

		/// <summary>Turns about the up axis by angle in radians, as the Unity 4 overload does.</summary>
		public void RotateAround(Vector3 axis, float angle) { yaw += angle * Mathf.Sign(axis.y); }

		/// <summary>
		/// Matches direct children by exact name only; Unity's lookup also takes a slash-separated
		/// path.
		/// </summary>
		public Transform FindChild(string childName) { return children.FirstOrDefault(c => c.gameObject.name == childName); }

		internal void Detach()
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = null;
		}
	}
}
