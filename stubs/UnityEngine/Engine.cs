// Stand-in for the Unity engine, not Unity itself: the objects, components and frame loop
// that the game's scripts and player/ use. No physics, drawing or sound: see Types.cs.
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

		/// <summary>
		/// Gives false only for null here; Unity's test also gives false for an object that has
		/// been destroyed.
		/// </summary>
		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Copy(original);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			var found = new List<T>();
			gameObject.Collect(found, includeInactive);
			return found.ToArray();
		}

		internal Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, 0f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.timers.Add(new Timer { owner = this, method = methodName, due = Engine.clock + time, repeat = repeatRate });
		}

		public void CancelInvoke()
		{
			Engine.timers.RemoveAll(t => t.owner == this && t.method != null);
		}

		public void StartCoroutine(string methodName)
		{
			Engine.Resume(new Timer { owner = this, routine = (IEnumerator)Engine.Call(this, methodName) });
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		// Stand-in only: a prefab and its children are not in the scene; Instantiate copies them into it.
		public bool isPrefab;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool inScene { get { return transform.parent == null ? !isPrefab : transform.parent.gameObject.inScene; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.Wake(this);
		}

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			Engine.Wake(this);
			return component;
		}

		public void SendMessage(string methodName, object value)
		{
			// A method that no behaviour has is skipped silently here, where Unity's SendMessage
			// by default logs an error when nothing receives the message.
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(behaviour, methodName, value);
		}

		/// <summary>
		/// A tag that no object in the scene carries gives null here; Unity throws instead for a
		/// tag that is not defined in its tag manager.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.inScene && o.activeInHierarchy);
		}

		internal void Collect<T>(List<T> found, bool includeInactive) where T : class
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children)
				child.gameObject.Collect(found, includeInactive);
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		public Vector3 eulerAngles;
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public Vector3 position
		{
			// Only the parent's position is added: unlike Unity, a parent's rotation and scale
			// neither turn nor stretch a child's offset, so a barrier at local x 0.8 under a
			// segment at z 4 sits at x 0.8, z 4 whatever the segment's length.
			get { return parentTransform == null ? localPosition : localPosition + parentTransform.position; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation
		{
			set { eulerAngles = value.eulerAngles; }
		}

		// Moves along the object's own axes, turned by its heading.
		public void Translate(float x, float y, float z)
		{
			// Pitch and roll in eulerAngles are ignored here, where Unity turns the move by the
			// whole rotation; Rotate likewise just adds the angles.
			double heading = eulerAngles.y * Math.PI / 180.0;
			float sin = (float)Math.Sin(heading);
			float cos = (float)Math.Cos(heading);
			localPosition += new Vector3(x * cos + z * sin, y, z * cos - x * sin);
		}

		public void Rotate(float x, float y, float z)
		{
			eulerAngles += new Vector3(x, y, z);
		}
	}

	internal class Timer
	{
		public MonoBehaviour owner;
		public string method;
		public IEnumerator routine;
		public double due;
		public float repeat;
	}

	// Stand-in only: the frame loop that player/ drives, one frame of 1/30 s at a time.
	public static class Engine
	{
		public static bool quit;
		internal static int load = -1;
		internal static double clock;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Timer> timers = new List<Timer>();
		private static Action[] levels;

		// Starts the game afresh, as a new run of the program: level 0, empty PlayerPrefs.
		public static void Boot(Action[] levelBuilders)
		{
			levels = levelBuilders;
			quit = false;
			clock = 0;
			Time.timeScale = 1f;
			AudioListener.volume = 1f;
			PlayerPrefs.values.Clear();
			Input.touches = new Touch[0];
			Input.acceleration = new Vector3();
			Load(0);
		}

		public static void Frame()
		{
			Time.deltaTime = Time.timeScale / 30f;
			clock += Time.deltaTime;
			Each("Start");
			Each("Update");
			RunTimers();
			Each("LateUpdate");
			GUI.drawn.Clear();
			Each("OnGUI");
			GUI.click = null;
			Input.key = KeyCode.None;
			if (load >= 0 && !quit)
				Load(load);
		}

		// The active components of type T in the current level.
		public static IEnumerable<T> Find<T>() where T : class
		{
			return objects.Where(o => o.inScene && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
		}

		private static void Load(int level)
		{
			load = -1;
			objects.Clear();
			timers.Clear();
			GUI.drawn.Clear();
			Application.loadedLevel = level;
			levels[level]();
		}

		private static void Each(string message)
		{
			var behaviours = objects.Where(o => o.inScene).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (load >= 0 || quit)
					return;
				if (!behaviour.enabled || !behaviour.gameObject.activeInHierarchy || behaviour.started == (message == "Start"))
					continue;
				behaviour.started = true;
				Call(behaviour, message);
			}
		}

		private static void RunTimers()
		{
			foreach (Timer timer in timers.Where(t => t.due <= clock + 1e-6).ToList())
			{
				if (load >= 0 || quit)
					return;
				if (timer.routine != null)
				{
					Resume(timer);
					continue;
				}
				if (timer.repeat > 0)
					timer.due += timer.repeat;
				else
					timers.Remove(timer);
				Call(timer.owner, timer.method);
			}
		}

		internal static void Resume(Timer timer)
		{
			timers.Remove(timer);
			if (!timer.routine.MoveNext())
				return;
			WaitForSeconds wait = timer.routine.Current as WaitForSeconds;
			timer.due = clock + (wait == null ? 0 : wait.seconds);
			timers.Add(timer);
		}

		internal static object Call(object target, string method, params object[] args)
		{
			MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return info == null ? null : info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void Wake(GameObject gameObject)
		{
			if (!gameObject.inScene)
				return;
			foreach (MonoBehaviour behaviour in gameObject.transform.GetComponentsInChildren<MonoBehaviour>(false))
			{
				if (!behaviour.awoken)
				{
					behaviour.awoken = true;
					Call(behaviour, "Awake");
				}
			}
		}

		// A live copy of the original's object with its children and components;
		// references to parts of the original point at the copy's own parts.
		internal static Object Copy(Object original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Clone(source, map);
			copy.name = source.name + "(Clone)";
			foreach (Component component in map.Values.OfType<Component>())
			{
				for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(component);
						if (value is Object part && map.ContainsKey(part))
							field.SetValue(component, map[part]);
						else if (value is Material material)
							field.SetValue(component, new Material { textures = new Dictionary<string, Texture>(material.textures) });
					}
				}
			}
			Wake(copy);
			return map[original];
		}

		private static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component component in source.components.Where(c => !(c is Transform)))
			{
				Component part = component.Clone();
				part.gameObject = copy;
				if (part is MonoBehaviour behaviour)
					behaviour.awoken = behaviour.started = false;
				copy.components.Add(part);
				map[component] = part;
			}
			foreach (Transform child in source.transform.children)
				Clone(child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}
	}
}
