// Stand-in for the engine's rendering, sound and animation components: Camera, Renderer, Material, Texture, Light,
// LineRenderer, ParticleEmitter, Mesh, AudioClip, AudioSource, AudioListener, Animation and their enums.
// They keep the state the scripts set; sounds played are listed in AudioSource.Played for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		// The first enabled camera on a live object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.All<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		// Perspective projection onto the screen: pixels from the bottom left, z the depth in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float z = Mathf.Abs(l.z) < 1e-5f ? 1e-5f : l.z;
			return new Vector3(Screen.width / 2f + l.x * f / z, Screen.height / 2f + l.y * f / z, l.z);
		}
		// Within the view, between the near and far planes (0.3 and 1000 units).
		internal bool Sees(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return s.z > 0.3f && s.z < 1000 && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material() { name = "Default-Material"; }
		public Material(Material source) { name = source.name; color = source.color; }
		public void SetColor(string property, Color c) { }
		public void SetTextureOffset(string property, Vector2 offset) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		internal Material sharedMaterial;
		bool ownMaterial;

		// Like the engine: the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!ownMaterial) { sharedMaterial = sharedMaterial ? new Material(sharedMaterial) : new Material(); ownMaterial = true; }
				return sharedMaterial;
			}
		}
		// Enabled and in front of the main camera, within its view.
		public bool isVisible
		{
			get { Camera cam = Camera.main; return enabled && gameObject.IsLive && cam && cam.Sees(transform.position); }
		}
		protected internal override void OnCloned(Func<object, object> remap) { ownMaterial = false; }
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Count) { Engine.Log("LineRenderer: no position " + index); return; }
			positions[index] = position;
		}
		public void SetColors(Color start, Color end) { }
		protected internal override void OnCloned(Func<object, object> remap)
		{
			base.OnCloned(remap);
			positions = new List<Vector3>(positions);
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	// Emits while emit is on (nothing is drawn).
	public class ParticleEmitter : Component
	{
		public bool enabled = true, emit = true;
	}

	public class Mesh : Object
	{
		public Mesh() { name = "Mesh"; }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}

	// Plays in real (unscaled) time; AudioListener.pause holds it.
	public class AudioSource : Behaviour
	{
		// Names of the clips played (Play, PlayOneShot, PlayClipAtPoint) since the host last cleared it.
		public static List<string> Played = new List<string>();

		public AudioClip clip;
		float _volume = 1;
		public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
		public float pitch = 1, time;
		public bool loop, playOnAwake = true, ignoreListenerVolume;
		public int priority = 128;
		bool playing, begun;
		float oneShotLeft, lastReal = -1;

		public bool isPlaying { get { return playing || oneShotLeft > 0; } }

		// Lists the clip as played when this source can play it.
		bool Sounds(AudioClip c)
		{
			if (!c) return false;
			if (!enabled || !gameObject.activeInHierarchy) { Engine.Log("AudioSource on " + name + " is disabled: not played"); return false; }
			Played.Add(c.name);
			return true;
		}
		public void Play()
		{
			begun = true;
			if (Sounds(clip)) { playing = true; time = 0; }
		}
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
		public void PlayOneShot(AudioClip c, float volumeScale) { if (Sounds(c)) oneShotLeft = Math.Max(oneShotLeft, c.length); }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { if (c) Played.Add(c.name); }

		protected internal override void EngineUpdate()
		{
			float dt = lastReal < 0 ? 0 : Time.realtimeSinceStartup - lastReal;
			lastReal = Time.realtimeSinceStartup;
			if (!begun) { begun = true; if (playOnAwake && clip && enabled && !playing) Play(); }
			if (AudioListener.pause) return;
			oneShotLeft = Math.Max(0, oneShotLeft - dt);
			if (!playing) return;
			time += dt * Math.Abs(pitch);
			float length = clip ? clip.length : 0;
			if (time < length) return;
			if (loop && length > 0) time %= length;
			else if (!loop) { playing = false; time = 0; }
		}
		protected internal override void OnCloned(Func<object, object> remap)
		{
			begun = playing = false; time = oneShotLeft = 0; lastReal = -1;
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }
	public enum QueueMode { PlayNow = 5 }

	// Calls functionName on the animated object when the clip's time passes time.
	public class AnimationEvent
	{
		public float time;
		public string functionName = "";
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1, time;
		internal float weight;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		internal string queuedFrom;
		internal float target, fadeSpeed;

		public AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip ? clip.wrapMode : WrapMode.Default; }
		public float length { get { return clip ? clip.length : 0; } }
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
		// Like the engine's tracked references: `if (animation["Run"])` tests that the state exists.
		public static implicit operator bool(AnimationState s) { return !ReferenceEquals(s, null); }
	}

	// Named states (the host adds clips with AddClip); playing states advance in scaled time each frame.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		List<AnimationState> states = new List<AnimationState>();
		bool begun;

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public void AddClip(AnimationClip clip, string name)
		{
			states.RemoveAll(s => s.name == name);
			states.Add(new AnimationState(clip, name));
		}
		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		AnimationState Find(string name)
		{
			AnimationState s = this[name];
			if (!s) Engine.Log("Animation on " + gameObject.name + " has no state " + name);
			return s;
		}
		static void Halt(AnimationState s) { s.enabled = false; s.time = 0; s.weight = 0; s.fadeSpeed = 0; }
		// Stops or fades out the other states of keep's layer.
		void StopOthers(AnimationState keep)
		{
			foreach (AnimationState s in states) if (s != keep && s.layer == keep.layer) Halt(s);
			states.RemoveAll(s => s.queuedFrom != null && !s.enabled);
		}
		void FadeOthers(AnimationState keep, float fade)
		{
			foreach (AnimationState s in states)
				if (s != keep && s.enabled && s.layer == keep.layer) { s.target = 0; s.fadeSpeed = 1 / fade; }
		}

		public bool Play()
		{
			if (!clip) return false;
			if (!this[clip.name]) AddClip(clip, clip.name);
			return Play(clip.name);
		}
		public bool Play(string name)
		{
			AnimationState s = Find(name);
			if (s) Fade(s, 0);
			return s;
		}

		public void CrossFade(string name) { CrossFade(name, 0.3f); }
		public void CrossFade(string name, float fadeLength)
		{
			AnimationState s = Find(name);
			if (s) Fade(s, fadeLength);
		}
		void Fade(AnimationState s, float fadeLength)
		{
			if (fadeLength <= 0) { StopOthers(s); s.enabled = true; s.weight = 1; s.target = 1; s.fadeSpeed = 0; return; }
			FadeOthers(s, fadeLength);
			s.enabled = true; s.target = 1; s.fadeSpeed = 1 / fadeLength;
		}

		// Plays a copy of the state now (the scripts queue with PlayNow only); the copy is removed when done.
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue)
		{
			AnimationState s = Find(name);
			if (!s) return null;
			AnimationState q = s.Copy();
			q.name = name + " - Queued Clone"; q.queuedFrom = name; q.time = 0; q.weight = 0; q.enabled = false;
			states.Add(q);
			Fade(q, fadeLength);
			return q;
		}

		protected internal override void EngineUpdate()
		{
			if (!begun) { begun = true; if (playAutomatically && clip && !isPlaying) Play(); }
			if (!enabled) return;
			float dt = Time.deltaTime;
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				if (s.fadeSpeed > 0)
				{
					s.weight = Mathf.MoveTowards(s.weight, s.target, s.fadeSpeed * dt);
					if (s.weight == s.target) s.fadeSpeed = 0;
					if (s.target == 0 && s.weight == 0) { Halt(s); continue; }
				}
				float before = s.time, len = s.length;
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				bool repeats = mode == WrapMode.Loop;
				if (s.clip) foreach (AnimationEvent e in s.clip.events.ToArray()) if (Passes(e.time, before, s.time, repeats ? len : 0))
					gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
				if (!repeats && (s.speed >= 0 ? s.time >= len : s.time <= 0)) Halt(s);
			}
			states.RemoveAll(s => s.queuedFrom != null && !s.enabled);
		}
		static bool Passes(float at, float from, float to, float period)
		{
			float lo = Math.Min(from, to), hi = Math.Max(from, to);
			if (period <= 0) return lo < at && at <= hi;
			return Math.Floor((hi - at) / period) > Math.Floor((lo - at) / period);
		}

		protected internal override void OnCloned(Func<object, object> remap) { states = states.ConvertAll(s => s.Copy()); begun = false; }
	}
}
