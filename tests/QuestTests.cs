using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class QuestTests : Game {
	// quest.sav as QuestUpdate writes it: 28 int32s, then a byte a tile at x*70+z
	const int X = 0, Z = 1, Held = 2, ExHp = 16, Won = 19, Lost = 20, Steps = 23, Tiles = 112;

	public QuestTests() { Utility.MainData.questBattleStatus = 0; }	// a fresh run: no battle to count

	string SavePath { get { return Path.Combine(saveDir, "quest.sav"); } }

	int[] Save() {
		using (var r = new BinaryReader(File.OpenRead(SavePath))) return Enumerable.Range(0, 28).Select(_ => r.ReadInt32()).ToArray();
	}

	/// <summary>
	/// For example, Tile(41, 4) reads byte 112 + 41 × 70 + 4 = 2986.
	/// </summary>
	byte Tile(int x, int z) { return File.ReadAllBytes(SavePath)[Tiles + x * 70 + z]; }

	// a quest saved at (x, z) facing north with these stats; held: item indices from slot 0, the rest empty
	void WriteSave(int x, int z, int exhp, int exatk, int won, int lost, int steps, params int[] held) {
		using (var w = new BinaryWriter(File.Create(SavePath))) {
			w.Write(x); w.Write(z);
			// There are 14 item slots, and those past held are -1.
			for (int i = 0; i < 14; i++) w.Write(i < held.Length ? held[i] : -1);
			// These fill ints 16 to 27, with ExHp at 16, Won at 19, Lost at 20 and Steps at 23.
			foreach (var v in new[] { exhp, 0, exatk, won, lost, 0, 0, steps, 0, 0, 0, 0 }) w.Write(v);
			// The tile grid is 90 × 70 bytes, written as zeros.
			w.Write(new byte[90 * 70]);
		}
	}

	// Title, Friend Quest, and the opening box answered
	string Begin() {
		player.Start();
		return Do("tap", "press FriendQuest", "frames 1", "click Yes");
	}

	// up: a step (20 frames); left, right: a quarter turn (10 frames)
	string Walk(params string[] moves) {
		foreach (var m in moves) Do("key " + m, "frames " + (m == "up" ? 19 : 9));
		return player.Look();
	}

	// plays the battle by clicks: in each look the first (or last) card still face down, until another scene is loaded
	string Fight(bool last) {
		for (int i = 0; i < 400 && Engine.SceneName == "QuestBattle"; i++) {
			// The captured groups are the card's screen point, which is clicked as it stands.
			var cards = Regex.Matches(player.Look(), @"card \((\d+) (\d+)\): face down");
			if (cards.Count > 0) player.Do("click " + cards[last ? cards.Count - 1 : 0].Groups[1] + " " + cards[last ? cards.Count - 1 : 0].Groups[2]);
			Do("frames 20");
		}
		return Engine.SceneName;
	}

	[Fact]
	public void AWallStopsTheDoorTakesItsKeyItemsArePickedSwappedThrownAndMelded() {
		Begin();
		Assert.Contains("text Info/Text: knife.", Do("key q"));	// q: the first equipment slot
		Do("key q");
		Assert.Contains("text Area/Room: yellowall x41 y2", Walk("right", "right", "up"));	// south is a wall
		Walk("left", "up");
		Do("key return");
		Walk("up");
		Do("key return", "click Slot 3", "click Slot 5");	// the stick from slot 3 to slot 5
		Assert.Contains("image Slot 5/Item: frame 5", player.Look());
		Assert.Contains("text Info/Text: threw away a useless\n    stick.", Do("click Slot 5", "click Throw away"));
		// Item 9 is the key, which leaves the slots once the door breaks below.
		Assert.Equal(new[] { 0, 9, -1, -1, -1 }, Save().Skip(Held).Take(5));
		Walk("right", "right", "up", "up", "up");
		Do("key return");
		Walk("up");
		Do("key return");	// candy in slot 3, rock in slot 4
		Do("click Slot 3", "click Meld 1", "click Slot 4", "click Meld 2");
		Assert.Contains("image Meld window/Picture: frame 1", player.Look());
		Do("click Meld");
		// Slots 12 and 13 hold the meld pair; the result stays in 12 and slot 13 is emptied.
		Assert.Equal(4, Save()[Held + 12]);	// rock+candy: rockcandy
		Assert.Equal(-1, Save()[Held + 13]);
		Do("click Slot 1", "click Meld 2", "click Meld");	// rockcandy and self: +2 hp for good
		Assert.Equal(2, Save()[ExHp]);
		Assert.Equal(new[] { -1, 0 }, Save().Skip(Held + 12).Take(2));
		var look = Walk("right", "right", "up", "up", "left", "up", "up");
		Assert.Contains("text Info/Text: the key and door broke.", look);
		// The broken door's tile now reads 2.
		Assert.Equal(2, Tile(41, 4));
		Assert.DoesNotContain(9, Save().Skip(Held).Take(14));
		Assert.Contains("yellowall x41 y4", Walk("up"));
	}

	[Fact]
	public void AQuestBattleLostAndOneWonByPlayAreCounted() {
		// Slot 0 is self, slot 1 is the shell and slot 8 is the knife.
		WriteSave(41, 5, 0, 0, 0, 0, 10, 0, 20, -1, -1, -1, -1, -1, -1, 1);	// self, a shell, the knife at hand
		Begin();
		Assert.Contains("text HUD/Title: friend x vagabond", Walk("up"));
		Assert.Equal("Quest", Fight(false));
		// A lost battle leaves the place at x41 z5 and counts one loss.
		Assert.Equal(new[] { 41, 5, 1 }, new[] { Save()[X], Save()[Z], Save()[Lost] });
		Assert.Contains("image Maze/vagabond at x41 y6", Do("frames 1"));
		Do("click Slot 2", "click Equip 2");	// the magic shell halves the hurt
		Walk("up");
		Assert.Equal("Quest", Fight(true));
		Assert.Equal(new[] { 1, 1 }, new[] { Save()[Won], Save()[Lost] });
		// The beaten vagabond's tile now reads 1.
		Assert.Equal(1, Tile(41, 6));
		Assert.Contains("yellowall x41 y7", Walk("up", "up"));
	}

	[Fact]
	public void TheBossLeadsToQuestEndWithTheCountsFromTheSave() {
		// The 3 wins and 40 steps in the save become 4 victories and 41 steps after the boss.
		WriteSave(41, 11, 40, 10, 3, 2, 40, 0, -1, -1, -1, -1, -1, -1, -1, 1);
		Begin();
		Assert.Contains("text HUD/Title: friend x vagabond king", Walk("up"));
		Assert.Equal("QuestEnd", Fight(false));
		Assert.Contains("text Score: 4 victories\n    2 defeats\n    41 steps taken", Do("frames 20"));
		Assert.Contains("scene Title", Do("click Back to the title", "frames 1"));
	}

	[Fact]
	public void AReopenedQuestKeepsThePlaceTheOpenedDoorAndTheUsedKey() {
		Begin();
		Walk("right", "up");
		Do("key return");
		Walk("left", "left", "up", "right", "up", "up");	// the door at x41 y4 opens
		Restart();
		player.Start();
		var look = Do("tap", "press FriendQuest", "frames 1");
		Assert.DoesNotContain("text Box/Message", look);	// steps were taken: no opening box
		Assert.Contains("yellowall x41 y3", look);
		// The key was used on the door, so slot 2 is empty.
		Assert.DoesNotContain("image Slot 2/Item", look);
		Assert.Contains("yellowall x41 y5", Walk("up", "up"));
	}

	[Fact]
	public void ThrowingYourselfAwayErasesTheQuestOnlyWhenAnsweredYes() {
		Begin();
		Walk("right", "up");
		Do("key return");
		Assert.Contains("text Box/Message: really erase quest save file?", Do("click Slot 1", "click Throw away"));
		Assert.Contains("scene Quest", Do("click No", "frames 1"));
		Do("click Slot 1", "click Throw away");
		Assert.Contains("scene Title", Do("click Yes", "frames 1"));
		var save = Save();
		// After erasing, the save is back to the start: x41 z2, self in slot 0, slot 1 empty.
		Assert.Equal(new[] { 41, 2, 0, -1 }, save.Take(4));
		// The knife is back in slot 8 and no steps are counted.
		Assert.Equal(new[] { 1, 0 }, new[] { save[Held + 8], save[Steps] });
	}

	[Fact]
	public void TheBattleTakesHpFromTheBodyItsMeldsAndTheEquipmentAndAFifthOfTheMp() {
		// Slot 8 holds the knife and slot 9 the heart.
		WriteSave(41, 5, 3, 0, 0, 0, 10, 0, -1, -1, -1, -1, -1, -1, -1, 1, 21);	// +3 hp melded, a heart (+2 hp) worn
		Begin();
		var look = Walk("up");
		// 15 HP is 3 melded, plus 2 from the heart, plus the 10 left over for the body.
		Assert.Contains("text HUD/Your HP: 15/15", look);
		Assert.Contains("text HUD/Your MP: 1/5", look);
		Assert.Contains("text HUD/Foe HP: 6/6", look);
	}

	[Theory]
	[InlineData(15, "made out with z.", ExHp, 15)]
	[InlineData(16, "made out with dear.", ExHp + 1, 5)]
	public void TheMeldWindowLightsForAFriendThatTheMeldTakes(int friend, string said, int stat, int gain) {
		// The friend sits in slot 12 and self in slot 13, the meld pair.
		WriteSave(41, 5, 0, 0, 0, 0, 10, -1, -1, -1, -1, -1, -1, -1, -1, 1, -1, -1, -1, friend, 0);
		Begin();
		Assert.Contains("image Meld window/Picture: frame 1", player.Look());
		Assert.Contains("text Info/Text: " + said, Do("click Meld"));
		Assert.Equal(gain, Save()[stat]);
		Assert.Equal(new[] { -1, 0 }, Save().Skip(Held + 12).Take(2));
	}
}
