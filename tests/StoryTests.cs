using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : Game {
	[Fact]
	public void SaveThenLoadGivesBackTheSavedStateOnly() {
		Progress.Set("Date", 7);
		Progress.Set("Dialogue", "Almanac");
		Progress.Save();
		Progress.Set("Date", 9);
		Progress.Load();
		Assert.Equal(7, Progress.Int("Date"));
		Assert.Equal("Almanac", Progress.String("Dialogue"));
		Assert.Equal(1, Progress.Int("SaveNr"));
	}

	[Fact]
	public void ResetKeepsVolumesAndMetFlagsOnlyWhenAsked() {
		Progress.Set("MusicVolume", 3);
		Progress.Set("SoundVolume", 4);
		Progress.Set("MetSaturnus", 1);
		Progress.Set("Date", 12);
		Progress.Reset(true);
		Assert.Equal(3, Progress.Int("MusicVolume"));
		Assert.Equal(4, Progress.Int("SoundVolume"));
		Assert.Equal(1, Progress.Int("MetSaturnus"));
		Assert.Equal(0, Progress.Int("Date"));
		Assert.Equal("Beginning", Progress.String("Dialogue"));
		Progress.Reset();
		Assert.Equal(7, Progress.Int("MusicVolume"));
		Assert.False(Progress.Exists("MetSaturnus"));
	}
}

public class StandingsTests : Game {
	[Fact]
	public void RankingIsByPoints() {
		Assert.Equal("Boss", Progress.Standings.SortedByRank()[0].Name);
		Assert.Equal(2, Progress.Standings.RankOf("Sam"));
		Assert.Throws<System.Exception>(() => Progress.Standings.Get("Nobody"));
	}

	[Fact]
	public void QueuedPointsCountOnceAtTheNextSave() {
		Progress.QueueQP("A", 150);
		Progress.QueueQP("A", 100);
		Assert.Equal(0, Progress.Standings.Get("A").Points);
		Progress.Save();
		Progress.Save();
		Progress.Load();
		Assert.Equal(250, Progress.Standings.Get("A").Points);
		Assert.Equal(0, Progress.Standings.RankOf("A"));
	}
}

public class CampaignTests : Game {
	[Theory]
	[InlineData(0, "All right... Here I go!", "ParrotD")]
	[InlineData(1, "No... It's too scary. And probably dangerous.", "D")]
	public void AChoiceChangesWhatIsSaidAndTheDialogueEndsInTheAlmanac(int choice, string line, string character) {
		Progress.Set("Character", "D");
		Progress.Set("Dialogue", "GeneusCorp");
		Engine.LoadScene("Story");
		var said = new List<string>();
		var names = new List<string>();
		Assert.Equal("Almanac", PlayStory(choice, t => {
			said.Add(t);
			names.Add(Engine.Objects.First(g => g.name == "Name").GetComponent<Text>().text);
		}));
		Assert.Contains(line, said.Select(s => s.Replace("\n", " ")));
		Assert.Contains("Dea", names);
		Assert.Equal(character, Progress.String("Character"));
		Assert.Equal("Almanac", Progress.String("Dialogue"));
	}
}

public class TournamentTests : Game {
	// Taps through the bracket; the player's matches end as BattleUpdate.endBattle ends them.
	int RunBracket(bool playerWins, string end) {
		int matches = 0;
		for (int i = 0; i < 200 && Engine.SceneName != end; i++) {
			if (Engine.SceneName == "Battle") {
				var main = Utility.MainData;
				Assert.NotNull(main.tournamentMatch);
				Assert.InRange(main.difficulty, 0, 2);
				matches++;
				if (playerWins) main.PlayerWon(null); else main.ComputerWon();
				SceneManager.LoadScene("Tournament");
			} else Find<Tournament>()?.Tap();
			Engine.Frame();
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
		int before = Progress.Standings.Entries.Sum(e => e.Points);
		Engine.LoadScene("Story");
		Assert.Equal("Tournament", PlayStory(0));
		Assert.Equal(25, Tournament.Current.ScoreLimit);
		Assert.Equal(playerWins ? 2 : 1, RunBracket(playerWins, "Story"));
		Progress.Load();
		Assert.Equal(dialogue, Progress.String("Dialogue"));
		Assert.Equal(playerWins ? 20 : 0, Progress.Standings.Get("A").Points);
		Assert.Equal(before + 25, Progress.Standings.Entries.Sum(e => e.Points));
	}

	[Fact]
	public void AQuickTournamentRunsToAWinnerAndGoesBack() {
		Engine.RegisterScene("QuickTournament", () => {
			var db = Database();
			foreach (var c in db.character) {
				c.special0 = new GameObject("S0").AddComponent<SpecialData>();
				c.special1 = new GameObject("S1").AddComponent<SpecialData>();
			}
			var portraits = new RawImage[8];
			for (int i = 0; i < 8; i++) {
				var panel = new GameObject("Panel" + i);
				var frame = new GameObject("Frame");
				frame.transform.SetParent(panel.transform);
				new GameObject("Colour").AddComponent<Image>().transform.SetParent(panel.transform);
				portraits[i] = new GameObject("Portrait").AddComponent<RawImage>();
				portraits[i].transform.SetParent(frame.transform);
			}
			var icons = Enumerable.Range(0, 16).Select(i => new GameObject("Icon").AddComponent<RawImage>()).ToArray();
			Add<QuickTournamentMenu>("Menu", ("battleDatabase", db), ("portraitImages", portraits), ("smallSkillIcons", icons));
		});
		int before = Progress.Standings.Entries.Sum(e => e.Points);
		Engine.LoadScene("QuickTournament");
		Find<QuickTournamentMenu>().Done();
		Engine.Frame();
		Assert.Equal(1, RunBracket(false, "QuickTournament"));
		Progress.Load();
		Assert.Equal(before + 8 + 3, Progress.Standings.Entries.Sum(e => e.Points));
	}
}
