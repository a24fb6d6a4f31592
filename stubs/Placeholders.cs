// Stand-in for the scene and prefab content that the repository lacks: blank placeholder objects
// for the reference fields that nothing set, and for the prefabs that Resources cannot find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Placeholders
	{
		private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>Called on each new placeholder component before it is filled (the host loads
		/// its inspector values there).</summary>
		public static Action<Component> OnCreated = delegate { };

		/// <summary>Fields that the scene leaves empty on purpose (the host's data says so).</summary>
		public static Func<Component, FieldInfo, bool> LeftEmpty = (c, f) => false;

		/// <summary>How deep placeholders are filled inside placeholders.</summary>
		public static int MaxDepth = 2;

		internal static void Clear() { prefabs.Clear(); }

		/// <summary>A field that the inspector holds: public, or marked SerializeField.</summary>
		public static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		/// <summary>A blank prefab named after the path's last part, the same for each path.</summary>
		internal static GameObject Prefab(string name)
		{
			GameObject prefab;
			if (!prefabs.TryGetValue(name, out prefab) || prefab == null)
			{
				prefab = Engine.CreateAsset(name);
				prefab.isPlaceholder = true;
				prefabs[name] = prefab;
			}
			return prefab;
		}

		/// <summary>Fills the reference fields of a component that nothing set.</summary>
		public static void Fill(Component c) { fill(c, 0); }

		private static void fill(Component c, int depth)
		{
			if (c.GetType().Assembly == typeof(Object).Assembly || depth > MaxDepth) return;
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || LeftEmpty(c, f)) continue;
					object value = f.GetValue(c);
					if (value == null) value = serializedDefault(f.FieldType, c, f);
					if (typeof(Object).IsAssignableFrom(f.FieldType))
					{
						if ((Object)value == null) f.SetValue(c, make(c, f.FieldType, f.Name, depth));
					}
					else if (value is Array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						Array arr = (Array)value;
						for (int i = 0; i < arr.Length; i++)
							if ((Object)arr.GetValue(i) == null) arr.SetValue(make(c, f.FieldType.GetElementType(), f.Name + i, depth), i);
					}
				}
		}

		/// <summary>What Unity's serializer holds where a script left null: an empty string, an
		/// empty array, a new instance of a serializable class.</summary>
		private static object serializedDefault(Type type, Component c, FieldInfo f)
		{
			object value = null;
			if (type == typeof(string)) value = string.Empty;
			else if (type.IsArray) value = Array.CreateInstance(type.GetElementType(), 0);
			else if (type.IsClass && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
				value = Activator.CreateInstance(type);
			if (value != null) f.SetValue(c, value);
			return value;
		}

		private static Object make(Component owner, Type type, string name, int depth)
		{
			if (type == typeof(Object)) return null;
			if (typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly != typeof(Object).Assembly)
				foreach (Component held in Engine.All<Component>())
					if (type.IsInstanceOfType(held) && !held.gameObject.isPlaceholder) return held;
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract && type != typeof(Component)) return null;
				// A prefab reference (named so) is an asset of its own, not an object of the scene.
				bool prefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
				GameObject go = prefab || owner.gameObject.order < 0 ? Engine.CreateAsset(name) : new GameObject(name);
				go.isPlaceholder = true;
				go.layer = owner.gameObject.layer;
				if (!prefab) go.transform.setParentLocal(owner.transform);
				if (type == typeof(GameObject)) return go;
				if (type == typeof(Transform) || type == typeof(Component)) return go.transform;
				Component added = go.AddComponent(type);
				OnCreated(added);
				fill(added, depth + 1);
				return added;
			}
			if (type.IsAbstract) return null;
			Object blank = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type);
			blank.name = name;
			return blank;
		}
	}
}
