// Stand-in for the engine's object model: Object (with its fake null), GameObject, Component, Behaviour,
// MonoBehaviour, Transform, coroutines and the script attributes. The frame loop that drives them is Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }

		internal virtual bool Gone { get { return destroyed; } }
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.Gone; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Called on each cloned component once Instantiate has copied it: copy private collections here.
		protected internal virtual void OnCloned(Func<object, object> remap) { }
		internal Object Copy() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// This stub keeps the whole root hierarchy of a child object, unlike Unity, which
			// keeps only root GameObjects and warns when given a child.
			if (go) go.transform.root.gameObject.kept = true;
		}
		// Clones the whole hierarchy and points references inside it at the copies, the clone placed at position and rotation.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject or a Component can be cloned in this stub, because any other
			// Object fails this cast, unlike Unity, which also instantiates assets such as
			// materials.
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(src.transform, null, map).gameObject;
			root.name = src.name + "(Clone)";
			Func<object, object> remap = null;
			remap = v => Remap(v, map, remap);
			foreach (var pair in map)
				if (pair.Value is Component c && !(c is Transform))
				{
					// Every instance field of the script's own classes is carried over and
					// remapped, private and unserialized ones included, unlike Unity, which copies
					// only serialized fields and leaves the rest at their initial values.
					for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (!f.IsInitOnly) f.SetValue(c, remap(f.GetValue(c)));
					c.OnCloned(remap);
				}
			root.transform.position = position;
			root.transform.rotation = rotation;
			if (!Engine.building && root.IsLive) Engine.AwakeTree(root);
			return map[original];
		}
		static Transform CloneTree(Transform t, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = t.gameObject, copy = new GameObject(go.name);
			copy.tag = go.tag; copy.layer = go.layer; copy.activeSelf = go.activeSelf;
			map[go] = copy;
			foreach (Component c in go.components)
			{
				Component cc = c is Transform ? copy.transform : (Component)c.Copy();
				cc.gameObject = copy; cc.destroyed = false; cc.awoken = false; cc.started = false;
				if (cc is MonoBehaviour mb) mb.routines = new List<Engine.Routine>();
				if (!(c is Transform)) copy.components.Add(cc);
				map[c] = cc;
			}
			Transform ct = copy.transform;
			ct.localPosition = t.localPosition; ct.localRotation = t.localRotation; ct.localScale = t.localScale;
			if (parent) { ct._parent = parent; parent.children.Add(ct); }
			foreach (Transform child in t.children.ToArray()) CloneTree(child, ct, map);
			return ct;
		}
		static object Remap(object v, Dictionary<Object, Object> map, Func<object, object> remap)
		{
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : v;
			if (v is Array a && !(v is string))
			{
				Array b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(remap(b.GetValue(i)), i);
				return b;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(remap(e));
				return n;
			}
			return v;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool kept, asset;
		internal List<Component> components = new List<Component>();
		Transform _transform;
		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.gameObject = this;
			components.Add(_transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; internal set; } = true;
		internal bool activeInHierarchy { get { return activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value && !Engine.building && IsLive) Engine.AwakeTree(this);
		}
		internal bool IsAsset { get { return asset || (transform.parent && transform.parent.gameObject.IsAsset); } }
		internal bool IsLive { get { return !Gone && !IsAsset && activeInHierarchy; } }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!Engine.building && IsLive) Engine.Awaken(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (!c.destroyed && t.Name == type) return c;
			return null;
		}
		public Component GetComponentInChildren(Type type)
		{
			// This stub searches inactive children too, unlike Unity, whose GetComponentInChildren
			// without includeInactive skips inactive objects.
			if (GetComponent(type)) return GetComponent(type);
			foreach (Transform child in transform)
				if (child.gameObject.GetComponentInChildren(type)) return child.gameObject.GetComponentInChildren(type);
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		internal void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			if (!Deliver(method, value) && options == SendMessageOptions.RequireReceiver)
				Engine.Log("SendMessage " + method + " has no receiver!");
		}
		public void SendMessageUpwards(string method, SendMessageOptions options) { SendMessageUpwards(method, null, options); }
		public void SendMessageUpwards(string method, object value, SendMessageOptions options)
		{
			// The options are ignored here, so a message with no receiver is never logged, unlike
			// Unity, which reports it under RequireReceiver.
			for (Transform t = transform; t; t = t.parent) t.gameObject.Deliver(method, value);
		}
		internal bool Deliver(string method, object value)
		{
			if (!activeInHierarchy || Gone) return false;
			bool got = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) got |= Engine.Call(mb, method, value);
			return got;
		}

		/// <summary>
		/// Only an exact name matches in this stub; Unity's Find also accepts a path with '/'
		/// separators, which here matches only an object literally named that way.
		/// </summary>
		public static GameObject Find(string name) { return First(g => g.name == name); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return First(g => g.tag == tag); }
		static GameObject First(Predicate<GameObject> match)
		{
			foreach (GameObject g in Engine.Live()) if (match(g)) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject g in Engine.Live()) if (g.tag == tag) list.Add(g);
			return list.ToArray();
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		internal override bool Gone { get { return destroyed || gameObject.Gone; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public bool CompareTag(string t) { return gameObject.tag == t; }

		// Engine work of a built-in component: once each fixed step, and once each frame after Update.
		protected internal virtual void EngineFixedUpdate() { }
		protected internal virtual void EngineUpdate() { }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string method, object value) { gameObject.SendMessage(method, value); }
		public void SendMessageUpwards(string method, SendMessageOptions options) { gameObject.SendMessageUpwards(method, options); }
		public void SendMessageUpwards(string method, object value, SendMessageOptions options) { gameObject.SendMessageUpwards(method, value, options); }

		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Light light { get { return gameObject.light; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Engine.Routine> routines = new List<Engine.Routine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.Start(this, routine); }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal Engine.Routine routine;
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		Quaternion _localRotation = Quaternion.identity;
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = Quaternion.Normalize(value); } }
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return _parent; }
			set
			{
				// Only world position and rotation are kept across the reparent, unlike Unity,
				// which also keeps world scale, so a scaled parent changes the child's size here.
				Vector3 p = position; Quaternion r = rotation;
				if (_parent) _parent.children.Remove(this);
				_parent = value;
				if (value) value.children.Add(this);
				position = p; rotation = r;
			}
		}
		public Transform root { get { return _parent ? _parent.root : this; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children) if (c.name == part && !c.Gone) { found = c; break; }
				if (!found) return null;
				t = found;
			}
			return t;
		}

		internal Vector3 lossyScale
		{
			get { return _parent ? Vector3.Scale(_parent.lossyScale, localScale) : localScale; }
		}
		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
		public Vector3 position
		{
			get { return _parent ? _parent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = _parent ? _parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return _parent ? _parent.rotation * localRotation : localRotation; }
			set { localRotation = _parent ? Quaternion.Inverse(_parent.rotation) * value : value; }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		internal Vector3 InverseTransformPoint(Vector3 p) { return Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public void LookAt(Vector3 target) { if (target != position) rotation = Quaternion.LookRotation(target - position); }
		public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
	}
}
