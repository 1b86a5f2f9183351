// A stand-in for the Unity engine: the base object, GameObject, components and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 4, HideAndDontSave = 13 }

	public class Object
	{
		public string name;
		public HideFlags hideFlags { get; set; }
		internal bool destroyed;

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject;
			// Unity would also clone a component (with its whole object) or another asset; here
			// anything but a GameObject throws.
			if (source == null) throw new ArgumentException("Instantiate: only GameObjects are cloned here");
			var map = new Dictionary<Object, Object>();
			GameObject clone = source.CloneTree(null, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component) ((Component)pair.Value).CopyFieldsFrom((Component)pair.Key, map);
			clone.transform.localPosition = source.transform.position;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is MonoBehaviour) Engine.Added((MonoBehaviour)pair.Value);
			return clone;
		}

		public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : (GameObject)obj;
			go.transform.Root.gameObject.keepOnLoad = true;
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the name alone, whereas Unity adds the type in parentheses after it.
		/// </summary>
		public override string ToString() { return name; }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		// Copies the fields of the original into this clone, pointing references into the cloned tree at their clones.
		internal virtual void CopyFieldsFrom(Component original, Dictionary<Object, Object> map)
		{
			// Copies every instance field, private and non-serialized ones included, whereas
			// Unity's clone carries over only serialized fields.
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(this, Remap(f.GetValue(original), map));
			name = original.name;
			hideFlags = original.hideFlags;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) return map.ContainsKey(o) ? map[o] : o;
			Array array = value as Array;
			if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keepOnLoad;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
		}

		public Component GetComponent(string type) { return components.Find(c => c.GetType().Name == type); }
		public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		// The host's way of putting a script or engine part on an object, as the editor does.
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			if (c is MonoBehaviour) Engine.Added((MonoBehaviour)(object)c);
			return c;
		}

		internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(name);
			clone.active = active;
			clone.hideFlags = hideFlags;
			map[this] = clone;
			map[transform] = clone.transform;
			clone.transform.CopyLocal(transform);
			clone.transform.parent = parent;
			foreach (Component c in components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = clone;
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in transform.children) child.gameObject.CloneTree(clone.transform, map);
			return clone;
		}

		internal void MarkDestroyed()
		{
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			foreach (Transform child in transform.children) child.gameObject.MarkDestroyed();
		}
	}

	public class Transform : Component
	{
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (mParent != null) mParent.children.Remove(this);
				mParent = value;
				if (value != null) value.children.Add(this);
			}
		}

		internal Transform Root { get { return ReferenceEquals(mParent, null) ? this : mParent.Root; } }

		public Vector3 position
		{
			// Adds the parent's world position and nothing more, ignoring the parent's rotation
			// and scale, which Unity's world position takes into account.
			get { return ReferenceEquals(mParent, null) ? localPosition : mParent.position + localPosition; }
			set { localPosition = ReferenceEquals(mParent, null) ? value : value - mParent.position; }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(mParent, null) ? localRotation : mParent.rotation * localRotation; }
			// Stores the value as the local rotation even under a parent, whereas Unity converts a
			// world rotation into the parent's frame.
			set { localRotation = value; }
		}

		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

		internal void CopyLocal(Transform other)
		{
			localPosition = other.localPosition;
			localScale = other.localScale;
			localRotation = other.localRotation;
		}

		internal override void CopyFieldsFrom(Component original, Dictionary<Object, Object> map) { name = original.name; }
	}
}
