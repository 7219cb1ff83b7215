using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh run of the game for each test: an empty engine, a save folder of its own, a new Progress.
public abstract class Game : IDisposable {
	protected readonly System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
	protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "psycard-" + Guid.NewGuid().ToString("N"));

	protected Game() {
		Directory.CreateDirectory(saveDir);
		Application.persistentDataPath = saveDir;
		Engine.Reset();
		Engine.LogHandler = log.Add;
		UnityEngine.Random.InitState(1);
		Progress.Load();
		Engine.RegisterScene("Story", BuildStory);
		Engine.RegisterScene("Tournament", () => Add<Tournament>("Tournament", ("text", Add<Text>("Bracket"))));
		foreach (var name in new[] { "Battle", "Almanac", "Character", "QuickTournament", "Title" })
			Engine.RegisterScene(name, () => new GameObject(name));
	}

	// a script that throws fails the test, though the engine logs it and goes on as Unity does
	public void Dispose() {
		Directory.Delete(saveDir, true);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	protected static T Find<T>() where T : Component {
		return Engine.Objects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	// A scene object with one component whose serialized fields are set as Unity's loader sets them.
	protected static T Add<T>(string name, params (string field, object value)[] fields) where T : Component {
		var c = new GameObject(name).AddComponent<T>();
		foreach (var (field, value) in fields)
			typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
		return c;
	}

	protected static BattleDatabase Database() {
		var db = new GameObject("Database").AddComponent<BattleDatabase>();
		db.character = Progress.Standings.Entries.Select(e => new BattleDatabase.BattleObj { name = e.Name, gfxName = e.Name }).ToArray();
		return db;
	}

	static void BuildStory() {
		var choices = new GameObject("Choices");
		for (int i = 0; i < 3; i++) {
			var b = new GameObject("Choice" + i).AddComponent<Button>();
			b.transform.SetParent(choices.transform);
			var label = new GameObject("Label").AddComponent<Text>();
			label.transform.SetParent(b.transform);
		}
		choices.SetActive(false);
		var sources = new[] { new GameObject("Tick0").AddComponent<AudioSource>(), new GameObject("Tick1").AddComponent<AudioSource>() };
		var pause = Add<PauseMenu>("Pause", ("musicVolumeNumber", Add<Text>("Music")), ("soundVolumeNumber", Add<Text>("Sound")));
		pause.gameObject.SetActive(false);
		var tap = Add<Image>("TapInput");
		tap.gameObject.SetActive(false);
		Add<Campaign>("Campaign", ("fader", Add<Image>("Fader")), ("sprite", Add<RawImage>("Sprite")), ("backdrop", Add<RawImage>("Backdrop")),
			("backdropFader", Add<Image>("BackdropFader")), ("text", Add<Text>("Text")), ("godText", Add<Text>("GodText")),
			("nameText", Add<Text>("Name")), ("thinkFader", Add<Image>("Think")), ("tapInput", tap), ("choiceInput", choices),
			("nullTexture", new Texture { name = "null" }), ("textSources", sources), ("pauseMenu", pause),
			("measureFont", new Font()), ("battleDatabase", Database()));
	}

	// Plays the story as a person would: taps on each line and takes the given choice, until another scene is loaded.
	protected string PlayStory(int choice, Action<string> onText = null) {
		var campaign = Find<Campaign>();
		var text = Engine.Objects.First(g => g.name == "Text").GetComponent<Text>();
		for (int frame = 0; frame < 50000 && Engine.SceneName == "Story"; frame++) {
			Engine.Frame();
			if (Engine.SceneName != "Story") break;
			var tap = Engine.Objects.First(g => g.name == "TapInput");
			if (tap.activeSelf) { onText?.Invoke(text.text); campaign.Tap(); }
			if (Engine.Objects.First(g => g.name == "Choices").activeSelf) {
				if (choice == 0) campaign.FirstChoice(); else campaign.SecondChoice();
			}
		}
		return Engine.SceneName;
	}
}
