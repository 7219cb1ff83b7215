using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh run of the game for each test, through the player: an empty engine, the player's scenes, a save folder of its own.
public abstract class Game : IDisposable {
	protected readonly System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
	/// <summary>
	/// Each test gets a folder of its own.
	/// </summary>
	protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "psycard-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter output = new StringWriter();
	protected Player player;

	protected Game() {
		Directory.CreateDirectory(saveDir);
		// This is set before Restart, so Progress.Load reads this folder.
		Application.persistentDataPath = saveDir;
		Restart();
	}

	// as if the program were started again: the engine empty, Progress read from the save folder
	protected void Restart() {
		Engine.Reset();
		Engine.LogHandler = log.Add;
		// A fixed seed makes every test deal the same cards.
		UnityEngine.Random.InitState(1);
		Progress.Load();
		player = new Player(output);
		Scenes.Register();
	}

	// a script that throws fails the test, though the engine logs it and goes on as Unity does
	public void Dispose() {
		// The folder is deleted before the assert, so it goes even when the test fails.
		Directory.Delete(saveDir, true);
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
	}

	// runs the player's commands and gives what `look` prints then
	protected string Do(params string[] commands) {
		foreach (var c in commands) player.Do(c);
		return player.Look();
	}

	protected static T Find<T>() where T : Component {
		// This takes the first match in Engine.Objects order, or null when there is none.
		return Engine.Objects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	protected static bool Shown(string name) {
		return Engine.Objects.Any(g => g.name == name && g.activeInHierarchy);
	}

	// Ends the battle by the game's debug keys (End with Right: player 1 wins, with Left: player 2), then clicks through the results.
	protected string EndBattle(bool firstPlayerWins) {
		var battle = Engine.SceneName;
		player.Do("frames 60");
		player.Do("key end+" + (firstPlayerWins ? "right" : "left"));
		for (int i = 0; i < 100 && Engine.SceneName == battle; i++) Do("frames 10", "click 640 360");
		return Engine.SceneName;
	}

	// Plays the story as a person would: taps through each line and takes the given choice, until another scene is loaded;
	// onScreen gets what look prints at each line and choice.
	protected string PlayStory(int choice, Action<string> onScreen = null) {
		for (int i = 0; i < 20000 && Engine.SceneName == "Story"; i++) {
			if (Shown("Choices") || Shown("Tap")) onScreen?.Invoke(player.Look());
			// A choice of 0 presses FirstChoice; any other value presses SecondChoice.
			player.Do(Shown("Choices") ? (choice == 0 ? "press FirstChoice" : "press SecondChoice") : "tap");
		}
		return Engine.SceneName;
	}
}
