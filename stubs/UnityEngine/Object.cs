// A plain stand-in for the Unity engine, which is not rebuilt here: only the members that the
// game's scripts call, behaving as Unity does for them, and one entry (Engine.RunFrame) for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// The first live component of T on an object that is active in the hierarchy.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (go.activeInHierarchy)
				{
					T found = go.GetComponent<T>();
					if (found != null)
						return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Copies the original's whole hierarchy under parent; references inside it point at the copies.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : original as GameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, map);
			foreach (var pair in map)
			{
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			}
			copy.name = source.name + "(Clone)";
			copy.transform.Attach(parent);
			copy.activeSelf = source.activeSelf;
			GameObject.Refresh(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.activeSelf = false;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				var clone = (Component)Activator.CreateInstance(c.GetType());
				clone.gameObject = copy;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.Attach(copy.transform);
				childCopy.activeSelf = child.gameObject.activeSelf;
			}
			return copy;
		}

		// Public fields are what Unity serializes, so they are what a copy takes over.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			// Only public fields are copied here; Unity also copies private fields marked
			// SerializeField, which a copy made here leaves at their initial values.
			foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!f.IsInitOnly)
					f.SetValue(to, CloneValue(f.GetValue(from), map));
			}
			if (from is Behaviour)
				((Behaviour)to).enabledField = ((Behaviour)from).enabledField;
		}

		static object CloneValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is Delegate)
				return null;
			if (value is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (value is Array)
			{
				var array = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CloneValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && type.IsGenericType)
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					list.Add(CloneValue(item, map));
				return list;
			}
			if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = Activator.CreateInstance(type);
				CopyFields(value, copy, map);
				return copy;
			}
			// Any other object, such as an instance of a class without Serializable, is shared
			// with the copy here; Unity does not serialize such a field, so its copy keeps the
			// field's initial value.
			return value;
		}

		/// <summary>
		/// Destruction happens at once here; Unity delays it until after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject)
			{
				var go = (GameObject)obj;
				go.transform.Attach(null);
				go.Kill();
			}
			else if (!ReferenceEquals(obj, null))
			{
				// A destroyed component is only marked here and stays in its object's component
				// list, with no OnDisable or OnDestroy; Unity removes it and sends both to a live
				// Behaviour.
				obj.destroyed = true;
			}
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		Transform transformComponent;

		public bool activeSelf { get; internal set; }

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transformComponent.parent == null || transformComponent.parent.gameObject.activeInHierarchy); }
		}

		public Transform transform
		{
			get { return transformComponent; }
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			activeSelf = true;
			// Every object gets a RectTransform here; in Unity a new GameObject gets a plain
			// Transform.
			transformComponent = new RectTransform();
			transformComponent.gameObject = this;
			this.components.Add(transformComponent);
			all.Add(this);
			foreach (Type type in components)
				AddComponent(type);
		}

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (component is Behaviour)
				((Behaviour)component).Refresh();
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components)
			{
				if (c is T)
					found.Add((T)(object)c);
			}
			foreach (Transform child in transformComponent.children)
				child.gameObject.Collect(found, includeInactive);
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			activeSelf = value;
			Refresh(this);
		}

		/// <summary>
		/// Sends Awake, OnEnable and OnDisable down the hierarchy where its activity has changed.
		/// </summary>
		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is Behaviour)
					((Behaviour)c).Refresh();
			}
			foreach (Transform child in go.transformComponent.children.ToArray())
				Refresh(child.gameObject);
		}

		internal void Kill()
		{
			foreach (Transform child in transformComponent.children.ToArray())
				child.gameObject.Kill();
			foreach (Component c in components)
			{
				if (c is Behaviour)
					((Behaviour)c).Kill();
				c.destroyed = true;
			}
			destroyed = true;
			all.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// World position is the sum of local positions here; Unity also applies each parent's
			// rotation and scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				Attach(value);
				position = world;
				GameObject.Refresh(gameObject);
			}
		}

		internal void Attach(Transform newParent)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class Behaviour : Component
	{
		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		internal bool enabledField = true;
		bool awoken;
		bool isOn;
		internal bool started;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				enabledField = value;
				Refresh();
			}
		}

		internal bool isActiveAndEnabled
		{
			get { return !destroyed && enabledField && gameObject.activeInHierarchy; }
		}

		internal void Refresh()
		{
			if (destroyed)
				return;
			if (!awoken && gameObject.activeInHierarchy)
			{
				awoken = true;
				Send("Awake");
			}
			if (isOn != isActiveAndEnabled)
			{
				isOn = !isOn;
				Send(isOn ? "OnEnable" : "OnDisable");
			}
			if (!gameObject.activeInHierarchy)
				Coroutine.StopAll(this);
		}

		internal void Kill()
		{
			if (isOn)
				Send("OnDisable");
			if (awoken)
				Send("OnDestroy");
			isOn = false;
			Coroutine.StopAll(this);
		}

		/// <summary>
		/// Calls a message such as Update by name, private or public, as Unity does.
		/// </summary>
		internal void Send(string message)
		{
			MethodInfo method;
			string key = GetType().FullName + "." + message;
			if (!messages.TryGetValue(key, out method))
			{
				for (Type t = GetType(); method == null && t != typeof(Behaviour); t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[key] = method;
			}
			if (method != null)
			{
				try
				{
					method.Invoke(this, null);
				}
				catch (TargetInvocationException e)
				{
					// An exception from a message propagates and ends the rest of the frame here;
					// Unity logs it and goes on with the other scripts.
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine(this, routine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(Coroutine coroutine)
		{
			Coroutine.running.Remove(coroutine);
		}
	}

	public class Coroutine
	{
		internal static List<Coroutine> running = new List<Coroutine>();
		readonly Behaviour owner;
		readonly IEnumerator routine;
		int frame;
		float resumeTime;

		internal Coroutine(Behaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			running.Add(this);
		}

		internal void Step()
		{
			frame = Engine.frameCount;
			if (!routine.MoveNext())
			{
				running.Remove(this);
				return;
			}
			var wait = routine.Current as WaitForSeconds;
			// Any yield other than WaitForSeconds resumes next frame here; in Unity, yielding a
			// Coroutine waits for it to finish.
			resumeTime = wait == null ? 0 : Time.time + wait.seconds;
		}

		internal static void StopAll(Behaviour owner)
		{
			running.RemoveAll(o => ReferenceEquals(o.owner, owner));
		}

		internal static void StepAll()
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (running.Contains(c) && c.frame != Engine.frameCount && Time.time >= c.resumeTime)
					c.Step();
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// The stand-in's own entry for the host: one frame of the engine's loop.
	/// </summary>
	public static class Engine
	{
		internal static int frameCount;

		/// <summary>
		/// Advances Time by seconds, calls Start where due and Update on every active enabled
		/// MonoBehaviour, then resumes the coroutines.
		/// </summary>
		public static void RunFrame(float seconds)
		{
			frameCount++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.realtimeSinceStartup += seconds;
			Time.time += Time.deltaTime;
			var behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.all.ToArray())
			{
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour)
						behaviours.Add((MonoBehaviour)c);
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (!b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					b.Send("Start");
				}
			}
			// Only Start and Update are sent here; Unity also sends LateUpdate after Update.
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.started && b.isActiveAndEnabled)
					b.Send("Update");
			}
			Coroutine.StepAll();
		}
	}
}
