// Stand-in for Unity's camera and physics: Camera rays, Physics.Raycast against the active
// colliders' boxes (nearest first, by layer mask), LayerMask names, and a plain physics step in the
// frame loop: non-kinematic rigidbodies fall under gravity and rest on the collider they meet, and
// OnCollisionEnter goes to both objects when two colliders begin to touch. Not Unity's physics
// engine: no bounce, no friction, no triggers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	[Serializable]
	public struct LayerMask
	{
		public int value;

		private static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		private static readonly Dictionary<string, int> userLayers = new Dictionary<string, int>();

		/// <summary>Unity's built-in layer numbers; any other name gets a stable user layer from 8 up.</summary>
		public static int NameToLayer(string layerName)
		{
			int i = Array.IndexOf(builtIn, layerName);
			if (i >= 0 && layerName != string.Empty) return i;
			int layer;
			if (!userLayers.TryGetValue(layerName, out layer))
			{
				layer = 8 + userLayers.Count;
				userLayers[layerName] = layer;
			}
			return layer;
		}

		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;

		/// <summary>The first camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.All<Camera>()) if (c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public Ray ScreenPointToRay(Vector3 screen)
		{
			float w = Screen.width, h = Screen.height;
			float nx = (screen.x - w / 2f) / (h / 2f);
			float ny = (screen.y - h / 2f) / (h / 2f);
			Quaternion r = transform.rotation;
			if (orthographic)
				return new Ray(transform.position + r * new Vector3(nx * orthographicSize, ny * orthographicSize, 0f), r * Vector3.forward);
			// The ray starts on the near clip plane, as in Unity.
			float t = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			Vector3 d = r * new Vector3(nx * t, ny * t, 1f);
			return new Ray(transform.position + d * nearClipPlane, d);
		}

		/// <summary>The screen point that sees a world point (z: its depth).</summary>
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float w = Screen.width, h = Screen.height;
			float scale = orthographic ? orthographicSize : p.z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			return new Vector3(w / 2f + p.x / scale * (h / 2f), h / 2f + p.y / scale * (h / 2f), p.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;

		internal virtual bool intersect(Ray ray, out float distance) { distance = 0f; return false; }
	}

	public class BoxCollider : Collider
	{
		/// <summary>The world box that holds the collider: its lowest and highest corners.</summary>
		internal void bounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
			max = -min;
			for (int k = 0; k < 8; k++)
			{
				Vector3 p = transform.TransformPoint(center + Vector3.Scale(size / 2f, new Vector3((k & 1) == 0 ? -1f : 1f, (k & 2) == 0 ? -1f : 1f, (k & 4) == 0 ? -1f : 1f)));
				for (int i = 0; i < 3; i++) { min[i] = Math.Min(min[i], p[i]); max[i] = Math.Max(max[i], p[i]); }
			}
		}

		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>The ray met in the box's own space, then measured in the world.</summary>
		internal override bool intersect(Ray ray, out float distance)
		{
			distance = 0f;
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float lo = center[i] - size[i] / 2f, hi = center[i] + size[i] / 2f;
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo || o[i] > hi) return false;
					continue;
				}
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			if (tmax < Math.Max(tmin, 0f)) return false;
			distance = Math.Max(tmin, 0f);
			return true;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (Collider c in Engine.All<Collider>())
			{
				if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				if (c.intersect(ray, out t) && t <= distance && t < best)
				{
					best = t;
					hit = new RaycastHit { collider = c, distance = t, point = ray.origin + ray.direction * t };
				}
			}
			return hit.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, ~(1 << 2)); }

		private const float gravity = -9.81f;
		private const float touching = 0.001f;

		/// <summary>The pairs of colliders in contact, so that a contact is reported once.</summary>
		private static readonly HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Reset() { contacts.Clear(); }

		private class Box
		{
			public BoxCollider collider;
			public Rigidbody body;
			public Vector3 min, max;
		}

		/// <summary>One step: the falling bodies move, then the contacts that began are reported to
		/// both objects.</summary>
		internal static void Step(float dt)
		{
			List<Box> boxes = new List<Box>();
			foreach (BoxCollider c in Engine.All<BoxCollider>())
			{
				if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
				// Asked without GetComponent, which would give a placeholder one.
				Box b = new Box { collider = c, body = (Rigidbody)c.gameObject.components.Find(k => k is Rigidbody && !k.isDestroyed) };
				if (b.body != null && b.body.isKinematic) b.body = null;
				boxes.Add(b);
			}
			if (!boxes.Exists(b => b.body != null)) { contacts.Clear(); return; }
			foreach (Box b in boxes) b.collider.bounds(out b.min, out b.max);
			foreach (Box b in boxes)
				if (b.body != null && b.body.useGravity && (b.body.constraints & RigidbodyConstraints.FreezePositionY) == 0) fall(b, boxes, dt);

			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> begun = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < boxes.Count; i++)
			{
				Box a = boxes[i];
				if (a.body == null) continue;
				for (int j = 0; j < boxes.Count; j++)
				{
					Box b = boxes[j];
					// A pair of two bodies is taken once, from the earlier one.
					if (i == j || (b.body != null && j < i) || !overlap(a.min, a.max, b.min, b.max, touching)) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a.collider, b.collider);
					now.Add(pair);
					if (!contacts.Contains(pair)) begun.Add(pair);
				}
			}
			contacts.Clear();
			contacts.UnionWith(now);
			foreach (KeyValuePair<Collider, Collider> pair in begun)
			{
				if (pair.Key.isDestroyed || pair.Value.isDestroyed) continue;
				pair.Key.gameObject.SendMessage("OnCollisionEnter", new Collision(pair.Value), SendMessageOptions.DontRequireReceiver);
				if (pair.Value.isDestroyed || pair.Key.isDestroyed) continue;
				pair.Value.gameObject.SendMessage("OnCollisionEnter", new Collision(pair.Key), SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>Falls for a step, stopping on the highest collider below that it would enter.</summary>
		private static void fall(Box b, List<Box> boxes, float dt)
		{
			b.body.fallSpeed += gravity * dt;
			float dy = b.body.fallSpeed * dt;
			foreach (Box o in boxes)
			{
				if (o == b || under(o.collider.transform, b.collider.transform) || o.max.y > b.min.y + touching) continue;
				if (!overlap(b.min, b.max, o.min, o.max, -touching, true)) continue;
				if (o.max.y - b.min.y >= dy)
				{
					dy = o.max.y - b.min.y;
					b.body.fallSpeed = 0f;
				}
			}
			b.collider.transform.position += new Vector3(0f, dy, 0f);
			b.min.y += dy;
			b.max.y += dy;
		}

		private static bool under(Transform t, Transform root)
		{
			for (; t != null; t = t.parent) if (t == root) return true;
			return false;
		}

		/// <summary>Whether two boxes meet, within a margin; or, across only, whether they stand
		/// over each other.</summary>
		private static bool overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax, float margin, bool across = false)
		{
			for (int i = 0; i < 3; i++)
				if ((!across || i != 1) && (aMin[i] > bMax[i] + margin || bMin[i] > aMax[i] + margin)) return false;
			return true;
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public bool freezeRotation;
		public RigidbodyConstraints constraints;
		internal float fallSpeed;
	}

	/// <summary>What a collision hands to OnCollisionEnter: the other object.</summary>
	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }

		public Collision(Collider other) { collider = other; }
	}
}
