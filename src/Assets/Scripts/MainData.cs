public class MainData {
	// match setup: index 0 = player 0 (the human), 1 = player 1
	public int[] chara = new int[2];
	public int difficulty;
	public int scoreLimit = 12;
	public int ruleSet;
	public bool quickGame;
	public bool noPowers;
	public string music = "Psyche";
	public string win;
	public string lose;
	public Tournament.Match tournamentMatch;

	// kept across the rounds of one match
	public int[] score = new int[2];
	public int[] power = new int[2];
	public bool[] noColor = new bool[2];
	public bool[] starLock = new bool[2];
	public int graveX = -1;
	public int graveY = -1;

	// quest battles
	public int[] hp = new int[2];
	public int[] maxHP = new int[2];
	public int[] mp = new int[2];
	public int[] maxMP = new int[2];
	public int[] atk = new int[2];
	public int[] battleSprite = new int[2];
	public int regen;
	public bool magicShell;
	public SpecialData spell0;
	public SpecialData spell1;
	public int questBattleStatus;

	// start of a new match or quest battle; questBattleStatus is left for QuestUpdate to read
	public void Clear() {
		difficulty = 0;
		scoreLimit = 12;
		ruleSet = 0;
		quickGame = false;
		noPowers = false;
		music = "Psyche";
		win = null;
		lose = null;
		tournamentMatch = null;
		for (int i = 0; i < 2; i++) {
			score[i] = 0;
			power[i] = 0;
			noColor[i] = false;
			starLock[i] = false;
			hp[i] = 0;
			maxHP[i] = 0;
			mp[i] = 0;
			maxMP[i] = 0;
			atk[i] = 0;
			battleSprite[i] = 0;
		}
		graveX = -1;
		graveY = -1;
		regen = 0;
		magicShell = false;
		spell0 = null;
		spell1 = null;
	}

	// winner null: player 0 (the human) won; otherwise the player with that index won
	public void PlayerWon(int? winner) {
		tournamentMatch.Won(winner.HasValue ? winner.Value : 0);
	}

	public void ComputerWon() {
		tournamentMatch.Won(1);
	}
}
