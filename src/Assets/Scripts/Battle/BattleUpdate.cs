/*
 * Runs one round of a turn-based card game on a hidden grid: players take turns turning up cards,
 * and the round ends when a player holds three fruit cards or someone draws a skull. Start reads
 * the round settings from the shared MainData, then FixedUpdate works as a tick-counted state
 * machine. initTime deals the board, mouse input or the AI scoring pass picks a card, turnWait
 * counts down to the win checks and the turn switch, and specialTime plays a special power and
 * then applies its effects. The helper methods score cells for the AI from the per-player
 * KnownInfo grid, place hint icons, and refresh the power meter and special menu. Scores, powers,
 * the grave cell and lasting statuses are written back to MainData, which the next round's Start
 * reads again after the scene reloads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps every piece of round state in fields. Grids are indexed [column, row] and per-player
/// arrays are indexed by player 0 or 1, so most methods depend on the current value of turn as well
/// as on their arguments.
/// </summary>
public class BattleUpdate : MonoBehaviour {

	/// <summary>
	/// Four reaction panels: 0 is the AI's confident line, 1 its fear pose, 2 its disappointed line
	/// and 3 the caption for small specials. A hidden panel is parked at x = 30, and a shown one is
	/// moved to x = 8, or x = 5.6 for the caption.
	/// </summary>
	public GameObject [] reactPrefab = new GameObject [4];
	public Renderer [] reactRenderer = new Renderer [4];
	public MeshText [] reactTalk = new MeshText [4];
	/// <summary>
	/// Text slots: 0 and 1 hold special names, 2 and 3 costs, 4 and 5 descriptions, 6 to 10 the
	/// help menu lines, 11 the hot-seat turn banner and 12 the score limit.
	/// </summary>
	public MeshText [] specialText = new MeshText [12];
	public Sprite [] specialIcon = new Sprite [6];
	public GameObject [] specialDarken = new GameObject [2];
	private MainData mData;

	/// <summary>
	/// Length of a special's countdown in FixedUpdate ticks. Its stages are keyed both as offsets
	/// from this value (199, 195, 190, 140, 110) and at the fixed ticks 40, 30 and 29, so the
	/// offset stages must stay above the fixed ones.
	/// </summary>
	private int defaultSpecialTime = 200;
	public BattleDatabase bData;
	public Camera cam;
	public Camera splitCam0;
	public Camera splitCam1;
	public GameObject flash;
	public GameObject cardFolder;
	public GameObject cardFolder2;
	public GameObject [] cardPrefab;
	public GameObject [] sensePrefab;
	public Material [] charMat;
	public Material [] cardMat;
	public Material [] tableMat;
	public GameObject [] fx;
	public GameObject [] battleGui;
	public Sprite [] scoreDigit;
	public Sprite [] powerMeter;
	public GameObject [] powerGlow;
	public GameObject specialMenuPrefab;
	public GameObject helpMenuPrefab;
	private SenseData [] senselist;
	/// <summary>
	/// Playable columns and rows. They come from the Inspector and are forced to 9 × 5 under
	/// ruleSet 4. They must fit the 10 × 6 logic arrays, because player 1's board copy sits at
	/// +10/+6 in cardObj.
	/// </summary>
	public int boardX;
	public int boardY;

	/// <summary>
	/// Player 1's copies of two status indicators in split screen: [0] for star lock and [1] for
	/// silence. Each is moved to layer 10 while its status is active.
	/// </summary>
	public GameObject [] splitGui;

	/// <summary>
	/// Ticks since the round began. Tick 0 builds the deck, from tick 11 one card is dealt per
	/// tick, ticks 45 to 58 add counters and safe markers, and input and the AI wait until the
	/// count passes 50. The counter stops at 100.
	/// </summary>
	private int initTime = 0;
	/// <summary>
	/// Random sort keys for 60 deck slots. The slot index fixes the card type (0–4 fruit, 5–7
	/// skull, 8–9 star, 10 and up empty), and the key decides which cell the card is dealt to.
	/// </summary>
	private int [] cardSort = new int[60];
	/// <summary>
	/// Card at each cell: 0 empty, 1 fruit, 2 skull, 3 star, 4 a colour-2 cell. Type-4 cells are
	/// moved off-screen and are never playable.
	/// </summary>
	private int [,] cardType = new int[10,6];
	/// <summary>
	/// 0 is red, 1 is blue and 2 marks a removed cell. The array starts at 0, so each layout
	/// pattern only has to set its blue or removed cells.
	/// </summary>
	private int [,] cardColor = new int[10,6];
	/// <summary>
	/// -1 until someone turns the card up, then that player's index. "Unowned" in these comments
	/// means -1.
	/// </summary>
	private int [,] cardOwner = new int[10,6];
	/// <summary>
	/// AI score per cell. It is rebuilt on every evaluation tick, and the highest score is the card
	/// the AI draws.
	/// </summary>
	private int [,] cardPrio = new int[10,6];
	/// <summary>
	/// Hint counts of fruit, skulls and stars in the 3 × 3 block around each empty cell, which
	/// drive the hint icons. They are left at 0 for every non-empty cell.
	/// </summary>
	private int [,] cardFruitsNear = new int[10,6];
	private int [,] cardSkullsNear = new int[10,6];
	private int [,] cardStarsNear = new int[10,6];
	/// <summary>
	/// The same 3 × 3 counts for every cell, non-empty ones included. A non-empty cell counts its
	/// own type, so a fruit cell has at least 1 here. Only the safe-marker placement of specials
	/// reads these counts.
	/// </summary>
	private int [,] trueCardFruitsNear = new int[10,6];
	private int [,] trueCardSkullsNear = new int[10,6];
	private int [,] trueCardStarsNear = new int[10,6];
	/// <summary>
	/// Per-cell tally raised by the neighbourhood rule in the human draw branch. knownSafe treats a
	/// cell as safe once the tally passes 1 for harassing AIs, or passes 2 on difficulty 2.
	/// </summary>
	private int [,] cardAssumedSafety = new int[10,6];
	/// <summary>
	/// Card objects for both boards. Player 0's copy is at [x, y] and, in two-player mode, player
	/// 1's copy is at [x + 10, y + 6]. The recurring index [x + p*10, y + p*6] therefore picks
	/// player p's copy.
	/// </summary>
	private GameObject [,] cardObj = new GameObject[20,12];
	/// <summary>
	/// Sense type of each player's character. With type 0, empty cards drawn by that player show
	/// hint icons; with type 1 they show none, as the help text says.
	/// </summary>
	private int [] playerSense = new int [2];
	/// <summary>
	/// Dealing cursor that moves through the cells in row-major order, one cell per tick.
	/// </summary>
	private int placeCardX;
	private int placeCardY;
	private int [] points = new int [2];
	/// <summary>
	/// Deck slot taken for the cell being dealt. It is later reused as a column index when each
	/// player's safe starting card is chosen.
	/// </summary>
	private int chosen;
	private int countFruit;
	private int countSkull;
	private int countStar;
	/// <summary>
	/// Turns in which a player cannot use specials. Any value above 0 blocks them, and the value
	/// drops by 1 when that player's turn starts, so blocking n turns means storing n + 1.
	/// </summary>
	public int [] statusSilence = new int [2];
	/// <summary>
	/// statusControl[p] true means p's next draw is forced to the card the other player picks
	/// (controlX/Y).
	/// </summary>
	public bool [] statusControl = new bool [2];
	/// <summary>
	/// When set for a player, score digits 6 and 7 show the red and blue fruit totals to that
	/// player.
	/// </summary>
	public bool [] statusColorFruit = new bool [2];
	/// <summary>
	/// Player to move, 0 or 1. Outside two-player mode, player 1 is the AI.
	/// </summary>
	private int turn;
	/// <summary>
	/// statusRestrict[p] true limits p's draw to the cells flagged in cardKnow restrictAllow[p],
	/// which are the unowned cells around restrictX/Y.
	/// </summary>
	public bool [] statusRestrict = new bool [2];
	/// <summary>
	/// Ticks the AI has waited on its turn. It evaluates the board only after this passes 20. The
	/// human draw branch resets it.
	/// </summary>
	private int aiWait;
	/// <summary>
	/// Countdown after a draw. It only runs while no reaction or special is playing. It checks for
	/// a win at 10 and switches turns at 0. After a win it is restarted at 320 to drive the result
	/// sequence.
	/// </summary>
	private int turnWait;
	private int tempx;
	private int tempy;
	/// <summary>
	/// The other player. It is recomputed at the start of every tick from turn.
	/// </summary>
	private int opponent;
	/// <summary>
	/// Skulls of each colour, counted while dealing. They feed the colour risk, and a colour with a
	/// count of 0 makes all its cells safe.
	/// </summary>
	private int redSkulls;
	private int blueSkulls;
	/// <summary>
	/// Stars each player has turned up this round. The hasManyStars AI condition reads them.
	/// </summary>
	public int [] stars = new int [2];
	/// <summary>
	/// AI noise setting from clear effects. A positive value subtracts Random.Range(0, value) from
	/// each cell score; a negative value replaces the character's base randomness with 0–9.
	/// </summary>
	public int aiRandomAdd;
	private int match;
	private int fruitPotential;
	private int fruitTemp;
	private int skullPotential;
	/// <summary>
	/// Row with the most fruit cards; on a tie the first such row is kept. The fruitRow effect
	/// reveals it.
	/// </summary>
	public int bestFruitRow;
	/// <summary>
	/// Whether each player has seen the fruit row. If so, the AI gives +5 to every cell that has
	/// fruit potential.
	/// </summary>
	public bool [] knowFruitRow = new bool [2];
	/// <summary>
	/// Index of the round's winner.
	/// </summary>
	private int winner;
	private int winnerScore;
	private int winnerStars;
	/// <summary>
	/// 0 means the winner holds three fruit cards, 1 means the other player drew a skull, and 99
	/// means the win was forced by the key combination.
	/// </summary>
	private int winType;
	/// <summary>
	/// Ticks of camera shake left.
	/// </summary>
	private int screenShake;
	/// <summary>
	/// Ticks left for which the full-screen flash object stays in view.
	/// </summary>
	private int screenFlash;
	/// <summary>
	/// Ticks left for the current AI reaction. While it is above 0, turnWait and the AI's draw are
	/// paused.
	/// </summary>
	private int reactTime;
	/// <summary>
	/// 0 means no reaction, 1 the confident line is showing, 2 the fear pose is showing, and 3
	/// means the disappointed line is due when reactTime reaches 60.
	/// </summary>
	private int reactState;
	/// <summary>
	/// Countdown of the special being played. It starts at defaultSpecialTime and its effects apply
	/// at 29. Input, the AI and turnWait all wait while it is above 0.
	/// </summary>
	private int specialTime;
	/// <summary>
	/// Which of the character's specials is playing: 0 for special0, 1 for special1.
	/// </summary>
	private int specialUsed;
	private int cardListMax;
	/// <summary>
	/// Scratch list of candidate cells (column, row) for random special effects. Its 100 entries
	/// are more than the 60 cells of the logic grid.
	/// </summary>
	private int [,] cardList = new int [100,2];
	/// <summary>
	/// Number of unowned cells that knownSafe accepts in this evaluation. A count of 0 sets
	/// deathRisk.
	/// </summary>
	private int safeChoices;
	private int aiCardX;
	private int aiCardY;
	private int aiFruits;
	/// <summary>
	/// Highest AI cell score in this evaluation. The risk conditions and the fear reaction compare
	/// against it.
	/// </summary>
	private int topPrio;
	private int scoutPotential;
	private int tempx2;
	private int tempy2;
	private int starPotential;
	private int aiSpecialPrio;
	private int aiSpecialPrioFinal;
	private int roundTurns;
	/// <summary>
	/// Lowest score among unowned playable cells, lowered by a further 50 when that cell has skull
	/// potential. The knowSkull condition fires when this is below 60.
	/// </summary>
	private int bottomPrio;
	private bool isSafe;
	private bool aiPickedCard;
	/// <summary>
	/// Skull chance per colour as a whole percentage: the skulls of that colour divided by the
	/// cells of that colour counted. Index 2 only collects counts and is never turned into a
	/// percentage.
	/// </summary>
	private int [] colorRisk = new int [3];
	/// <summary>
	/// Whether the AI has shown its confident or disappointed line. Both this flag and didReact2,
	/// for the fear pose, are cleared only in Start, so each reaction can appear at most once per
	/// round. Either flag being set also stops AI specials.
	/// </summary>
	private bool didReact1;
	private bool didReact2;
	/// <summary>
	/// Set when the card drawn matches the character's powerType. gainPower runs when turnWait
	/// reaches 5, and the flag is cleared at the turn switch.
	/// </summary>
	private bool gotPower;
	private bool specialMenu;
	/// <summary>
	/// Keeps one mouse press from triggering more than one action. It is released only once the
	/// button is up.
	/// </summary>
	private bool touchLock;
	private bool aiCantAffordSpecial;
	/// <summary>
	/// True when the AI has no unowned cell that knownSafe accepts.
	/// </summary>
	private bool deathRisk;
	private bool helpMenu;
	/// <summary>
	/// True on player 1's turn in any mode except two-player.
	/// </summary>
	private bool aiTurn;
	/// <summary>
	/// Set when a special's effects apply and cleared when delayTime runs out. If the TurnSwitch is
	/// tapped while it is set, the special's animation replays for the next player.
	/// </summary>
	private bool delaySpecial;
	private float fadeS;
	private float vAnim1;
	private float vAnim2;
	private float specialScale;
	private float specialPan;
	/// <summary>
	/// In two-player mode, the cell just drawn, waiting to be copied onto the other player's board.
	/// </summary>
	private int delayDrawX;
	private int delayDrawY;
	/// <summary>
	/// Hot-seat handover counter. While above 0 it shows the "player N's turn" banner and moves the
	/// boards; the TurnSwitch tap sets it back to 0.
	/// </summary>
	private int switchTime;
	/// <summary>
	/// Short countdown after a handover or a split-screen draw. Input is blocked while it runs, and
	/// when it reaches 25 the pending draw is copied to the other board.
	/// </summary>
	private int delayTime;
	/// <summary>
	/// Player whose character is shown in the special. During a replay after a handover this is the
	/// opponent, since the turn has already moved on.
	/// </summary>
	private int specialTurn;
	/// <summary>
	/// Cell of the skull that ended the previous round, taken from MainData. It is -1 in a round
	/// that starts at 0–0.
	/// </summary>
	private int graveX;
	private int graveY;
	/// <summary>
	/// Cell most recently drawn by either player. peekLatest, restrict and some AI conditions aim
	/// at it.
	/// </summary>
	private int lastDrawX;
	private int lastDrawY;
	/// <summary>
	/// Card forced on a controlled player, or -1 while none has been chosen yet.
	/// </summary>
	private int controlX;
	private int controlY;
	/// <summary>
	/// Centre of the block the restrict effect allows.
	/// </summary>
	private int restrictX;
	private int restrictY;
	/// <summary>
	/// Fruit per colour, counted while dealing. They are shown when statusColorFruit is set.
	/// </summary>
	public int redFruits;
	public int blueFruits;
	/// <summary>
	/// Tutorial stage stored in Progress. At 0, hint object 13 is shown; opening the help menu
	/// raises the stage to 1, and opening the special menu sets 2.
	/// </summary>
	public int tutorial;
	private bool controlSelect;
	/// <summary>
	/// Makes sure the AI's control-target effect is spawned only once per control effect.
	/// </summary>
	private bool placedVortex;
	/// <summary>
	/// Set once the AI has used senseGrave, so the goodHaunt condition does not fire again this
	/// round.
	/// </summary>
	private bool aiHaunt;
	/// <summary>
	/// Two players, each with their own camera. It is switched on when the scene starts with
	/// difficulty 4.
	/// </summary>
	private bool splitScreen;

	private SpecialGfx specialGfx;
	private SpecialData sp;
	/// <summary>
	/// What each player knows about each cell, indexed by player: the safe, fruit, skull and star
	/// flags, the sense value, deathRisk, restrictAllow and sugar. The AI's safety and potential
	/// helpers read it.
	/// </summary>
	private KnownInfo [,] cardKnow = new KnownInfo[10,6];
	private ParticleSystem [] fxlist;
	/// <summary>
	/// Column of each player's safe starting card on that player's back row, or -1 if there is
	/// none.
	/// </summary>
	private int [] startSafeCard = new int [2];
	private GameObject restrictFx;
	/// <summary>
	/// Label for the first rule that made knownSafe return true. It is logged when a supposedly
	/// safe AI pick turns out to be a skull.
	/// </summary>
	private string safeReason;

	/// <summary>
	/// Control-target markers under battleGui[10]. They are destroyed once the forced card has been
	/// chosen.
	/// </summary>
	private VisualRotate [] targetlist;

	/// <summary>
	/// Leaves the battle once the winner has reached the score limit. Tournament matches report the
	/// result, quick games return to their scene, and story battles store the win or lose dialogue
	/// key and save progress before the story scene loads.
	/// </summary>
	void endBattle () {
		Music.FadeOut ();

		// Against the computer, a player win is reported as PlayerWon(null). Two-player tournament
		// matches pass the winner's index instead.
		if (mData.tournamentMatch != null) {
			if (mData.difficulty != 3 && winner == 0) {
				mData.PlayerWon (null);
			}
			if (mData.difficulty != 3 && winner == 1) {
				mData.ComputerWon ();
			}

			if (mData.difficulty == 3) {
				mData.PlayerWon (winner);
			}

			SceneManager.LoadScene ("Tournament");
		} else if (mData.quickGame) {
			SceneManager.LoadScene ("QuickGame");
		} else {

			if (winner == 0) {
				Progress.Set ("Dialogue", mData.win);
			} 
			if (winner == 1) {
				Progress.Set ("Dialogue", mData.lose);
			}

			Progress.Save ();
			SceneManager.LoadScene ("Story");
		}
	}

	/// <summary>
	/// Prepares the round from MainData before the first FixedUpdate. The board itself is dealt
	/// later, over several ticks of initTime.
	/// </summary>
	void Start () {
		mData = Utility.MainData;
		// Picks the music track; this exact combination of score limit, non-two-player mode and
		// opponent character 19 plays a different track.
		if (mData.scoreLimit == 40 && mData.difficulty != 3 && mData.chara[1] == 19) {
			Music.Play ("HiddenElectro", 1f);
		} else {
			Music.Play (mData.music, 1f);
		}
		// Each score uses two digit sprites, tens then units, at indices 2p and 2p + 1. A score of
		// 7 shows as 0 and 7, and 23 as 2 and 3.
		for (int i = 0; i < 2; i++) {
			if (mData.score [i] < 10) {
				scoreDigit [i * 2].SetGfxFrame (0, false, false, true);
				scoreDigit [i * 2 + 1].SetGfxFrame (mData.score [i], false, false, true);
			}
			if (mData.score [i] > 9) {
				scoreDigit [i * 2].SetGfxFrame (mData.score [i] / 10, false, false, true);
				scoreDigit [i * 2 + 1].SetGfxFrame (mData.score [i] % 10, false, false, true);
			}
		}
		// With powers switched off, both stored powers are zeroed before the meter is drawn.
		if (mData.noPowers == true) {
			mData.power [0] = 0;
		}
		if (mData.noPowers == true) {
			mData.power [1] = 0;
		}
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// Difficulty 4 means a split-screen match. It is stored back as 3 so the rest of the code
		// treats it as two-player, while splitScreen keeps the boards apart. The reload at
		// turnWait 100 sets it to 4 again.
		if (mData.difficulty == 4) {
			mData.difficulty = 3;
			splitScreen = true;
			cardFolder2.transform.position = new Vector3 (0f, 0f, 0f);
			Screen.orientation = ScreenOrientation.Portrait;
		}
		updatePower ();
		didReact1 = false;
		didReact2 = false;
		// Each portrait loads the "_win" image unless the character's idleWin flag is set, in
		// which case it loads "_idle".
		if (bData.character [mData.chara [0]].idleWin == false) {
			charMat [0].mainTexture = Resources.Load ("Portraits/" + bData.character [mData.chara [0]].gfxName + "_win") as Texture;
		}
		if (bData.character [mData.chara [1]].idleWin == false) {
			charMat [1].mainTexture = Resources.Load ("Portraits/" + bData.character [mData.chara [1]].gfxName + "_win") as Texture;
		}
		if (bData.character [mData.chara [0]].idleWin == true) {
			charMat [0].mainTexture = Resources.Load ("Portraits/" + bData.character [mData.chara [0]].gfxName + "_idle") as Texture;
		}
		if (bData.character [mData.chara [1]].idleWin == true) {
			charMat [1].mainTexture = Resources.Load ("Portraits/" + bData.character [mData.chara [1]].gfxName + "_idle") as Texture;
		}
		charMat [4].mainTexture = Resources.Load ("React/" + bData.character [mData.chara [0]].gfxName + "_react") as Texture;
		charMat [5].mainTexture = Resources.Load ("React/" + bData.character [mData.chara [1]].gfxName + "_react") as Texture;
		// Reaction panels 0–2 start with player 0's reaction texture. The turn switch reassigns
		// them to charMat[4 + turn].
		for (int i = 0; i < 3; i++) {
			reactRenderer [i].material = charMat [4];
		}
		updateSpecial ();
		specialMenu = false;
		roundTurns = 0;
		playerSense [0] = bData.character [mData.chara [0]].senseType;
		playerSense [1] = bData.character [mData.chara [1]].senseType;
		delayDrawX = -1;
		delayDrawY = -1;
		graveX = mData.graveX;
		graveY = mData.graveY;
		// A round that starts at 0–0 has no previous skull, so the grave cell is cleared.
		if (mData.score [0] < 1 && mData.score [1] < 1) {
			graveX = -1;
			graveY = -1;
		}
		lastDrawX = -1;
		lastDrawY = -1;
		controlX = -1;
		controlY = -1;
		statusSilence [0] = 0;
		statusSilence [1] = 0;
		statusControl [0] = false;
		statusControl [1] = false;
		statusColorFruit [0] = false;
		statusColorFruit [1] = false;
		aiRandomAdd = 0;
		if (mData.ruleSet > 0) {
			Renderer renderComponent = battleGui [12].GetComponentInChildren<Renderer> ();
			if (renderComponent != null) {
				renderComponent.material = tableMat [mData.ruleSet];
			}
		}
		// ruleSet 4 uses a 9 × 5 grid. This must come before the cardKnow allocation below, which
		// covers only boardX × boardY.
		if (mData.ruleSet == 4) {
			boardX = 9;
			boardY = 5;
		}
		for (int i = 0; i < boardY; i++) {
			for (int j = 0; j < boardX; j++) {
				cardKnow [j, i] = new KnownInfo ();
				cardKnow [j, i].sense [0] = -1;
				cardKnow [j, i].sense [1] = -1;
				cardKnow [j, i].restrictAllow [0] = false;
				cardKnow [j, i].restrictAllow [1] = false;
				cardKnow [j, i].deathRisk [0] = false;
				cardKnow [j, i].deathRisk [1] = false;
				cardKnow [j, i].sugar [0] = false;
				cardKnow [j, i].sugar [1] = false;
			}
		}
		stars [0] = 0;
		stars [1] = 0;

		specialText [12].Write ("" + mData.scoreLimit, 1f);

		if (mData.difficulty > 2) {
			Debug.Log ("INVALID DIFFICULTY UNLESS MULTIPLAYER!");
		}

		// A hot-seat game starts with the handover banner for the first player already up, waiting
		// for a TurnSwitch tap.
		if (mData.difficulty == 3 && splitScreen == false) {
			switchTime = 1;
		}

		tutorial = Progress.Int ("Tutorial");
		// Stage 0 of the tutorial shows guide object 13 until the help menu is opened.
		if (tutorial == 0) {
			battleGui [13].layer = 0;
		}
	}

	/// <summary>
	/// Advances the round by one fixed tick. The order is: statuses and GUI, dealing, the pending
	/// two-player draw, human input, reactions, the AI, the turnWait sequence, the special
	/// sequence, and finally shake and flash. Each stage is gated by the counters of the others, so
	/// nothing else moves while a special or reaction is running.
	/// </summary>
	void FixedUpdate () {

		// Guide object 14 points at the special button only at tutorial stage 1, while player 0
		// could actually open the menu.
		battleGui [14].layer = 8;
		if (tutorial == 1 && mData.power [0] > 0 && turn == 0 && statusSilence [0] < 1 && !mData.starLock[0] && !helpMenu) {
			battleGui [14].layer = 0;
		}

		// In split screen, the mover's board folder sits at z 0 and the other at z 1.
		if (mData.difficulty == 3 && splitScreen == true) {
			if (turn == 0) {
				cardFolder.transform.position = new Vector3 (0f, 0f, 0f);
				cardFolder2.transform.position = new Vector3 (0f, 0f, 1f);
			}
			if (turn == 1) {
				cardFolder.transform.position = new Vector3 (0f, 0f, 1f);
				cardFolder2.transform.position = new Vector3 (0f, 0f, 0f);
			}
		}

		// Key combination that sets player 0's score to 80 and starts the result sequence at 311
		// with winType 99. At 310, winType 99 jumps ahead to 211, which skips the hint fade. The
		// next block does the same for player 1.
		if (Input.GetKey (KeyCode.RightArrow) && Input.GetKey (KeyCode.End) && turnWait < 1) {
			mData.score [0] = 80;
			for (int i = 0; i < 2; i++) {
				if (mData.score [i] < 10) {
					scoreDigit [i * 2].SetGfxFrame (0, false, false, true);
					scoreDigit [i * 2 + 1].SetGfxFrame (mData.score [i], false, false, true);
				}
				if (mData.score [i] > 9) {
					scoreDigit [i * 2].SetGfxFrame (mData.score [i] / 10, false, false, true);
					scoreDigit [i * 2 + 1].SetGfxFrame (mData.score [i] % 10, false, false, true);
				}
			}
			winner = 0;
			turn = 0;
			winType = 99;
			turnWait = 311;
		}
		if (Input.GetKey (KeyCode.LeftArrow) && Input.GetKey (KeyCode.End) && turnWait < 1) {
			mData.score [1] = 80;
			for (int i = 0; i < 2; i++) {
				if (mData.score [i] < 10) {
					scoreDigit [i * 2].SetGfxFrame (0, false, false, true);
					scoreDigit [i * 2 + 1].SetGfxFrame (mData.score [i], false, false, true);
				}
				if (mData.score [i] > 9) {
					scoreDigit [i * 2].SetGfxFrame (mData.score [i] / 10, false, false, true);
					scoreDigit [i * 2 + 1].SetGfxFrame (mData.score [i] % 10, false, false, true);
				}
			}
			winner = 1;
			turn = 1;
			winType = 99;
			turnWait = 311;
		}

		// A forced card that has been taken, or no forced card at all, clears the mover's control
		// status. A controlled player stays held only while controlX points at an unowned card.
		if (controlX > -1 && (controlY > -1) && cardOwner [controlX, controlY] != -1) {
			statusControl [turn] = false;
			controlX = -1;
		}
		if (controlX < 0) {
			statusControl [turn] = false;
		}

		opponent = 0;
		if (turn == 0) {
			opponent = 1;
		}

		aiTurn = false;
		if (turn == 1 && mData.difficulty != 3) {
			aiTurn = true;
		}

		// While the handover banner is up, touches are swallowed for ticks 2–19. At tick 2, the
		// mover's board moves to z 0 and the other board to z 17.
		if (switchTime > 0) {
			switchTime++;
			specialText [11].Write ("player " + (turn + 1) + "'s turn", 1f);
			battleGui [8].transform.position = new Vector3 (5.6f, -2.5f, -6.9f);
			if (switchTime < 20) {
				touchLock = true;
			}
			if (switchTime == 2) {
				if (turn == 0) {
					cardFolder.transform.position = new Vector3 (0f, 0f, 0f);
					cardFolder2.transform.position = new Vector3 (0f, 0f, 17f);
				}
				if (turn == 1) {
					cardFolder2.transform.position = new Vector3 (0f, 0f, 0f);
					cardFolder.transform.position = new Vector3 (0f, 0f, 17f);
				}
			}
		} else {
			battleGui [8].transform.position = new Vector3 (5.6f, 200f, -6.9f);
		}

		// When delayTime runs out, delaySpecial also ends, so a later handover will not replay the
		// special.
		if (delayTime > 0) {
			delayTime--;
			if (delayTime < 1) {
				delaySpecial = false;
			}
		}

		// Dealing phase. Tick 0 builds the whole logical board at once, and the card objects
		// follow one per tick.
		if (initTime < 100) {
			if (initTime == 0) {
				redSkulls = 0;
				blueSkulls = 0;
				redFruits = 0;
				blueFruits = 0;
				// Layout pattern. Random.Range(0, 8) gives 0–7, and a roll above 80 (19 of the 100
				// values) adds 1, so pattern 8 only comes from that bump. Each pattern writes
				// cardColor 1 on its blue cells.
				tempx = Random.Range (0, 8);
				if (Random.Range (0, 100) > 80) {
					tempx++;
				}
				if (tempx > 8) {
					tempx = 0;
				}
				if (mData.ruleSet == 4) {
					// ruleSet 4 picks from patterns 10–12 the same way, with a bump up to 13, all
					// sized for its 9 × 5 grid.
					tempx = Random.Range (0, 3) + 10;
					if (Random.Range (0, 100) > 80) {
						tempx++;
					}
					if (tempx > 13) {
						tempx = 10;
					}
				}
				if (tempx == 0) {
					for (int i = 0; i < 2; i++) {
						for (int j = 0; j < 8; j++) {
							cardColor [j, i] = 1;
						}
					}
				}
				if (tempx == 1) {
					for (int i = 0; i < 4; i++) {
						for (int j = 4; j < 8; j++) {
							cardColor [j, i] = 1;
						}
					}
				}
				if (tempx == 2) {
					for (int j = 0; j < 8; j++) {
						cardColor [j, 0] = 1;
					}
					cardColor [0, 1] = 1;
					cardColor [7, 1] = 1;
					cardColor [0, 2] = 1;
					cardColor [7, 2] = 1;
					for (int j = 0; j < 8; j++) {
						cardColor [j, 3] = 1;
					}
				}
				if (tempx == 3) {
					// Checkerboard: tempy flips on every cell, and an extra step after row 1 makes
					// rows 2–3 the inverse of rows 0–1. Column 0 is blue in rows 0 and 1 and red
					// in rows 2 and 3.
					tempy = 0;
					for (int i = 0; i < 4; i++) {
						for (int j = 0; j < 8; j++) {
							tempy++;
							if (tempy > 1) {
								tempy = 0;
							}
							cardColor [j, i] = tempy;
						}
						if (i == 1) {
							tempy++;
						}
						if (tempy > 1) {
							tempy = 0;
						}
					}
				}
				if (tempx == 4) {
					cardColor [0, 0] = 1;
					cardColor [7, 0] = 1;
					cardColor [0, 3] = 1;
					cardColor [7, 3] = 1;
					cardColor [3, 1] = 1;
					cardColor [4, 1] = 1;
					cardColor [3, 2] = 1;
					cardColor [4, 2] = 1;
				}
				if (tempx == 5) {
					// tempy cycles 0–3 along each row, and cells are blue when it is 2 or 3,
					// giving 2 × 2 blocks. Rows 2–3 start at 2, so their blocks are offset from
					// rows 0–1 to form a block checkerboard.
					tempy = 0;
					for (int i = 0; i < 4; i++) {
						tempy = 0;
						if (i > 1) {
							tempy = 2;
						}
						for (int j = 0; j < 8; j++) {
							if (tempy > 1) {
								cardColor [j, i] = 1;
							}
							tempy++;
							if (tempy > 3) {
								tempy = 0;
							}
						}
					}
				}
				if (tempx == 6) {
					for (int i = 1; i < 3; i++) {
						for (int j = 0; j < 8; j++) {
							cardColor [j, i] = 1;
						}
					}
				}
				if (tempx == 7) {
					for (int i = 0; i < 4; i++) {
						for (int j = 0; j < 8; j++) {
							cardColor [j, i] = 1;
						}
					}
					cardColor [1, 1] = 0;
					cardColor [3, 0] = 0;
					cardColor [4, 3] = 0;
					cardColor [6, 2] = 0;
				}
				if (tempx == 8) {
					cardColor [2, 0] = 1;
					cardColor [5, 0] = 1;
					cardColor [2, 3] = 1;
					cardColor [5, 3] = 1;
					cardColor [1, 1] = 1;
					cardColor [6, 1] = 1;
					cardColor [1, 2] = 1;
					cardColor [6, 2] = 1;
					cardColor [3, 1] = 1;
					cardColor [4, 1] = 1;
					cardColor [3, 2] = 1;
					cardColor [4, 2] = 1;
				}
				if (tempx == 10) {
					for (int i = 0; i < 2; i++) {
						for (int j = 0; j < boardX; j++) {
							cardColor [j, i] = 1;
						}
					}
					cardColor [0, 2] = 1;
					cardColor [2, 2] = 1;
					cardColor [4, 2] = 1;
					cardColor [6, 2] = 1;
					cardColor [8, 2] = 1;
				}
				if (tempx == 11) {
					cardColor [0, 0] = 1;
					cardColor [1, 0] = 1;
					cardColor [0, 1] = 1;
					cardColor [0, 4] = 1;
					cardColor [1, 4] = 1;
					cardColor [0, 3] = 1;
					cardColor [8, 0] = 1;
					cardColor [7, 0] = 1;
					cardColor [8, 1] = 1;
					cardColor [8, 4] = 1;
					cardColor [7, 4] = 1;
					cardColor [8, 3] = 1;
					cardColor [3, 1] = 1;
					cardColor [4, 1] = 1;
					cardColor [5, 1] = 1;
					cardColor [3, 2] = 1;
					cardColor [5, 2] = 1;
					cardColor [3, 3] = 1;
					cardColor [4, 3] = 1;
					cardColor [5, 3] = 1;
				}
				if (tempx == 12) {
					for (int j = 0; j < boardX; j++) {
						cardColor [j, 1] = 1;
					}
					for (int j = 0; j < boardX; j++) {
						cardColor [j, 3] = 1;
					}
				}
				if (tempx == 13) {
					for (int i = 0; i < boardY; i++) {
						for (int j = 0; j < boardX; j++) {
							cardColor [j, i] = 1;
						}
					}
					cardColor [1, 1] = 0;
					cardColor [1, 3] = 0;
					cardColor [7, 1] = 0;
					cardColor [7, 3] = 0;
					cardColor [3, 0] = 0;
					cardColor [5, 0] = 0;
					cardColor [3, 2] = 0;
					cardColor [5, 2] = 0;
					cardColor [3, 4] = 0;
					cardColor [5, 4] = 0;
				}
				// ruleSet 1 then marks eight cells of one of five patterns as colour 2. Those
				// cells get no card and are moved off the board.
				if (mData.ruleSet == 1) {
					tempx = Random.Range (0, 4);
					if (Random.Range (0, 100) > 80) {
						tempx++;
					}
					if (tempx > 4) {
						tempx = 0;
					}
					if (tempx == 0) {
						cardColor [0, 1] = 2;
						cardColor [7, 1] = 2;
						cardColor [0, 2] = 2;
						cardColor [7, 2] = 2;
						cardColor [3, 1] = 2;
						cardColor [4, 1] = 2;
						cardColor [3, 2] = 2;
						cardColor [4, 2] = 2;
					}
					if (tempx == 1) {
						cardColor [1, 0] = 2;
						cardColor [6, 0] = 2;
						cardColor [1, 1] = 2;
						cardColor [6, 1] = 2;
						cardColor [1, 2] = 2;
						cardColor [6, 2] = 2;
						cardColor [1, 3] = 2;
						cardColor [6, 3] = 2;
					}
					if (tempx == 2) {
						cardColor [3, 0] = 2;
						cardColor [4, 0] = 2;
						cardColor [1, 1] = 2;
						cardColor [6, 1] = 2;
						cardColor [1, 2] = 2;
						cardColor [6, 2] = 2;
						cardColor [3, 3] = 2;
						cardColor [4, 3] = 2;
					}
					if (tempx == 3) {
						cardColor [0, 1] = 2;
						cardColor [4, 2] = 2;
						cardColor [1, 1] = 2;
						cardColor [5, 2] = 2;
						cardColor [2, 1] = 2;
						cardColor [6, 2] = 2;
						cardColor [3, 1] = 2;
						cardColor [7, 2] = 2;
					}
					if (tempx == 4) {
						cardColor [0, 1] = 2;
						cardColor [4, 1] = 2;
						cardColor [1, 2] = 2;
						cardColor [5, 2] = 2;
						cardColor [2, 1] = 2;
						cardColor [6, 1] = 2;
						cardColor [3, 2] = 2;
						cardColor [7, 2] = 2;
					}
				}
				// Sixty keys in −100 to 19999. Four random slots among 0–30 are nudged; slots 0
				// and 5 are re-rolled, and slots 1 and 6 are drawn from 0–21999. A higher key is
				// dealt earlier, so those fruit and skull slots lean toward the top rows.
				for (int j = 0; j < 60; j++) {
					cardSort [j] = Random.Range (-100, 20000);
				}
				cardSort [Random.Range (0, 31)] += 1000;
				cardSort [Random.Range (0, 31)] -= 99;
				cardSort [Random.Range (0, 31)] += 3000;
				cardSort [Random.Range (0, 31)] = Random.Range (-100, 20000);
				if (cardSort [10] > 5000) {
					cardSort [10] -= 999;
				}
				cardSort [0] = Random.Range (-100, 20000);
				cardSort [5] = Random.Range (-100, 20000);
				cardSort [1] = Random.Range (0, 22000);
				cardSort [6] = Random.Range (0, 22000);
				colorRisk [0] = 0;
				colorRisk [1] = 0;

				// Slots past the deck size are disabled with −1000000. The deck has 45 cards under
				// ruleSet 4, 32 otherwise, and 24 under ruleSet 1, matching the cells left after
				// its eight colour-2 cells.
				if (mData.ruleSet == 4) {
					for (int j = 45; j < 60; j++) {
						cardSort [j] = -1000000;
					}
				}
				if (mData.ruleSet != 4) {
					for (int j = 32; j < 60; j++) {
						cardSort [j] = -1000000;
					}
				}
				if (mData.ruleSet == 1) {
					for (int j = 24; j < 60; j++) {
						cardSort [j] = -1000000;
					}
				}
				// Each playable cell takes the live slot with the highest key, and that slot is
				// then killed with −1000001. Because chosen still points at a killed slot, any
				// live key beats it on the next scan. Cells fill in row-major order.
				for (int i = 0; i < boardY; i++) {
					for (int j = 0; j < boardX; j++) {
						if (cardColor [j, i] < 2) {
							cardOwner [j, i] = -1;
							for (int k = 0; k < 60; k++) {
								if (cardSort [k] > cardSort [chosen] && cardSort [k] > -100000) {
									chosen = k;
								}
							}
							cardSort [chosen] = -1000001;
							// The slot number sets the type. ruleSet 1 turns slot 7 into an empty
							// card (2 skulls), and ruleSet 3 turns slot 10 into a skull (4 skulls)
							// and makes every card blue.
							if (chosen < 5) {
								cardType [j, i] = 1;
							}
							if (chosen == 5 || chosen == 6 || chosen == 7) {
								cardType [j, i] = 2;
							}
							if (chosen == 8 || chosen == 9) {
								cardType [j, i] = 3;
							}
							if (chosen > 9) {
								cardType [j, i] = 0;
							}
							if (mData.ruleSet == 1 && chosen == 7) {
								cardType [j, i] = 0;
							}
							if (mData.ruleSet == 3 && chosen == 10) {
								cardType [j, i] = 2;
							}
							if (mData.ruleSet == 3) {
								cardColor [j, i] = 1;
							}
							if (cardType [j, i] == 2 && cardColor [j, i] == 0) {
								redSkulls++;
							}
							if (cardType [j, i] == 2 && cardColor [j, i] == 1) {
								blueSkulls++;
							}
							if (cardType [j, i] == 1 && cardColor [j, i] == 0) {
								redFruits++;
							}
							if (cardType [j, i] == 1 && cardColor [j, i] == 1) {
								blueFruits++;
							}
							// Counts the cells of each colour for the starting risk, and clears
							// both players' knowledge flags for the cell.
							colorRisk [cardColor [j, i]]++;
							for (int l = 0; l < 2; l++) {
								cardKnow [j, i].safe [l] = false;
								cardKnow [j, i].fruit [l] = false;
								cardKnow [j, i].skull [l] = false;
								cardKnow [j, i].star [l] = false;
								cardKnow [j, i].deathRisk [l] = false;
							}
						}
						if (cardColor [j, i] == 2) {
							cardType [j, i] = 4;
						}
					}
				}
				// Starting skull chance per colour. For example, 2 red skulls among 16 red cells
				// gives floor(12.5) = 12.
				colorRisk [0] = Mathf.FloorToInt (100f * ((float)redSkulls / (float)colorRisk [0]));
				colorRisk [1] = Mathf.FloorToInt (100f * ((float)blueSkulls / (float)colorRisk [1]));
				// Safe start for each player on their back row: row boardY − 1 for player 0 and
				// row 0 for player 1. The walk starts at a random column from 0 to boardX − 2 and
				// moves right, wrapping, until it finds an empty card. The second walk steps off
				// skulls and removed cells. The card is marked safe only if the walk ends on an
				// empty one.
				for (int l = 0; l < 2; l++) {
					startSafeCard [l] = -1;
					chosen = Random.Range (0, boardX - 1);
					for (int i = 0; i < boardX; i++) {
						if (cardType [chosen, boardY - 1 - (l * (boardY - 1))] != 0) {
							chosen++;
							if (chosen > boardX - 1) {
								chosen = 0;
							}
						}
					}
					for (int i = 0; i < boardX; i++) {
						if (cardType [chosen, boardY - 1 - (l * (boardY - 1))] == 2 || cardType [chosen, boardY - 1 - (l * (boardY - 1))] == 4) {
							chosen++;
							if (chosen > boardX - 1) {
								chosen = 0;
							}
						}
					}
					if (cardType [chosen, boardY - 1 - (l * (boardY - 1))] == 0) {
						startSafeCard [l] = chosen;
						cardKnow [chosen, boardY - 1 - (l * (boardY - 1))].safe [l] = true;
					}
				}
				// Finds the row with the most fruit. The strict comparison keeps the first row on
				// a tie.
				bestFruitRow = 0;
				tempy = 0;
				for (int i = 0; i < boardY; i++) {
					tempx = 0;
					for (int j = 0; j < boardX; j++) {
						if (cardType [j, i] == 1) {
							tempx++;
						}
					}
					if (tempx > tempy) {
						bestFruitRow = i;
						tempy = tempx;
					}
				}
				// Counts fruit, skulls and stars in the 3 × 3 block around each cell, clipped at
				// the grid edges. The centre is included, which changes nothing for an empty cell.
				for (int i = 0; i < boardY; i++) {
					for (int j = 0; j < boardX; j++) {
						if (cardType [j, i] == 0) {
							countFruit = 0;
							countSkull = 0;
							countStar = 0;
							for (int k = -1; k < 2; k++) {
								for (int l = -1; l < 2; l++) {
									if (k + i > -1 && k + i < boardY && l + j > -1 && l + j < boardX) {
										if (cardType [l + j, k + i] == 1) {
											countFruit++;
										}
										if (cardType [l + j, k + i] == 2) {
											countSkull++;
										}
										if (cardType [l + j, k + i] == 3) {
											countStar++;
										}
									}
								}
							}
							cardFruitsNear [j, i] = countFruit;
							cardSkullsNear [j, i] = countSkull;
							cardStarsNear [j, i] = countStar;
							trueCardFruitsNear [j, i] = countFruit;
							trueCardSkullsNear [j, i] = countSkull;
							trueCardStarsNear [j, i] = countStar;
						}
						// Non-empty cells get only the true counts, which include their own type.
						// Their hint counts stay 0, so they never show hint icons.
						if (cardType [j, i] != 0) {
							countFruit = 0;
							countSkull = 0;
							countStar = 0;
							for (int k = -1; k < 2; k++) {
								for (int l = -1; l < 2; l++) {
									if (k + i > -1 && k + i < boardY && l + j > -1 && l + j < boardX) {
										if (cardType [l + j, k + i] == 1) {
											countFruit++;
										}
										if (cardType [l + j, k + i] == 2) {
											countSkull++;
										}
										if (cardType [l + j, k + i] == 3) {
											countStar++;
										}
									}
								}
							}
							trueCardFruitsNear [j, i] = countFruit;
							trueCardSkullsNear [j, i] = countSkull;
							trueCardStarsNear [j, i] = countStar;
						}
						cardAssumedSafety [j, i] = 0;
					}
				}
				placeCardX = 0;
				placeCardY = 0;
			}
			if (initTime == 10) {
				Sound.Play ("Shuffle", 1f, 0f);
			}

			// Deals one card object per tick from initTime 11 to 10 + boardX·boardY; a 32-cell
			// board fills during ticks 11–42. The prefab index is the type, plus 5 for blue cards.
			if (initTime > 10 && initTime < 10 + (boardX * boardY + 1)) {
				tempx = 0;
				if (cardColor [placeCardX, placeCardY] == 1) {
					tempx = 5;
				}
				GameObject boardCard = Object.Instantiate (cardPrefab [cardType [placeCardX, placeCardY] + tempx], cardFolder.transform.position, Quaternion.identity);
				boardCard.transform.parent = cardFolder.transform.root;
				boardCard.layer = 9;
				boardCard.GetComponentInChildren<SkinnedMeshRenderer> ().gameObject.layer = 9;
				boardCard.transform.localEulerAngles = new Vector3 (270f, 0f, 0f);
				boardCard.transform.localPosition = new Vector3 (placeCardX * 1.6f, placeCardY * -2.1f, 0f);
				if (mData.ruleSet == 4) {
					boardCard.transform.localScale = new Vector3 (0.9f, 0.8f, 0.8f);
					boardCard.transform.localPosition = new Vector3 (placeCardX * 1.4f, placeCardY * -1.7f, 0f);
				}
				// Type-4 cells still get an object so that cardObj has no gaps, but it is moved
				// off-screen.
				if (cardType [placeCardX, placeCardY] == 4) {
					boardCard.transform.localPosition = new Vector3 (1000f, 1000f, 0f);
				}
				// With colours hidden, the card uses the plain material cardMat[1]; otherwise
				// ruleSets above 0 use cardMat[2 + ruleSet].
				if (mData.noColor [0] == false && mData.ruleSet > 0) {
					Renderer renderComponent = boardCard.GetComponentInChildren<Renderer> ();
					if (renderComponent != null) {
						renderComponent.material = cardMat [2 + mData.ruleSet];
					}
				}
				if (mData.noColor [0] == true) {
					Renderer renderComponent = boardCard.GetComponentInChildren<Renderer> ();
					if (renderComponent != null) {
						renderComponent.material = cardMat [1];
					}
				}
				CardData cD = boardCard.GetComponentInChildren<CardData> ();
				cD.x = placeCardX;
				cD.y = placeCardY;
				cardObj [placeCardX, placeCardY] = boardCard;
				// In two-player mode, a second copy is made under cardFolder2 on layer 10 and
				// stored at +10/+6, so each player only sees and clicks their own board.
				if (mData.difficulty == 3) {
					GameObject boardCard2 = Object.Instantiate (cardPrefab [cardType [placeCardX, placeCardY] + tempx], cardFolder2.transform.position, Quaternion.identity);
					boardCard2.transform.parent = cardFolder2.transform.root;
					boardCard2.layer = 10;
					boardCard2.GetComponentInChildren<SkinnedMeshRenderer> ().gameObject.layer = 10;
					boardCard2.transform.localEulerAngles = new Vector3 (270f, 0f, 0f);
					boardCard2.transform.localPosition = new Vector3 (cardFolder2.transform.position.x + (placeCardX * 1.6f), cardFolder2.transform.position.y + (placeCardY * -2.1f), 0f);
					if (mData.ruleSet == 4) {
						boardCard2.transform.localScale = new Vector3 (0.9f, 0.8f, 0.8f);
						boardCard2.transform.localPosition = new Vector3 (cardFolder2.transform.position.x + (placeCardX * 1.4f), cardFolder2.transform.position.y + (placeCardY * -1.7f), 0f);
					}
					if (cardType [placeCardX, placeCardY] == 4) {
						boardCard2.transform.localPosition = new Vector3 (1000f, 1000f, 0f);
					}
					cardObj [placeCardX + 10, placeCardY + 6] = boardCard2;
					if (mData.noColor [1] == false && mData.ruleSet > 0) {
						Renderer renderComponent = boardCard2.GetComponentInChildren<Renderer> ();
						if (renderComponent != null) {
							renderComponent.material = cardMat [2 + mData.ruleSet];
						}
					}
					if (mData.noColor [1] == true) {
						Renderer renderComponent = boardCard2.GetComponentInChildren<Renderer> ();
						if (renderComponent != null) {
							renderComponent.material = cardMat [1];
						}
					}
				}
				placeCardX++;
				if (placeCardX > boardX - 1) {
					placeCardY++;
					placeCardX = 0;
				}
			}
			// At tick 58, the safe-start glow appears for player 0 and, in two-player mode only,
			// for player 1, unless that player's character has no sense. For player 1, the index i
			// * 6 points at row 0 of the second board.
			if (initTime == 58) {
				for (int i = 0; i < 2; i++) {
					if (startSafeCard [i] > -1 && i == 0 && playerSense [i] != 1) {
						GameObject fxObj = Object.Instantiate (fx [1], cardObj [startSafeCard [i] + (i * 10), boardY - 1].transform.position, Quaternion.identity);
						fxObj.transform.parent = cardObj [startSafeCard [i] + (i * 10), boardY - 1].transform;
						fxObj.transform.Translate (0f, -0.2f, -1f);
						fxObj.layer = 9;
					}
					if (startSafeCard [i] > -1 && i == 1 && mData.difficulty == 3 && playerSense [i] != 1) {
						Debug.Log ("safe1:" + startSafeCard [i]);
						GameObject fxObj = Object.Instantiate (fx [1], cardObj [startSafeCard [i] + (i * 10), i * 6].transform.position, Quaternion.identity);
						fxObj.transform.parent = cardObj [startSafeCard [i] + (i * 10), i * 6].transform;
						fxObj.transform.Translate (0f, -0.2f, -1f);
						fxObj.layer = 10;
					}
				}
			}
			// At ticks 45, 48, 50 and 52, the colour counters and up to three skull icons per
			// colour are shown, except under ruleSet 3.
			if (initTime == 45 && mData.ruleSet != 3) {
				GameObject redCounter = Object.Instantiate (battleGui [0], transform.position, Quaternion.identity);
				redCounter.transform.position = new Vector3 (-0.3f, 1.8f, 0f);
				GameObject blueCounter = Object.Instantiate (battleGui [1], transform.position, Quaternion.identity);
				blueCounter.transform.position = new Vector3 (11.5f, 1.8f, 0f);
				if (mData.ruleSet > 0) {
					Renderer renderComponent = redCounter.GetComponentInChildren<Renderer> ();
					if (renderComponent != null) {
						renderComponent.material = cardMat [2 + mData.ruleSet];
					}
					renderComponent = blueCounter.GetComponentInChildren<Renderer> ();
					if (renderComponent != null) {
						renderComponent.material = cardMat [2 + mData.ruleSet];
					}
				}
			}
			if (initTime == 48 && mData.ruleSet != 3) {
				if (redSkulls > 0) {
					GameObject redSkullIcon = Object.Instantiate (battleGui [2], transform.position, Quaternion.identity);
					redSkullIcon.transform.position = new Vector3 (0.6f, 1.8f, 0f);
				}
				if (blueSkulls > 0) {
					GameObject blueSkullIcon = Object.Instantiate (battleGui [2], transform.position, Quaternion.identity);
					blueSkullIcon.transform.position = new Vector3 (10.6f, 1.8f, 0f);
				}
			}
			if (initTime == 50 && mData.ruleSet != 3) {
				if (redSkulls > 1) {
					GameObject redSkullIcon = Object.Instantiate (battleGui [2], transform.position, Quaternion.identity);
					redSkullIcon.transform.position = new Vector3 (1.3f, 1.8f, 0f);
				}
				if (blueSkulls > 1) {
					GameObject blueSkullIcon = Object.Instantiate (battleGui [2], transform.position, Quaternion.identity);
					blueSkullIcon.transform.position = new Vector3 (9.9f, 1.8f, 0f);
				}
			}
			if (initTime == 52 && mData.ruleSet != 3) {
				if (redSkulls > 2) {
					GameObject redSkullIcon = Object.Instantiate (battleGui [2], transform.position, Quaternion.identity);
					redSkullIcon.transform.position = new Vector3 (2f, 1.8f, 0f);
				}
				if (blueSkulls > 2) {
					GameObject blueSkullIcon = Object.Instantiate (battleGui [2], transform.position, Quaternion.identity);
					blueSkullIcon.transform.position = new Vector3 (9.2f, 1.8f, 0f);
				}
			}
			initTime++;
		}
		// Closed menus are parked far off to the side rather than disabled.
		if (specialMenu == false) {
			specialMenuPrefab.transform.position = new Vector3 (100f, 0f, 0f);
		}
		if (helpMenu == false) {
			helpMenuPrefab.transform.position = new Vector3 (200f, 0f, 0f);
		}
		// The silence indicator follows player 0 against the AI and the mover in hot-seat. In
		// split screen, player 0's indicator goes on layer 9 and player 1's on layer 10, so each
		// camera shows its own.
		if (mData.difficulty != 3) {
			battleGui [6].layer = 8;
			if (statusSilence [0] > 0) {
				battleGui [6].layer = 0;
			}
		} else {
			battleGui [6].layer = 8;
			if (statusSilence [turn] > 0) {
				battleGui [6].layer = 0;
			}
			if (splitScreen == true) {
				battleGui [6].layer = 8;
				splitGui [1].layer = 8;
				if (statusSilence [0] > 0) {
					battleGui [6].layer = 9;
				}
				if (statusSilence [1] > 0) {
					splitGui [1].layer = 10;
				}
			}
		}
		// The star-lock indicator follows the same per-mode rules as silence, with splitGui[0]
		// used for player 1.
		if (mData.difficulty != 3) {
			battleGui [9].layer = 8;
			if (mData.starLock [0] == true) {
				battleGui [9].layer = 0;
			}
		} else {
			battleGui [9].layer = 8;
			if (mData.starLock [turn] == true) {
				battleGui [9].layer = 0;
			}
			if (splitScreen == true) {
				battleGui [9].layer = 8;
				splitGui [0].layer = 8;
				if (mData.starLock [0] == true) {
					battleGui [9].layer = 9;
				}
				if (mData.starLock [1] == true) {
					splitGui [0].layer = 10;
				}
			}
		}
		// Digits 6 and 7 show the red and blue fruit totals only to a player with
		// statusColorFruit; otherwise they show 0. In split screen, the layer picks which camera
		// sees them.
		if (mData.difficulty != 3) {
			if (statusColorFruit [0] == true) {
				scoreDigit [6].SetGfxFrame (redFruits, false, false, true);
				scoreDigit [7].SetGfxFrame (blueFruits, false, false, true);
			} else {
				scoreDigit [6].SetGfxFrame (0, false, false, true);
				scoreDigit [7].SetGfxFrame (0, false, false, true);
			}
		}
		if (mData.difficulty == 3) {
			if (statusColorFruit [turn] == true) {
				scoreDigit [6].SetGfxFrame (redFruits, false, false, true);
				scoreDigit [7].SetGfxFrame (blueFruits, false, false, true);
			} else {
				scoreDigit [6].SetGfxFrame (0, false, false, true);
				scoreDigit [7].SetGfxFrame (0, false, false, true);
			}
			if (splitScreen == true) {
				if (statusColorFruit [0] == true || statusColorFruit [1] == true) {
					scoreDigit [6].SetGfxFrame (redFruits, false, false, true);
					scoreDigit [7].SetGfxFrame (blueFruits, false, false, true);
				} else {
					scoreDigit [6].SetGfxFrame (0, false, false, true);
					scoreDigit [7].SetGfxFrame (0, false, false, true);
				}
				scoreDigit [6].gameObject.layer = 8;
				scoreDigit [7].gameObject.layer = 8;
				if (statusColorFruit [0] == true && statusColorFruit [1] == false) {
					scoreDigit [6].gameObject.layer = 9;
					scoreDigit [7].gameObject.layer = 9;
				}
				if (statusColorFruit [0] == false && statusColorFruit [1] == true) {
					scoreDigit [6].gameObject.layer = 10;
					scoreDigit [7].gameObject.layer = 10;
				}
				if (statusColorFruit [0] == true && statusColorFruit [1] == true) {
					scoreDigit [6].gameObject.layer = 0;
					scoreDigit [7].gameObject.layer = 0;
				}
			}
		}

		// Two-player pending draw. In split screen the draw sets delayTime to 4; the top-of-tick
		// countdown makes it 3, which is bumped to 25 here, so the copy happens in the tick after
		// the draw. turn is flipped around the copy so that the other player's board is updated.
		// In hot-seat, the copy happens 5 ticks after the TurnSwitch tap.
		if (aiTurn == false && mData.difficulty == 3 && delayTime > 0) {
			if (splitScreen == true && delayTime == 3) {
				delayTime = 25;
			}
			if (delayTime == 25 && delayDrawX > -1 && delayDrawY > -1) {
				if (splitScreen == true) {
					delayTime = 2;
					if (turn == 0) {
						turn = 1;
					} else {
						turn = 0;
					}
				}
				// On the viewing board, a non-skull draw is replaced by the colour's index-4
				// prefab (4 or 9) on that player's layer. A skull keeps its card and, in split
				// screen, plays the flip.
				if (cardType [delayDrawX, delayDrawY] != 2) {
					tempx = 4;
					if (cardColor [delayDrawX, delayDrawY] == 1) {
						tempx += 5;
					}
					GameObject drawCard = Object.Instantiate (cardPrefab [tempx], cardFolder.transform.position, Quaternion.identity);
					drawCard.transform.parent = cardFolder.transform.root;
					drawCard.layer = 9 + turn;
					drawCard.GetComponentInChildren<SkinnedMeshRenderer> ().gameObject.layer = 9 + turn;
					drawCard.transform.localEulerAngles = new Vector3 (270f, 0f, 0f);
					drawCard.transform.position = new Vector3 (delayDrawX * 1.6f, delayDrawY * -2.1f, 0f);
					if (mData.ruleSet == 4) {
						drawCard.transform.localScale = new Vector3 (0.9f, 0.8f, 0.8f);
						drawCard.transform.position = new Vector3 (delayDrawX * 1.4f, delayDrawY * -1.7f, 0f);
					}
					if (mData.noColor [turn] == false && mData.ruleSet > 0) {
						Renderer renderComponent = drawCard.GetComponentInChildren<Renderer> ();
						if (renderComponent != null) {
							renderComponent.material = cardMat [2 + mData.ruleSet];
						}
					}
					if (mData.noColor [turn] == true) {
						Renderer renderComponent = drawCard.GetComponentInChildren<Renderer> ();
						if (renderComponent != null) {
							renderComponent.material = cardMat [1];
						}
					}
					// The old object is destroyed before the slot is overwritten, so no stray card
					// object stays on that board.
					UnityEngine.Object.Destroy (cardObj [delayDrawX + (turn * 10), delayDrawY + (turn * 6)]);
					cardObj [delayDrawX + (turn * 10), delayDrawY + (turn * 6)] = drawCard;
					if (mData.ruleSet == 2 && cardType [delayDrawX, delayDrawY] == 3) {
						GameObject fxObj = Object.Instantiate (fx [4], cardObj [delayDrawX + (turn * 10), delayDrawY + (turn * 6)].transform.position, Quaternion.identity);
						fxObj.transform.parent = cardObj [delayDrawX + (turn * 10), delayDrawY + (turn * 6)].transform;
						fxObj.transform.Translate (-0.02f, 0.012f, -2f);
						GameObject fxObj2 = Object.Instantiate (fx [10], cardObj [delayDrawX + (turn * 10), delayDrawY + (turn * 6)].transform.position, Quaternion.identity);
						fxObj2.transform.parent = cardObj [delayDrawX + (turn * 10), delayDrawY + (turn * 6)].transform;
						fxObj2.transform.Translate (-0.02f, 0.012f, -2f);
					}
					if (cardType [delayDrawX, delayDrawY] == 3) {
						stars [turn]++;
					}
				}
				if (cardType [delayDrawX, delayDrawY] == 2 && splitScreen == true) {
					Animation anim = cardObj [delayDrawX + (turn * 10), delayDrawY + (turn * 6)].GetComponentInChildren<Animation> ();
					anim.Play ("flip");
				}
				Sound.Play ("HiddenFlip", 1f, 0.1f);
				delayDrawX = -1;
				delayDrawY = -1;
				if (splitScreen == true) {
					if (turn == 0) {
						turn = 1;
					} else {
						turn = 0;
					}
				}
			}
		}
		// Human input runs only when no draw, special, handover delay or dealing is under way.
		if (aiTurn == false && turnWait < 1 && initTime > 50 && specialTime < 1 && delayTime < 1) {
			if (Input.GetMouseButton (0) == false) {
				touchLock = false;
			}
			if (Input.GetMouseButton (0) == true && touchLock == false) {
				// In split screen, the ray is cast from the mover's own camera, since each camera
				// covers half the screen.
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				if (splitScreen == true) {
					if (turn == 0) {
						ray = splitCam0.ScreenPointToRay (Input.mousePosition);
					}
					if (turn == 1) {
						ray = splitCam1.ScreenPointToRay (Input.mousePosition);
					}
				}
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, 1000f)) {
					// The TurnSwitch tap ends the handover and starts the 30-tick delay. If a
					// special was just used, it is replayed for the incoming player with both
					// counters at defaultSpecialTime.
					if (hit.collider.gameObject.name == "TurnSwitch" && touchLock == false) {
						switchTime = 0;
						delayTime = 30;
						if (delaySpecial) {
							delayTime = defaultSpecialTime;
							specialTime = defaultSpecialTime;
						}
						touchLock = true;
					}
					// The special menu opens only when the mover is not silenced, star-locked or
					// controlled and powers are enabled. Opening it advances the tutorial to stage
					// 2.
					if (specialMenu == false && hit.collider.gameObject.name == "OpenSpecialMenu" && statusSilence [turn] < 1 && mData.starLock [turn] == false && touchLock == false && statusControl [turn] == false && mData.noPowers == false) {
						if (splitScreen == true) {
							SetLayer (specialMenuPrefab, 9 + turn);
						}
						specialMenu = true;
						specialMenuPrefab.transform.position = new Vector3 (0f, 0f, 0f);
						battleGui [14].layer = 8;
						tutorial = 2;
						Progress.Set ("Tutorial", tutorial);
						touchLock = true;
					}
					// The help menu text depends on the mover's sense type; type 1 blanks the
					// icons and hides the example, battleGui[7].
					if (specialMenu == false && hit.collider.gameObject.name == "OpenHelpMenu" && touchLock == false && statusControl [turn] == false) {
						helpMenu = true;
						helpMenuPrefab.transform.position = new Vector3 (0f, 0f, 0f);
						if (playerSense [turn] == 0) {
							specialText [6].Write ("exactly 1 fruit nearby", 1f);
							specialText [7].Write ("2 or more fruits nearby", 1f);
							specialText [8].Write ("1 or more stars nearby", 1f);
							specialText [9].Write ("1 or more skulls nearby", 1f);
							specialText [10].Write ("example", 1f);	
							specialIcon [2].SetGfxFrame (0, false, false, true);
							specialIcon [3].SetGfxFrame (1, false, false, true);
							specialIcon [4].SetGfxFrame (2, false, false, true);
							specialIcon [5].SetGfxFrame (3, false, false, true);
							battleGui [7].layer = 0;
						}
						if (playerSense [turn] == 1) {
							specialText [6].Write ("this character has no psychic|hints on empty cards!", 1f);
							specialText [7].Write ("", 1f);
							specialText [8].Write ("", 1f);
							specialText [9].Write ("", 1f);
							specialText [10].Write ("", 1f);
							specialIcon [2].SetGfxFrame (4, false, false, true);
							specialIcon [3].SetGfxFrame (4, false, false, true);
							specialIcon [4].SetGfxFrame (4, false, false, true);
							specialIcon [5].SetGfxFrame (4, false, false, true);
							battleGui [7].layer = 8;
						}
						battleGui [13].layer = 8;
						if (tutorial < 1) {
							tutorial = 1;
						}
						Progress.Set ("Tutorial", tutorial);
						touchLock = true;
					}
					// Finds the clicked card by comparing the hit object with every cardObj. In
					// two-player mode, player 1 clicks the copies at +10/+6.
					if (specialMenu == false && helpMenu == false && touchLock == false) {
						tempx = -1;
						for (int i = 0; i < boardY; i++) {
							for (int j = 0; j < boardX; j++) {
								if (cardObj [j, i] == hit.collider.gameObject) {
									tempx = j;
									tempy = i;
								}
								if (mData.difficulty == 3 && turn == 1) {
									if (cardObj [j + 10, i + 6] == hit.collider.gameObject) {
										tempx = j;
										tempy = i;
									}
								}
							}
						}
						// While the opponent is under control and no target is set, this click
						// does not draw: it names the unowned card the opponent will be forced to
						// take. tempx is then cleared so the draw below is skipped.
						if (tempx != -1 && statusControl [opponent] == true && controlX < 0) {
							if (cardOwner [tempx, tempy] == -1) {
								controlX = tempx;
								controlY = tempy;
								targetlist = battleGui [10].GetComponentsInChildren<VisualRotate> ();
								foreach (VisualRotate result in targetlist) {
									Destroy (result.gameObject);
								}
								GameObject glowFx = Instantiate (fx [8], cardObj [controlX + (turn * 10), controlY + (turn * 6)].transform.position, Quaternion.identity);
								glowFx.transform.parent = cardObj [controlX + (turn * 10), controlY + (turn * 6)].transform;
								glowFx.transform.Translate (-0.02f, 0.012f, -2f);
								glowFx.layer = 9 + turn;
								if (mData.difficulty == 3) {
									GameObject glowFx2 = Instantiate (fx [9], cardObj [controlX + (opponent * 10), controlY + (opponent * 6)].transform.position, Quaternion.identity);
									glowFx2.transform.parent = cardObj [controlX + (opponent * 10), controlY + (opponent * 6)].transform;
									glowFx2.transform.Translate (-0.02f, 0.012f, -6f);
									glowFx2.layer = 9 + opponent;
									GameObject glowFx3 = Instantiate (fx [0], cardObj [controlX + (opponent * 10), controlY + (opponent * 6)].transform.position, Quaternion.identity);
									glowFx3.transform.parent = cardObj [controlX + (opponent * 10), controlY + (opponent * 6)].transform;
									glowFx3.transform.Translate (-0.02f, 0.012f, -2f);
									glowFx3.layer = 9 + opponent;
								}
							}
							tempx = -1;
							touchLock = true;
						}
						// A controlled player may take only the forced card; any other click plays
						// the error sound.
						if (tempx != -1 && statusControl [turn] == true && controlX > -1) {
							if ((tempx != controlX) || (tempy != controlY)) {
								tempx = -1;
								Sound.Play ("Error", 1f, 0f);
								touchLock = true;
							}
						}
						// A restricted player may take only cells flagged restrictAllow for them.
						if (tempx != -1 && statusRestrict [turn] == true && cardKnow [tempx, tempy].restrictAllow [turn] == false) {
							tempx = -1;
							Sound.Play ("Error", 1f, 0f);
							touchLock = true;
						}
						// A valid draw of an unowned card: flip it, record the owner, and show the
						// drawer's hints.
						if (tempx != -1 && cardOwner [tempx, tempy] == -1) {
							Animation anim = hit.collider.GetComponentInChildren<Animation> ();
							anim.Play ("flip");
							Sound.Play ("Flip", 1f, 0f);
							if (mData.difficulty == 3) {
								delayDrawX = tempx;
								delayDrawY = tempy;
							}
							lastDrawX = tempx;
							lastDrawY = tempy;
							// The type sounds play only against the AI. In two-player mode only
							// the skull sound plays.
							if (mData.difficulty != 3) {
								if (cardType [tempx, tempy] == 1) {
									Sound.Play ("Apple", 1f, 0.3f);
								}
								if (cardType [tempx, tempy] == 2) {
									Sound.Play ("Skull", 0.8f, 0.3f);
								}
								if (cardType [tempx, tempy] == 3) {
									Sound.Play ("Star", 1f, 0.3f);
								}
							}
							if (mData.difficulty == 3 && cardType [tempx, tempy] == 2) {
								Sound.Play ("Skull", 0.8f, 0.3f);
							}
							cardOwner [tempx, tempy] = turn;
							showHints (turn, tempx, tempy, playerSense [turn], false);
							// Neighbourhood rule. If the card's colour still has skulls and
							// exactly one of its eight neighbours is already the drawer's, every
							// cell in that neighbour's 3 × 3 block gets +1 cardAssumedSafety.
							// tempx2 goes −3 for no skulls of the colour, −1 for no neighbour, −2
							// for several neighbours, or holds the one neighbour's coordinates.
							tempx2 = 0;
							tempy2 = 0;
							if (cardColor [tempx, tempy] == 0 && redSkulls < 1) {
								tempx2 = -3;
							}
							if (cardColor [tempx, tempy] == 1 && blueSkulls < 1) {
								tempx2 = -3;
							}
							if (tempx2 > -3) {
								tempx2 = -1;
								tempy2 = -1;
								for (int k = -1; k < 2; k++) {
									for (int l = -1; l < 2; l++) {
										if (tempy + k > -1 && tempy + k < boardY && tempx + l > -1 && tempx + l < boardX && cardOwner [tempx + l, tempy + k] == turn) {
											if (l == 0 && k == 0) {
												continue;
											}
											if (tempx2 != -1) {
												tempx2 = -2;
												tempy2 = -2;
											}
											if (tempx2 == -1) {
												tempx2 = tempx + l;
												tempy2 = tempy + k;
											}
										}
									}
								}
								if (tempx2 > -1) {
									for (int k = -1; k < 2; k++) {
										for (int l = -1; l < 2; l++) {
											if (tempy2 + k > -1 && tempy2 + k < boardY && tempx2 + l > -1 && tempx2 + l < boardX) {
												cardAssumedSafety [tempx2 + l, tempy2 + k]++;
											}
										}
									}
								}
							}
							// powerType 1 charges on stars, 2 on fruit and 3 on skulls. The gain
							// itself waits for turnWait 5.
							if (bData.character [mData.chara [turn]].powerType == 1 && cardType [tempx, tempy] == 3) {
								gotPower = true;
							}
							if (bData.character [mData.chara [turn]].powerType == 2 && cardType [tempx, tempy] == 1) {
								gotPower = true;
							}
							if (bData.character [mData.chara [turn]].powerType == 3 && cardType [tempx, tempy] == 2) {
								gotPower = true;
							}
							if (cardType [tempx, tempy] == 3) {
								stars [turn]++;
							}
							if (splitScreen == true) {
								delayTime = 4;
							}
							// Hot-seat uses a longer 80-tick wait so the drawn card stays visible
							// before the handover.
							turnWait = 20;
							if (mData.difficulty == 3 && splitScreen == false) {
								turnWait = 80;
							}
							aiWait = 0;
							// Removes every particle effect on the drawer's copy of the card, such
							// as safe or sense markers, now that the card is face up.
							fxlist = cardObj [tempx + (turn * 10), tempy + (turn * 6)].GetComponentsInChildren<ParticleSystem> ();
							foreach (ParticleSystem result in fxlist) {
								Object.Destroy (result.gameObject);
							}
							// A restriction lasts for one draw, so its marker goes once the player
							// has drawn.
							if (statusRestrict [turn] == true) {
								Object.Destroy (restrictFx);
							}
							statusControl [turn] = false;
							// Under ruleSet 2, a drawn star is also marked on the card and becomes
							// known to the opponent.
							if (mData.ruleSet == 2 && cardType [tempx, tempy] == 3) {
								GameObject fxObj = Object.Instantiate (fx [4], cardObj [tempx + (turn * 10), tempy + (turn * 6)].transform.position, Quaternion.identity);
								fxObj.transform.parent = cardObj [tempx + (turn * 10), tempy + (turn * 6)].transform;
								fxObj.transform.Translate (-0.02f, 0.012f, -2f);
								GameObject fxObj2 = Object.Instantiate (fx [10], cardObj [tempx + (turn * 10), tempy + (turn * 6)].transform.position, Quaternion.identity);
								fxObj2.transform.parent = cardObj [tempx + (turn * 10), tempy + (turn * 6)].transform;
								fxObj2.transform.Translate (-0.02f, 0.012f, -2f);
								cardKnow [tempx, tempy].star [opponent] = true;
							}
						}
					}
					// Clicking an affordable special pays its cost, closes the menu and starts the
					// special countdown. The effects come at tick 29.
					if (specialMenu == true && touchLock == false) {
						touchLock = true;
						if (hit.collider.gameObject != null) {
							if (hit.collider.gameObject.name == "Specialbox0" && bData.character [mData.chara [turn]].special0 != null) {
								if (mData.power [turn] >= bData.character [mData.chara [turn]].special0.cost) {
									specialTime = defaultSpecialTime;
									specialUsed = 0;
									specialMenu = false;
									mData.power[turn] -= bData.character [mData.chara [turn]].special0.cost;
									updatePower ();
									updateSpecial ();
								}
							}
							if (hit.collider.gameObject.name == "Specialbox1" && bData.character [mData.chara [turn]].special1 != null) {
								if (mData.power [turn] >= bData.character [mData.chara [turn]].special1.cost) {
									specialTime = defaultSpecialTime;
									specialUsed = 1;
									specialMenu = false;
									mData.power[turn] -= bData.character [mData.chara [turn]].special1.cost;
									updatePower ();
									updateSpecial ();
								}
							}
							if (hit.collider.gameObject.name == "Specialexit") {
								specialMenu = false;
							}
						}
					}
					if (hit.collider.gameObject.name == "Helpexit" && touchLock == false) {
						helpMenu = false;
						touchLock = true;
					}
				}
			}
		}

		// When a reaction ends, all four panels are parked off-screen.
		if (reactTime > 0) {
			reactTime--;
			if (reactTime < 1) {
				reactPrefab [0].transform.position = new Vector3 (30f, 0.9f, -5.6f);
				reactPrefab [1].transform.position = new Vector3 (30f, 0.9f, -5.6f);
				reactPrefab [2].transform.position = new Vector3 (30f, 0.9f, -5.6f);
				reactPrefab [3].transform.position = new Vector3 (30f, 0.9f, -5.6f);
			}
			// The disappointed line appears 30 ticks into the 90-tick state-3 reaction. Text over
			// 16 or 18 characters is squeezed horizontally.
			if (reactTime == 60 && reactState == 3) {
				reactTalk [2].Write (bData.character [mData.chara [turn]].talkDisappointed, 1f);
				if (bData.character [mData.chara [turn]].talkDisappointed.Length > 16) {
					reactTalk [2].transform.localScale = new Vector3 (0.13f, 0.24f, 0.2f);
				}
				if (bData.character [mData.chara [turn]].talkDisappointed.Length > 18) {
					reactTalk [2].transform.localScale = new Vector3 (0.12f, 0.24f, 0.2f);
				}
				reactPrefab [2].transform.position = new Vector3 (8f, 0.9f, -5.6f);
				Animation anim = reactPrefab [2].GetComponentInChildren<Animation> ();
				anim.Stop ();
				screenShake = 4;
				didReact1 = true;
			}
		}

		// AI turn. After 20 ticks of waiting, the board is scored again on every tick until the
		// card is actually drawn, so the random terms are rolled again each tick, for example
		// while a reaction plays.
		if (aiTurn == true && turnWait < 1 && initTime > 50 && specialTime < 1) {
			safeChoices = 0;
			deathRisk = false;
			aiWait++;
			if (aiWait > 20) {
				// Skull chance per colour among unowned cells only. For example, 2 red skulls
				// among 8 unowned red cells gives 25. The != 0 checks leave an exhausted colour at
				// 0.
				colorRisk [0] = 0;
				colorRisk [1] = 0;
				aiFruits = 0;
				for (int i = 0; i < boardY; i++) {
					for (int j = 0; j < boardX; j++) {
						if (cardOwner [j, i] == -1) {
							colorRisk [cardColor [j, i]]++;
						}
						if (cardOwner [j, i] == turn && cardType [j, i] == 1) {
							aiFruits++;
						}
					}
				}
				if (colorRisk [0] != 0 && mData.noColor [turn] == false) {
					colorRisk [0] = Mathf.FloorToInt (100f * ((float)redSkulls / (float)colorRisk [0]));
				}
				if (colorRisk [1] != 0 && mData.noColor [turn] == false) {
					colorRisk [1] = Mathf.FloorToInt (100f * ((float)blueSkulls / (float)colorRisk [1]));
				}
				// When the AI's colours are hidden, both colours share one pooled chance, since it
				// cannot tell them apart.
				if (mData.noColor [turn] == true) {
					colorRisk [0] = Mathf.FloorToInt (100f * (((float)redSkulls + (float)blueSkulls) / ((float)colorRisk [0] + (float)colorRisk [1])));
					colorRisk [1] = colorRisk [0];
				}
				for (int i = 0; i < boardY; i++) {
					for (int j = 0; j < boardX; j++) {
						cardPrio [j, i] = 0;
					}
				}
				topPrio = -99999;
				bottomPrio = 99999;
				for (int i = 0; i < boardY; i++) {
					for (int j = 0; j < boardX; j++) {
						// Each score starts at 100 plus the character's random spread, or plus 0–9
						// after the player revealed their own hints.
						cardPrio [j, i] = 100 + Random.Range (0, bData.character [mData.chara [turn]].aiBaseRandom);
						if (aiRandomAdd < 0) {
							cardPrio [j, i] = 100 + Random.Range (0, 10);
						}
						// The edge rows and columns are hard-coded as 0 and 3 and as 0 and 7.
						// Characters that avoid edges lose 5 per edge and edge-lovers gain 3 per
						// edge, so a corner counts twice.
						if (bData.character [mData.chara [turn]].aiLikesEdge == false) {
							if (i == 0) {
								cardPrio [j, i] = cardPrio [j, i] - 5;
							}
							if (i == 3) {
								cardPrio [j, i] = cardPrio [j, i] - 5;
							}
							if (j == 0) {
								cardPrio [j, i] = cardPrio [j, i] - 5;
							}
							if (j == 7) {
								cardPrio [j, i] = cardPrio [j, i] - 5;
							}
						}
						if (bData.character [mData.chara [turn]].aiLikesEdge == true) {
							if (i == 0) {
								cardPrio [j, i] = cardPrio [j, i] + 3;
							}
							if (i == 3) {
								cardPrio [j, i] = cardPrio [j, i] + 3;
							}
							if (j == 0) {
								cardPrio [j, i] = cardPrio [j, i] + 3;
							}
							if (j == 7) {
								cardPrio [j, i] = cardPrio [j, i] + 3;
							}
						}
						// Known safe, star, fruit and skull cells get fixed bonuses. Known fruit
						// (+10000) and known skulls (−10000) outweigh every other term.
						if (cardKnow [j, i].safe [turn] == true) {
							cardPrio [j, i] = cardPrio [j, i] + 24;
							if (bData.character [mData.chara [turn]].aiDefensive == true) {
								cardPrio [j, i] = cardPrio [j, i] + 20;
							}
							if (mData.difficulty == 1) {
								cardPrio [j, i] = cardPrio [j, i] + 6;
							}
						}
						if (cardKnow [j, i].star [turn] == true) {
							cardPrio [j, i] = cardPrio [j, i] + 20;
							if (bData.character [mData.chara [turn]].aiStarChaser == true) {
								cardPrio [j, i] = cardPrio [j, i] + 1000;
							}
							if (mData.ruleSet == 2) {
								cardPrio [j, i] = cardPrio [j, i] + 50;
							}
						}
						if (cardKnow [j, i].fruit [turn] == true) {
							cardPrio [j, i] = cardPrio [j, i] + 10000;
						}
						if (cardKnow [j, i].skull [turn] == true) {
							cardPrio [j, i] = cardPrio [j, i] - 10000;
						}
						// Fruit potential is weighted ×8, ×6 or ×9 for difficulty 0, 1 or 2. Note
						// that difficulty 1 gets the smallest weight.
						if (mData.difficulty == 0) {
							cardPrio [j, i] = cardPrio [j, i] + (getFruitPotential (j, i) * 8);
						}
						if (mData.difficulty == 1) {
							cardPrio [j, i] = cardPrio [j, i] + (getFruitPotential (j, i) * 6);
						}
						if (mData.difficulty == 2) {
							cardPrio [j, i] = cardPrio [j, i] + (getFruitPotential (j, i) * 9);
						}
						if (knowFruitRow [turn] == true && getFruitPotential (j, i) > 0) {
							cardPrio [j, i] = cardPrio [j, i] + 5;
						}
						// Star potential is capped at 3 except under ruleSet 2. Star chasers
						// weight it ×3 or ×4 instead of ×1 or ×2, and difficulty 1 ignores it.
						tempx = getStarPotential (j, i);
						if (tempx > 3 && mData.ruleSet != 2) {
							tempx = 3;
						}
						if (bData.character [mData.chara [turn]].aiStarChaser == false) {
							if (mData.difficulty == 0) {
								cardPrio [j, i] = cardPrio [j, i] + tempx;
							}
							if (mData.difficulty == 2) {
								cardPrio [j, i] = cardPrio [j, i] + (tempx * 2);
							}
						} else {
							if (mData.difficulty == 0) {
								cardPrio [j, i] = cardPrio [j, i] + (tempx * 3);
							}
							if (mData.difficulty == 2) {
								cardPrio [j, i] = cardPrio [j, i] + (tempx * 4);
							}
						}
						if (mData.ruleSet == 2) {
							cardPrio [j, i] = cardPrio [j, i] + tempx;
						}
						// Cells that knownSafe accepts gain a little. Cells it rejects lose their
						// colour risk, another 100 if that risk is very high, and 14 (or 25 for
						// defensive characters) per point of skull potential.
						if (knownSafe (j, i) == true) {
							cardPrio [j, i] = cardPrio [j, i] + 1;
							if (mData.difficulty == 1) {
								cardPrio [j, i] = cardPrio [j, i] + 8;
							}
							if (bData.character [mData.chara [turn]].aiDefensive == true) {
								cardPrio [j, i] = cardPrio [j, i] + 8;
							}
						}
						if (knownSafe (j, i) == false) {
							if (bData.character [mData.chara [turn]].aiDefensive == false) {
								if (mData.difficulty != 1) {
									cardPrio [j, i] = cardPrio [j, i] - colorRisk [cardColor [j, i]];
								}
								if (colorRisk [cardColor [j, i]] > 95) {
									cardPrio [j, i] = cardPrio [j, i] - 100;
								}
								cardPrio [j, i] = cardPrio [j, i] - (getSkullPotential (j, i) * 14);
							}
							if (bData.character [mData.chara [turn]].aiDefensive == true) {
								if (mData.difficulty != 1) {
									cardPrio [j, i] = cardPrio [j, i] - (colorRisk [cardColor [j, i]] * 2);
								}
								if (colorRisk [cardColor [j, i]] > 90) {
									cardPrio [j, i] = cardPrio [j, i] - 100;
								}
								cardPrio [j, i] = cardPrio [j, i] - (getSkullPotential (j, i) * 25);
							}
						}
						// Scouting characters favour cells with many unopened neighbours.
						// Harassing characters favour cells the human seems to consider safe.
						if (bData.character [mData.chara [turn]].aiScout == true) {
							cardPrio [j, i] = cardPrio [j, i] + (getScoutPotential (j, i) / 4);
						}
						if (bData.character [mData.chara [turn]].aiHarass == true && cardAssumedSafety [j, i] > 0) {
							cardPrio [j, i] = cardPrio [j, i] + Random.Range (5, 15);
						}
						if (bData.character [mData.chara [turn]].aiExtraHarass == true && cardAssumedSafety [j, i] > 0) {
							cardPrio [j, i] = cardPrio [j, i] + 20;
						}
						// Difficulty 2 and lucky characters read the true card type for a nudge of
						// a few points. This is kept small next to the other terms.
						if (mData.difficulty == 2) {
							if (cardType [j, i] == 1) {
								cardPrio [j, i] = cardPrio [j, i] + 1;
							}
							if (cardType [j, i] == 1 && Random.Range (0, 100) > 80) {
								cardPrio [j, i] = cardPrio [j, i] + 1;
							}
							if (cardType [j, i] == 2) {
								cardPrio [j, i] = cardPrio [j, i] - Random.Range (1, 3);
							}
						}
						if (bData.character [mData.chara [turn]].aiLucky == true) {
							if (cardType [j, i] == 1) {
								cardPrio [j, i] = cardPrio [j, i] + Random.Range (0, 2);
							}
							if (cardType [j, i] == 2) {
								cardPrio [j, i] = cardPrio [j, i] - Random.Range (0, 4);
							}
							if (cardType [j, i] == 3) {
								cardPrio [j, i] = cardPrio [j, i] + Random.Range (0, 2);
							}
						}
						// Random noise that grows later in the round on difficulty 1.
						if (mData.difficulty == 0 && roundTurns > 1) {
							cardPrio [j, i] = cardPrio [j, i] + Random.Range (-4, 6);
						}
						if (mData.difficulty == 1) {
							if (roundTurns < 8) {
								cardPrio [j, i] = cardPrio [j, i] + Random.Range (-6, 12);
							}
							if (roundTurns > 7) {
								cardPrio [j, i] = cardPrio [j, i] + Random.Range (-10, 16);
							}
						}
						if (bData.character [mData.chara [turn]].aiCrazy == true) {
							cardPrio [j, i] = cardPrio [j, i] + Random.Range (-8, 8);
						}
						// Owned cells drop to −999999, removed cells to −99999 and cells blocked
						// by a restriction to −90000, in that order of strength.
						if (cardOwner [j, i] != -1) {
							cardPrio [j, i] = -999999;
						}
						if (cardType [j, i] == 4) {
							cardPrio [j, i] = -99999;
						}
						if (statusRestrict [turn] == true) {
							if (cardKnow [j, i].restrictAllow [turn] == false) {
								cardPrio [j, i] = -90000;
							}
						}
						// Counts the unowned cells knownSafe accepts; zero of them means every
						// choice is a gamble.
						if (cardOwner [j, i] == -1 && knownSafe (j, i) == true) {
							safeChoices++;
						}
						if (cardPrio [j, i] > topPrio) {
							topPrio = cardPrio [j, i];
						}
						// Tracks the worst unowned cell. When the human is under control, this
						// worst cell also becomes the card forced on them.
						if (cardType [j, i] != 4 && cardPrio [j, i] < bottomPrio && cardOwner [j, i] == -1) {
							bottomPrio = cardPrio [j, i];
							if (getSkullPotential (j, i) > 0) {
								bottomPrio = bottomPrio - 50;
							}
							if (statusControl [opponent] == true) {
								controlX = j;
								controlY = i;
							}
						}
						if (aiRandomAdd > 0) {
							cardPrio [j, i] = cardPrio [j, i] - Random.Range (0, aiRandomAdd);
						}
						// Reapplied after the noise subtraction so that owned cells stay the
						// lowest.
						if (cardOwner [j, i] != -1) {
							cardPrio [j, i] = -999999;
						}
					}
				}
				deathRisk = false;
				if (safeChoices < 1) {
					deathRisk = true;
				}
				// A skull hint on the AI's own empty card means a skull is next to it. Drawing a
				// skull ends the round, so that skull is still unowned. If only one unowned
				// neighbour is left, it must be the skull, and it loses 100.
				for (int i = 0; i < boardY; i++) {
					for (int j = 0; j < boardX; j++) {
						tempx = -1;
						tempy = -1;
						tempx2 = 0;
						if (cardOwner [j, i] == turn && cardSkullsNear [j, i] > 0) {
							for (int k = -1; k < 2; k++) {
								for (int l = -1; l < 2; l++) {
									if (i + k > -1 && i + k < boardY && j + l > -1 && j + l < boardX && cardOwner [j + l, i + k] == -1) {
										tempx = j + l;
										tempy = i + k;
										tempx2++;
									}
								}
							}
							if (tempx2 == 1) {
								cardPrio [tempx, tempy] = cardPrio [tempx, tempy] - 100;
							}
						}
					}
				}
				// Scores both specials. Either one is skipped when the AI cannot afford it or is
				// silenced, star-locked or controlled. Each specialCondition sets the score, and a
				// nearby human win adds 10 or 20.
				specialUsed = 0;
				aiSpecialPrioFinal = 0;
				for (int i = 0; i < 2; i++) {
					aiCantAffordSpecial = false;
					if (i == 0 && mData.power [turn] < bData.character [mData.chara [turn]].special0.cost) {
						aiCantAffordSpecial = true;
					}
					if (i == 1 && mData.power [turn] < bData.character [mData.chara [turn]].special1.cost) {
						aiCantAffordSpecial = true;
					}
					if (statusSilence [turn] > 0 || mData.starLock [turn] == true) {
						aiCantAffordSpecial = true;
					}
					if (statusControl [turn] == true) {
						aiCantAffordSpecial = true;
					}
					if (aiCantAffordSpecial == false) {
						aiSpecialPrio = -100;
						if (bData.character [mData.chara [turn]].specialCondition [i] == BattleDatabase.SpecialCondition.randomRare) {
							aiSpecialPrio = Random.Range (-50, 55);
						}
						if (bData.character [mData.chara [turn]].specialCondition [i] == BattleDatabase.SpecialCondition.randomFrequent) {
							aiSpecialPrio = Random.Range (0, 70);
						}
						if (bData.character [mData.chara [turn]].specialCondition [i] == BattleDatabase.SpecialCondition.always) {
							aiSpecialPrio = 100;
						}
						if (bData.character [mData.chara [turn]].specialCondition [i] == BattleDatabase.SpecialCondition.risk && deathRisk == true) {
							// The risk range grows as the best card gets worse. With topPrio 90,
							// the roll is Random.Range(0, 110).
							aiSpecialPrio = Random.Range (0, 80 + (120 - topPrio));
						}
						if (bData.character [mData.chara [turn]].specialCondition [i] == BattleDatabase.SpecialCondition.needFinalFruit && aiFruits > 1) {
							aiSpecialPrio = Random.Range (0, 100);
						}
						if (bData.character [mData.chara [turn]].specialCondition [i] == BattleDatabase.SpecialCondition.earlyRound && roundTurns < 3) {
							aiSpecialPrio = Random.Range (0, 70);
						}
						if (bData.character [mData.chara [turn]].specialCondition [i] == BattleDatabase.SpecialCondition.lateRound && roundTurns > 10) {
							aiSpecialPrio = Random.Range (10, 100);
						}
						if (bData.character [mData.chara [turn]].specialCondition [i] == BattleDatabase.SpecialCondition.knowSkull && bottomPrio < 60) {
							aiSpecialPrio = Random.Range (20, 100);
						}
						if (bData.character [mData.chara [turn]].specialCondition [i] == BattleDatabase.SpecialCondition.goodPeek && lastDrawX > -1 && lastDrawY > -1 && getScoutPotential (lastDrawX, lastDrawY) > 20) {
							aiSpecialPrio = Random.Range (-50, 58);
						}
						// riskSafeCheck only scores when the special's safe placement still has
						// unowned cells to mark, and it then becomes a risk roll when deathRisk is
						// set.
						if (bData.character [mData.chara [turn]].specialCondition [i] == BattleDatabase.SpecialCondition.riskSafeCheck) {
							aiSpecialPrio = -100;
							if (i == 0 && bData.character [mData.chara [turn]].special0.safePlacement == SpecialData.Placement.ownLine) {
								for (int j = 0; j < boardX; j++) {
									if (cardOwner [j, opponent * (boardY - 1)] == -1) {
										aiSpecialPrio = 1;
									}
								}
							}
							if (i == 0 && bData.character [mData.chara [turn]].special0.safePlacement == SpecialData.Placement.border) {
								for (int j = 0; j < boardX; j++) {
									if (cardOwner [j, 0] == -1) {
										aiSpecialPrio = 1;
									}
								}
								for (int j = 0; j < boardX; j++) {
									if (cardOwner [j, boardY - 1] == -1) {
										aiSpecialPrio = 1;
									}
								}
								for (int j = 0; j < boardY; j++) {
									if (cardOwner [0, j] == -1) {
										aiSpecialPrio = 1;
									}
								}
								for (int j = 0; j < boardY; j++) {
									if (cardOwner [boardX - 1, j] == -1) {
										aiSpecialPrio = 1;
									}
								}
							}
							if (i == 1 && bData.character [mData.chara [turn]].special1.safePlacement == SpecialData.Placement.ownLine) {
								for (int j = 0; j < boardX; j++) {
									if (cardOwner [j, opponent * (boardY - 1)] == -1) {
										aiSpecialPrio = 1;
									}
								}
							}
							if (i == 1 && bData.character [mData.chara [turn]].special1.safePlacement == SpecialData.Placement.border) {
								for (int j = 0; j < boardX; j++) {
									if (cardOwner [j, 0] == -1) {
										aiSpecialPrio = 1;
									}
								}
								for (int j = 0; j < boardX; j++) {
									if (cardOwner [j, boardY - 1] == -1) {
										aiSpecialPrio = 1;
									}
								}
								for (int j = 0; j < boardY; j++) {
									if (cardOwner [0, j] == -1) {
										aiSpecialPrio = 1;
									}
								}
								for (int j = 0; j < boardY; j++) {
									if (cardOwner [boardX - 1, j] == -1) {
										aiSpecialPrio = 1;
									}
								}
							}

							if (aiSpecialPrio == 1 && deathRisk == true) {
								aiSpecialPrio = Random.Range (0, 80 + (120 - topPrio));
							}
						}
						if (bData.character [mData.chara [turn]].specialCondition [i] == BattleDatabase.SpecialCondition.secondTurn && roundTurns == 2) {
							aiSpecialPrio = Random.Range (0, 90);
						}
						if (bData.character [mData.chara [turn]].specialCondition [i] == BattleDatabase.SpecialCondition.secondTurnColor && roundTurns == 2 && mData.noColor [opponent] == false) {
							aiSpecialPrio = Random.Range (0, 100);
						}
						if (bData.character [mData.chara [turn]].specialCondition [i] == BattleDatabase.SpecialCondition.goodRestrict && lastDrawX > -1 && lastDrawY > -1) {
							aiSpecialPrio = Random.Range (20, 45);
							for (int j = -1; j < 2; j++) {
								for (int k = -1; k < 2; k++) {
									if (j + lastDrawY > -1 && j + lastDrawY < boardY && k + lastDrawX > -1 && k + lastDrawX < boardX) {
										if (getSkullPotential (k + lastDrawX, j + lastDrawY) == 1) {
											aiSpecialPrio = aiSpecialPrio + 5;
										}
										if (getSkullPotential (k + lastDrawX, j + lastDrawY) > 1) {
											aiSpecialPrio = aiSpecialPrio + 10;
										}
									}
								}
							}
						}
						if (bData.character [mData.chara [turn]].specialCondition [i] == BattleDatabase.SpecialCondition.hasManyStars) {
							if (stars [turn] == 1) {
								aiSpecialPrio = Random.Range (0, 70);
							}
							if (stars [turn] > 1) {
								aiSpecialPrio = Random.Range (20, 90);
							}
						}
						if (bData.character [mData.chara [turn]].specialCondition [i] == BattleDatabase.SpecialCondition.goodHaunt && graveX > -1 && graveY > -1 && aiHaunt == false && cardType [graveX, graveY] < 4 && cardOwner[graveX, graveY] != turn) {
							aiSpecialPrio = Random.Range (0, 70);
						}
						if (mData.score[opponent] > mData.scoreLimit - 6) {
							aiSpecialPrio += 10;
						}
						if (mData.score[opponent] > mData.scoreLimit - 4) {
							aiSpecialPrio += 10;
						}
						// The final score starts at 0, so only positive scores are kept. A strict
						// greater-than keeps special0 on a tie.
						if (aiSpecialPrio > aiSpecialPrioFinal) {
							aiSpecialPrioFinal = aiSpecialPrio;
							specialUsed = i;
						}
					}
				}
				// A reaction this round, silence or star lock cancels the AI's special.
				if (didReact1 == true || didReact2 == true) {
					aiSpecialPrioFinal = -100;
				}
				if (statusSilence [turn] > 0 || mData.starLock [turn] == true) {
					aiSpecialPrioFinal = -100;
				}
				// The special fires only above 50. Silence 1 stops a second cast this turn and
				// expires when the AI's next turn starts.
				if (aiSpecialPrioFinal > 50) {
					if (specialUsed == 0) {
						if (mData.power [turn] >= bData.character [mData.chara [turn]].special0.cost) {
							specialTime = defaultSpecialTime;
							specialUsed = 0;
							specialMenu = false;
							mData.power[turn] -= bData.character [mData.chara [turn]].special0.cost;
							updatePower ();
							updateSpecial ();
							statusSilence [turn] = 1;
						}
					}
					if (specialUsed == 1) {
						if (mData.power [turn] >= bData.character [mData.chara [turn]].special1.cost) {
							specialTime = defaultSpecialTime;
							specialUsed = 1;
							specialMenu = false;
							mData.power[turn] -= bData.character [mData.chara [turn]].special1.cost;
							updatePower ();
							updateSpecial ();
							statusSilence [turn] = 1;
						}
					}
					statusSilence [turn] = 1;
				}
				// Fear pose: shown once per round, when no safe choice exists and the best score
				// is below the character's fearThreshold.
				if (reactState == 0 && didReact2 == false && specialTime < 1 && topPrio < bData.character [mData.chara [turn]].fearThreshold && deathRisk) {
					reactPrefab [1].transform.position = new Vector3 (8f, 0.9f, -5.6f);
					Animation anim = reactPrefab [1].GetComponentInChildren<Animation> ();
					anim.Stop ();
					anim.Play ("appear3");
					reactState = 2;
					reactTime = 70;
					if (bData.character [mData.chara [turn]].mildFear == false) {
						screenShake = 4;
					}
					didReact2 = true;
				}
				// specialTime never drops below 0, so the pick is reset and recomputed on every
				// evaluation.
				if (specialTime > -1) {
					aiPickedCard = false;
				}
				// Takes the highest score. Because of the >= comparison, a tie goes to the later
				// cell in row-major order.
				if (aiPickedCard == false && specialTime < 1) {
					aiCardX = 0;
					aiCardY = 0;
					for (int i = 0; i < boardY; i++) {
						for (int j = 0; j < boardX; j++) {
							if (cardPrio [j, i] >= cardPrio [aiCardX, aiCardY]) {
								aiCardX = j;
								aiCardY = i;
								aiPickedCard = true;
							}
						}
					}
				}
				// A controlled AI must take the card the human named.
				if (statusControl [turn] == true) {
					aiCardX = controlX;
					aiCardY = controlY;
				}
				// Confident line, at most once per round: when the AI already holds two fruits and
				// the chosen cell's fruit potential is above 1, with a roll above 40 (59 of 100
				// values). Its 60-tick reactTime delays the draw.
				if (reactState == 0 && aiPickedCard == true && didReact1 == false && aiCardX > -1 && aiCardY > -1 && specialTime < 1 && aiFruits == 2 && getFruitPotential (aiCardX, aiCardY) > 1 && Random.Range (0, 100) > 40) {
					specialTime = 0;
					reactTalk [0].Write (bData.character [mData.chara [turn]].talkCertain, 1f);
					if (bData.character [mData.chara [turn]].talkCertain.Length > 16) {
						reactTalk [0].transform.localScale = new Vector3 (0.13f, 0.24f, 0.2f);
					}
					if (bData.character [mData.chara [turn]].talkCertain.Length > 18) {
						reactTalk [0].transform.localScale = new Vector3 (0.12f, 0.24f, 0.2f);
					}
					reactPrefab [0].transform.position = new Vector3 (8f, 0.9f, -5.6f);
					Animation anim = reactPrefab [0].GetComponentInChildren<Animation> ();
					anim.Stop ();
					anim.Play ("appear1");
					reactState = 1;
					reactTime = 60;
					screenFlash = 6;
					screenShake = 4;
					didReact1 = true;
				}
				// Marks the card forced on the human on player 0's board, once per control effect.
				if (statusControl [opponent] == true && controlX > -1 && placedVortex == false) {
					GameObject fxObj = Instantiate (fx [9], cardObj [controlX, controlY].transform.position, Quaternion.identity);
					fxObj.transform.parent = cardObj [controlX, controlY].transform;
					fxObj.transform.Translate (-0.02f, 0.012f, -6f);
					GameObject fxObj2 = Instantiate (fx [0], cardObj [controlX, controlY].transform.position, Quaternion.identity);
					fxObj2.transform.parent = cardObj [controlX, controlY].transform;
					fxObj2.transform.Translate (-0.02f, 0.012f, -2f);
					placedVortex = true;
				}
				// The AI draws. A non-skull card is replaced by the colour's index-4 prefab, and
				// the AI records the card's type and its own sense value in cardKnow. No hint
				// icons are shown for it.
				if (aiPickedCard == true && reactTime < 1 && aiCardX > -1 && aiCardY > -1 && cardOwner [aiCardX, aiCardY] == -1) {
					if (cardType [aiCardX, aiCardY] != 2) {
						tempx = 4;
						if (cardColor [aiCardX, aiCardY] == 1) {
							tempx += 5;
						}
						GameObject aiCard = Object.Instantiate (cardPrefab [tempx], cardFolder.transform.position, Quaternion.identity);
						aiCard.transform.parent = cardFolder.transform.root;
						aiCard.transform.localEulerAngles = new Vector3 (270f, 0f, 0f);
						aiCard.transform.position = new Vector3 (aiCardX * 1.6f, aiCardY * -2.1f, 0f);
						if (mData.ruleSet == 4) {
							aiCard.transform.localScale = new Vector3 (0.9f, 0.8f, 0.8f);
							aiCard.transform.position = new Vector3 (aiCardX * 1.4f, aiCardY * -1.7f, 0f);
						}
						cardKnow [aiCardX, aiCardY].sense [turn] = playerSense [turn];	
						if (cardType [aiCardX, aiCardY] == 1) {
							cardKnow [aiCardX, aiCardY].fruit [turn] = true;
						}
						if (cardType [aiCardX, aiCardY] == 2) {
							cardKnow [aiCardX, aiCardY].skull [turn] = true;
						}
						if (cardType [aiCardX, aiCardY] == 3) {
							cardKnow [aiCardX, aiCardY].star [turn] = true;
						}
						if (mData.noColor [0] == false && mData.ruleSet > 0) {
							Renderer renderComponent = aiCard.GetComponentInChildren<Renderer> ();
							if (renderComponent != null) {
								renderComponent.material = cardMat [2 + mData.ruleSet];
							}
						}
						if (mData.noColor [0] == true) {
							Renderer renderComponent = aiCard.GetComponentInChildren<Renderer> ();
							if (renderComponent != null) {
								renderComponent.material = cardMat [1];
							}
						}
						UnityEngine.Object.Destroy (cardObj [aiCardX, aiCardY]);
						cardObj [aiCardX, aiCardY] = aiCard;						
						if (mData.ruleSet == 2 && cardType [aiCardX, aiCardY] == 3) {
							GameObject fxObj = Object.Instantiate (fx [4], cardObj [aiCardX, aiCardY].transform.position, Quaternion.identity);
							fxObj.transform.parent = cardObj [aiCardX, aiCardY].transform;
							fxObj.transform.Translate (-0.02f, 0.012f, -2f);
							GameObject fxObj2 = Object.Instantiate (fx [10], cardObj [aiCardX, aiCardY].transform.position, Quaternion.identity);
							fxObj2.transform.parent = cardObj [aiCardX, aiCardY].transform;
							fxObj2.transform.Translate (-0.02f, 0.012f, -2f);
						}
						lastDrawX = aiCardX;
						lastDrawY = aiCardY;
						if (cardType [aiCardX, aiCardY] == 3) {
							stars [turn]++;
						}
					}
					Sound.Play ("HiddenFlip", 1f, 0.1f);
					// A skull plays the flip. If knownSafe had accepted that cell, the warning
					// logs the rule that did so.
					if (cardType [aiCardX, aiCardY] == 2) {
						Animation anim = cardObj [aiCardX, aiCardY].GetComponentInChildren<Animation> ();
						anim.Play ("flip");
						Sound.Play ("Skull", 0.8f, 0.3f);
						if (knownSafe (aiCardX, aiCardY) == true) {
							Debug.Log ("WARNING: SUPPOSEDLY KNOWN SAFE CARD WAS A SKULL (" + safeReason + ")");
						}
					}
					if (bData.character [mData.chara [turn]].powerType == 1 && cardType [aiCardX, aiCardY] == 3) {
						gotPower = true;
					}
					if (bData.character [mData.chara [turn]].powerType == 2 && cardType [aiCardX, aiCardY] == 1) {
						gotPower = true;
					}
					if (bData.character [mData.chara [turn]].powerType == 3 && cardType [aiCardX, aiCardY] == 2) {
						gotPower = true;
					}
					cardOwner [aiCardX, aiCardY] = turn;
					turnWait = 20;
					// A confident line followed by a non-fruit card switches to the disappointed
					// state for 90 ticks.
					if (reactState == 1 && cardType [aiCardX, aiCardY] != 1) {
						reactState = 3;
						reactTime = 90;
					}
				}
			}
		}
		// Post-draw countdown. It pauses while a reaction or special runs.
		if (turnWait > 0 && reactTime < 1 && specialTime < 1) {
			turnWait--;
			if (turnWait == 5 && gotPower == true) {
				gainPower ();
			}
			// At 10, fruit owned by each player is counted; three or more wins, and each winning
			// fruit gets an effect on the mover's board copy. A fruit win restarts turnWait at
			// 320, so the skull check just below cannot also fire in the same tick.
			if (turnWait == 10) {
				points [0] = 0;
				points [1] = 0;
				for (int i = 0; i < boardY; i++) {
					for (int j = 0; j < boardX; j++) {
						if (cardType [j, i] == 1 && cardOwner [j, i] > -1) {
							points [cardOwner [j, i]]++;
						}
					}
				}
				tempx = -1;
				if (points [0] > 2) {
					tempx = 0;
				}
				if (points [1] > 2) {
					tempx = 1;
				}
				if (tempx > -1) {
					for (int i = 0; i < boardY; i++) {
						for (int j = 0; j < boardX; j++) {
							if (cardType [j, i] == 1 && cardOwner [j, i] == tempx) {
								GameObject fxObj = Object.Instantiate (fx [0], transform.position, Quaternion.identity);
								fxObj.transform.parent = transform.root;
								if (mData.difficulty != 3) {
									fxObj.transform.position = cardObj [j, i].transform.position;
								}
								if (mData.difficulty == 3) {
									fxObj.transform.position = cardObj [j + (turn * 10), i + (turn * 6)].transform.position;
								}
								fxObj.transform.Translate (0f, 0f, -1f);
							}
						}
					}
					winner = tempx;
					winType = 0;
					turnWait = 320;
				}
			}
			// Any owned skull hands the win to the other player with winType 1. Its cell is saved
			// in MainData as the next round's grave.
			if (turnWait == 10) {
				for (int i = 0; i < boardY; i++) {
					for (int j = 0; j < boardX; j++) {
						if (cardType [j, i] == 2 && cardOwner [j, i] > -1) {
							mData.graveX = j;
							mData.graveY = i;
							winner = 0;
							if (cardOwner [j, i] == 0) {
								winner = 1;
							}
							winType = 1;
							turnWait = 320;
						}
					}
				}
			}
			// Turn end. The mover's restriction ends. A pending restriction on the next player is
			// built from the unowned cells around restrictX/Y, and it is lifted if there are none.
			if (turnWait < 1) {
				statusRestrict [turn] = false;
				if (statusRestrict [opponent] == true) {
					for (int i = 0; i < boardY; i++) {
						for (int j = 0; j < boardX; j++) {
							cardKnow [j, i].restrictAllow [opponent] = false;
						}
					}
					tempx = 0;
					if (restrictX > -1 && restrictY > -1) {
						if (opponent == 0 || mData.difficulty == 3) {
							statusRestrict [opponent] = true;
							restrictFx = Object.Instantiate (fx [13], cardObj [restrictX + (opponent * 10), restrictY + (opponent * 6)].transform.position, Quaternion.identity);
							restrictFx.transform.parent = cardObj [restrictX + (opponent * 10), restrictY + (opponent * 6)].transform;
							restrictFx.transform.Translate (-0.02f, 0.012f, -2f);
						}
						for (int i = -1; i < 2; i++) {
							for (int j = -1; j < 2; j++) {
								if (restrictX + j > -1 && restrictX + j < boardX && restrictY + i > -1 && restrictY + i < boardY && cardOwner [restrictX + j, restrictY + i] == -1) {
									tempx++;
									if (opponent == 0 || mData.difficulty == 3) {
										GameObject restrictFx2 = Object.Instantiate (fx [12], cardObj [restrictX + j + (opponent * 10), restrictY + i + (opponent * 6)].transform.position, Quaternion.identity);
										restrictFx2.transform.parent = restrictFx.transform;
										restrictFx2.transform.Translate (-0.02f, 0.012f, -2f);
										restrictFx2.layer = 9 + opponent;
									}
									cardKnow [restrictX + j, restrictY + i].restrictAllow [opponent] = true;
								}
							}
						}
					}
					if (tempx < 1) {
						statusRestrict [opponent] = false;
						if (opponent == 0 || mData.difficulty == 3) {
							Object.Destroy (restrictFx);
						}
					}
				}
				// roundTurns counts full rounds: it increases each time the turn returns to player
				// 0.
				turn++;
				if (turn > 1) {
					turn = 0;
					roundTurns++;
				}
				if (mData.difficulty == 3 && splitScreen == false) {
					switchTime = 1;
				}
				// The new mover's silence drops by one here, which is why silence values are
				// stored as turns + 1.
				statusSilence [turn]--;

				reactRenderer [0].material = charMat [4 + turn];
				reactRenderer [1].material = charMat [4 + turn];
				reactRenderer [2].material = charMat [4 + turn];
				reactTime = 0;
				reactState = 0;
				aiPickedCard = false;
				aiCardX = -1;
				aiCardY = -1;
				gotPower = false;
				updateSpecial ();
				updatePower ();
			}
			// Result sequence, counting down from 320: 311 resets the fade, 310 computes the
			// score, 309–281 shrink the hint icons, 300 shakes on a skull win, 210–205 bring in
			// the panel and flash, 200 shows the result card, 185 to 157 show the star cards and
			// digits, even ticks below 155 add the points, 129–101 wait for a click, and 100
			// reloads.
			if (turnWait == 311) {
				fadeS = 1f;
			}
			if (turnWait < 310 && turnWait > 280) {
				fadeS -= 0.05f;
				if (fadeS < 0.05f) {
					fadeS = 0f;
				}
				senselist = cardFolder.GetComponentsInChildren<SenseData> ();
				foreach (SenseData result in senselist) {
					result.transform.localScale = new Vector3 (fadeS, fadeS, fadeS);
				}
			}
			if (turnWait == 300 && winType == 1) {
				screenShake = 14;
			}
			if (turnWait == 210) {
				battleGui [3].transform.position = new Vector3 (0f, 0f, -6f);
				battleGui [5].transform.localScale = new Vector3 (54f, 0.1f, 10f);
				vAnim1 = 0.1f;
				battleGui [4].transform.localPosition = new Vector3 (6f, -3.65f, -3.97f);
				vAnim2 = 0f;
				Sound.Play ("Points", 1f, 0f);
			}
			if (turnWait < 210) {
				if (vAnim1 < 3.1f) {
					vAnim1 += 0.3f;
					battleGui [5].transform.localScale = new Vector3 (54f, vAnim1, 10f);
				}
				if (vAnim2 < 1f) {
					vAnim2 += 0.06f;
					if (vAnim2 > 1f) {
						vAnim2 = 1f;
					}
					battleGui [4].transform.localPosition = new Vector3 (Mathf.SmoothStep (6f, 9.7f, vAnim2), -3.65f, -3.97f);
				}
			}
			if (turnWait == 205) {
				screenFlash = 6;
			}
			if (turnWait == 200) {
				tempx = 1;
				if (winType == 1) {
					tempx = 2;
				}
				GameObject winCard = Object.Instantiate (cardPrefab [(winner * 5) + tempx], transform.position, Quaternion.identity);
				winCard.transform.localEulerAngles = new Vector3 (270f, 0f, 0f);
				winCard.transform.position = new Vector3 (0.3f, -3.1f, -10f);
				winCard.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
				Animation anim = winCard.GetComponentInChildren<Animation> ();
				if (mData.ruleSet > 0) {
					Renderer renderComponent = winCard.GetComponentInChildren<Renderer> ();
					if (renderComponent != null) {
						renderComponent.material = cardMat [2 + mData.ruleSet];
					}
				}
				anim.Play ("flip");
				Sound.Play ("Flip", 1f, 0f);
			}
			if (turnWait == 185) {
				scoreDigit [4].gameObject.layer = 0;
				if (winType == 1) {
					scoreDigit [4].SetGfxFrame (1, false, false, true);
				}
			}
			if (turnWait == 180 && winnerStars > 0) {
				GameObject starCard = Object.Instantiate (cardPrefab [(winner * 5) + 3], transform.position, Quaternion.identity);
				starCard.transform.localEulerAngles = new Vector3 (270f, 0f, 0f);
				starCard.transform.position = new Vector3 (3.2f, -3.1f, -10f);
				starCard.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
				Animation anim = starCard.GetComponentInChildren<Animation> ();
				if (mData.ruleSet > 0) {
					Renderer renderComponent = starCard.GetComponentInChildren<Renderer> ();
					if (renderComponent != null) {
						renderComponent.material = cardMat [2 + mData.ruleSet];
					}
				}
				anim.Play ("flip");
				Sound.Play ("Flip", 1f, 0f);
			}
			if (turnWait == 165 && winnerStars == 1) {
				scoreDigit [5].gameObject.layer = 0;
				scoreDigit [5].SetGfxFrame (0, false, false, true);
				if (mData.ruleSet == 2) {
					scoreDigit [5].SetGfxFrame (1, false, false, true);
				}
			}
			if (turnWait == 172 && winnerStars > 1) {
				GameObject starCard = Object.Instantiate (cardPrefab [(winner * 5) + 3], transform.position, Quaternion.identity);
				starCard.transform.localEulerAngles = new Vector3 (270f, 0f, 0f);
				starCard.transform.position = new Vector3 (4.6f, -3.1f, -10.2f);
				starCard.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
				Animation anim = starCard.GetComponentInChildren<Animation> ();
				if (mData.ruleSet > 0) {
					Renderer renderComponent = starCard.GetComponentInChildren<Renderer> ();
					if (renderComponent != null) {
						renderComponent.material = cardMat [2 + mData.ruleSet];
					}
				}
				anim.Play ("flip");
				Sound.Play ("Flip", 1f, 0f);
			}
			if (turnWait == 157 && winnerStars > 1) {
				scoreDigit [5].gameObject.layer = 0;
				scoreDigit [5].SetGfxFrame (2, false, false, true);
				if (mData.ruleSet == 2) {
					scoreDigit [5].SetGfxFrame (3, false, false, true);
				}
				scoreDigit [5].transform.localPosition = new Vector3 (6.2f, -3.1f, -3.56f);
			}
			// Points: 3 for a fruit win or 4 for a skull win, plus 2 or 5 for one or two of the
			// winner's stars (6 or 14 under ruleSet 2). A skull win with two stars under ruleSet 2
			// scores 4 + 14 = 18.
			if (turnWait == 310) {
				winnerScore = 3;
				if (winType == 1) {
					winnerScore = 4;
				}
				winnerStars = 0;
				for (int i = 0; i < boardY; i++) {
					for (int j = 0; j < boardX; j++) {
						if (cardType [j, i] == 3 && cardOwner [j, i] == winner) {
							winnerStars++;
						}
					}
				}
				if (mData.ruleSet != 2) {
					if (winnerStars == 1) {
						winnerScore += 2;
					}
					if (winnerStars == 2) {
						winnerScore += 5;
					}
				}
				if (mData.ruleSet == 2) {
					if (winnerStars == 1) {
						winnerScore += 6;
					}
					if (winnerStars == 2) {
						winnerScore += 14;
					}
				}
				Renderer renderComponent = battleGui [4].GetComponentInChildren<Renderer> ();
				if (renderComponent != null) {
					renderComponent.material = charMat [winner];
				}
				if (winType == 99) {
					turnWait = 211;
				}
			}
			// Counts the points in faster while many remain. For 18 points, the ticks add 3, 3, 2
			// and 2 (down to 8 left), then 1 per tick.
			if (turnWait < 155 && turnWait % 2 == 0 && winnerScore > 0) {
				if (winnerScore > 13) {
					mData.score [winner]++;
					winnerScore--;
				}
				if (winnerScore > 9) {
					mData.score [winner]++;
					winnerScore--;
				}
				if (winnerScore > 0) {
					mData.score [winner]++;
					winnerScore--;
				}
				for (int i = 0; i < 2; i++) {
					if (mData.score [i] < 10) {
						scoreDigit [i * 2].SetGfxFrame (0, false, false, true);
						scoreDigit [i * 2 + 1].SetGfxFrame (mData.score [i], false, false, true);
					}
					if (mData.score [i] > 9) {
						scoreDigit [i * 2].SetGfxFrame (mData.score [i] / 10, false, false, true);
						scoreDigit [i * 2 + 1].SetGfxFrame (mData.score [i] % 10, false, false, true);
					}
				}
			}
			// Holds turnWait at 120 until a click. Below the score limit the click jumps to 100
			// for the next round; at or above the limit it leaves the battle.
			if (turnWait < 130 && turnWait > 100) {
				turnWait = 120;
				if (Input.GetMouseButton (0) == true && mData.score [winner] < mData.scoreLimit) {
					turnWait = 100;
				}
				if (Input.GetMouseButton (0) == true && mData.score [winner] >= mData.scoreLimit) {
					endBattle ();
				}
			}
			// The winner's colour loss and star lock do not carry into the next round; the loser's
			// do. Split screen stores difficulty 4 again so that Start rebuilds both cameras.
			if (turnWait == 100) {
				mData.noColor [winner] = false;
				mData.starLock [winner] = false;
				if (splitScreen == false) {
					SceneManager.LoadScene ("Battle");
				}
				if (splitScreen == true) {
					mData.difficulty = 4;
					SceneManager.LoadScene ("SplitBattle");
				}
			}
		} 
		// Special sequence. At 199 it picks the data from specialUsed. During a handover replay,
		// specialTurn is the opponent, since the turn has already passed.
		if (specialTime > 0) {
			specialTurn = turn;
			if (delayTime > 0) {
				specialTurn = opponent;
			}
			specialTime--;
			if (specialTime == defaultSpecialTime - 1) {
				if (specialUsed == 0) {
					sp = bData.character [mData.chara [specialTurn]].special0;
				}
				if (specialUsed == 1) {
					sp = bData.character [mData.chara [specialTurn]].special1;
				}
				Sound.Play ("SpellReveal", 1f, 0f);
			}
			// Big specials spawn the character's full-screen prefab, scale it from 1.2 down to 1.0
			// over ticks 189–186, hold it until 40, jump to 30 and destroy it there. Without a
			// prefab, specialTime is set to 0 and the sequence stops before tick 29.
			if (sp.big == true) {
				if (specialTime == defaultSpecialTime - 1) {
					charMat [2].mainTexture = Resources.Load ("Special/" + bData.character [mData.chara [specialTurn]].gfxName + "_special") as Texture;
					specialGfx = Object.Instantiate (bData.character [mData.chara [specialTurn]].specialPrefab, new Vector3 (100f, 100f, 100f), Quaternion.identity);
					if (specialGfx == null) {
						specialTime = 0;
					} else {
						specialGfx.textTitle.Write (sp.name, 1f);
						specialGfx.textDesc.Write (sp.description, 1f);
					}
					if (delayTime > 0) {
						specialTime = defaultSpecialTime - 10;
					}
				}
				if (specialTime == defaultSpecialTime - 10) {
					specialPan = 5.6f;
					specialScale = 1.2f;
					if (specialGfx != null) {
						specialGfx.transform.position = new Vector3 (specialPan, -2.6f, 0f);
						specialGfx.transform.localScale = new Vector3 (specialScale, specialScale, specialScale);
					}
					screenShake = 8;
					screenFlash = 6;
				}
				if (specialTime > defaultSpecialTime - 61 && specialTime < defaultSpecialTime - 10) {
					specialScale -= 0.05f;
					if (specialScale < 1f) {
						specialScale = 1f;
					}
					specialGfx.transform.localScale = new Vector3 (specialScale, specialScale, specialScale);
				}
				if (specialTime == 40) {
					specialTime = 30;
				}
				if (specialTime == 30) {
					Object.Destroy (specialGfx.gameObject);
					screenFlash = 6;
				}
			}
			// Small specials use reaction panel 3 as a caption from tick 190 to 110, then jump to
			// 30.
			if (sp.big == false) {
				if (specialTime == defaultSpecialTime - 5) {
					reactRenderer [3].material = charMat [4 + specialTurn];
				}
				if (specialTime == defaultSpecialTime - 10) {
					reactTalk [3].Write (sp.name, 1f);
					reactTalk [4].Write (sp.description, 1f);
					reactPrefab [3].transform.position = new Vector3 (5.6f, -1.4f, -5.6f);
					Animation anim = reactPrefab [3].GetComponentInChildren<Animation> ();
					anim.Stop ();
					anim.Play ("appear1");
					screenShake = 8;
					screenFlash = 6;
				}
				if (specialTime == defaultSpecialTime - 90) {
					reactPrefab [3].transform.position = new Vector3 (30f, -1.4f, -5.6f);
					specialTime = 30;
				}
			}
			// Effects apply once at tick 29, and never during a handover replay, where delayTime
			// is still running.
			if (specialTime == 29 && delayTime < 1) {
				delaySpecial = true;
				statusSilence [turn] = 1;
				// Each added safe marker picks a random candidate: an unowned, not yet safe,
				// non-skull cell that fits the placement rule. ownLine is the caster's back row,
				// and the near* rules use the true counts.
				if (sp.addSafes > 0) {
					for (int i = 0; i < sp.addSafes; i++) {
						for (int j = 0; j < 100; j++) {
							cardList [j, 0] = -1;
							cardList [j, 1] = -1;
						}
						cardListMax = 0;
						for (int j = 0; j < boardY; j++) {
							for (int k = 0; k < boardX; k++) {
								if (cardOwner [k, j] == -1 && cardKnow [k, j].safe [turn] == false && cardType [k, j] != 2) {
									if (sp.safePlacement == SpecialData.Placement.any) {
										cardList [cardListMax, 0] = k;
										cardList [cardListMax, 1] = j;
										cardListMax++;
									}
									if (sp.safePlacement == SpecialData.Placement.ownLine && j == (boardY - 1) - (turn * (boardY - 1))) {
										cardList [cardListMax, 0] = k;
										cardList [cardListMax, 1] = j;
										cardListMax++;
									}
									if (sp.safePlacement == SpecialData.Placement.border) {
										if (k == 0 || k == boardX - 1 || j == 0 || j == boardY - 1) {
											cardList [cardListMax, 0] = k;
											cardList [cardListMax, 1] = j;
											cardListMax++;
										}
									}
									if (sp.safePlacement == SpecialData.Placement.center && k != 0 && k != boardX - 1 && j != 0 && j != boardY - 1) {
										cardList [cardListMax, 0] = k;
										cardList [cardListMax, 1] = j;
										cardListMax++;
									}
									if (sp.safePlacement == SpecialData.Placement.nearFruit && trueCardFruitsNear [k, j] > 0) {
										cardList [cardListMax, 0] = k;
										cardList [cardListMax, 1] = j;
										cardListMax++;
									}
									if (sp.safePlacement == SpecialData.Placement.nearSkull && trueCardSkullsNear [k, j] > 0) {
										cardList [cardListMax, 0] = k;
										cardList [cardListMax, 1] = j;
										cardListMax++;
									}
									if (sp.safePlacement == SpecialData.Placement.nearStar && trueCardStarsNear [k, j] > 0) {
										cardList [cardListMax, 0] = k;
										cardList [cardListMax, 1] = j;
										cardListMax++;
									}
									if (sp.safePlacement == SpecialData.Placement.nearSomething && cardType [k, j] == 0) {
										if (trueCardFruitsNear [k, j] > 0 || trueCardSkullsNear [k, j] > 0 || trueCardStarsNear [k, j] > 0) {
											cardList [cardListMax, 0] = k;
											cardList [cardListMax, 1] = j;
											cardListMax++;
										}
									}
									// nearNothing rejects a cell when any cell in its 3 × 3 block,
									// itself included, is fruit, skull or star, marking the entry
									// −2. The break leaves only the inner loop, but the mark
									// remains set.
									if (sp.safePlacement == SpecialData.Placement.nearNothing) {
										cardList [cardListMax, 0] = -1;
										for (int l = -1; l < 2; l++) {
											for (int m = -1; m < 2; m++) {
												if (k + m > -1 && k + m < boardX && j + l > -1 && j + l < boardY) {
													if (cardType [k + m, j + l] == 1 || cardType [k + m, j + l] == 2 || cardType [k + m, j + l] == 3) {
														cardList [cardListMax, 0] = -2;
														break;
													}
												}
											}
										}
										if (cardList [cardListMax, 0] > -2) {
											cardList [cardListMax, 0] = k;
											cardList [cardListMax, 1] = j;
											cardListMax++;
										}
									}
									// nearOpponent accepts a cell that touches any card the
									// opponent owns.
									if (sp.safePlacement == SpecialData.Placement.nearOpponent) {
										for (int l = -1; l < 2; l++) {
											for (int m = -1; m < 2; m++) {
												if (k + m > -1 && k + m < boardX && j + l > -1 && j + l < boardY && cardOwner [k + m, j + l] == opponent) {
													cardList [cardListMax, 0] = k;
													cardList [cardListMax, 1] = j;
													break;
												}
											}
										}
										if (cardList [cardListMax, 0] > -1) {
											cardListMax++;
										}
									}
								}
							}
						}
						// A marker is only shown on the caster's own board. An AI caster gets the
						// knowledge without any visual.
						if (cardListMax > 0) {
							tempx = Random.Range (0, cardListMax);
							if (turn == 0 || mData.difficulty == 3) {
								GameObject fxObj = Object.Instantiate (fx [1], cardObj [cardList [tempx, 0] + (turn * 10), cardList [tempx, 1] + (turn * 6)].transform.position, Quaternion.identity);
								fxObj.transform.parent = cardObj [cardList [tempx, 0] + (turn * 10), cardList [tempx, 1] + (turn * 6)].transform;
								fxObj.layer = 9 + turn;
								fxObj.transform.Translate (0f, -0.2f, -1f);
							}
							cardKnow [cardList [tempx, 0], cardList [tempx, 1]].safe [turn] = true;
						}
					}
				}
				// Reveals random fruit the caster does not know and does not own; with unpicked
				// set, only unowned ones. Stars below follow the same rule, while skulls only need
				// to be unknown.
				if (sp.senseFruits > 0) {
					for (int i = 0; i < sp.senseFruits; i++) {
						for (int j = 0; j < 100; j++) {
							cardList [j, 0] = -1;
							cardList [j, 1] = -1;
						}
						cardListMax = 0;
						for (int j = 0; j < boardY; j++) {
							for (int k = 0; k < boardX; k++) {
								if (cardType [k, j] == 1 && cardKnow [k, j].fruit [turn] == false && cardOwner [k, j] != turn) {
									if (sp.unpicked == false || cardOwner [k, j] == -1) {
										cardList [cardListMax, 0] = k;
										cardList [cardListMax, 1] = j;
										cardListMax++;
									}
								}
							}
						}
						if (cardListMax > 0) {
							tempx = Random.Range (0, cardListMax);
							cardKnow [cardList [tempx, 0], cardList [tempx, 1]].fruit [turn] = true;
							if (turn == 0 || mData.difficulty == 3) {
								GameObject fxObj = Object.Instantiate (fx [2], cardObj [cardList [tempx, 0] + (turn * 10), cardList [tempx, 1] + (turn * 6)].transform.position, Quaternion.identity);
								fxObj.transform.parent = cardObj [cardList [tempx, 0] + (turn * 10), cardList [tempx, 1] + (turn * 6)].transform;
								fxObj.transform.Translate (-0.02f, 0.012f, -2f);
								fxObj.layer = 9 + turn;
							}
						}
					}
				}
				if (sp.senseSkulls > 0) {
					for (int i = 0; i < sp.senseSkulls; i++) {
						for (int j = 0; j < 100; j++) {
							cardList [j, 0] = -1;
							cardList [j, 1] = -1;
						}
						cardListMax = 0;
						for (int j = 0; j < boardY; j++) {
							for (int k = 0; k < boardX; k++) {
								if (cardType [k, j] == 2 && cardKnow [k, j].skull [turn] == false) {
									cardList [cardListMax, 0] = k;
									cardList [cardListMax, 1] = j;
									cardListMax++;
								}
							}
						}
						if (cardListMax > 0) {
							tempx = Random.Range (0, cardListMax);
							cardKnow [cardList [tempx, 0], cardList [tempx, 1]].skull [turn] = true;
							if (turn == 0 || mData.difficulty == 3) {
								GameObject fxObj = Object.Instantiate (fx [3], cardObj [cardList [tempx, 0] + (turn * 10), cardList [tempx, 1] + (turn * 6)].transform.position, Quaternion.identity);
								fxObj.transform.parent = cardObj [cardList [tempx, 0] + (turn * 10), cardList [tempx, 1] + (turn * 6)].transform;
								fxObj.transform.Translate (-0.02f, 0.012f, -2f);
								fxObj.layer = 9 + turn;
							}
						}
					}
				}
				if (sp.senseStars > 0) {
					for (int i = 0; i < sp.senseStars; i++) {
						for (int j = 0; j < 100; j++) {
							cardList [j, 0] = -1;
							cardList [j, 1] = -1;
						}
						cardListMax = 0;
						for (int j = 0; j < boardY; j++) {
							for (int k = 0; k < boardX; k++) {
								if (cardType [k, j] == 3 && cardKnow [k, j].star [turn] == false && cardOwner [k, j] != turn) {
									if (sp.unpicked == false || cardOwner [k, j] == -1) {
										cardList [cardListMax, 0] = k;
										cardList [cardListMax, 1] = j;
										cardListMax++;
									}
								}
							}
						}
						if (cardListMax > 0) {
							tempx = Random.Range (0, cardListMax);
							cardKnow [cardList [tempx, 0], cardList [tempx, 1]].star [turn] = true;
							if (turn == 0 || mData.difficulty == 3) {
								GameObject fxObj = Object.Instantiate (fx [4], cardObj [cardList [tempx, 0] + (turn * 10), cardList [tempx, 1] + (turn * 6)].transform.position, Quaternion.identity);
								fxObj.transform.parent = cardObj [cardList [tempx, 0] + (turn * 10), cardList [tempx, 1] + (turn * 6)].transform;
								fxObj.transform.Translate (-0.02f, 0.012f, -2f);
								fxObj.layer = 9 + turn;
							}
						}
					}
				}
				// A positive causeSilenceTurns silences the opponent and a negative one silences
				// the caster. With 2, the opponent stores 3, which drops to 2 and then 1 at their
				// next two turns, so both of those turns are blocked.
				if (sp.causeSilenceTurns > 0) {
					statusSilence [opponent] = sp.causeSilenceTurns + 1;
				}
				if (sp.causeSilenceTurns < 0) {
					statusSilence [turn] = (sp.causeSilenceTurns * -1) + 1;
				}
				for (int i = 0; i < sp.effect.Length; i++) {
					// peekLatest reveals the latest draw to the caster with faint hints. When the
					// AI peeks, only the peek effect is shown on player 0's board.
					if (sp.effect [i] == SpecialData.Effect.peekLatest && lastDrawX > -1 && lastDrawY > -1) {
						if (turn == 0 || mData.difficulty == 3) {
							GameObject fxObj = Object.Instantiate (fx [7], cardObj [lastDrawX + (turn * 10), lastDrawY + (turn * 6)].transform.position, Quaternion.identity);
							fxObj.transform.parent = cardObj [lastDrawX + (turn * 10), lastDrawY + (turn * 6)].transform;
							fxObj.transform.Translate (-0.02f, 0.012f, -2f);
							showHints (turn, lastDrawX, lastDrawY, 0, true);
						}
						if (turn == 1 && mData.difficulty < 3) {
							GameObject fxObj = Object.Instantiate (fx [7], cardObj [lastDrawX, lastDrawY].transform.position, Quaternion.identity);
							fxObj.transform.parent = cardObj [lastDrawX, lastDrawY].transform;
							fxObj.transform.Translate (-0.02f, 0.012f, -2f);
						}
						cardKnow [lastDrawX, lastDrawY].sense [turn] = 0;														
						if (cardType [lastDrawX, lastDrawY] == 1) {
							cardKnow [lastDrawX, lastDrawY].fruit [turn] = true;
						}
						if (cardType [lastDrawX, lastDrawY] == 2) {
							cardKnow [lastDrawX, lastDrawY].skull [turn] = true;
						}
						if (cardType [lastDrawX, lastDrawY] == 3) {
							cardKnow [lastDrawX, lastDrawY].star [turn] = true;
						}
					}
					// peekAll reveals every card the opponent owns to the caster; peekAllSelf
					// reveals the caster's own cards to the opponent.
					if (sp.effect [i] == SpecialData.Effect.peekAll) {
						for (int j = 0; j < boardY; j++) {
							for (int k = 0; k < boardX; k++) {
								if (cardOwner [k, j] == opponent) {
									if (turn == 0 || mData.difficulty == 3) {
										GameObject fxObj = Object.Instantiate (fx [7], cardObj [k + (turn * 10), j + (turn * 6)].transform.position, Quaternion.identity);
										fxObj.transform.parent = cardObj [k + (turn * 10), j + (turn * 6)].transform;
										fxObj.transform.Translate (-0.02f, 0.012f, -2f);
										showHints (turn, k, j, 0, true);
									}
									cardKnow [k, j].sense [turn] = 0;
									if (cardType [k, j] == 1) {
										cardKnow [k, j].fruit [turn] = true;
									}
									if (cardType [k, j] == 2) {
										cardKnow [k, j].skull [turn] = true;
									}
									if (cardType [k, j] == 3) {
										cardKnow [k, j].star [turn] = true;
									}
								}
							}
						}
					}
					if (sp.effect [i] == SpecialData.Effect.peekAllSelf) {
						for (int j = 0; j < boardY; j++) {
							for (int k = 0; k < boardX; k++) {
								if (cardOwner [k, j] == turn) {
									if (opponent == 0 || mData.difficulty == 3) {
										GameObject fxObj = Object.Instantiate (fx [7], cardObj [k + (opponent * 10), j + (opponent * 6)].transform.position, Quaternion.identity);
										fxObj.transform.parent = cardObj [k + (opponent * 10), j + (opponent * 6)].transform;
										fxObj.transform.Translate (-0.02f, 0.012f, -2f);
										showHints (opponent, k, j, 0, true);
									}
									cardKnow [k, j].sense [opponent] = 0;
									if (cardType [k, j] == 1) {
										cardKnow [k, j].fruit [opponent] = true;
									}
									if (cardType [k, j] == 2) {
										cardKnow [k, j].skull [opponent] = true;
									}
									if (cardType [k, j] == 3) {
										cardKnow [k, j].star [opponent] = true;
									}
								}
							}
						}
					}
					// Marks every fruit and skull cell for the caster. In the AI's potentials, a
					// marked cell gains 10 per hinted neighbour that points to only one of the
					// two.
					if (sp.effect [i] == SpecialData.Effect.deathRisk) {
						for (int j = 0; j < boardY; j++) {
							for (int k = 0; k < boardX; k++) {
								if (cardType [k, j] == 2 || cardType [k, j] == 1) {
									if (turn == 0 || mData.difficulty == 3) {
										GameObject fxObj = Object.Instantiate (fx [5], cardObj [k + (turn * 10), j + (turn * 6)].transform.position, Quaternion.identity);
										fxObj.transform.parent = cardObj [k + (turn * 10), j + (turn * 6)].transform;
										fxObj.transform.Translate (-0.02f, 0.012f, -2f);
										fxObj.layer = 9 + turn;
									}
									cardKnow [k, j].deathRisk [turn] = true;
								}
							}
						}
					}
					// Reveals what lies this round in the cell where last round's skull was, and
					// records it in the caster's knowledge. The AI uses this at most once per
					// round.
					if (sp.effect [i] == SpecialData.Effect.senseGrave) {
						if (graveX > -1 && graveY > -1) {
							if (turn == 0 || mData.difficulty == 3) {
								GameObject fxObj = Object.Instantiate (fx [6], cardObj [graveX + (turn * 10), graveY + (turn * 6)].transform.position, Quaternion.identity);
								fxObj.transform.parent = cardObj [graveX + (turn * 10), graveY + (turn * 6)].transform;
								fxObj.transform.Translate (-0.02f, 0.012f, -2f);
								fxObj.layer = 9 + turn;
							}
							if (cardType [graveX, graveY] > -1 && cardType [graveX, graveY] < 4) {
								if (turn == 0 || mData.difficulty == 3) {
									GameObject fxObj2 = Object.Instantiate (fx [1 + cardType [graveX, graveY]], cardObj [graveX + (turn * 10), graveY + (turn * 6)].transform.position, Quaternion.identity);
									fxObj2.transform.parent = cardObj [graveX + (turn * 10), graveY + (turn * 6)].transform;
									fxObj2.transform.Translate (-0.02f, 0.012f, -2f);
									fxObj2.layer = 9 + turn;
								}
								if (cardType [graveX, graveY] == 0) {
									cardKnow [graveX, graveY].safe [turn] = true;
								}
								if (cardType [graveX, graveY] == 1) {
									cardKnow [graveX, graveY].fruit [turn] = true;
								}
								if (cardType [graveX, graveY] == 2) {
									cardKnow [graveX, graveY].skull [turn] = true;
								}
								if (cardType [graveX, graveY] == 3) {
									cardKnow [graveX, graveY].star [turn] = true;
								}
							}
						}
						if (turn == 1) {
							aiHaunt = true;
						}
					}
					// Colour loss is stored in MainData, so it lasts until its victim wins a
					// round. Only the victim's board switches to the plain material.
					if (sp.effect [i] == SpecialData.Effect.noColor) {
						mData.noColor [opponent] = true;
						for (int j = 0; j < boardY; j++) {
							for (int k = 0; k < boardX; k++) {
								if (mData.difficulty != 3 && opponent == 0) {
									Renderer renderComponent = cardObj [k, j].GetComponentInChildren<Renderer> ();
									if (renderComponent != null) {
										renderComponent.material = cardMat [1];
									}
								}
								if (mData.difficulty == 3) {
									Renderer renderComponent = cardObj [k + (opponent * 10), j + (opponent * 6)].GetComponentInChildren<Renderer> ();
									if (renderComponent != null) {
										renderComponent.material = cardMat [1];
									}
								}
							}
						}
					}
					if (sp.effect [i] == SpecialData.Effect.noColorSelf) {
						mData.noColor [turn] = true;
						for (int j = 0; j < boardY; j++) {
							for (int k = 0; k < boardX; k++) {
								if (mData.difficulty != 3 && turn == 0) {
									Renderer renderComponent = cardObj [k, j].GetComponentInChildren<Renderer> ();
									if (renderComponent != null) {
										renderComponent.material = cardMat [1];
									}
								}
								if (mData.difficulty == 3) {
									Renderer renderComponent = cardObj [k + (turn * 10), j + (turn * 6)].GetComponentInChildren<Renderer> ();
									if (renderComponent != null) {
										renderComponent.material = cardMat [1];
									}
								}
							}
						}
					}
					if (sp.effect [i] == SpecialData.Effect.starLock) {
						mData.starLock [opponent] = true;
					}
					if (sp.effect [i] == SpecialData.Effect.starLockSelf) {
						mData.starLock [turn] = true;
					}
					// Restriction targets the latest draw. It takes effect when the opponent's
					// turn begins.
					if (sp.effect [i] == SpecialData.Effect.restrict && lastDrawX > -1 && lastDrawY > -1) {
						restrictX = lastDrawX;
						restrictY = lastDrawY;
						statusRestrict [opponent] = true;
					}
					// Control spawns choice markers on the caster's board. Either the human clicks
					// a target or the AI uses its worst cell.
					if (sp.effect [i] == SpecialData.Effect.control) {
						statusControl [opponent] = true;
						controlX = -1;
						for (int j = 0; j < boardY; j++) {
							for (int k = 0; k < boardX; k++) {
								if (mData.difficulty == 3 || turn == 0) {
									if (cardOwner [k, j] == -1) {
										GameObject control = Object.Instantiate (battleGui [11], cardObj [k + (turn * 10), j + (turn * 6)].transform.position, Quaternion.identity);
										control.transform.parent = battleGui [10].transform;
										control.transform.Translate (-0.02f, 0.012f, -3f);
										control.layer = 9 + turn;
									}
								}
							}
						}
						placedVortex = false;
					}
					if (sp.effect [i] == SpecialData.Effect.fruitColor) {
						statusColorFruit [turn] = true;
					}
					// clear removes the opponent's hint icons; if the opponent is the AI, its
					// scores get noise of up to 9. clearSelf does the same for the caster.
					if (sp.effect [i] == SpecialData.Effect.clear) {
						if (opponent == 1 && mData.difficulty != 3) {
							aiRandomAdd = 10;
						}
						for (int j = 0; j < boardY; j++) {
							for (int k = 0; k < boardX; k++) {
								if (mData.difficulty == 3 || opponent == 0) {
									senselist = cardObj [k + (opponent * 10), j + (opponent * 6)].GetComponentsInChildren<SenseData> ();
									foreach (SenseData result in senselist) {
										Destroy (result.gameObject);
									}
								}
							}
						}
					}
					if (sp.effect [i] == SpecialData.Effect.clearSelf) {
						if (turn == 1 && mData.difficulty != 3) {
							aiRandomAdd = 10;
						}
						for (int j = 0; j < boardY; j++) {
							for (int k = 0; k < boardX; k++) {
								if (mData.difficulty == 3 || turn == 0) {
									senselist = cardObj [k + (turn * 10), j + (turn * 6)].GetComponentsInChildren<SenseData> ();
									foreach (SenseData result in senselist) {
										Destroy (result.gameObject);
									}
								}
							}
						}
					}
					// hint0Self shows hints on all of the caster's own empty cards that lacked
					// them. An AI caster also narrows its base randomness.
					if (sp.effect [i] == SpecialData.Effect.hint0Self) {
						if (turn == 1 && mData.difficulty != 3) {
							aiRandomAdd = -30;
						}
						for (int j = 0; j < boardY; j++) {
							for (int k = 0; k < boardX; k++) {
								if (mData.difficulty == 3 || turn == 0) {
									if (cardOwner [k, j] == turn && cardType [k, j] == 0 && cardKnow [k, j].sense [turn] != 0) {
										showHints (turn, k, j, 0, true);
										cardKnow [k, j].sense [turn] = 0;
									}
								}
							}
						}
					}
					// Marks the best fruit row once per player, with a single effect placed across
					// that row.
					if (sp.effect [i] == SpecialData.Effect.fruitRow) {
						if (knowFruitRow [turn] == false) {
							if (turn == 0 || mData.difficulty == 3) {
								GameObject fxObj = Object.Instantiate (fx [11], cardObj [0 + (turn * 10), bestFruitRow + (turn * 6)].transform.position, Quaternion.identity);
								if (turn == 0) {
									fxObj.transform.parent = cardFolder.transform;
								}
								if (turn == 1) {
									fxObj.transform.parent = cardFolder2.transform;
								}
								fxObj.transform.Translate (6f, 0.012f, 4f);
								fxObj.layer = 9 + turn;
							}
						}
						knowFruitRow [turn] = true;
					}
					// Empty cells with three or more fruit neighbours become safe and "sugar" for
					// the caster, which raises the fruit potential of the cells around them.
					if (sp.effect [i] == SpecialData.Effect.manyFruits) {
						for (int j = 0; j < boardY; j++) {
							for (int k = 0; k < boardX; k++) {
								if (cardFruitsNear [k, j] > 2 && cardType [k, j] == 0) {
									if (mData.difficulty == 3 || turn == 0) {
										GameObject fxObj = Object.Instantiate (fx [14], cardObj [k + (turn * 10), j + (turn * 6)].transform.position, Quaternion.identity);
										fxObj.transform.parent = cardObj [k + (turn * 10), j + (turn * 6)].transform;
										fxObj.transform.Translate (-0.02f, 0.012f, -2f);
										fxObj.layer = 9 + turn;
									}
									cardKnow [k, j].safe [turn] = true;
									cardKnow [k, j].sugar [turn] = true;
								}
							}
						}
					}
				}
			}
		}
		// Shake jitters the camera, or both split cameras, by up to ±0.1 each tick, then puts them
		// back in place.
		if (screenShake > 0 && splitScreen == false) {
			cam.transform.position = new Vector3 (5.6f + Random.Range (-0.1f, 0.1f), -2.6f + Random.Range (-0.1f, 0.1f), -13f);
			screenShake--;
			if (screenShake < 1) {
				cam.transform.position = new Vector3 (5.6f, -2.6f, -13f);
			}
		}
		if (screenShake > 0 && splitScreen == true) {
			splitCam0.transform.position = new Vector3 (5.6f + Random.Range (-0.1f, 0.1f), -2.6f + Random.Range (-0.1f, 0.1f), -13f);
			splitCam1.transform.position = new Vector3 (5.6f + Random.Range (-0.1f, 0.1f), -2.6f + Random.Range (-0.1f, 0.1f), -13f);
			screenShake--;
			if (screenShake < 1) {
				splitCam0.transform.position = new Vector3 (5.6f, -2.6f, -13f);
				splitCam1.transform.position = new Vector3 (5.6f, -2.6f, -13f);
			}
		}
		if (screenFlash > 0) {
			flash.transform.position = new Vector3 (5.6f, -2.6f, -2.1f);
			screenFlash--;
			if (screenFlash < 1) {
				flash.transform.position = new Vector3 (5.6f, 20f, -2.1f);
			}
		}
	}

	/// <summary>
	/// Scores how strongly the caster's hints point to fruit at (bx, by), looking at each hinted
	/// cell in its 3 × 3 block. A neighbour showing exactly 1 fruit with none known around it adds
	/// 1. A neighbour showing 2 or more adds 2, or 1 if one fruit around it is known. For example,
	/// two such neighbours with nothing known give 2 + 2 = 4.
	/// </summary>
	public int getFruitPotential (int bx, int by) {
		fruitPotential = 0;
		for (int i = -1; i < 2; i++) {
			for (int j = -1; j < 2; j++) {
				if (by + i > -1 && by + i < boardY && bx + j > -1 && bx + j < boardX) {
					fruitTemp = getKnownFruitsNearby (bx + j, by + i);
					if (cardKnow [bx + j, by + i].sense [turn] == 0) {
						if (cardFruitsNear [bx + j, by + i] == 1 && fruitTemp < 1) {
							fruitPotential += 1;
						}
						if (cardFruitsNear [bx + j, by + i] > 1) {
							if (fruitTemp == 0) {
								fruitPotential += 2;
							}
							if (fruitTemp == 1) {
								fruitPotential += 1;
							}
						}
					}
					// If the target carries a deathRisk mark, each hinted neighbour that shows
					// fruit but no skull adds 10, since marked cells are fruit or skull.
					if (cardKnow [bx, by].deathRisk [turn] == true && cardKnow [bx + j, by + i].sense [turn] == 0 && cardSkullsNear [bx + j, by + i] < 1 && cardFruitsNear [bx + j, by + i] > 0) {
						fruitPotential += 10;
					}
					// Sugar neighbours add 1 while fewer than 3 fruits are known around them. The
					// target itself is excluded.
					if (j != 0 || i != 0) {
						if (cardKnow [bx + j, by + i].sugar [turn] == true && fruitTemp < 3) {
							fruitPotential += 1;
						}
					}
				}
			}		
		}
		return fruitPotential;
	}

	/// <summary>
	/// Counts the fruit the current mover knows about in the 3 × 3 block around (bx, by), that cell
	/// included.
	/// </summary>
	public int getKnownFruitsNearby (int bx, int by) {
		int output = 0;
		for (int i = -1; i < 2; i++) {
			for (int j = -1; j < 2; j++) {
				if (by + i > -1 && by + i < boardY && bx + j > -1 && bx + j < boardX && cardKnow [bx + j, by + i].fruit [turn] == true) {
					output++;
				}
			}
		}
		return output;
	}

	/// <summary>
	/// Counts hinted neighbours showing a skull, plus 10 for each skull-only hint when the target
	/// carries a deathRisk mark. Any hinted neighbour showing no skull proves the target is not a
	/// skull, so the score is forced to −9999 and ends as 0.
	/// </summary>
	public int getSkullPotential (int bx, int by) {
		skullPotential = 0;
		for (int i = -1; i < 2; i++) {
			for (int j = -1; j < 2; j++) {
				if (by + i > -1 && by + i < boardY && bx + j > -1 && bx + j < boardX) {
					if (cardKnow [bx + j, by + i].sense [turn] == 0) {
						if (cardSkullsNear [bx + j, by + i] > 0) {
							skullPotential += 1;
						}
						if (cardSkullsNear [bx + j, by + i] < 1) {
							skullPotential = -9999;
						}
					}
					if (cardKnow [bx, by].deathRisk [turn] == true && cardKnow [bx + j, by + i].sense [turn] == 0 && cardSkullsNear [bx + j, by + i] > 0 && cardFruitsNear [bx + j, by + i] < 1) {
						skullPotential += 10;
					}
				}
			}
		}
		if (skullPotential < 0) {
			skullPotential = 0;
		}
		return skullPotential;
	}

	/// <summary>
	/// Counts hinted neighbours, the target included, that show at least one star.
	/// </summary>
	public int getStarPotential (int bx, int by) {
		starPotential = 0;
		for (int i = -1; i < 2; i++) {
			for (int j = -1; j < 2; j++) {
				if (by + i > -1 && by + i < boardY && bx + j > -1 && bx + j < boardX) {
					if (cardKnow [bx + j, by + i].sense [turn] == 0 && cardStarsNear [bx + j, by + i] > 0) {
						starPotential += 1;
					}
				}
			}
		}
		return starPotential;
	}

	/// <summary>
	/// Whether the current mover can treat (bx, by) as safe. An empty, hinted cell in its 3 × 3
	/// block that shows zero skulls proves the target clean, because the target lies inside that
	/// cell's block too. Known fruit, stars or safe marks, a colour with no skulls left, and
	/// assumed-safety tallies also count. A known skull always wins.
	/// </summary>
	public bool knownSafe (int bx, int by) {
		isSafe = false;
		safeReason = "-";
		if (playerSense [turn] == 0) {
			for (int i = -1; i < 2; i++) {
				for (int j = -1; j < 2; j++) {
					if (by + i > -1 && by + i < boardY && bx + j > -1 && bx + j < boardX && cardType [bx + j, by + i] == 0 && cardKnow [bx + j, by + i].sense [turn] == 0 && cardSkullsNear [bx + j, by + i] == 0) {
						isSafe = true;
						safeReason = "normal sense";
					}
				}
			}
		}
		if (cardKnow [bx, by].fruit [turn] == true) {
			isSafe = true;
		}
		if (cardKnow [bx, by].star [turn] == true) {
			isSafe = true;
		}
		if (cardKnow [bx, by].safe [turn] == true) {
			isSafe = true;
		}
		if (safeReason == "-" && isSafe == true) {
			safeReason = "special sense";
		}
		if (cardColor [bx, by] == 0 && redSkulls < 1) {
			isSafe = true;
		}
		if (cardColor [bx, by] == 1 && blueSkulls < 1) {
			isSafe = true;
		}
		if (safeReason == "-" && isSafe == true) {
			safeReason = "color";
		}
		if (bData.character [mData.chara [turn]].aiHarass && cardAssumedSafety [bx, by] > 1) {
			isSafe = true;
		}
		if (safeReason == "-" && isSafe == true) {
			safeReason = "harass (assumed safety)";
		}
		if (mData.difficulty == 2 && cardAssumedSafety [bx, by] > 2) {
			isSafe = true;
		}
		if (safeReason == "-" && isSafe == true) {
			safeReason = "hard mode (assumed safety)";
		}
		// Checked last so that no other rule can mark a known skull safe.
		if (cardKnow [bx, by].skull [turn] == true) {
			isSafe = false;
		}
		return isSafe;
	}

	/// <summary>
	/// Scores how much drawing (bx, by) would reveal: 4 for each unowned cell in its 3 × 3 block,
	/// plus that cell's colour skull count. For example, 3 red cells with 2 red skulls and 2 blue
	/// cells with 1 blue skull give 3·6 + 2·5 = 28. The score is 0 for characters without sense.
	/// </summary>
	public int getScoutPotential (int bx, int by) {
		scoutPotential = 0;
		if (playerSense [turn] == 0) {
			for (int i = -1; i < 2; i++) {
				for (int j = -1; j < 2; j++) {
					if (by + i > -1 && by + i < boardY && bx + j > -1 && bx + j < boardX && cardOwner [bx + j, by + i] == -1) {
						scoutPotential = scoutPotential + 4;
						if (cardColor [bx + j, by + i] == 0) {
							scoutPotential = scoutPotential + redSkulls;
						}
						if (cardColor [bx + j, by + i] == 1) {
							scoutPotential = scoutPotential + blueSkulls;
						}
					}
				}
			}
		}
		return scoutPotential;
	}

	/// <summary>
	/// Adds one charge for the mover. The cap depends on powerType: type 0 always ends at 0, types
	/// 1 and 3 cap at 3 and type 2 at 6.
	/// </summary>
	public void gainPower () {
		mData.power [turn]++;
		if (bData.character [mData.chara [turn]].powerType == 0) {
			mData.power [turn] = 0;
		}
		if (bData.character [mData.chara [turn]].powerType == 1 && mData.power [turn] > 3) {
			mData.power [turn] = 3;
		}
		if (bData.character [mData.chara [turn]].powerType == 2 && mData.power [turn] > 6) {
			mData.power [turn] = 6;
		}
		if (bData.character [mData.chara [turn]].powerType == 3 && mData.power [turn] > 3) {
			mData.power [turn] = 3;
		}
		if (mData.noPowers == true) {
			mData.power [turn] = 0;
		}
		updatePower ();
	}

	/// <summary>
	/// Draws the power meter. Its frame is the charge plus an offset by power type: 1–3 for type 1,
	/// 6–11 for type 2 and 12–14 for type 3, with frame 0 when empty. Glow objects 0–2 light at 1,
	/// 2 and 3 charges.
	/// </summary>
	public void updatePower () {
		// Against the AI the meter always shows player 0; in hot-seat it follows the mover.
		int shownPlayer = turn;
		if (mData.difficulty != 3) {
			shownPlayer = 0;
		}
		if (mData.power [shownPlayer] < 1) {
			powerMeter [0].SetGfxFrame (0, false, false, true);
		}
		if (bData.character [mData.chara [shownPlayer]].powerType == 1 && mData.power [shownPlayer] > 0) {
			powerMeter [0].SetGfxFrame (mData.power [shownPlayer], false, false, true);
		}
		if (bData.character [mData.chara [shownPlayer]].powerType == 2 && mData.power [shownPlayer] > 0) {
			powerMeter [0].SetGfxFrame (mData.power [shownPlayer] + 5, false, false, true);
		}
		if (bData.character [mData.chara [shownPlayer]].powerType == 3 && mData.power [shownPlayer] > 0) {
			powerMeter [0].SetGfxFrame (mData.power [shownPlayer] + 11, false, false, true);
		}
		powerGlow [0].layer = 8;
		powerGlow [1].layer = 8;
		powerGlow [2].layer = 8;
		if (mData.power [shownPlayer] > 0) {
			powerGlow [0].layer = 0;
		}
		if (mData.power [shownPlayer] > 1) {
			powerGlow [1].layer = 0;
		}
		if (mData.power [shownPlayer] > 2) {
			powerGlow [2].layer = 0;
		}
		// In split screen, each player's meter is drawn separately and the shared glows are
		// hidden.
		if (splitScreen == true) {
			if (mData.power [0] < 1) {
				powerMeter [0].SetGfxFrame (0, false, false, true);
			}
			if (bData.character [mData.chara [0]].powerType == 1 && mData.power [0] > 0) {
				powerMeter [0].SetGfxFrame (mData.power [0], false, false, true);
			}
			if (bData.character [mData.chara [0]].powerType == 2 && mData.power [0] > 0) {
				powerMeter [0].SetGfxFrame (mData.power [0] + 5, false, false, true);
			}
			if (bData.character [mData.chara [0]].powerType == 3 && mData.power [0] > 0) {
				powerMeter [0].SetGfxFrame (mData.power [0] + 11, false, false, true);
			}
			if (mData.power [1] < 1) {
				powerMeter [1].SetGfxFrame (0, false, false, true);
			}
			if (bData.character [mData.chara [1]].powerType == 1 && mData.power [1] > 0) {
				powerMeter [1].SetGfxFrame (mData.power [1], false, false, true);
			}
			if (bData.character [mData.chara [1]].powerType == 2 && mData.power [1] > 0) {
				powerMeter [1].SetGfxFrame (mData.power [1] + 5, false, false, true);
			}
			if (bData.character [mData.chara [1]].powerType == 3 && mData.power [1] > 0) {
				powerMeter [1].SetGfxFrame (mData.power [1] + 11, false, false, true);
			}
			powerGlow [0].layer = 8;
			powerGlow [1].layer = 8;
			powerGlow [2].layer = 8;
		}
	}

	/// <summary>
	/// Fills the special menu for the mover's character: name, cost written as stars, description
	/// and icon. A darkening overlay shows when the special is unaffordable. A missing special1 is
	/// blanked with icon frame 63.
	/// </summary>
	public void updateSpecial () {
		if (bData.character [mData.chara [turn]].special0 != null) {
			specialText [0].Write (bData.character [mData.chara [turn]].special0.name, 1f);
			specialText [2].Write ("no cost", 1f);
			if (bData.character [mData.chara [turn]].special0.cost == 1) {
				specialText [2].Write ("cost *", 1f);
			}
			if (bData.character [mData.chara [turn]].special0.cost == 2) {
				specialText [2].Write ("cost **", 1f);
			}
			if (bData.character [mData.chara [turn]].special0.cost == 3) {
				specialText [2].Write ("cost ***", 1f);
			}
			specialText [4].Write (bData.character [mData.chara [turn]].special0.description, 1f);
			specialIcon [0].SetGfxFrame (bData.character [mData.chara [turn]].special0.icon, false, false, true);
			specialDarken [0].layer = 8;
			if (mData.power [turn] < bData.character [mData.chara [turn]].special0.cost) {
				specialDarken [0].layer = 0;
			}
		}
		if (bData.character [mData.chara [turn]].special1 != null) {
			specialText [1].Write (bData.character [mData.chara [turn]].special1.name, 1f);
			specialText [3].Write ("no cost", 1f);
			if (bData.character [mData.chara [turn]].special1.cost == 1) {
				specialText [3].Write ("cost *", 1f);
			}
			if (bData.character [mData.chara [turn]].special1.cost == 2) {
				specialText [3].Write ("cost **", 1f);
			}
			if (bData.character [mData.chara [turn]].special1.cost == 3) {
				specialText [3].Write ("cost ***", 1f);
			}
			specialText [5].Write (bData.character [mData.chara [turn]].special1.description, 1f);
			specialIcon [1].SetGfxFrame (bData.character [mData.chara [turn]].special1.icon, false, false, true);
			specialDarken [1].layer = 8;
			if (mData.power [turn] < bData.character [mData.chara [turn]].special1.cost) {
				specialDarken [1].layer = 0;
			}
		} else {
			specialText [1].Write ("", 1f);
			specialText [3].Write ("", 1f);
			specialText [5].Write ("", 1f);
			specialIcon [1].SetGfxFrame (63, false, false, true);
		}
	}

	/// <summary>
	/// Places hint icons on player p's copy of an empty card for sense 0: one fruit icon for 1 or
	/// more fruits, a second for 2 or more, a skull icon and a star icon. Faint hints use
	/// cardMat[2]. The AI's knowledge is updated even though nothing is drawn for it.
	/// </summary>
	public void showHints (int p, int x, int y, int sense, bool faint) {
		if (cardType [x, y] == 0 && sense == 0) {
			if (p == 0 || mData.difficulty == 3) {
				if (cardFruitsNear [x, y] > 0) {
					GameObject senseObj = Object.Instantiate (sensePrefab [0], cardObj [x + (p * 10), y + (p * 6)].transform.position, Quaternion.identity);
					senseObj.transform.parent = cardObj [x + (p * 10), y + (p * 6)].transform;
					senseObj.layer = 9 + p;
					if (senseObj.GetComponentInChildren<SkinnedMeshRenderer> () != null) {
						senseObj.GetComponentInChildren<SkinnedMeshRenderer> ().gameObject.layer = 9 + p;
					}
					senseObj.transform.localPosition = new Vector3 (-0.26f, 0f, 0.55f);
					senseObj.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
					if (mData.ruleSet == 4) {
						senseObj.transform.localScale = new Vector3 (0.95f, 0.95f, 0.95f);
					}
					if (faint == true) {
						Renderer renderComponent = senseObj.GetComponentInChildren<Renderer> ();
						if (renderComponent != null) {
							renderComponent.material = cardMat [2];
						}
					}
				}
				if (cardFruitsNear [x, y] > 1) {
					GameObject senseObj = Object.Instantiate (sensePrefab [0], cardObj [x + (p * 10), y + (p * 6)].transform.position, Quaternion.identity);
					senseObj.transform.parent = cardObj [x + (p * 10), y + (p * 6)].transform;
					senseObj.layer = 9 + p;
					if (senseObj.GetComponentInChildren<SkinnedMeshRenderer> () != null) {
						senseObj.GetComponentInChildren<SkinnedMeshRenderer> ().gameObject.layer = 9 + p;
					}
					senseObj.transform.localPosition = new Vector3 (0.26f, 0f, 0.55f);
					senseObj.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
					if (mData.ruleSet == 4) {
						senseObj.transform.localScale = new Vector3 (0.95f, 0.95f, 0.95f);
					}
					if (faint == true) {
						Renderer renderComponent = senseObj.GetComponentInChildren<Renderer> ();
						if (renderComponent != null) {
							renderComponent.material = cardMat [2];
						}
					}
				}
				if (cardSkullsNear [x, y] > 0) {
					GameObject senseObj = Object.Instantiate (sensePrefab [1], cardObj [x + (p * 10), y + (p * 6)].transform.position, Quaternion.identity);
					senseObj.transform.parent = cardObj [x + (p * 10), y + (p * 6)].transform;
					senseObj.layer = 9 + p;
					if (senseObj.GetComponentInChildren<SkinnedMeshRenderer> () != null) {
						senseObj.GetComponentInChildren<SkinnedMeshRenderer> ().gameObject.layer = 9 + p;
					}
					senseObj.transform.localPosition = new Vector3 (0f, 0f, -0.5f);
					senseObj.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
					if (mData.ruleSet == 4) {
						senseObj.transform.localScale = new Vector3 (0.95f, 0.95f, 0.95f);
					}
					if (faint == true) {
						Renderer renderComponent = senseObj.GetComponentInChildren<Renderer> ();
						if (renderComponent != null) {
							renderComponent.material = cardMat [2];
						}
					}
				}
				if (cardStarsNear [x, y] > 0) {
					GameObject senseObj = Object.Instantiate (sensePrefab [2], cardObj [x + (p * 10), y + (p * 6)].transform.position, Quaternion.identity);
					senseObj.transform.parent = cardObj [x + (p * 10), y + (p * 6)].transform;
					senseObj.layer = 9 + p;
					if (senseObj.GetComponentInChildren<SkinnedMeshRenderer> () != null) {
						senseObj.GetComponentInChildren<SkinnedMeshRenderer> ().gameObject.layer = 9 + p;
					}
					senseObj.transform.localPosition = new Vector3 (0f, 0f, 0.05f);
					senseObj.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
					if (mData.ruleSet == 4) {
						senseObj.transform.localScale = new Vector3 (0.95f, 0.95f, 0.95f);
					}
					if (faint == true) {
						Renderer renderComponent = senseObj.GetComponentInChildren<Renderer> ();
						if (renderComponent != null) {
							renderComponent.material = cardMat [2];
						}
					}
				}
			}
			// Records that p has hints for this cell. The AI's potential and safety checks only
			// trust cells with sense 0.
			cardKnow [x, y].sense [p] = 0;
		}
		// Faint peeks at a non-empty card also reveal its type to p with a marker.
		if (faint == true && cardType [x, y] == 1) {
			if (p == 0 || mData.difficulty == 3) {
				GameObject fxObj = Object.Instantiate (fx [2], cardObj [x + (p * 10), y + (p * 6)].transform.position, Quaternion.identity);
				fxObj.transform.parent = cardObj [x + (p * 10), y + (p * 6)].transform;
				fxObj.layer = 9 + p;
				if (fxObj.GetComponentInChildren<SkinnedMeshRenderer> () != null) {
					fxObj.GetComponentInChildren<SkinnedMeshRenderer> ().gameObject.layer = 9 + p;
				}
				fxObj.transform.Translate (-0.02f, 0.012f, -2f);
			}
			cardKnow [x, y].fruit [p] = true;
		}
		if (faint == true && cardType [x, y] == 2) {
			if (p == 0 || mData.difficulty == 3) {
				GameObject fxObj = Object.Instantiate (fx [3], cardObj [x + (p * 10), y + (p * 6)].transform.position, Quaternion.identity);
				fxObj.transform.parent = cardObj [x + (p * 10), y + (p * 6)].transform;
				fxObj.layer = 9 + p;
				if (fxObj.GetComponentInChildren<SkinnedMeshRenderer> () != null) {
					fxObj.GetComponentInChildren<SkinnedMeshRenderer> ().gameObject.layer = 9 + p;
				}
				fxObj.transform.Translate (-0.02f, 0.012f, -2f);
			}
			cardKnow [x, y].skull [p] = true;
		}
		if (faint == true && cardType [x, y] == 3) {
			if (p == 0 || mData.difficulty == 3) {
				GameObject fxObj = Object.Instantiate (fx [4], cardObj [x + (p * 10), y + (p * 6)].transform.position, Quaternion.identity);
				fxObj.transform.parent = cardObj [x + (p * 10), y + (p * 6)].transform;
				fxObj.layer = 9 + p;
				if (fxObj.GetComponentInChildren<SkinnedMeshRenderer> () != null) {
					fxObj.GetComponentInChildren<SkinnedMeshRenderer> ().gameObject.layer = 9 + p;
				}
				fxObj.transform.Translate (-0.02f, 0.012f, -2f);
			}
			cardKnow [x, y].star [p] = true;
		}
	}
	/// <summary>
	/// Sets the layer on the object and on all of its descendants, recursively, so that the whole
	/// menu switches camera visibility in split screen.
	/// </summary>
	public void SetLayer (GameObject go, int layer) {
		go.layer = layer;
		for (int i = go.transform.childCount - 1; i >= 0; i--) {
			SetLayer (go.transform.GetChild (i).gameObject, layer);
		}
	}
}
