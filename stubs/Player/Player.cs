// Stand-in for the Unity player (not Unity's code): starts the game at "Title", takes typed commands for the
// mouse, keys and UI buttons, runs frames and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Player {
	const string Help = "commands: frames N | press METHOD [ARG] | click X Y | click NAME | tap | key NAME[+NAME] [N] | look | quit";
	static readonly string[] messages = { "Awake", "Start", "Update", "FixedUpdate", "OnEnable", "OnDisable", "OnDestroy" };
	readonly TextWriter output;

	public Player(TextWriter output) { this.output = output; }

	// dotnet run --project stubs/Player [-- --save FOLDER]: the save folder defaults to the user's local data folder
	public static void Main(string[] args) {
		int at = Array.IndexOf(args, "--save");
		Application.persistentDataPath = at >= 0 && at + 1 < args.Length ? args[at + 1]
			: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Psycard");
		Directory.CreateDirectory(Application.persistentDataPath);
		var player = new Player(Console.Out);
		Console.WriteLine(Help);
		player.Start();
		string line;
		while ((line = Console.ReadLine()) != null && player.Do(line)) { }
	}

	// As the Unity player does at start: the scenes are known and "Title" is loaded.
	public void Start() {
		Scenes.Register();
		Engine.LoadScene("Title");
	}

	// Runs one command; false once the game or the user quits.
	public bool Do(string line) {
		var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		int n;
		switch (words.FirstOrDefault()) {
			case null: break;
			case "quit": return false;
			case "frames": Engine.Frames(words.Length > 1 ? int.Parse(words[1]) : 1); break;
			case "press":
				if (words.Length > 1) Press(words[1], words.Length > 2 ? words[2] : null);
				Engine.Frame();
				break;
			case "click":
				if (words.Length == 3 && int.TryParse(words[1], out var x) && int.TryParse(words[2], out var y)) Click(new Vector3(x, y, 0));
				else if (words.Length > 1) ClickAt(string.Join(" ", words.Skip(1)));
				break;
			case "tap":
				bool onButton = TapShown();	// as in Unity, a button takes the click that went down and up on it
				Click(new Vector3(Screen.width / 2, Screen.height / 2, 0), () => { if (onButton && TapShown()) Press("Tap", null); });
				break;
			case "key":
				bool counted = int.TryParse(words[words.Length - 1], out n) && words.Length > 2;
				if (!counted) n = 1;
				var keys = string.Join(" ", words.Skip(1).Take(words.Length - (counted ? 2 : 1))).Split('+').Select(Input.KeyFromName).ToList();	// "end+right": held together
				keys.ForEach(k => Input.SetKey(k, true));
				Engine.Frames(n);
				keys.ForEach(k => Input.SetKey(k, false));
				Engine.Frame();
				break;
			case "look": output.Write(Look()); break;
			default: output.WriteLine(Help); break;
		}
		return !Application.quitRequested;
	}

	// A UI button's OnClick: a public method of an active script of the scene.
	void Press(string method, string arg) {
		var button = Buttons().FirstOrDefault(b => b.Value.Name == method && b.Value.GetParameters().Length == (arg == null ? 0 : 1));
		if (button.Key == null) {
			output.WriteLine("no button " + method + (arg == null ? "" : " " + arg) + " on this screen");
			return;
		}
		var args = arg == null ? new object[0] : new[] { Convert.ChangeType(arg, button.Value.GetParameters()[0].ParameterType) };
		try { button.Value.Invoke(button.Key, args); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
	}

	// a button over the whole screen, named after the method it calls
	static bool TapShown() {
		return Engine.Objects.Any(g => g.name == "Tap" && g.activeInHierarchy && g.GetComponent<Button>() != null);
	}

	// Mouse down in one frame and up in the next, at a screen point.
	void Click(Vector3 point, Action onRelease = null) {
		Input.mousePosition = point;
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		onRelease?.Invoke();
		Engine.Frame();
	}

	void ClickAt(string name) {
		var target = Clickable().FirstOrDefault(c => c.Key.name == name);
		if (target.Key == null) output.WriteLine("nothing named " + name + " to click");
		else Click(target.Value);
	}

	// active colliders in front of the main camera, with their screen points
	static IEnumerable<KeyValuePair<Collider, Vector3>> Clickable() {
		var cam = Camera.main;
		if (cam == null) yield break;
		foreach (var g in Engine.Objects.Where(g => g.activeInHierarchy))
			foreach (var c in g.GetComponents<Collider>().Where(c => c.enabled)) {
				var box = c as BoxCollider;
				var p = cam.WorldToScreenPoint(c.transform.TransformPoint(box == null ? Vector3.zero : box.center));
				if (p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height && p.z > 0) yield return new KeyValuePair<Collider, Vector3>(c, p);
			}
	}

	// the buttons of the screen: public methods (no Unity messages, at most one argument) of the game's scripts on active objects
	static IEnumerable<KeyValuePair<MonoBehaviour, MethodInfo>> Buttons() {
		return Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>())
			.Where(m => m.isActiveAndEnabled && m.GetType().Assembly == typeof(Campaign).Assembly)
			.SelectMany(m => m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
				.Where(mi => !mi.IsSpecialName && !messages.Contains(mi.Name) && mi.GetParameters().Length < 2 && mi.ReturnType == typeof(void))
				.Select(mi => new KeyValuePair<MonoBehaviour, MethodInfo>(m, mi)));
	}

	// What the screen shows: panels, texts, images and sprite frames, what can be clicked, the buttons.
	public string Look() {
		var o = new StringWriter();
		var shown = new List<string>();
		var texts = new List<string>();
		var images = new List<string>();
		var cameras = Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToList();
		var cards = Engine.Objects.Where(g => g.activeInHierarchy && g.GetComponent<CardData>() != null).ToList();
		var onCards = new HashSet<GameObject>(cards.SelectMany(Subtree));	// told with their card
		foreach (var g in Engine.Objects.Where(g => g.activeInHierarchy && Seen(g, cameras) && !onCards.Contains(g))) {
			var name = (g.transform.parent == null ? "" : g.transform.parent.name + "/") + g.name;
			var parts = g.GetComponents<Component>();
			if (parts.All(c => c is Transform || c is Wiggle))
				shown.Add(g.name + (parts.OfType<Wiggle>().Any(w => w.enabled) ? " (picked)" : ""));
			foreach (var c in parts) {
				if (c is Text t && t.enabled && t.text.Length > 0) texts.Add(name + ": " + t.text.Replace("\n", "\n    "));
				else if (c is MeshText mt && mt.text.Length > 0) texts.Add(name + ": " + mt.text.Replace("\n", "\n    "));
				else if (c is RawImage ri && ri.enabled && ri.texture != null) images.Add(name + ": " + ri.texture.name + (ri.color == Color.white ? "" : " tinted " + Colour(ri.color)));
				else if (c is Image im && im.enabled && im.color.a > 0 && im.color != Color.white) images.Add(name + ": colour " + Colour(im.color));
				else if (c is Renderer r && r.enabled && r.sharedMaterial != null) images.Add(name + ": " + (r.sharedMaterial.mainTexture != null ? r.sharedMaterial.mainTexture.name : r.sharedMaterial.name));
				else if (c is Sprite s && s.isActiveAndEnabled) images.Add(name + ": frame " + SheetFrame(s));
			}
		}
		o.WriteLine("scene " + Engine.SceneName);
		if (shown.Count > 0) o.WriteLine("shown: " + string.Join(", ", shown));
		if (TapShown()) o.WriteLine("waiting for a tap");
		foreach (var t in texts) o.WriteLine("  text " + t);
		foreach (var i in images) o.WriteLine("  image " + i);
		foreach (var cam in cameras) {
			var seen = cards.Where(c => Seen(c, cam)).Select(c => new { c, p = cam.WorldToScreenPoint(c.transform.position) })
				.GroupBy(c => new { x = Mathf.RoundToInt(c.p.x), y = Mathf.RoundToInt(c.p.y) }).Select(at => at.OrderBy(c => c.p.z).First())
				.OrderByDescending(c => Mathf.RoundToInt(c.p.y)).ThenBy(c => c.p.x).ToList();	// the card in front at each point, row by row
			if (seen.Count > 0 && cameras.Count > 1) o.WriteLine("  cards seen by " + cam.name + ":");
			foreach (var c in seen) o.WriteLine("  card (" + Mathf.RoundToInt(c.p.x) + " " + Mathf.RoundToInt(c.p.y) + "): " + Card(c.c, cameras));
		}
		foreach (var g in Engine.Objects.Where(g => g.activeInHierarchy))
			foreach (var m in g.GetComponents<MonoBehaviour>().Where(m => m.GetType().Assembly == typeof(Campaign).Assembly)) {
				var turn = m.GetType().GetField("turn", BindingFlags.Instance | BindingFlags.NonPublic);
				if (turn != null && turn.FieldType == typeof(int)) o.WriteLine("turn: player " + ((int)turn.GetValue(m) + 1));
			}
		foreach (var c in Clickable().Where(c => c.Key.GetComponent<CardData>() == null)) o.WriteLine("  click " + c.Key.name + " (" + Mathf.RoundToInt(c.Value.x) + " " + Mathf.RoundToInt(c.Value.y) + ")");
		var playing = Engine.Objects.SelectMany(g => g.GetComponents<AudioSource>()).Where(a => a.isPlaying).Select(a => a.clip.name).ToList();
		if (playing.Count > 0) o.WriteLine("playing: " + string.Join(", ", playing));
		var buttons = Buttons().Select(b => b.Value.Name + string.Concat(b.Value.GetParameters()
			.Select(p => " " + p.ParameterType.Name.ToLower().Replace("int32", "int").Replace("boolean", "bool")))).Distinct();
		o.WriteLine("buttons: " + string.Join(", ", buttons));
		return o.ToString();
	}

	// the frame of its sheet that a Sprite shows, read back from the corner of its mesh's uv as Sprite.SetGfxFrame writes it
	static int SheetFrame(Sprite s) {
		var uv = s.GetComponent<MeshFilter>()?.sharedMesh?.uv;
		if (uv == null || uv.Length < 4 || s.frameSizeX < 1 || s.frameSizeY < 1) return s.frame;
		float x = Math.Min(uv[2].x, uv[3].x) * s.textureSize - s.sourceX, y = (1 - Math.Max(uv[0].y, uv[2].y)) * s.textureSize - s.sourceY;
		return Mathf.RoundToInt(x / s.frameSizeX) + Mathf.RoundToInt(y / s.frameSizeY) * (s.sourceW / s.frameSizeX);
	}

	// A card, named "[colour] face" after its prefab, shows its back (its colour, unless the colours are taken away)
	// until it is turned; the marks on it are the things drawn below it.
	static string Card(GameObject card, List<Camera> cameras) {
		var kind = card.name.Replace("(Clone)", "").Split(' ');
		var model = card.GetComponentInChildren<Renderer>();
		var colour = kind.Length < 2 ? "" : model != null && model.sharedMaterial.name == "no colour" ? "no colour" : kind[0];
		var face = kind[kind.Length - 1];
		var marks = Subtree(card).Skip(1).Where(g => g != model?.gameObject && g.activeInHierarchy && Seen(g, cameras))
			.Select(g => g.name.Replace("(Clone)", "") + (g.GetComponent<Renderer>()?.sharedMaterial?.name == "faint" ? " (faint)" : "")).ToList();
		var back = colour == "" ? "" : ", " + colour;
		return (face == "taken" ? "taken by the other player" + back
			: card.GetComponentInChildren<Animation>().clip == "flip" ? "turned, " + (colour + " " + face).Trim() : "face down" + back)
			+ (marks.Count > 0 ? "; marks: " + string.Join(", ", marks) : "");
	}

	// an object and all below it
	static IEnumerable<GameObject> Subtree(GameObject g) {
		return new[] { g }.Concat(Enumerable.Range(0, g.transform.childCount).SelectMany(i => Subtree(g.transform.GetChild(i).gameObject)));
	}

	// drawn: a UI graphic (its canvas is on the screen), or, where there are cameras, in a camera's view on a layer it draws
	static bool Seen(GameObject g, List<Camera> cameras) {
		return cameras.Count == 0 || g.GetComponent<Graphic>() != null || cameras.Any(c => Seen(g, c));
	}

	static bool Seen(GameObject g, Camera c) {
		var p = c.WorldToScreenPoint(g.transform.position);
		return (c.cullingMask & 1 << g.layer) != 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height && p.z > 0;
	}

	static string Colour(Color c) {
		return "#" + string.Concat(new[] { c.r, c.g, c.b, c.a }.Select(v => Mathf.RoundToInt(Mathf.Clamp01(v) * 255).ToString("x2")));
	}
}
