// A plain stand-in for the Unity engine, so the scripts in src/ build and run outside it:
// the frame loop that the host calls, time, typed input, level loading and the log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Stand-in only: the host builds a scene, then calls Frame to run it.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> dueToDestroy = new List<KeyValuePair<Object, float>>();

		internal static void Register(Component component)
		{
			if (component is MonoBehaviour behaviour) behaviours.Add(behaviour);
		}

		static bool Runs(MonoBehaviour behaviour) { return !behaviour.destroyed && behaviour.gameObject.activeInHierarchy; }

		/// <summary>Advances time by one step and runs one frame as Unity orders it: Awake and Start of what is new, physics and triggers, Update, coroutines, then what is due to be destroyed.</summary>
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds;
			Time.time += seconds;
			List<Coroutine> resuming = coroutines.ToList();
			foreach (MonoBehaviour behaviour in behaviours.ToList())
				if (Runs(behaviour) && !behaviour.awoken)
				{
					behaviour.awoken = true;
					Call(behaviour, "Awake", null);
				}
			foreach (MonoBehaviour behaviour in behaviours.ToList())
				if (Runs(behaviour) && behaviour.awoken && behaviour.enabled && !behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start", null);
				}
			foreach (CharacterController controller in Components<CharacterController>())
				Physics.CheckTriggers(controller);
			foreach (MonoBehaviour behaviour in behaviours.ToList())
				if (Runs(behaviour) && behaviour.started && behaviour.enabled) Call(behaviour, "Update", null);
			foreach (Coroutine coroutine in resuming)
				if (Runs(coroutine.owner)) coroutine.Step();
				else coroutine.done = true;
			coroutines.RemoveAll(c => c.done);
			foreach (KeyValuePair<Object, float> due in dueToDestroy.Where(d => d.Value <= Time.time).ToList())
			{
				dueToDestroy.Remove(due);
				DestroyNow(due.Key);
			}
			Input.EndFrame();
		}

		/// <summary>Destroys every object of the scene and drops what was pending.</summary>
		public static void Clear()
		{
			foreach (GameObject gameObject in objects.ToList()) DestroyNow(gameObject);
			coroutines.Clear();
			dueToDestroy.Clear();
		}

		internal static IEnumerable<T> Components<T>() where T : Component
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).Where(c => !c.destroyed).ToList();
		}

		internal static void DestroyLater(Object obj, float time) { dueToDestroy.Add(new KeyValuePair<Object, float>(obj, time)); }

		static void DestroyNow(Object obj)
		{
			if (obj is GameObject gameObject)
			{
				foreach (Transform child in gameObject.transform.children.ToList()) DestroyNow(child.gameObject);
				gameObject.transform.Detach();
				foreach (Component component in gameObject.components.ToList()) DestroyNow(component);
				gameObject.destroyed = true;
				objects.Remove(gameObject);
			}
			else if (obj is Component component)
			{
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				if (component is MonoBehaviour behaviour) behaviours.Remove(behaviour);
			}
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Calls a message method declared on the behaviour's class or any base class, public or not.</summary>
		internal static void Call(MonoBehaviour behaviour, string name, object argument)
		{
			int count = argument == null ? 0 : 1;
			string key = behaviour.GetType().FullName + "." + name + count;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type type = behaviour.GetType(); method == null && type != null; type = type.BaseType)
					method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
				methods[key] = method;
			}
			if (method == null) return;
			try { method.Invoke(behaviour, argument == null ? null : new[] { argument }); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { Space, W, S, UpArrow, DownArrow }

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }

		/// <summary>Stand-in only: holds an axis at a value until it is set again.</summary>
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		/// <summary>Stand-in only: the key counts as pressed down for the coming frame.</summary>
		public static void PressKey(KeyCode key) { pressed.Add(key); }

		internal static void EndFrame() { pressed.Clear(); }
	}

	public static class Application
	{
		public static string loadedLevelName;

		/// <summary>Stand-in only: the host's builder for a level, called by LoadLevel.</summary>
		public static Action<string> levelBuilder;

		public static void LoadLevel(string name)
		{
			Engine.Clear();
			loadedLevelName = name;
			if (levelBuilder != null) levelBuilder(name);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
