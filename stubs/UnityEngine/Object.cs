// Stand-in for the Unity engine: objects, components and the transform hierarchy, written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model: each GameObject holds a list of components and a Transform
	/// tree. Activation, AddComponent, enabling and Instantiate call the scripts' Awake, OnEnable
	/// and OnDisable through Engine.
	/// </summary>
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			// Unity's ToString puts the type name in parentheses after the name; this stub gives
			// the name alone.
			return name;
		}

		public static void Destroy(Object obj)
		{
			// Destruction here happens at once, where Unity waits until the end of the current
			// frame. No OnDestroy message is sent, and a destroyed component gets no OnDisable,
			// unlike Unity.
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.SetActive(false);
				foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(true))
				{
					t.gameObject.destroyed = true;
					foreach (Component c in t.gameObject.components)
						c.destroyed = true;
				}
				go.transform.parent = null;
			}
			else if (obj is Component)
			{
				((Component)obj).gameObject.components.Remove((Component)obj);
				obj.destroyed = true;
			}
		}

		/// <summary>A clone as Unity makes it: public fields (and the stand-ins' own state) copied, references into the original's hierarchy pointed at the clone's parts.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneHierarchy(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			clone.SetActive(source.activeSelf);
			return map[original];
		}

		static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
			go.activeSelf = parent != null && source.activeSelf;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.SetParentLocal(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
					map[c] = go.AddComponentRaw(c.GetType());
			}
			foreach (Transform child in source.transform.children)
				CloneHierarchy(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Only the public fields of script classes are copied here, while Unity also
					// copies private fields marked SerializeField.
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(engineType || f.IsPublic))
						continue;
					f.SetValue(to, MapValue(f.GetValue(from), map));
				}
			}
		}

		static object MapValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Material)
				return new Material((Material)value);
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(MapValue(array.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c))
							found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue(found[i], i);
			return (Object[])result;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool activeSelf = true;
		internal readonly List<Component> components = new List<Component>();
		readonly Transform trans;

		public GameObject(string name)
		{
			this.name = name;
			trans = (Transform)AddComponentRaw(typeof(Transform));
			Engine.objects.Add(this);
		}

		public Transform transform { get { return trans; } }

		/// <summary>Whether this object and all its parents are active.</summary>
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = trans; t != null; t = t.parent)
					if (!t.gameObject.activeSelf)
						return false;
				return true;
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			Transform[] all = trans.GetComponentsInChildren<Transform>(true);
			bool[] before = new bool[all.Length];
			for (int i = 0; i < all.Length; i++)
				before[i] = all[i].gameObject.activeInHierarchy;
			activeSelf = value;
			for (int i = 0; i < all.Length; i++)
			{
				GameObject go = all[i].gameObject;
				if (go.activeInHierarchy == before[i])
					continue;
				if (before[i])
					go.Deactivated();
				else
					go.Activated();
			}
		}

		internal void Activated()
		{
			if (Engine.building)
				return;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				if (!mb.awoken)
				{
					mb.awoken = true;
					Engine.Call(mb, "Awake");
				}
				if (mb.enabled)
					Engine.Call(mb, "OnEnable");
			}
		}

		internal void Deactivated()
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && mb.enabled)
					Engine.Call(mb, "OnDisable");
			}
			Engine.StopCoroutines(this);
		}

		internal Component AddComponentRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour)
				Engine.behaviours.Add((MonoBehaviour)c);
			if (c is Collider)
				Engine.colliders.Add((Collider)c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(req.type) == null)
					AddComponent(req.type);
			}
			Component c = AddComponentRaw(type);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !Engine.building && activeInHierarchy)
			{
				mb.awoken = true;
				Engine.Call(mb, "Awake");
				Engine.Call(mb, "OnEnable");
			}
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		/// <summary>Calls the named method on every script of this object.</summary>
		public void SendMessage(string methodName)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour)
					Engine.Call((MonoBehaviour)c, methodName);
		}

		/// <summary>The object of that name, an active one first.</summary>
		public static GameObject Find(string name)
		{
			GameObject found = null;
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || go.name != name)
					continue;
				// Unity's GameObject.Find returns active objects only; this stub falls back to the
				// first inactive match when no active one exists.
				if (go.activeInHierarchy)
					return go;
				if (found == null)
					found = go;
			}
			return found;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found) where T : Component
		{
			if (includeInactive || t.gameObject.activeInHierarchy)
				foreach (Component c in t.gameObject.components)
					if (c is T)
						found.Add((T)c);
			foreach (Transform child in t.children)
				Collect(child, includeInactive, found);
		}

		public void SendMessage(string methodName)
		{
			gameObject.SendMessage(methodName);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && gameObject.activeInHierarchy)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}
	}

	public sealed class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				SetParentLocal(value);
				position = pos;
				rotation = rot;
				localScale = value == null ? scale : Divide(scale, value.lossyScale);
			}
		}

		internal void SetParentLocal(Transform value)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
		}

		static Vector3 Divide(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.World)
				rotation = Quaternion.AngleAxis(angle, axis) * rotation;
			else
				localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}
	}

	public enum Space { World, Self }

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal int resumeFrame;
		internal float resumeTime;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type type;

		public RequireComponent(Type type)
		{
			this.type = type;
		}
	}

	public sealed class HideInInspector : Attribute { }

	public sealed class ExecuteInEditMode : Attribute { }
}
