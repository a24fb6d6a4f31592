// Stand-in for Unity's assets and their players: legacy Animation with its clips and states,
// AudioSource and AudioClip, Renderer, Material, Texture, GUITexture, and Resources.Load with a
// registry of assets and blank placeholders for the paths the repository lacks.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode = WrapMode.Default;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public WrapMode wrapMode = WrapMode.Default;
		internal bool playing;
	}

	/// <summary>Legacy animation: named clips that play for their length at their speed; a
	/// looping one until stopped. A name with no clip plays nothing.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode = WrapMode.Default;

		public AnimationState this[string clipName] { get { return find(clipName); } }

		private AnimationState find(string clipName)
		{
			foreach (AnimationState s in states) if (s.name == clipName) return s;
			return null;
		}

		public void AddClip(AnimationClip newClip, string clipName)
		{
			if (newClip == null) return;
			AnimationState s = find(clipName);
			if (s == null) { s = new AnimationState { name = clipName }; states.Add(s); }
			s.clip = newClip;
			s.wrapMode = newClip.wrapMode;
		}

		public bool Play()
		{
			if (clip == null) return false;
			if (find(clip.name) == null) AddClip(clip, clip.name);
			return Play(clip.name);
		}

		public bool Play(string clipName)
		{
			AnimationState s = find(clipName);
			if (s == null) return false;
			foreach (AnimationState other in states) other.playing = false;
			s.playing = true;
			s.time = s.speed < 0f ? s.clip.length : 0f;
			return true;
		}

		public void CrossFade(string clipName, float fadeLength) { Play(clipName); }

		public void CrossFade(string clipName) { Play(clipName); }

		public void Stop() { foreach (AnimationState s in states) s.playing = false; }

		public bool IsPlaying(string clipName)
		{
			AnimationState s = find(clipName);
			return s != null && s.playing;
		}

		public bool isPlaying
		{
			get { foreach (AnimationState s in states) if (s.playing) return true; return false; }
		}

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		private bool loops(AnimationState s)
		{
			WrapMode m = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
			return m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever;
		}

		/// <summary>Advances the playing clip; one that is not looping stops at its end.</summary>
		internal void advance(float dt)
		{
			foreach (AnimationState s in states)
			{
				if (!s.playing) continue;
				s.time += dt * s.speed;
				if (loops(s)) continue;
				if (s.time >= s.clip.length || s.time < 0f) s.playing = false;
			}
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		private float playedTime = -1f;
		private bool paused;

		public void Play() { playedTime = 0f; paused = false; }
		public void PlayOneShot(AudioClip oneShot) { if (clip == null) clip = oneShot; Play(); }
		public void Pause() { paused = true; }
		public void Stop() { playedTime = -1f; paused = false; }

		public bool isPlaying
		{
			get { return playedTime >= 0f && !paused && (loop || clip == null || playedTime < clip.length); }
		}

		internal void advance(float dt)
		{
			if (playedTime >= 0f && !paused) playedTime += dt;
		}

		internal void awake() { if (playOnAwake && clip != null) Play(); }
	}

	public class Texture : Object
	{
		public int width = 1;
		public int height = 1;
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureScale = Vector2.one;
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[] { new Material() };
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	/// <summary>Assets by path: what is registered for the path, else a blank placeholder of the
	/// asked type named after the path's last part.</summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

		/// <summary>Registers an asset (a prefab, a clip) under its path.</summary>
		public static void Register(string path, Object asset) { registry[path] = asset; }

		internal static void Clear() { registry.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		public static Object Load(string path, Type type)
		{
			Object asset;
			if (registry.TryGetValue(path, out asset) && asset != null && type.IsAssignableFrom(asset.GetType())) return asset;
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject) || type == typeof(Object))
				return Placeholders.Prefab(last);
			Object blank = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type);
			blank.name = last;
			return blank;
		}

		public static void UnloadUnusedAssets() { }
	}
}
