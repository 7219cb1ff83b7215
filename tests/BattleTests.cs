using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Card battles through the player: the quick game menu and the tournaments start them; cards are clicked at their
// screen points. Where the fruits and skulls lie is read from the battle, as a player who remembered the deal would know.
public class BattleTests : Game {
	/// <summary>
	/// Any takes a free card that is neither a skull nor of type 4.
	/// </summary>
	const int Fruit = 1, Skull = 2, Any = -1;

	static T Get<T>(string field) {
		return (T)typeof(BattleUpdate).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<BattleUpdate>());
	}

	/// <summary>
	/// A pick lands only once the deal has shown for over 50 frames and no wait, special, delay or
	/// turn switch is running.
	/// </summary>
	static bool CanPick(int who) {
		return Get<int>("turnWait") < 1 && Get<int>("turn") == who && Get<int>("initTime") > 50 && Get<int>("specialTime") < 1
			&& Get<int>("delayTime") < 1 && Get<int>("switchTime") == 0;
	}

	string QuickGame(params string[] options) {
		Engine.LoadScene("QuickGame");
		player.Do("frames 1");
		foreach (var o in options) player.Do(o);
		return Do("press Done", "frames 1");
	}

	void WaitForTurn(int who = 0) {
		// This gives up after 1000 tries without failing; past 20 frames of switchTime, the
		// TurnSwitch has to be clicked to go on.
		for (int i = 0; i < 1000 && !CanPick(who); i++) player.Do(Get<int>("switchTime") > 20 ? "click TurnSwitch" : "frames 1");
	}

	// clicks a free card of that kind (or any free card) where it shows on the screen
	string Pick(int kind) {
		var type = Get<int[,]>("cardType");
		var owner = Get<int[,]>("cardOwner");
		for (int y = 0; y < 4; y++)
			for (int x = 0; x < 8; x++)
				if (owner[x, y] == -1 && (type[x, y] == kind || kind == Any && type[x, y] != Skull && type[x, y] != 4)) {
					var p = Camera.main.WorldToScreenPoint(Get<GameObject[,]>("cardObj")[x, y].transform.position);
					return Do("click " + Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y), "frames 1");
				}
		// Null means no free card of that kind.
		return null;
	}

	// Each player in turn picks a card of its kind (the computer picks its own) until the round is decided;
	// gives what the results show once the score is counted, then clicks on.
	string PlayRound(int kind, int secondKind = Any) {
		for (int i = 0; i < 5000; i++) {
			// A turnWait of exactly 120 marks the results screen, so it is read before the click
			// moves on.
			if (Get<int>("turnWait") == 120) {
				var look = player.Look();
				player.Do("click 640 360");
				return look;
			}
			int turn = Get<int>("turn");
			// In setting 3 both seats are human, so the second player's picks are made here;
			// otherwise the computer picks for itself.
			if (CanPick(turn) && (turn == 0 || Utility.MainData.difficulty == 3)) Pick(turn == 0 ? kind : secondKind);
			else player.Do(Get<int>("switchTime") > 20 ? "click TurnSwitch" : "frames 1");
		}
		return null;
	}

	[Fact]
	public void AMatchAgainstTheComputerPlayedByClicksEndsWithThePlayerTheWinner() {
		// One press of PointsLeft gives a limit of 5.
		Assert.Contains("text Score limit: 5", QuickGame("press PointsLeft"));
		var look = Do("frames 60", "click OpenHelpMenu");
		Assert.Contains("text Help menu/Line 1: exactly 1 fruit nearby", look);
		Assert.DoesNotContain("Help menu", Do("click Helpexit", "frames 1"));
		while (Engine.SceneName == "Battle") look = PlayRound(Fruit);
		Assert.Contains("Winner: A_win", look);
		Assert.Equal("QuickGame", Engine.SceneName);
		// The winner reaches at least the limit of 5, and the loser stays below it.
		Assert.InRange(Utility.MainData.score[0], 5, 20);
		Assert.InRange(Utility.MainData.score[1], 0, 4);
	}

	[Theory]
	[InlineData("3", "Battle")]
	[InlineData("4", "SplitBattle")]
	public void TwoPlayersTakeTurnsOnTheirBoardsAndTheWinnerIsShown(string setting, string scene) {
		Assert.Contains("scene " + scene, QuickGame("press PointsLeft", "press AISettings " + setting));
		var look = PlayRound(Fruit, Skull);	// player 2 takes a skull on the first turn
		Assert.Contains("Winner: A_win", look);
		Assert.Contains("image Score/Player 1 ones: frame 4", look);
		look = PlayRound(Skull);
		Assert.Contains("Winner: B_win", look);
		Assert.Contains("image Score/Player 2 ones: frame 4", look);
		var views = look.Split("cards seen by Split camera 2:");	// player 2 sees the skull too, beside the results' skull
		if (setting == "4") Assert.Equal(Regex.Matches(views[0], @"turned, \w+ skull").Count, Regex.Matches(views[1], @"turned, \w+ skull").Count);
		Assert.Contains("scene " + scene, Do("frames 1"));
		WaitForTurn();
		Pick(Any);
		look = Do("frames 100");
		Assert.Contains("turn: player 2", look);
		Assert.Contains(setting == "3" ? "text TurnSwitch/Whose turn: player 2's turn" : "cards seen by Split camera 2:", look);
		if (setting == "3") Do("frames 30", "click TurnSwitch");
		Assert.Contains("taken by the other player", Do("frames 40"));	// player 1's card, on player 2's board
		while (Engine.SceneName == scene) PlayRound(Skull, Fruit);
		Assert.Equal("QuickGame", Engine.SceneName);
		// Player 2 had 4 from the second round; one more won round adds 4, so 4 + 4 = 8 passes the
		// limit of 5.
		Assert.Equal(8, Utility.MainData.score[1]);
	}

	[Fact]
	public void TheQuickGamesSettingsShapeTheBattleAndItComesBackToTheMenu() {
		var look = QuickGame("press OpponentRight", "press PointsRight", "press AISettings 2", "press SetGameMode 1", "press StarPower");
		Assert.Contains("text Score limit: 15", look);
		Assert.Contains("image Player 2 portrait: C_", look);
		Assert.Contains("image Table/Cloth: table (holes)", look);
		Assert.Equal(2, Utility.MainData.difficulty);
		Assert.DoesNotContain("Special menu", Do("frames 60", "click OpenSpecialMenu"));	// no star powers
		Assert.Equal("QuickGame", EndBattle(true));
	}

	[Fact]
	public void ThreeFruitsWinARoundAndATakenSkullLosesIt() {
		QuickGame();
		var look = PlayRound(Fruit);
		Assert.Contains("Winner: A_win", look);
		Assert.Contains("image Score/Player 1 ones: frame 3", look);
		Assert.Contains("scene Battle", Do("frames 1"));
		look = PlayRound(Skull);
		Assert.Contains("Winner: B_win", look);
		Assert.Contains("image Score/Player 2 ones: frame 4", look);
		Assert.True(Utility.MainData.graveX > -1);
	}

	[Fact]
	public void TheScoreLimitEndsATournamentMatchAndReportsItsWinner() {
		Engine.LoadScene("QuickTournament");
		Do("frames 1", "press Done", "frames 1", "tap");
		Assert.Equal("Battle", Engine.SceneName);
		int rounds = 0;
		while (Engine.SceneName == "Battle") {
			PlayRound(Skull);
			rounds++;
		}
		// The player takes a skull each round, so the computer gains 4 a round: a limit of 10
		// takes (10 + 3) / 4 = 3 rounds.
		Assert.Equal((Utility.MainData.scoreLimit + 3) / 4, rounds);
		Assert.Contains("Alf vs Bee  - Bee wins", Do("frames 1"));
	}

	[Fact]
	public void ASpecialNeedsItsCostInPowerAndThenDoesItsWork() {
		QuickGame();
		WaitForTurn();
		var look = Do("click OpenSpecialMenu", "click Specialbox0", "frames 1");	// Know-It-All costs 1; there is no power yet
		Assert.Contains("image Specialbox0/Too dear: too dear", look);
		Assert.Equal(0, Get<int>("specialTime"));
		Do("click Specialexit", "frames 1");
		Pick(Fruit);	// Alf's power comes from fruits
		WaitForTurn();
		Assert.Equal(1, Utility.MainData.power[0]);
		Do("click OpenSpecialMenu", "click Specialbox0", "frames 20");
		Assert.Equal(0, Utility.MainData.power[0]);
		WaitForTurn();
		Assert.Contains("; marks: peek", player.Look());	// the card the computer took last
	}

	[Fact]
	public void SugarRushFlagsJustTheEmptyCardsWithThreeFruitsAroundAndNoSkull() {
		Progress.Set("MetWasp", 1);
		QuickGame("press PlayerLeft");	// Wasp
		WaitForTurn();
		// Power is set straight to 2, the cost, and is spent to 0 below.
		Utility.MainData.power[0] = 2;
		Do("click OpenSpecialMenu", "click Specialbox0", "frames 20");
		Assert.Equal(0, Utility.MainData.power[0]);
		WaitForTurn();
		var know = Get<KnownInfo[,]>("cardKnow");
		var type = Get<int[,]>("cardType");
		var near = Get<int[,]>("cardFruitsNear");
		var battle = Find<BattleUpdate>();
		for (int y = 0; y < battle.boardY; y++)
			for (int x = 0; x < battle.boardX; x++) {
				// Sugar marks exactly the empty cards (type 0) with 3 or more fruits around them.
				Assert.Equal(type[x, y] == 0 && near[x, y] > 2, know[x, y].sugar[0]);
				Assert.False(type[x, y] == Skull && know[x, y].safe[0]);
			}
	}
}
