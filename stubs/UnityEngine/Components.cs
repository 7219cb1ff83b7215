// Stand-in for the Unity engine (not Unity's code): assets, renderers, camera, physics, audio and animation.
// Nothing is drawn or heard: these hold the state that the scripts set, for the player to print.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Texture : Object { public int width = 1, height = 1; }
	/// <summary>
	/// Length is a settable field of one second by default here; in Unity it comes from the clip's
	/// audio data and cannot be set.
	/// </summary>
	public class AudioClip : Object { public float length = 1f; }

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture mainTexture;
		/// <summary>
		/// Unity has no parameterless Material constructor; it is made from a shader or another
		/// material.
		/// </summary>
		public Material() { name = "Material"; }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; foreach (var kv in source.colors) colors[kv.Key] = kv.Value; }
		public void SetColor(string property, Color c) { colors[property] = c; }
		public Color GetColor(string property) { return colors.TryGetValue(property, out var c) ? c : Color.white; }
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
	}
	public class MeshFilter : Component {
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public class Renderer : Component {
		Material shared;
		bool instanced;
		public bool enabled = true;
		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
		// as in Unity, reading material gives this renderer its own copy
		public Material material {
			get {
				if (!instanced) { shared = shared == null ? new Material() : new Material(shared); instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class ParticleSystem : Component { }

	public class Animation : Behaviour {
		public string clip;
		/// <summary>
		/// This stays true until Stop is called; in Unity it turns false when a non-looping clip
		/// finishes.
		/// </summary>
		public bool isPlaying { get { return clip != null; } }
		/// <summary>
		/// This returns true for any name, while Unity returns false when no clip of that name
		/// exists.
		/// </summary>
		public bool Play(string animation) { clip = animation; return true; }
		public void Stop() { clip = null; }
	}

	public struct CharacterInfo { public int advance; }
	public class Font : Object {
		public int advance = 16;
		public bool GetCharacterInfo(char ch, out CharacterInfo info) {
			info = new CharacterInfo { advance = char.IsWhiteSpace(ch) ? advance / 2 : advance };
			return true;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool playing, paused;
		float start, pausedAt;
		public float time { get { return playing ? (paused ? pausedAt : Time.time) - start : 0f; } }
		public bool isPlaying {
			get {
				if (!playing || paused || clip == null) return false;
				if (loop || time < clip.length) return true;
				playing = false;
				return false;
			}
		}
		public void Play() { playing = true; paused = false; start = Time.time; }
		public void PlayDelayed(float delay) { Play(); start += delay; }
		public void Stop() { playing = false; paused = false; }
		public void Pause() { if (playing && !paused) { paused = true; pausedAt = Time.time; } }
		public void UnPause() { if (paused) { paused = false; start += Time.time - pausedAt; } }
	}

	// An orthographic camera looking along its forward axis.
	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public int cullingMask = -1;
		public static Camera main {
			get {
				return Engine.Objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
		float aspect { get { return (float)Screen.width / Screen.height; } }
		public Ray ScreenPointToRay(Vector3 p) {
			float nx = p.x / Screen.width * 2f - 1f, ny = p.y / Screen.height * 2f - 1f;
			var origin = transform.position + transform.right * (nx * orthographicSize * aspect) + transform.up * (ny * orthographicSize);
			return new Ray(origin, transform.forward);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) {
			var d = w - transform.position;
			float nx = Vector3.Dot(d, transform.right) / (orthographicSize * aspect), ny = Vector3.Dot(d, transform.up) / orthographicSize;
			return new Vector3((nx + 1f) / 2f * Screen.width, (ny + 1f) / 2f * Screen.height, Vector3.Dot(d, transform.forward));
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}
	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public class Collider : Component {
		public bool enabled = true;
		/// <summary>
		/// Only box colliders can be hit in this stub, while Unity also hits other collider shapes.
		/// </summary>
		internal virtual bool Hit(Ray ray, out float distance) { distance = 0; return false; }
	}
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		// slab test in the collider's own space, distance measured in the world
		internal override bool Hit(Ray ray, out float distance) {
			distance = 0;
			var o = transform.InverseTransformPoint(ray.origin) - center;
			var d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(ds[i]) < 1e-8f) {
					if (os[i] < -hs[i] || os[i] > hs[i]) return false;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			if (tmax < Math.Max(tmin, 0f)) return false;
			distance = Math.Max(tmin, 0f);
			return true;
		}
	}

	public static class Physics {
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity) {
			var hits = new List<RaycastHit>();
			foreach (var g in Engine.Objects.Where(g => g.activeInHierarchy))
				foreach (var c in g.components.OfType<Collider>().Where(c => c.enabled))
					if (c.Hit(ray, out var dist) && dist <= maxDistance)
						hits.Add(new RaycastHit { collider = c, distance = dist });
			// Hits are sorted nearest first here, while Unity's RaycastAll gives them in no
			// guaranteed order.
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity) {
			var all = RaycastAll(ray, maxDistance);
			hit = all.FirstOrDefault();
			return all.Length > 0;
		}
	}
}
