/*
 * Runs a knockout tournament of eight competitor slots. Its state lives in the static Current,
 * which survives the loads of the Battle scene and back. Each tap does one of three things: it
 * steps Data on by one pair and redraws the bracket, it starts a battle, or, once a champion
 * exists, it pays out points, saves and leaves. Data.Step settles computer-only pairs at once by
 * weighted chance and hands back pairs with a human as a Match. That Match goes into MainData, and
 * the battle reports through Match.Won, which Data.Record adds to the round's winners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Tournament : MonoBehaviour {
	public static Data Current;

	[SerializeField] private Text text;
	private Data data;
	private bool leaving;
	private int tapFrame = -1;

	private void Awake() {
		data = Current;
	}

	private void Start() {
		show();
	}

	private void Update() {
		if(Input.GetMouseButtonDown(0))
			Tap();
	}

	public void Tap() {
		// A mouse press and a button tap in the same frame count once, and after a scene load has
		// been started all further taps are ignored.
		if(leaving || tapFrame == Time.frameCount)
			return;
		tapFrame = Time.frameCount;
		if(data.Finished) {
			finish();
			return;
		}
		Match match = data.Step();
		if(match != null) {
			play(match);
			return;
		}
		show();
	}

	private void play(Match match) {
		Data.Competitor a = data.Competitors[match.Slots[0]];
		Data.Competitor b = data.Competitors[match.Slots[1]];
		MainData main = Utility.MainData;
		main.Clear();
		main.chara[0] = a.Character;
		main.chara[1] = b.Character;
		// After Step's swap, slot b is human only when both sides are, so difficulty 3 is used
		// only then.
		main.difficulty = b.Human ? 3 : b.Level;
		main.scoreLimit = data.ScoreLimit;
		main.ruleSet = data.GameMode;
		main.music = data.Quick ? "Playlist" : "Psyche";
		main.tournamentMatch = match;
		leaving = true;
		SceneManager.LoadScene("Battle");
	}

	private void finish() {
		leaving = true;
		// The champion and runner-up get their points by name, and the next story Dialogue is Win
		// when the champion is human and Lose otherwise.
		Progress.QueueQP(data.Competitors[data.Champion].Name, data.WinnerPoints);
		Progress.QueueQP(data.Competitors[data.RunnerUp].Name, data.RunnerupPoints);
		if(!data.Quick)
			Progress.Set("Dialogue", data.Competitors[data.Champion].Human ? data.Win : data.Lose);
		Progress.Save();
		Utility.MainData.Clear();
		Current = null;
		SceneManager.LoadScene(data.Quick ? "QuickTournament" : "Story");
	}

	private void show() {
		var lines = new List<string>();
		// count is 8, 4 or 2, and Winners.Count*2 indexes the next pair to play.
		int count = data.Round.Count;
		lines.Add(count == 2 ? "Final" : count == 4 ? "Semifinals" : "Quarterfinals");
		for(int k = 0; k*2 < count; k++) {
			string a = data.Competitors[data.Round[k*2]].DisplayName;
			string b = data.Competitors[data.Round[k*2+1]].DisplayName;
			string result = k < data.Winners.Count ? "  - " + data.Competitors[data.Winners[k]].DisplayName + " wins" : "";
			lines.Add(a + " vs " + b + result);
		}
		if(data.Finished)
			lines.Add(data.Competitors[data.Champion].DisplayName + " wins the tournament!");
		else if(data.Winners.Count*2 < count)
			lines.Add("Next: " + data.Competitors[data.Round[data.Winners.Count*2]].DisplayName + " vs " + data.Competitors[data.Round[data.Winners.Count*2+1]].DisplayName);
		lines.Add("Tap to continue");
		text.text = string.Join("\n", lines.ToArray());
	}

	public class Match {
		public Data Owner;
		public int[] Slots = new int[2]; // competitor slots playing as chara[0] and chara[1]
		public int Winner = -1;

		public Match(Data owner, int side0, int side1) {
			Owner = owner;
			Slots[0] = side0;
			Slots[1] = side1;
		}

		public void Won(int side) {
			if(Winner >= 0)
				return;
			// side is 0 or 1, as in MainData's chara, but Winner stores the competitor slot.
			Winner = Slots[side];
			Owner.Record(this);
		}
	}

	public class Data {
		public Competitor[] Competitors;
		public string Win;
		public string Lose;
		public int ScoreLimit;
		public int GameMode;
		public bool Quick;
		public int WinnerPoints;
		public int RunnerupPoints;
		public List<int> Round = new List<int>(); // competitor slots of this round, paired in order
		public List<int> Winners = new List<int>(); // winner of each decided pair of this round
		public Match Pending;
		public int Champion = -1;
		public int RunnerUp = -1;

		public bool Finished { get { return Champion >= 0; } }

		public Data() {
			Competitors = new Competitor[8];
		}

		public void Setup(int gameMode, bool quick, bool shortTournament, int winnerPoints, int runnerupPoints) {
			GameMode = gameMode;
			Quick = quick;
			WinnerPoints = winnerPoints;
			RunnerupPoints = runnerupPoints;
			// A ScoreLimit set before Setup is kept; 0 or less becomes 10.
			if(ScoreLimit <= 0)
				ScoreLimit = 10;
			Round.Clear();
			Winners.Clear();
			// A short tournament takes slots 0, 2, 4 and 6, so it opens at the semifinals.
			for(int i = 0; i < 8; i += shortTournament ? 2 : 1)
				Round.Add(i);
		}

		// Plays on: returns the match to play in Battle, or null when the step was done here.
		public Match Step() {
			if(Finished)
				return null;
			// A pending match with no winner yet is returned again, so taps cannot move past it.
			if(Pending != null && Pending.Winner < 0)
				return Pending;
			// When every pair is decided, the winners become the next round and this step only
			// redraws, e.g. 8 slots give 4 winners, then 2.
			if(Winners.Count*2 == Round.Count) {
				Round = Winners;
				Winners = new List<int>();
				return null;
			}
			int a = Round[Winners.Count*2];
			int b = Round[Winners.Count*2+1];
			// The human side goes first so it plays as chara[0].
			if(Competitors[b].Human && !Competitors[a].Human) {
				int t = a; a = b; b = t;
			}
			Pending = new Match(this, a, b);
			if(Competitors[a].Human)
				return Pending;
			float sa = Competitors[a].Strength, sb = Competitors[b].Strength;
			// A favourite facing a non-favourite always wins. Otherwise side 0 wins with chance
			// sa/(sa+sb), e.g. strengths 3 and 1 give it 75%.
			if(Competitors[a].Favourite != Competitors[b].Favourite)
				Pending.Won(Competitors[a].Favourite ? 0 : 1);
			else
				Pending.Won(Random.Range(0f, sa + sb) < sa ? 0 : 1);
			return null;
		}

		public void Record(Match match) {
			// Only the pending match counts.
			if(match != Pending)
				return;
			Winners.Add(match.Winner);
			// Only the final has two entries, so its result sets Champion, which makes Finished
			// true.
			if(Round.Count == 2) {
				Champion = match.Winner;
				RunnerUp = match.Slots[0] == match.Winner ? match.Slots[1] : match.Slots[0];
			}
		}

		public class Competitor {
			public int Character;
			public int AI;

			public Competitor(int character, int ai) {
				Character = character;
				AI = ai;
			}

			public bool Human { get { return AI == 3; } }

			// ai: 3 = human; -1 = default level 1; otherwise 0x10 is a strong-opponent flag (16, 18) over level = ai & 3, clamped to 0..2.
			public int Level { get { return AI < 0 ? 1 : Mathf.Clamp(AI & 3, 0, 2); } }

			public bool Favourite { get { return AI > 0 && (AI & 0x10) != 0; } }

			// Computer-vs-computer odds (level 1 noisiest, 0 next, 2 sharpest; flag and points add), but a lone 0x10 favourite always wins.
			public float Strength {
				get {
					// Level 1 adds 0, level 0 adds 1 and level 2 adds 2. E.g. a level 2 favourite
					// with 50 points scores 1+2+2+0.5 = 5.5.
					float s = 1f + (Level == 1 ? 0 : Level == 0 ? 1 : 2);
					if(Favourite)
						s += 2f;
					return s + Mathf.Max(0, Standing.Points) / 100f;
				}
			}

			// a BattleDatabase character's index is its place in the standings
			public Standings.Entry Standing { get { return Progress.Standings.Entries[Character]; } }

			public string Name { get { return Standing.Name; } }

			public string DisplayName { get { return Utility.TranslateName(Name); } }
		}
	}
}
