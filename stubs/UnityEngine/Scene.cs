// A plain stand-in for the Unity engine, which is not here: the scene's objects, their components
// and the frame loop, with only what the game's scripts and its host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the scene as a static list of game objects, builds and copies their components, and
	/// plays frames that run Awake, OnEnable, Start, Update, coroutines and end-of-frame
	/// destruction by reflection.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object obj) { return obj is object && !obj.destroyed; }

		public static void Destroy(GameObject obj) { Engine.pending.Add(obj); }

		public static GameObject Instantiate(GameObject original, Transform parent = null) { return Engine.clone(original, parent); }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			// Each object gets a RectTransform here; in Unity a new GameObject gets a plain
			// Transform.
			transform = new RectTransform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			wake();
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		/// <summary>
		/// Like Unity's serializer, leaves no serialized List or [Serializable] class field null.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			foreach (FieldInfo f in Engine.serialized(typeof(T)))
			{
				Type type = f.FieldType;
				if (f.GetValue(component) == null && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
				{
					f.SetValue(component, Activator.CreateInstance(type));
				}
			}
			components.Add(component);
			wake();
			return component;
		}

		public static GameObject FindWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }

		/// <summary>Awake and OnEnable, once, for each behaviour that is now active in the hierarchy.</summary>
		internal void wake()
		{
			if (!activeInHierarchy) return;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
			{
				if (b.awake) continue;
				b.awake = true;
				Engine.call(b, "Awake");
				// OnEnable runs only once per behaviour here, and SetActive(false) calls no
				// OnDisable; Unity calls OnEnable at each activation.
				Engine.call(b, "OnEnable");
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.wake();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, started;
		internal List<IEnumerator> coroutines = new List<IEnumerator>();

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) coroutines.Add(routine);
		}

		public void StopAllCoroutines() { coroutines.Clear(); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform>();
		private Transform _parent;

		public Vector3 position
		{
			// Adds the parent's position alone, unlike Unity, which also applies the parent's
			// rotation and scale.
			get { return _parent ? _parent.position + localPosition : localPosition; }
			set { localPosition = _parent ? value - _parent.position : value; }
		}

		public Transform parent { get { return _parent; } }

		/// <summary>Keeps the local position, as SetParent(parent, false) does in Unity.</summary>
		public void SetParent(Transform parent)
		{
			if (_parent) _parent.children.Remove(this);
			_parent = parent;
			if (parent) parent.children.Add(this);
		}

		public Transform GetChild(int index) { return children[index]; }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	/// <summary>
	/// The stand-in's own part for the host: the scene, and frame() that plays one frame.
	/// </summary>
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> pending = new List<GameObject>();

		/// <summary>Awake has run; then Start once, Update, the coroutines, and what was destroyed goes.</summary>
		public static void frame(float deltaTime)
		{
			Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
			Input.next();
			foreach (MonoBehaviour b in behaviours())
			{
				if (!b.started)
				{
					b.started = true;
					call(b, "Start");
				}
				call(b, "Update");
			}
			foreach (MonoBehaviour b in behaviours())
			{
				foreach (IEnumerator routine in b.coroutines.ToArray())
				{
					// Each coroutine steps once per frame whatever it yields; Unity waits on yield
					// instructions such as WaitForSeconds.
					if (!routine.MoveNext()) b.coroutines.Remove(routine);
				}
			}
			foreach (GameObject obj in pending.ToArray()) remove(obj);
			pending.Clear();
		}

		/// <summary>Empties the scene and forgets the loaded prefs, as a new start of the player.</summary>
		public static void reset()
		{
			objects.Clear();
			pending.Clear();
			PlayerPrefs.unload();
			Application.isQuit = false;
		}

		private static MonoBehaviour[] behaviours()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
		}

		internal static void call(object target, string method)
		{
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(target, null);
		}

		internal static IEnumerable<FieldInfo> serialized(Type type)
		{
			return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)));
		}

		private static void remove(GameObject obj)
		{
			foreach (Transform child in obj.transform.children.ToArray()) remove(child.gameObject);
			obj.transform.SetParent(null);
			obj.destroyed = true;
			// No OnDestroy is called here, unlike Unity.
			foreach (Component c in obj.components) c.destroyed = true;
			objects.Remove(obj);
		}

		/// <summary>
		/// Copies the hierarchy with the serialized fields of its components; references into it,
		/// in lists too, point at the copies, and UnityEvents start empty.
		/// </summary>
		internal static GameObject clone(GameObject original, Transform parent)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = cloneTree(original, parent, copies);
			copy.name = original.name + "(Clone)";
			Func<object, object> map = v => v is Object o && copies.ContainsKey(o) ? copies[o] : v;
			foreach (KeyValuePair<Object, Object> pair in copies)
			{
				if (!(pair.Key is Component)) continue;
				foreach (FieldInfo f in serialized(pair.Key.GetType()))
				{
					object value = f.GetValue(pair.Key);
					if (value is UnityEngine.Events.UnityEventBase)
					{
						value = Activator.CreateInstance(value.GetType());
					}
					else if (value is IList list)
					{
						IList items = (IList)Activator.CreateInstance(value.GetType());
						foreach (object item in list) items.Add(map(item));
						value = items;
					}
					// A [Serializable] class value is shared with the original here, not copied as
					// Unity's serializer copies it.
					f.SetValue(pair.Value, map(value));
				}
			}
			copy.wake();
			return copy;
		}

		private static GameObject cloneTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
			copy.transform.SetParent(parent);
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				Component component = (Component)Activator.CreateInstance(c.GetType());
				component.gameObject = copy;
				copy.components.Add(component);
				copies[c] = component;
			}
			foreach (Transform child in original.transform.children) cloneTree(child.gameObject, copy.transform, copies);
			return copy;
		}
	}
}
