// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour). Not Unity: only what the game's scripts call, doing the work they rely on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName = string.Empty;
		internal bool isDestroyed;

		public Object() { }

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>Unity's "fake null": a destroyed object equals null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.isDestroyed;
			bool bNull = (object)b == null || b.isDestroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && isDestroyed); }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// The type appears by its short name, as in "Cube (GameObject)", unlike Unity, which
		/// writes the full name with its namespace, as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Engine.DeferDestroy(obj, 0f); }

		public static void Destroy(Object obj, float t) { Engine.DeferDestroy(obj, t); }

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, position, rotation);
		}

		/// <summary>A copy of an asset that is not a GameObject: its fields copied.</summary>
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.isDestroyed = false;
			return copy;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		/// <summary>Scene content that the repository lacks: it takes on components asked of it.</summary>
		public bool isPlaceholder;
		internal int order;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Engine.Register(this);
			AddComponent<Transform>();
		}

		public GameObject(string name, params Type[] types) : this(name)
		{
			foreach (Type t in types) AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		public bool active
		{
			get { return activeSelf; }
			set { Engine.SetActive(this, value); }
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		/// <summary>Active in the hierarchy: its own flag and all its parents'.</summary>
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.activeSelf) return false;
				return true;
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.attach(this);
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.isDestroyed && type.IsAssignableFrom(c.GetType())) return c;
			// On a placeholder that is not destroyed, a missing component of a concrete Component
			// type is created, added and filled before it is returned, so the call never gives
			// null for such a type; Unity returns null when no component matches.
			if (isPlaceholder && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type) && !isDestroyed)
			{
				Component added = AddComponent(type);
				Placeholders.OnCreated(added);
				Placeholders.Fill(added);
				return added;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			collect(found, includeInactive);
			return found.ToArray();
		}

		private void collect<T>(List<T> found, bool includeInactive) where T : Component
		{
			if (!includeInactive && !activeSelf) return;
			foreach (Component c in components) if (c is T && !c.isDestroyed) found.Add((T)c);
			foreach (Transform child in transform.children) child.gameObject.collect(found, includeInactive);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c.isDestroyed || !(c is MonoBehaviour)) continue;
				foreach (MethodInfo m in Engine.FindMethods(c.GetType(), methodName))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1) continue;
					object[] args = ps.Length == 0 ? new object[0] : new object[] { Engine.ConvertArg(value, ps[0].ParameterType) };
					received = true;
					Engine.Invoke(m, m.IsStatic ? null : c, args);
					break;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Component : Object
	{
		private GameObject owner;

		internal void attach(GameObject go) { owner = go; }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return owner.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }

		public Animation animation { get { return owner.animation; } }
		public Collider collider { get { return owner.collider; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Renderer renderer { get { return owner.renderer; } }
		public AudioSource audio { get { return owner.audio; } }
		public GUITexture guiTexture { get { return owner.guiTexture; } }
		public Camera camera { get { return owner.camera; } }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// In this stub enabled is a plain field, so setting it runs no code and calls no OnEnable
		/// or OnDisable, unlike Unity, where enabled is a property whose change calls them.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal bool awoken;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
