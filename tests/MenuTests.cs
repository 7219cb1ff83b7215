/*
 * Drives the title screen through a scripted player and checks the text description each command
 * returns, with its "shown:", "text", "image", "playing:" and "scene" lines. Each test starts the
 * player, sends commands such as "tap", "press X" or "frames N", and also checks saved Progress
 * values and audio state. Tests that depend on a save write Progress, call Save and Restart, then
 * start the player again so the title reads that save.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : Game {
	/// <summary>
	/// Gives the name of the clip on the Music object's AudioSource, which tells which playlist
	/// song is playing.
	/// </summary>
	static string Song() {
		return Find<Music>().GetComponent<AudioSource>().clip.name;
	}

	[Fact]
	public void ATapShowsTheMainMenu() {
		player.Start();
		// Three idle frames must not open the menu; only the tap does.
		Assert.DoesNotContain("shown: Main", Do("frames 3"));
		var look = Do("tap");
		Assert.Contains("shown: Main", look);
		Assert.Contains("image Logo: logo", look);
		Assert.Matches("playing: .*Alien", look);
	}

	[Fact]
	public void OptionsSetTheVolumesUpToTen() {
		player.Start();
		// Music starts at 7 (see Progress.Reset in StoryTests), so four increases would give 11;
		// the assertions expect it to stop at 10.
		var look = Do("tap", "press ToOptions", "press IncreaseMusicVol", "press IncreaseMusicVol", "press IncreaseMusicVol",
			"press IncreaseMusicVol", "press DecreaseSoundVol");
		Assert.Contains("text Options/Music: Music: 10", look);
		Assert.Contains("text Options/Sound: Sound: 9", look);
		Assert.Equal(10, Progress.Int("MusicVolume"));
		// The engine volume is the setting over ten: 10 gives 1.0 and 9 gives 0.9, compared to
		// three decimal places.
		Assert.Equal(1f, Music.Volume, 3);
		Assert.Equal(0.9f, Sound.Volume, 3);
	}

	[Fact]
	public void AToggledSongIsMarkedAndThePlaylistTakesOnlyMarkedSongs() {
		player.Start();
		var look = Do("tap", "press ToSongList", "press ToggleSong 3", "press ToggleSong 5", "press ToggleSong 7", "press ToggleSong 7");
		Assert.Contains("image Song 3/Waltz: checked", look);
		Assert.Contains("image Song 7/Runner: unchecked", look);
		// Song 5 is checked as Candy and saved as 1, while Runner, toggled twice, is saved as 0.
		Assert.Equal(1, Progress.Int("SongCandy"));
		Assert.Equal(0, Progress.Int("SongRunner"));
		Assert.Matches("playing: .*Runner", Do("press PlaySong 7"));
		Music.Play("Playlist");	// as a quick game's battle starts its music
		var first = Song();
		Assert.Contains(first, new[] { "Waltz", "Candy" });
		Engine.Frames(6100);	// a song is 120 s long
		// With only Waltz and Candy marked, the song after the first must be the other one.
		Assert.Equal(first == "Waltz" ? "Candy" : "Waltz", Song());
	}

	[Fact]
	public void NewGameAsksBeforeOverwritingASave() {
		player.Start();
		// With no save yet, New Game goes straight to the Story scene without asking.
		Assert.Contains("scene Story", Do("tap", "press NewGame"));
		Progress.Set("Dialogue", "Almanac");
		Progress.Save();
		Restart();
		player.Start();
		var look = Do("tap", "press NewGame");
		// Continue is listed because a save now exists.
		Assert.Contains("shown: Popup, Main, Continue", look);
		Assert.Contains("text Popup/Question: OVERWRITE SAVE?", look);
		Assert.Contains("scene Story", Do("press PopupYes", "frames 1"));
		Assert.Equal("Beginning", Progress.String("Dialogue"));
	}

	[Theory]
	[InlineData("Almanac", "Almanac")]
	[InlineData("Major2", "Story")]
	public void ContinueGoesWhereTheSaveLeftOff(string dialogue, string scene) {
		Progress.Set("Character", "A");
		Progress.Set("Dialogue", dialogue);
		Progress.Save();
		Restart();
		player.Start();
		Assert.Contains("scene " + scene, Do("tap", "press Continue"));
	}
}

public class QuickMenuTests : Game {
	[Fact]
	public void AQuickTournamentSetsUpItsEntrantsAndStartsWithThePlayersMatch() {
		player.Start();
		var look = Do("tap", "press ToQuick", "press Tournament");
		Assert.Contains("Entrant 1 portrait: A_idle", look);
		Assert.Contains("Entrant 5 portrait: Friend_idle", look);
		look = Do("press Portrait 1", "press ShowInspector 1");
		Assert.Contains("Entrant 2 portrait: C_idle", look);
		Assert.Contains("text Inspect/Skill 1: " + Find<BattleDatabase>().character[2].special0.name, look);
		// Difficulty 2 and rule set 3 chosen here reach MainData, as asserted below.
		Do("press AIOption1 2", "press SetGameMode 3", "press Done");
		Assert.Contains("text Bracket: Quarterfinals", Do("frames 1"));
		Assert.Contains("scene Battle", Do("tap"));
		var main = Utility.MainData;
		// The first match is the player's: entrant 1 (index 0) against the C picked at Portrait 1
		// (index 2).
		Assert.Equal(new[] { 0, 2 }, main.chara.Take(2));
		Assert.Equal(2, main.difficulty);
		Assert.Equal(3, main.ruleSet);
		Assert.Equal("Playlist", main.music);
	}
}
