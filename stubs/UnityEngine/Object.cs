// Stand-in for the Unity engine's object model: Object, GameObject, Component and MonoBehaviour.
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
		internal readonly int id = ++lastId;
		internal bool destroyed;
		string objectName;

		public string name
		{
			get { Component c = this as Component; return c != null ? c.gameObject.name : objectName; }
			set { Component c = this as Component; if (c != null) c.gameObject.name = value; else objectName = value; }
		}

		public override string ToString() { return name; }

		// A destroyed object compares equal to null and tests false, as in the engine.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return GameObject.all.Where(g => g.live).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		public static Object Instantiate(Object original) { return Clone(original, null, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = Copy(source, pairs);
			root.name = source.name + "(Clone)";
			root.transform.position = position ?? source.transform.position;
			root.transform.rotation = position.HasValue ? rotation : source.transform.rotation;
			// Fields pointing into the copied hierarchy point to the copy's parts.
			Dictionary<Object, Object> map = pairs.ToDictionary(p => (Object)p.Key, p => (Object)p.Value);
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				map[pair.Key.gameObject] = pair.Value.gameObject;
			}
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				if (pair.Key is Transform)
					continue;
				// Copies every public instance field and no private one, sharing any list or other
				// non-Object reference with the original; Unity copies serialized fields, private
				// [SerializeField] ones too, and duplicates serialized lists.
				foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					object value = field.GetValue(pair.Key);
					Object target;
					if (value is Object && map.TryGetValue((Object)value, out target))
						value = target;
					field.SetValue(pair.Value, value);
				}
			}
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				if (pair.Value is MonoBehaviour && pair.Value.live)
					PlayerLoop.Call(pair.Value, "Awake", null);
			}
			return original is GameObject ? root : pairs.First(p => p.Key == original).Value;
		}

		static GameObject Copy(GameObject source, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.active = source.active;
			copy.transform.localScale = source.transform.localScale;
			pairs.Add(new KeyValuePair<Component, Component>(source.transform, copy.transform));
			foreach (Component component in source.components.Skip(1))
			{
				pairs.Add(new KeyValuePair<Component, Component>(component, copy.Add(component.GetType(), false)));
			}
			foreach (Transform child in source.transform)
			{
				Transform childCopy = Copy(child.gameObject, pairs).transform;
				childCopy.parent = copy.transform;
				childCopy.localPosition = child.localPosition;
				childCopy.localRotation = child.localRotation;
			}
			return copy;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null))
				PlayerLoop.destroyed.Add(obj);
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		/// <summary>
		/// Any string is accepted here; Unity throws when a tag is set that is not defined.
		/// </summary>
		public string tag = "Untagged";
		public bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			Add(typeof(Transform), false);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public bool activeInHierarchy { get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		// In the scene (not a prefab), active and not destroyed: what the player loop runs.
		internal bool live { get { return !destroyed && activeInHierarchy && !transform.root.gameObject.isPrefab; } }

		public void SetActive(bool value) { active = value; }

		public void SetActiveRecursively(bool value)
		{
			active = value;
			foreach (Transform child in transform)
			{
				child.gameObject.SetActiveRecursively(value);
			}
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		public T AddComponent<T>() where T : Component { return (T)Add(typeof(T), true); }

		internal Component Add(Type type, bool awake)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			// A script added while its object is inactive or a prefab never gets Awake here, not
			// even once it becomes active; Unity calls it on first activation.
			if (awake && component is MonoBehaviour && live)
				PlayerLoop.Call(component, "Awake", null);
			return component;
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			// The options argument is ignored, so a message no script takes is dropped silently
			// even with RequireReceiver, where Unity logs an error.
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour)
					PlayerLoop.Call(component, methodName, value);
			}
		}

		public static GameObject Find(string name) { return all.FirstOrDefault(g => g.live && g.name == name); }

		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

		public static GameObject[] FindGameObjectsWithTag(string tag) { return all.Where(g => g.live && g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		internal bool live { get { return !destroyed && gameObject.live; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		// This object's components and its active descendants', itself first.
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform current, List<T> found) where T : Component
		{
			if (!current.gameObject.activeInHierarchy)
				return;
			found.AddRange(current.gameObject.components.OfType<T>());
			foreach (Transform child in current)
			{
				Collect(child, found);
			}
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		// Runs to the first yield now, then resumes once a frame after Update.
		public void StartCoroutine(IEnumerator routine)
		{
			// What the routine yields is ignored and it resumes next frame, where Unity would
			// wait, for example for the seconds of a WaitForSeconds.
			if (routine.MoveNext())
				PlayerLoop.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
		}
	}
}
