// Stand-in for the Unity engine (no renderer, no sound output): Object, GameObject, Component, Behaviour, MonoBehaviour, coroutines, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal string _name = "";
		[NonSerialized] internal bool destroyed, doomed;
		public virtual string name { get { return _name; } set { _name = value; } }
		internal virtual bool Alive => !destroyed;
		public static implicit operator bool(Object o) => o is not null && o.Alive;
		public static bool operator ==(Object a, Object b) { bool x = a, y = b; return x || y ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override string ToString() => name + " (" + GetType().Name + ")";

		// Destroyed at the end of the frame, but gone for the Find functions at once.
		public static void Destroy(Object obj) { if (obj is not null) { obj.doomed = true; EngineHost.destroyQueue.Add(obj); } }
		public static void DestroyImmediate(Object obj) { if (obj is not null) EngineHost.Kill(obj); }
		/// <summary>
		/// Only sets a flag that scene loading checks on root objects, so on a child it has no
		/// effect and gives no message; Unity logs a warning that it works only for root
		/// GameObjects.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.keep = true;
		}
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position, rotation);
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var r = new List<T>();
			foreach (var go in EngineHost.objects.ToArray())
				if (go.Findable)
				{
					if (go is T g) r.Add(g);
					foreach (var c in go.components) if (c is T t && c.Alive && !c.doomed) r.Add(t);
				}
			return r.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool keep;
		internal bool _active = true;
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when a tag not defined in the tag
		/// manager is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			_name = name;
			EngineHost.objects.Add(this);
			var tt = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
			var tr = (Transform)Activator.CreateInstance(tt, true);
			tr.go = this;
			this.components.Add(tr);
			foreach (var t in components) if (t != tt) AddComponent(t);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeInHierarchy => _active && !destroyed && (transform._parent == null || transform._parent.go.activeInHierarchy);
		internal bool Findable => _active && !destroyed && !doomed && (transform._parent == null || transform._parent.go.Findable);

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (value && activeInHierarchy) EngineHost.ActivateTree(this);
			else if (!value && was) EngineHost.DeactivateTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { rc.m_Type0, rc.m_Type1 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			EngineHost.Added(c);
			return c;
		}

		public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var r = new List<T>();
			Collect(this, includeInactive, r);
			return r.ToArray();
		}
		static void Collect<T>(GameObject g, bool inactive, List<T> r)
		{
			if (!inactive && !g.activeInHierarchy) return;
			r.AddRange(g.components.OfType<T>());
			foreach (var ch in g.transform.children.ToArray()) Collect(ch.go, inactive, r);
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t._parent)
				if (t.go.activeInHierarchy) { var c = t.go.GetComponent<T>(); if (c != null) return c; }
			return default;
		}

		public static GameObject Find(string name)
		{
			if (!name.Contains('/'))
				return EngineHost.objects.FirstOrDefault(g => g._name == name && g.Findable);
			var parts = name.TrimStart('/').Split('/');
			foreach (var root in EngineHost.objects.ToArray())
				if (root.transform._parent == null && root._name == parts[0])
				{
					var t = Transform.FindPath(root.transform, parts, 1);
					if (t != null && t.go.Findable) return t.go;
				}
			return null;
		}
		/// <summary>
		/// An undefined tag gives an empty array here, and FindGameObjectWithTag gives null, unlike
		/// Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => EngineHost.objects.Where(g => g.tag == tag && g.Findable).ToArray();
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		internal override bool Alive => !destroyed && go is not null && !go.destroyed;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get { return go != null ? go.name : _name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		[NonSerialized] internal bool awoken, onEnabled, started, pending;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (!awoken || pending) return;
				if (value) EngineHost.Wake(this); else EngineHost.Sleep(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
			var c = new Coroutine { e = routine, owner = this };
			EngineHost.coroutines.Add(c);
			EngineHost.Step(c);
			return c;
		}
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = EngineHost.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			var c = StartCoroutine(e);
			if (c != null) c.method = methodName;
			return c;
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator e;
		internal MonoBehaviour owner;
		internal string method;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	// Instantiate: copies a hierarchy and its serialized fields, remapping references inside the copy.
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? pos, Quaternion rot)
		{
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			EngineHost.deferDepth++;
			GameObject copy;
			try
			{
				copy = CopyTree(src, map);
				foreach (var kv in map.ToArray()) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
				copy._name = src._name + "(Clone)";
				copy.transform.localPosition = pos ?? src.transform.position;
				copy.transform.localRotation = pos.HasValue ? rot : src.transform.rotation;
			}
			finally { EngineHost.deferDepth--; }
			EngineHost.FlushPending();
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src._name, src.transform.GetType()) { _active = src._active, tag = src.tag, layer = src.layer };
			map[src] = g;
			map[src.transform] = g.transform;
			foreach (var c in src.components.Skip(1))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				EngineHost.Added(n);
				map[c] = n;
			}
			foreach (var ch in src.transform.children) CopyTree(ch.go, map).transform.SetParent(g.transform, false);
			return g;
		}

		static bool Engine(Type t) => t.Assembly == typeof(Object).Assembly;

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType) || IsEvent(f.FieldType)) continue;
					if (!Engine(t) && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					bool ok;
					var v = Convert(f.GetValue(from), map, Engine(t), out ok);
					if (ok) f.SetValue(to, v);
				}
		}

		static bool IsEvent(Type t)
		{
			for (; t != null; t = t.BaseType) if (t.Namespace == "UnityEngine.Events") return true;
			return false;
		}

		static object Convert(object v, Dictionary<Object, Object> map, bool engine, out bool ok)
		{
			ok = true;
			// A null array, list or serializable-class field stays null in the copy here, while
			// Unity's serialization gives the clone an empty array or list or a new default
			// instance.
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			var t = v.GetType();
			if (v is Array a)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { bool k; var x = Convert(a.GetValue(i), map, engine, out k); if (k) n.SetValue(x, i); }
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) { bool k; var x = Convert(e, map, engine, out k); l.Add(k ? x : null); }
				return l;
			}
			if (t.IsSerializable && t.Assembly != typeof(object).Assembly)
			{
				var n = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, n, map);
				return n;
			}
			ok = engine;
			return v;
		}
	}
}
