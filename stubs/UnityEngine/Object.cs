// Stand-in for the Unity engine (not Unity's code): Object, GameObject and the component model.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		public static bool operator ==(Object a, Object b) {
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives just the name; Unity's ToString adds the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, position, rotation); }

		public static void Destroy(Object obj, float t = 0f) { if (obj != null) Engine.ScheduleDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj) {
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Marks the root of the hierarchy to be kept; Unity applies DontDestroyOnLoad only to
			// root objects and warns about others.
			if (go != null) go.transform.root.gameObject.keep = true;
		}
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject { return Activator.CreateInstance<T>(); }
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		bool active = true;
		/// <summary>
		/// Any int is taken here; Unity allows only layers 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is taken here; Unity rejects tags not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}
		internal GameObject(string name, bool active) : this(name) { this.active = active; }

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			if (value == active) return;
			var before = Subtree().Where(g => g.activeInHierarchy).ToList();
			active = value;
			foreach (var g in Subtree()) {
				bool was = before.Contains(g), now = g.activeInHierarchy;
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) {
					if (!was && now) b.Activated();
					else if (was && !now) b.Deactivated();
				}
			}
		}

		bool ActiveBelow(GameObject root) {
			return this == (object)root || (active && transform.parent.gameObject.ActiveBelow(root));
		}

		internal IEnumerable<GameObject> Subtree() {
			yield return this;
			foreach (var c in transform.children.ToList())
				foreach (var g in c.gameObject.Subtree()) yield return g;
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour m && activeInHierarchy) Engine.Awaken(m);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		// as in Unity, children count as active when they and their parents up to this object are (Almanac fills a hidden bubble)
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			return Subtree().Where(g => includeInactive || g.ActiveBelow(this))
				.SelectMany(g => g.components).Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		}
		/// <summary>
		/// Inactive parents are searched here too; Unity's GetComponentInParent skips inactive
		/// objects by default.
		/// </summary>
		public T GetComponentInParent<T>() {
			for (var t = transform; t != null; t = t.parent) {
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour m && gameObject.activeInHierarchy && m.awake) Engine.Call(m, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return on && gameObject.activeInHierarchy; } }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class Coroutine : YieldInstruction {
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal float waitUntil;
		internal Coroutine waitFor;
		internal bool done;
		internal int lastFrame = -1;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;

		internal void Activated() {
			if (!awake) Engine.Awaken(this);
			else if (enabled) Engine.Call(this, "OnEnable");
		}
		internal void Deactivated() {
			if (awake && enabled) Engine.Call(this, "OnDisable");
			StopAllCoroutines();
		}

		/// <summary>
		/// Starts even on an inactive object here; Unity refuses to start a coroutine there and
		/// logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Engine.coroutines.Add(c);
			Engine.Advance(c);
			return c;
		}
		public void StopAllCoroutines() {
			foreach (var c in Engine.coroutines.Where(c => c.owner == (object)this)) c.done = true;
		}
	}

	// Copies a GameObject tree as Unity's Instantiate does: serialized fields copied, references into the tree point at the clones.
	static class Cloner {
		public static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			var srcGo = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var rootClone = CopyTree(srcGo, null, map);
			rootClone.name = srcGo.name + "(Clone)";
			rootClone.transform.position = position ?? srcGo.transform.position;
			rootClone.transform.rotation = rotation ?? srcGo.transform.rotation;
			rootClone.transform.localScale = srcGo.transform.localScale;
			foreach (var pair in map.ToList())
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, src.GetType(), map);
			foreach (var g in rootClone.Subtree().Where(g => g.activeInHierarchy).ToList())
				foreach (var m in g.components.OfType<MonoBehaviour>().ToList()) Engine.Awaken(m);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map) {
			var g = new GameObject(src.name, src.activeSelf) { layer = src.layer, tag = src.tag };
			map[src] = g;
			map[src.transform] = g.transform;
			if (parent != null) {
				g.transform.SetParent(parent, false);
				g.transform.localPosition = src.transform.localPosition;
				g.transform.localRotation = src.transform.localRotation;
				g.transform.localScale = src.transform.localScale;
			}
			foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed)) {
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(copy);
				map[c] = copy;
			}
			foreach (var child in src.transform.children.ToList()) CopyTree(child.gameObject, g.transform, map);
			return g;
		}

		static readonly string[] internalFields = { "go", "destroyed", "awake", "started" };
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map) {
			for (var t = type; t != null && t != typeof(object); t = t.BaseType) {
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (internalFields.Contains(f.Name)) continue;
					if (!engineType && !Serialized(f)) continue;
					f.SetValue(dst, Copy(f.GetValue(src), map));
				}
			}
		}

		internal static bool Serialized(FieldInfo f) {
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
		}

		static object Copy(object v, Dictionary<object, object> map) {
			// A null value stays null in the clone; for a field of a serializable class type,
			// Unity's serializer gives the clone a new empty instance instead.
			if (v == null) return null;
			if (v is Object u) return map.TryGetValue(u, out var c) ? c : u;
			if (v is Array a) {
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
				return n;
			}
			var type = v.GetType();
			if (v is IList list && type.IsGenericType) {
				var n = (IList)Activator.CreateInstance(type);
				foreach (var e in list) n.Add(Copy(e, map));
				return n;
			}
			if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute))) {
				var n = Activator.CreateInstance(type, true);
				CopyFields(v, n, type, map);
				return n;
			}
			// Values of other types, such as a public field of a class without [Serializable], are
			// shared with the original here; Unity does not serialize such a field and leaves the
			// clone's own value.
			return v;
		}
	}
}
