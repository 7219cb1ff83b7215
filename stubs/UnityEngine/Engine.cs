// Stand-in for the Unity engine (not Unity's code): the frame loop, scene loading, messages and coroutines.
// Engine is the stand-in's own surface for the player and the tests; the rest mirrors Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static int loading;
		static string sceneToLoad;

		public static string SceneName { get; private set; }
		public static Action<string> LogHandler = Console.WriteLine;
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToList(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Destroys every object, kept ones too, and forgets queued work: a fresh start for a test or a run.
		public static void Reset() {
			foreach (var g in objects.ToList()) Remove(g);
			coroutines.Clear(); destroys.Clear(); pendingAwake.Clear();
			sceneToLoad = null; SceneName = null; Time.frameCount = 0; Input.Clear();
		}

		// Builds a scene at once: objects not kept by DontDestroyOnLoad go, the builder runs, then Awake/OnEnable.
		public static void LoadScene(string name) {
			if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: not registered"); return; }
			foreach (var g in objects.Where(g => !g.keep && g.transform.parent == null).ToList()) Remove(g);
			SceneName = name;
			loading++;
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { loading--; }
			var awaken = pendingAwake.ToList();
			pendingAwake.Clear();
			foreach (var m in awaken) if (!m.destroyed && m.gameObject.activeInHierarchy) Awaken(m);
		}

		internal static void RequestLoad(string name) { sceneToLoad = name; }

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		public static void Frame() {
			var behaviours = objects.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (var m in behaviours.Where(m => !m.started)) {
				if (m.destroyed || !m.isActiveAndEnabled) continue;
				m.started = true;
				var r = Call(m, "Start");
				if (r is IEnumerator e) m.StartCoroutine(e);
			}
			// FixedUpdate runs exactly once per Frame here, before Update; Unity may run it zero
			// or several times in one frame, as fixed steps fall due.
			foreach (var m in behaviours) if (m.started && m.isActiveAndEnabled && !m.destroyed) Call(m, "FixedUpdate");
			foreach (var m in behaviours) if (m.started && m.isActiveAndEnabled && !m.destroyed) Call(m, "Update");
			Time.time += Time.deltaTime;
			foreach (var c in coroutines.ToList()) {
				if (c.done) continue;
				if (c.lastFrame == Time.frameCount || (c.waitFor != null && !c.waitFor.done)) continue;
				if (c.waitUntil > Time.time + 1e-4f) continue;
				Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (var d in destroys.Where(d => d.Value <= Time.time + 1e-4f).ToList()) {
				destroys.Remove(d);
				Remove(d.Key);
			}
			Time.frameCount++;
			Input.EndFrame();
			if (sceneToLoad != null) {
				var s = sceneToLoad;
				sceneToLoad = null;
				LoadScene(s);
			}
		}

		internal static void Advance(Coroutine c) {
			c.waitFor = null;
			c.waitUntil = 0;
			c.lastFrame = Time.frameCount;
			while (c.stack.Count > 0) {
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; return; }
				if (!more) { c.stack.Pop(); continue; }
				var y = top.Current;
				if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
				else if (y is Coroutine inner) { if (!inner.done) c.waitFor = inner; else continue; }
				else if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				else if (y is AsyncOperation op && !op.isDone) continue;
				return;
			}
			c.done = true;
			foreach (var parent in coroutines.Where(p => p.waitFor == c && !p.done).ToList()) Advance(parent);
		}

		internal static void Awaken(MonoBehaviour m) {
			if (loading > 0) { if (!pendingAwake.Contains(m)) pendingAwake.Add(m); return; }
			if (m.awake) return;
			m.awake = true;
			Call(m, "Awake");
			if (m.enabled && !m.destroyed) Call(m, "OnEnable");
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static object Call(MonoBehaviour m, string message) {
			var key = (m.GetType(), message);
			if (!methods.TryGetValue(key, out var mi)) {
				for (var t = m.GetType(); mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
					mi = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = mi;
			}
			if (mi == null) return null;
			try { return mi.Invoke(m, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		internal static void ScheduleDestroy(Object obj, float t) { destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		static void Remove(Object obj) {
			if (obj == null) return;
			if (obj is GameObject g) {
				foreach (var child in g.transform.children.ToList()) Remove(child.gameObject);
				foreach (var c in g.components.ToList()) Remove(c);
				g.transform.SetParent(null, false);
				g.destroyed = true;
				objects.Remove(g);
			} else if (obj is Component c) {
				if (c is MonoBehaviour m) {
					if (m.awake && m.isActiveAndEnabled) Call(m, "OnDisable");
					if (m.awake) Call(m, "OnDestroy");
					m.StopAllCoroutines();
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			} else obj.destroyed = true;
		}
	}

	public static class Time {
		/// <summary>
		/// Fixed at 0.02 here, unlike Unity, where deltaTime follows the real length of each frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Debug {
		public static void Log(object message) { Engine.LogHandler?.Invoke(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogException(Exception e) { Log("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}

	public static class Application {
		/// <summary>
		/// Points at the system temp folder here, not at Unity's per-application data folder.
		/// </summary>
		public static string persistentDataPath = System.IO.Path.GetTempPath();
		/// <summary>
		/// The stub's frame loop never reads this, whereas Unity paces its frames by it.
		/// </summary>
		public static int targetFrameRate = -1;
		public static bool quitRequested;
		/// <summary>
		/// Only sets quitRequested here; Unity's Quit closes the player.
		/// </summary>
		public static void Quit() { quitRequested = true; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public class AsyncOperation : YieldInstruction {
		/// <summary>
		/// Operations are done from the start here, whereas in Unity they finish over later frames.
		/// </summary>
		public bool isDone { get; internal set; } = true;
	}
	public class ResourceRequest : AsyncOperation {
		public Object asset { get; internal set; }
	}

	// Missing art and sound: a blank placeholder named after the last part of its path, one per path.
	public static class Resources {
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) {
			return Load(path, path.StartsWith("Sound/") || path.StartsWith("Music/") ? typeof(AudioClip) : typeof(Texture));
		}
		public static T Load<T>(string path) where T : Object {
			return Load(path, typeof(T)) as T;
		}
		static Object Load(string path, Type type) {
			// Only a path ending in '/' gives null here; Unity's Resources.Load returns null for
			// any path with no asset behind it.
			if (path.EndsWith("/")) return null;
			if (!assets.TryGetValue(path + ":" + type.Name, out var a)) {
				a = (Object)Activator.CreateInstance(type, true);
				a.name = path.Substring(path.LastIndexOf('/') + 1);
				if (a is AudioClip clip) clip.length = path.StartsWith("Music/") ? 120f : 1f;
				assets[path + ":" + type.Name] = a;
			}
			return a;
		}
		/// <summary>
		/// Loads at once and hands back a finished request; Unity loads in the background.
		/// </summary>
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load<T>(path) }; }
		/// <summary>
		/// Frees nothing here and is already done when returned.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
	}
	public static class SceneManager {
		public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.SceneName }; }
	}
}
