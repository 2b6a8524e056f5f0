// Stand-in for the Unity engine's runtime: the player loop, Time, Input, GUI, Debug and Application.
// The host builds the scene, sets the held input and calls RunFrame once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self,
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}

	public enum KeyCode
	{
		A, C, D, Q, R, S, W, Space, Escape, LeftArrow, RightArrow,
	}

	public static class Time
	{
		public static float time { get; internal set; }
		// A fixed frame time of about 60 frames a second.
		public static float deltaTime { get { return 0.0167f; } }
	}

	public static class Input
	{
		// Set by the host: the names of the keys (KeyCode names) and buttons held, the axis values and
		// the object the mouse button is pressed on.
		public static readonly HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static string mousePressedOn;
		static HashSet<string> before = new HashSet<string>(), down = new HashSet<string>();

		internal static void NextFrame()
		{
			down = new HashSet<string>(held.Except(before), StringComparer.OrdinalIgnoreCase);
			before = new HashSet<string>(held, StringComparer.OrdinalIgnoreCase);
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		/// <summary>
		/// Any button name works here, where Unity throws for a button not set up in its input
		/// settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }

		/// <summary>
		/// An unknown axis gives 0 here, where Unity throws; the value is the one held, with none
		/// of the smoothing Unity applies to key-driven axes.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0;
		}
	}

	public static class GUI
	{
		// The boxes drawn this frame.
		public static readonly List<string> boxes = new List<string>();

		/// <summary>
		/// The position is ignored; only the text is kept.
		/// </summary>
		public static void Box(Rect position, string text) { boxes.Add(text); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		public static bool quitRequested { get; private set; }

		public static void Quit() { quitRequested = true; }

		internal static void Reset() { quitRequested = false; }
	}

	public static class PlayerLoop
	{
		internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		internal static readonly List<Object> destroyed = new List<Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static GameObject mouseObject;
		static string mouseName;
		static int frame;

		// An object outside the scene, with its children, until Instantiate copies it in.
		public static GameObject Prefab(string name)
		{
			GameObject prefab = new GameObject(name);
			prefab.isPrefab = true;
			return prefab;
		}

		// Empties the scene and the prefabs, and releases the input.
		public static void Clear()
		{
			foreach (GameObject go in GameObject.all.ToArray())
			{
				Erase(go);
			}
			coroutines.Clear();
			destroyed.Clear();
			touching.Clear();
			Input.held.Clear();
			Input.axes.Clear();
			Input.mousePressedOn = mouseName = null;
			Input.NextFrame();
			Application.Reset();
		}

		public static void RunFrame()
		{
			Time.time = ++frame * Time.deltaTime;
			Input.NextFrame();
			if (Input.mousePressedOn != mouseName)
			{
				if (mouseObject)
					mouseObject.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
				mouseName = Input.mousePressedOn;
				mouseObject = mouseName == null ? null : GameObject.Find(mouseName);
				if (mouseObject)
					mouseObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			}
			MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (MonoBehaviour script in scripts.Where(s => !s.started && s.live))
			{
				script.started = true;
				Call(script, "Start", null);
			}
			SendContacts();
			foreach (MonoBehaviour script in scripts.Where(s => s.started && s.live))
			{
				Call(script, "Update", null);
			}
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> routine in coroutines.ToArray())
			{
				if (!routine.Key.live || !routine.Value.MoveNext())
					coroutines.Remove(routine);
			}
			GUI.boxes.Clear();
			// OnGUI runs once a frame here; Unity calls it at least twice a frame, for layout and
			// repaint, and again for input events.
			foreach (MonoBehaviour script in scripts.Where(s => s.started && s.live))
			{
				Call(script, "OnGUI", null);
			}
			foreach (Object obj in destroyed.ToArray())
			{
				Erase(obj);
			}
			destroyed.Clear();
		}

		// OnTriggerEnter goes to both objects when a collider on an object with a Rigidbody first
		// overlaps a trigger.
		static void SendContacts()
		{
			SphereCollider[] colliders = Object.FindObjectsOfType<SphereCollider>();
			Dictionary<SphereCollider, Vector3> centers = colliders.ToDictionary(c => c, c => c.transform.TransformPoint(c.center));
			Dictionary<SphereCollider, float> radii = colliders.ToDictionary(c => c, Radius);
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			// Only a Rigidbody on the collider's own object counts, where Unity also uses one on
			// an ancestor; no OnTriggerStay or OnTriggerExit is ever sent.
			foreach (SphereCollider body in colliders.Where(c => c.gameObject.rigidbody))
			{
				foreach (SphereCollider trigger in colliders.Where(c => c.isTrigger && c.gameObject != body.gameObject))
				{
					if ((centers[body] - centers[trigger]).magnitude >= radii[body] + radii[trigger])
						continue;
					Tuple<Collider, Collider> pair = body.id < trigger.id ? Tuple.Create<Collider, Collider>(body, trigger) : Tuple.Create<Collider, Collider>(trigger, body);
					if (now.Add(pair) && !touching.Contains(pair))
					{
						body.gameObject.SendMessage("OnTriggerEnter", trigger, SendMessageOptions.DontRequireReceiver);
						trigger.gameObject.SendMessage("OnTriggerEnter", body, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			touching = now;
		}

		static float Radius(SphereCollider collider)
		{
			Vector3 scale = collider.transform.lossyScale;
			return collider.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
		}

		// Calls a script's method by name, private ones too, if it has one.
		internal static void Call(Component script, string name, object value)
		{
			string key = script.GetType().FullName + "." + name;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
				methods[key] = method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
		}

		/// <summary>
		/// Erasing calls no OnDestroy or OnDisable, which Unity would call on the destroyed
		/// scripts.
		/// </summary>
		static void Erase(Object obj)
		{
			Component component = obj as Component;
			if (!ReferenceEquals(component, null))
			{
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject go = (GameObject)obj;
			Transform parent = go.transform.parent;
			if (!ReferenceEquals(parent, null))
				parent.children.Remove(go.transform);
			Mark(go);
		}

		static void Mark(GameObject go)
		{
			go.destroyed = true;
			GameObject.all.Remove(go);
			foreach (Component component in go.components)
			{
				component.destroyed = true;
			}
			foreach (Transform child in go.transform.children)
			{
				Mark(child.gameObject);
			}
		}
	}
}
