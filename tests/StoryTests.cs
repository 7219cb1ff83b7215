/*
 * Covers the save state, the standings table, story dialogue, the almanac's days and story and
 * quick tournaments. Tests set Progress keys directly, then either load a scene with
 * Engine.LoadScene or continue from the title. They drive play with player commands and the
 * PlayStory and EndBattle helpers. The local helpers WaitForQuestion and RunBracket step frames or
 * taps under a loop cap, so a stuck scene ends the loop and the next assertion fails instead of
 * hanging.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests : Game {
	[Fact]
	public void SaveThenLoadGivesBackTheSavedStateOnly() {
		Progress.Set("Date", 7);
		Progress.Set("Dialogue", "Almanac");
		Progress.Save();
		Progress.Set("Date", 9);
		// Load must drop the unsaved Date 9 and bring back the saved 7.
		Progress.Load();
		Assert.Equal(7, Progress.Int("Date"));
		Assert.Equal("Almanac", Progress.String("Dialogue"));
		// SaveNr is expected to be 1 after exactly one Save.
		Assert.Equal(1, Progress.Int("SaveNr"));
	}

	[Fact]
	public void ResetKeepsVolumesAndMetFlagsOnlyWhenAsked() {
		Progress.Set("MusicVolume", 3);
		Progress.Set("SoundVolume", 4);
		Progress.Set("MetSaturnus", 1);
		Progress.Set("Date", 12);
		// Reset(true) keeps the volume settings and Met flags but still clears the date to 0 and
		// the dialogue to Beginning.
		Progress.Reset(true);
		Assert.Equal(3, Progress.Int("MusicVolume"));
		Assert.Equal(4, Progress.Int("SoundVolume"));
		Assert.Equal(1, Progress.Int("MetSaturnus"));
		Assert.Equal(0, Progress.Int("Date"));
		Assert.Equal("Beginning", Progress.String("Dialogue"));
		// A plain Reset restores the default music volume of 7 and removes the Met flag entirely.
		Progress.Reset();
		Assert.Equal(7, Progress.Int("MusicVolume"));
		Assert.False(Progress.Exists("MetSaturnus"));
	}
}

public class StandingsTests : Game {
	[Fact]
	public void RankingIsByPoints() {
		Assert.Equal("Boss", Progress.Standings.SortedByRank()[0].Name);
		// Ranks count from zero: the top entrant is 0, so Sam at 2 is third.
		Assert.Equal(2, Progress.Standings.RankOf("Sam"));
		Assert.Throws<System.Exception>(() => Progress.Standings.Get("Nobody"));
	}

	[Fact]
	public void QueuedPointsCountOnceAtTheNextSave() {
		Progress.QueueQP("A", 150);
		Progress.QueueQP("A", 100);
		// Queued points do not touch the standings before a save.
		Assert.Equal(0, Progress.Standings.Get("A").Points);
		Progress.Save();
		// The second Save must not add the queue again: 150 + 100 gives 250, not 500.
		Progress.Save();
		Progress.Load();
		Assert.Equal(250, Progress.Standings.Get("A").Points);
		Assert.Equal(0, Progress.Standings.RankOf("A"));
	}
}

public class CampaignTests : Game {
	[Fact]
	public void ANewGamePlaysTheBeginningToTheCharacterSelect() {
		player.Start();
		Do("tap", "press NewGame");
		var screens = new List<string>();
		// PlayStory answers each choice with 0, hands every screen to screens.Add and returns the
		// scene it stops in.
		Assert.Equal("Character", PlayStory(0, screens.Add));
		Assert.Contains(screens, s => s.Contains("text Name: Friend") && s.Contains("text Text: Attention, freeloaders."));
		Assert.Contains(screens, s => s.Contains("image Portrait: C_woof") && s.Contains("image Backdrop: Home"));
		Assert.Equal("BeginningPart2", Progress.String("Dialogue"));
	}

	[Theory]
	[InlineData(0, "All right... Here I go!", "ParrotD")]
	[InlineData(1, "No... It's too scary. And probably dangerous.", "D")]
	public void AChoiceChangesWhatIsSaidAndTheDialogueEndsInTheAlmanac(int choice, string line, string character) {
		Progress.Set("Character", "D");
		Progress.Set("Dialogue", "GeneusCorp");
		Engine.LoadScene("Story");
		var screens = new List<string>();
		Assert.Equal("Almanac", PlayStory(choice, screens.Add));
		// Long lines wrap with a newline and four spaces, so the text is joined back to one line
		// before matching.
		Assert.Contains(screens, s => s.Replace("\n    ", " ").Contains("text Text: " + line));
		Assert.Contains(screens, s => s.Contains("text Name: Dea"));
		Assert.Contains(screens, s => s.Contains("text FirstChoice/Label: Get genetic treatment\n  text SecondChoice/Label: Keep it real"));
		// Choice 0 turns D into ParrotD and choice 1 keeps D.
		Assert.Equal(character, Progress.String("Character"));
		Assert.Equal("Almanac", Progress.String("Dialogue"));
	}

	[Fact]
	public void APickedCharacterIsSavedAndTheStoryGoesOnToTheAlmanac() {
		Progress.Set("Dialogue", "BeginningPart2");
		Engine.LoadScene("Character");
		var look = Do("frames 1", "press SelectB", "press Inspect 1");
		Assert.Contains("Bee (picked)", look);
		Assert.Contains("Next", look);
		Assert.Contains("text Inspect/Skill 2: " + Find<BattleDatabase>().character[1].special1.name, look);
		Assert.Contains("scene Story", Do("press HideInspect", "press Done", "frames 1"));
		Progress.Load();
		Assert.Equal("B", Progress.String("Character"));
		Assert.Equal(new[] { 0, 1 }, new[] { Progress.Int("Line"), Progress.Int("Heart") });
		Assert.Equal("Almanac", PlayStory(0));
		Assert.Equal("Almanac", Progress.String("Dialogue"));
	}

	[Theory]
	[InlineData("A", "Credits")]
	[InlineData("ParrotD", "Credits2")]
	public void ASaveAtTheEndingReachesTheCredits(string character, string credits) {
		Progress.Set("Character", character);
		Progress.Set("Dialogue", "Ending");
		Progress.Set("Major6Result", 10);
		Progress.Save();
		Restart();
		player.Start();
		Do("tap", "press Continue");
		Assert.Equal(credits, PlayStory(0));
	}
}

public class AlmanacTests : Game {
	/// <summary>
	/// Steps one frame at a time, for up to 1000 frames, until the Question panel shows, then
	/// returns the look whether or not it appeared.
	/// </summary>
	string WaitForQuestion() {
		for (int i = 0; i < 1000 && !Shown("Question"); i++) player.Do("frames 1");
		return player.Look();
	}

	[Fact]
	public void DaysPassADeclinedEventIsSkippedAndAnAttendedOneStartsItsDialogue() {
		Progress.Set("Character", "A");
		Progress.Set("Dialogue", "Almanac");
		Progress.Set("Date", 6);
		Engine.LoadScene("Almanac");
		var look = WaitForQuestion();
		Assert.Contains("text Question/Prompt: Attend event?", look);
		Assert.Contains("Question, Yes, No", look);
		Assert.Contains("text Rank 1/Score: 1st / 215p", look);
		Assert.Contains("/Name: ????", look);
		Assert.Contains("text Rank 8/Name: Alf", look);
		Assert.Contains("Unranked", look);
		// Declining moves the almanac on. By the next question the date is 9 and attendance is no
		// longer optional.
		player.Do("press Answer false");
		look = WaitForQuestion();
		Assert.Contains("text Question/Prompt: Attend event!", look);
		Assert.DoesNotContain("Yes, No", look);
		Assert.Equal(9, Progress.Int("Date"));
		Assert.Contains("text Rank 3/Score: 3rd / 130p", look);	// day 8's points to Saturnus
		player.Do("press Answer true");
		// Allows up to 100 frames for the attended event to load its Story scene.
		for (int i = 0; i < 100 && Engine.SceneName == "Almanac"; i++) player.Do("frames 1");
		Assert.Equal("Story", Engine.SceneName);
		Assert.Equal("Major2", Progress.String("Dialogue"));
	}

	[Theory]
	[InlineData("Practice", "Story")]
	[InlineData("Almanac", "Almanac")]
	public void ThePauseMenuSetsVolumesAndSaveAndQuitGoesToTheTitle(string dialogue, string scene) {
		Progress.Set("Character", "A");
		Progress.Set("Dialogue", dialogue);
		Engine.LoadScene(scene);
		// Music 7 minus one gives 6, and the sound setting is expected at 10 after the increase.
		var look = Do("frames 2", "press PauseMenu", "press DecreaseMusicVol", "press IncreaseSoundVol");
		Assert.Contains("text Pause/Music: Music: 6", look);
		Assert.Contains("text Pause/Sound: Sound: 10", look);
		Assert.DoesNotContain("shown: Pause", Do("press Return"));
		Assert.Contains("scene Title", Do("press PauseMenu", "press SaveQuit"));
		// The volumes changed in the pause menu survive save and quit.
		Assert.Contains("text Options/Music: Music: 6", Do("tap", "press ToOptions"));
	}

	[Fact]
	public void ContinueAfterARestartFindsTheSavedDayAndStandings() {
		Progress.Set("Character", "A");
		Progress.Set("Dialogue", "Almanac");
		Progress.Set("Date", 3);
		Engine.LoadScene("Almanac");
		WaitForQuestion();
		Restart();
		player.Start();
		Do("tap", "press Continue");
		// The date was set to 3 before the save, and after Continue it reads 4.
		Assert.Equal(4, Progress.Int("Date"));
		var look = WaitForQuestion();
		Assert.Contains("text Rank 1/Score: 1st / 245p", look);
		Assert.Contains("/Text: Minor Major Tournament", look);
	}
}

public class TournamentTests : Game {
	// Taps through the bracket; the player's matches are ended in the battle.
	int RunBracket(bool playerWins, string end) {
		int matches = 0;
		for (int i = 0; i < 200 && Engine.SceneName != end; i++) {
			if (Engine.SceneName == "Battle") {
				Assert.InRange(Utility.MainData.difficulty, 0, 2);
				matches++;
				Assert.Equal("Tournament", EndBattle(playerWins));
			} else player.Do("tap");
		}
		Assert.Equal(end, Engine.SceneName);
		return matches;
	}

	[Theory]
	[InlineData(true, "NerdshopWin")]
	[InlineData(false, "NerdshopLose")]
	public void AStoryTournamentEndsInItsWinOrLoseDialogueAndGivesPoints(bool playerWins, string dialogue) {
		Progress.Set("Character", "A");
		Progress.Set("Dialogue", "Nerdshop");
		// Totals before the tournament, so the points it hands out can be measured.
		int before = Progress.Standings.Entries.Sum(e => e.Points), favourite = Progress.Standings.Get("Nicebad").Points;
		Engine.LoadScene("Story");
		Assert.Equal("Tournament", PlayStory(0));
		var data = Tournament.Current;
		Assert.Equal(25, data.ScoreLimit);
		// Winning means two battles; a loss ends the player's run after the first.
		Assert.Equal(playerWins ? 2 : 1, RunBracket(playerWins, "Story"));
		Progress.Load();
		Assert.Equal(dialogue, Progress.String("Dialogue"));
		Assert.Equal(playerWins ? 20 : 0, Progress.Standings.Get("A").Points);
		if (!playerWins) {	// the flagged entrant (4/16) takes the cup
			Assert.Equal("Nicebad", data.Competitors[data.Champion].Name);
			Assert.Equal(favourite + 20, Progress.Standings.Get("Nicebad").Points);
		}
		// The tournament adds exactly its score limit of 25 to all entrants together, 20 of them
		// to the champion.
		Assert.Equal(before + 25, Progress.Standings.Entries.Sum(e => e.Points));
	}

	[Fact]
	public void AQuickTournamentRunsToAWinnerAndGoesBack() {
		int before = Progress.Standings.Entries.Sum(e => e.Points);
		Engine.LoadScene("QuickTournament");
		player.Do("press Done");
		Assert.Equal(1, RunBracket(false, "QuickTournament"));
		Progress.Load();
		// One lost match, and the standings rise by 11 in total (8 + 3).
		Assert.Equal(before + 8 + 3, Progress.Standings.Entries.Sum(e => e.Points));
	}
}
