/*
 * Runs one quest battle of a card-flipping game: a board of at most 10 by 6 cells is dealt face
 * down with fruit, skull, star and plain cards, and player 0 takes turns against a computer player
 * 1, or against a second human when difficulty is 3. FixedUpdate is a per-tick state machine
 * driven by countdown fields (initTime, turnWait, specialTime, delayTime, damageDelay,
 * switchTime), which decide whether input, the AI, a special, delayed damage or the end-of-turn
 * checks run on a given tick. The grids cardType, cardColor and cardOwner hold the board, and
 * cardKnow holds what each side has learned; the AI scores cells through getFruitPotential,
 * getSkullPotential, getStarPotential, getScoutPotential and knownSafe, which all read these
 * grids. Owning three fruits wins a match, flipping a skull loses it, and hit points kept in mData
 * decide whether the next match starts or the scene returns to the quest map.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class QuestBattleUpdate : MonoBehaviour {

	/// <summary>
	/// Shared game state fetched in Start from Utility.MainData; hp, mp, score, spells and the
	/// noColor and starLock flags are read and written here, and graveX and graveY written at a
	/// skull flip are read back by Start when QuestBattle loads again.
	/// </summary>
	MainData mData;
	/// <summary>
	/// Character table indexed by mData.chara[player]; each entry supplies starting stats, AI trait
	/// flags, the two specials and their AI use conditions.
	/// </summary>
	public BattleDatabase bData;
	

	public Camera cam;
	public GameObject flash;
	public GameObject cardFolder;
	public GameObject cardFolder2;
	public SpecialGfx specialPrefab;
	/// <summary>
	/// During dealing, the slot is cardType plus 5 for a card of color 1, so slots 0-4 hold color-0
	/// cards and 5-9 hold color-1 cards; face-up reveals of non-skull cards use slot 4 or 9.
	/// </summary>
	public GameObject[] cardPrefab;
	/// <summary>
	/// Hint icons placed by showHints: slot 0 for fruit, slot 1 for skull, slot 2 for star.
	/// </summary>
	public GameObject[] sensePrefab;
	public Material[] cardMat;
	/// <summary>
	/// Effect prefabs spawned on cards; slot 1 marks a safe card and slots 2, 3 and 4 mark a sensed
	/// fruit, skull and star, which is why senseGrave can pick fx[1 + cardType].
	/// </summary>
	public GameObject[] fx;

	/// <summary>
	/// HUD objects used by index: 6 and 9 are the silence and star-lock indicators, 8 is the turn
	/// banner, 10 parents the control target markers, 11 is the marker prefab, and 13 and 14 are
	/// the hit-point bars.
	/// </summary>
	public GameObject[] battleGui;
	/// <summary>
	/// Digit slots 0-3 show the two scores as tens and units per player; slots 6 and 7 are the
	/// player portraits, whose frame battleSprite*2 is the rest pose and battleSprite*2+1 the
	/// action pose.
	/// </summary>
	public Sprite[] scoreDigit;

	public Sprite[] powerMeter;
	public GameObject[] powerGlow;


	public GameObject specialMenuPrefab;
	/// <summary>
	/// Slots 0-5 show the two spells' name, cost and description, 6 and 7 the hit points, 8 player
	/// 0's mana, 11 the turn banner and 12 the opponent label written in Start.
	/// </summary>
	public MeshText[] specialText = new MeshText[12];
	public Sprite[] specialIcon = new Sprite[6];
	public GameObject[] specialDarken = new GameObject[2];

	public GameObject helpMenuPrefab;

	/// <summary>
	/// Board width and height drive every loop; they must stay at most 10 and 6 because the grids
	/// are 10 by 6, and ruleSet 4 forces 9 by 5 in Start.
	/// </summary>
	public int boardX;
	public int boardY;
	SenseData[] senselist;
	int initTime;

	int placeCardX = 0;
	int placeCardY = 0;

	/// <summary>
	/// Sort keys for dealing: each cell takes the slot holding the largest unused key, and the slot
	/// index, not the key, sets the card type (0-4 fruit, 5-7 skull, 8-9 star, 10 and above plain).
	/// </summary>
	int[] cardSort = new int[60];
	/// <summary>
	/// Index of the slot last dealt; Start-up dealing also reuses it as the scanning column when
	/// placing each player's starting safe card.
	/// </summary>
	int chosen;

	int countFruit;
	int countSkull;
	int countStar;

	/// <summary>
	/// Card kind per cell: 0 plain, 1 fruit, 2 skull, 3 star, 4 unused cell that is parked off
	/// screen and never scored.
	/// </summary>
	int[,] cardType = new int[10,6];
	/// <summary>
	/// Card color per cell: 0 and 1 are the two playable colors tracked by redSkulls and
	/// blueSkulls, and 2 marks a cell left out of the board layout.
	/// </summary>
	int[,] cardColor = new int[10,6];
	/// <summary>
	/// -1 while face down, otherwise the index of the player who flipped it; every pick, score and
	/// win check tests this value.
	/// </summary>
	int[,] cardOwner = new int[10,6];

	int turn = 0;
	int aiWait;
	int turnWait;
	int[,] cardPrio = new int[10,6];
	/// <summary>
	/// Hint counts shown on plain cards: fruits, skulls and stars in the 3x3 block around the cell,
	/// the cell included; for non-plain cells these stay 0, so their hints add nothing to the
	/// potential functions.
	/// </summary>
	int[,] cardFruitsNear = new int[10,6];
	int[,] cardSkullsNear = new int[10,6];
	int[,] cardStarsNear = new int[10,6];
	/// <summary>
	/// The same 3x3 counts computed for every cell whatever its type; only the safe-card placement
	/// rules of specials read them.
	/// </summary>
	int[,] trueCardFruitsNear = new int[10,6];
	int[,] trueCardSkullsNear = new int[10,6];
	int[,] trueCardStarsNear = new int[10,6];
	/// <summary>
	/// Per-cell count raised when the human flips a card beside exactly one of their earlier cards;
	/// knownSafe treats a count above 1 as safe for harassers and above 2 on difficulty 2.
	/// </summary>
	int[,] cardAssumedSafety = new int[10,6];
	/// <summary>
	/// Card objects: [x,y] is player 0's view and [x+10, y+6] player 1's separate copy, created
	/// only when difficulty is 3, so the offset turn*10, turn*6 selects the current player's copy.
	/// </summary>
	GameObject[,] cardObj = new GameObject[20,12];

	int tempx;
	int tempy;

	int opponent = 0;
	/// <summary>
	/// Hint mode per player, set to 0 in Start; value 0 lets showHints place hint icons and lets
	/// knownSafe and getScoutPotential use hints.
	/// </summary>
	int[] playerSense = new int[2];
	int redSkulls;
	int blueSkulls;
	int[] points = new int[2];
	/// <summary>
	/// What each player knows per cell, indexed by player: seen hint (sense, -1 until seen), safe,
	/// fruit, skull, star, deathRisk, sugar and restrictAllow.
	/// </summary>
	KnownInfo[,] cardKnow = new KnownInfo[10,6];
	/// <summary>
	/// Column of the plain card marked safe on each player's home row at deal time, or -1 if that
	/// row had no plain card.
	/// </summary>
	int[] startSafeCard = new int[2];
	int match;
	int fruitPotential;
	int fruitTemp;
	int skullPotential;
	/// <summary>
	/// Used twice: first as the number of cells of each color, then overwritten with the percentage
	/// of those cells that are skulls.
	/// </summary>
	int[] colorRisk = new int[3];

	int winner;
	int winnerScore;
	int winnerStars;
	/// <summary>
	/// How the match ended: 0 for three fruits, 1 for a flipped skull, 99 for the arrow-key
	/// shortcut; only 1 triggers the skull damage during the end sequence.
	/// </summary>
	int winType;
	int screenShake;
	int screenFlash;

	
	int reactTime;
	int reactState;

	int specialTime;
	int specialUsed;
	/// <summary>
	/// Length in ticks of a special's display; the timeline inside FixedUpdate is keyed to offsets
	/// from this value, so changing it moves every stage.
	/// </summary>
	int defaultSpecialTime = 150;

	int cardListMax;
	/// <summary>
	/// Scratch list of candidate cells for specials, up to 100 entries of x and y; cardListMax
	/// counts the filled entries.
	/// </summary>
	int[,] cardList = new int[100,2];

	int safeChoices;

	int aiCardX;
	int aiCardY;

	int aiFruits;
	int topPrio;
	int bottomPrio;

	int scoutPotential;
	int tempx2;
	int tempy2;
	int starPotential;

	int aiSpecialPrio;
	int aiSpecialPrioFinal;
	
	bool isSafe;
	string safeReason;

	bool aiPickedCard = false;
	bool didReact1 = false;
	bool didReact2 = false;
	bool gotPower = false;
	
	bool specialMenu = false;
	bool touchLock;
	bool aiCantAffordSpecial;
	
	bool deathRisk = false;
	
	int roundTurns;
 
	/// <summary>
	/// Turns of silence per player; a value above 0 blocks casting, and it drops by one each time
	/// that player's turn starts.
	/// </summary>
	public int[] statusSilence = new int[2];
	/// <summary>
	/// Set for the player who must flip the card at controlX, controlY on their next turn; cleared
	/// once that card is owned.
	/// </summary>
	public bool[] statusControl = new bool[2];
	public bool[] statusColorFruit = new bool[2];
	/// <summary>
	/// When set for a player, they may only flip cells whose restrictAllow flag is set, which the
	/// end of turn computes around restrictX, restrictY.
	/// </summary>
	public bool[] statusRestrict = new bool[2];
	public bool[] knowFruitRow = new bool[2];

	bool helpMenu = false;
	
	public int redFruits;
	public int blueFruits;
	public int aiRandomAdd;
	/// <summary>
	/// Row holding the most fruit, found at deal time; ties keep the lower row because the
	/// comparison is strict.
	/// </summary>
	public int bestFruitRow;
	/// <summary>
	/// Damage queued by SetDamage and applied by DealDamage when damageDelay reaches 0, so the hit
	/// lands after the flip animation.
	/// </summary>
	public int damageTarget;
	public int damage;
	public int damageFx;
	public int damageDelay;
	/// <summary>
	/// Stars collected this match per player; the hasManyStars AI condition reads it.
	/// </summary>
	public int[] stars = new int[2];

	bool aiTurn = false;
	/// <summary>
	/// Set when a special resolves so that, in two-player mode, pressing the turn switch replays
	/// the special's display to the other player.
	/// </summary>
	bool delaySpecial;

	float fadeS;

	float vAnim1;
	float vAnim2;

	float specialScale;
	float specialPan;

	SpecialGfx specialGfx;
	SpecialData sp;

	ParticleSystem[] fxlist;
	GameObject restrictFx;
	int delayDrawX;
	int delayDrawY;

	/// <summary>
	/// Two-player handover counter: set to 1 when a turn ends and counted up each tick until the
	/// next player presses TurnSwitch, which resets it to 0.
	/// </summary>
	int switchTime;

	/// <summary>
	/// Countdown started by the turn switch; while positive, input waits, and a special started
	/// with it only replays its graphics.
	/// </summary>
	int delayTime;
	int specialTurn;

	/// <summary>
	/// Cell of the skull flipped in the previous match, or -1 when no grave is known; the
	/// senseGrave effect and the goodHaunt AI condition read it.
	/// </summary>
	int graveX;
	int graveY;

	/// <summary>
	/// Last cell flipped by either side, or -1; peekLatest, restrict and two AI conditions act on
	/// it.
	/// </summary>
	int lastDrawX;
	int lastDrawY;

	/// <summary>
	/// Cell the controlled player must flip next; -1 while no target has been chosen.
	/// </summary>
	int controlX;
	int controlY;
	bool controlSelect;

	/// <summary>
	/// Centre of the 3x3 block the restricted player must pick from, taken from the last flip when
	/// restrict resolves.
	/// </summary>
	int restrictX;
	int restrictY;

	/// <summary>
	/// Keeps the AI from spawning the control vortex more than once per control special.
	/// </summary>
	bool placedVortex;
	/// <summary>
	/// Set after the AI casts senseGrave so the goodHaunt condition does not pick it again this
	/// match.
	/// </summary>
	bool aiHaunt;
	VisualRotate[] targetlist;

	/// <summary>
	/// Fades the music and loads QuestEnd when the opponent's character index is 14, otherwise the
	/// Quest scene.
	/// </summary>
	void endBattle(){
		//AUDIO STOP
		Music.FadeOut();

		if(mData.chara[1] == 14){
			SceneManager.LoadScene("QuestEnd");
		}

		if(mData.chara[1] != 14){
			SceneManager.LoadScene("Quest");
		}

	}

	// Use this for initialization
	void Start () {
		// Start prepares the persistent stats and the HUD; the board itself is dealt later, on the
		// first FixedUpdate tick.
		mData = Utility.MainData;
		
		//AUDIO START

		if(bData.character[mData.chara[1]].idleWin){
			Music.Play("TechnoKoto_8bit", 1f);
		}else{
			Music.Play("Psyche_8bit", 1f);
		}

		// A character with no maximum HP yet gets stats copied from its table entry: HP from
		// senseType, MP from powerType and attack from fearThreshold.
		for(int i=0; i<2; i++){
			
			//NO HP DEFINED (NO POWER-UPS GOTTEN)
			if(mData.maxHP[i]<1){
				if(i==0){
					Debug.Log("UH-OH!");
				}
				mData.maxHP[i] = bData.character[mData.chara[i]].senseType;
				mData.hp[i] = bData.character[mData.chara[i]].senseType;
				mData.battleSprite[i] = bData.character[mData.chara[i]].battleSprite;
				mData.maxMP[i] = bData.character[mData.chara[i]].powerType;
				mData.mp[i] = bData.character[mData.chara[i]].powerType;
				mData.atk[i] = bData.character[mData.chara[i]].fearThreshold;
			}
		}

		// Each score is split across two digit sprites: 7 shows as 0 and 7, 23 as 2 and 3; scores
		// of 100 or more would need a third digit.
		for(int i = 0; i<2; i++){
			if(mData.score[i]<10){
				scoreDigit[i*2].SetGfxFrame(0,false,false,true);
				scoreDigit[i*2+1].SetGfxFrame(mData.score[i],false,false,true);
			}
			if(mData.score[i]>9){
				scoreDigit[i*2].SetGfxFrame(mData.score[i]/10,false,false,true);
				scoreDigit[i*2+1].SetGfxFrame(mData.score[i]%10,false,false,true);
			}
		}

		updatePower();

		didReact1 = false;
		didReact2 = false;

		updateSpecial();

		specialMenu = false;

		roundTurns = 0;

		playerSense[0]=0;
		playerSense[1]=0;

		specialText[12].Write("friend x " + bData.character[mData.chara[1]].name,1f);

		delayDrawX = -1;
		delayDrawY = -1;

		
		// The grave from the previous match is kept only when some score is already above 0, so
		// the first match of a battle starts with no grave.
		graveX = mData.graveX;
		graveY = mData.graveY;

		if(mData.score[0]<1 && mData.score[1]<1){
			graveX = -1;
			graveY = -1;
		}

		// Player 0's score is set to 1 here, so the grave check above runs before it and sees the
		// stored value.
		mData.score[0] = 1;

		lastDrawX = -1;
		lastDrawY = -1;

		controlX = -1;
		controlY = -1;

		
		statusSilence[0] = 0;
		statusSilence[1] = 0;

		statusControl[0] = false;
		statusControl[1] = false;

		statusColorFruit[0] = false;
		statusColorFruit[1] = false;

		aiRandomAdd = 0;
		
		// Rule set 4 plays on a 9 by 5 board; every later loop reads boardX and boardY, so this
		// must run before the board is dealt.
		if(mData.ruleSet == 4){
			boardX = 10-1;
			boardY = 5;
		}

		// Every cell gets a fresh knowledge record with sense -1, meaning no hint seen yet, which
		// the potential functions compare against 0.
		for(int y = 0; y<boardY; y++){
			for(int x = 0; x<boardX; x++){
				
				cardKnow[x,y] = new KnownInfo();
				cardKnow[x,y].sense[0] = -1;
				cardKnow[x,y].sense[1] = -1;
				
				cardKnow[x,y].restrictAllow[0] = false;
				cardKnow[x,y].restrictAllow[1] = false;
				
				cardKnow[x,y].deathRisk[0] = false;
				cardKnow[x,y].deathRisk[1] = false;

				cardKnow[x,y].sugar[0] = false;
				cardKnow[x,y].sugar[1] = false;
			}
		}

		stars[0] = 0;
		stars[1] = 0;

		if(mData.difficulty>2){
			Debug.Log("INVALID DIFFICULTY!");
		}
		
		// Both portraits start in their rest frame, battleSprite*2.
		scoreDigit[6].SetGfxFrame(mData.battleSprite[0]*2,false,false,true);
		scoreDigit[7].SetGfxFrame(mData.battleSprite[1]*2,false,false,true);
		
		specialText[6].Write(mData.hp[0] + "/" + mData.maxHP[0],1f);
		specialText[7].Write(mData.hp[1] + "/" + mData.maxHP[1],1f);
		specialText[8].Write(mData.mp[0] + "/" + mData.maxMP[0],1f);

		// Hit-point bars are 77 units at full health and scale by hp/maxHP: 3 of 6 hit points
		// gives a width of 38.5.
		battleGui[13].transform.localScale = new Vector3(77f/mData.maxHP[0]*mData.hp[0],8,1);
		battleGui[14].transform.localScale = new Vector3(77f/mData.maxHP[1]*mData.hp[1],8,1);

		Debug.Log("char:" + mData.chara[1]);

	}
	
	/// <summary>
	/// Runs the whole battle one physics tick at a time; each block below checks its own countdown,
	/// so several can run in the same tick and their order matters.
	/// </summary>
	void FixedUpdate () {

		// Holding the right arrow sets player 0's score to 80 and ends the match as a win for
		// player 0 with winType 99, starting the end sequence at turnWait 311; the left arrow does
		// the same for player 1.
		if(Input.GetKey(KeyCode.RightArrow) && turnWait < 1){
			mData.score[0] = 80;
			for(int i = 0; i<2; i++){
				if(mData.score[i]<10){
					scoreDigit[i*2].SetGfxFrame(0,false,false,true);
					scoreDigit[i*2+1].SetGfxFrame(mData.score[i],false,false,true);
				}
				if(mData.score[i]>9){
					scoreDigit[i*2].SetGfxFrame(mData.score[i]/10,false,false,true);
					scoreDigit[i*2+1].SetGfxFrame(mData.score[i]%10,false,false,true);
				}
			}
			winner = 0;
			turn = 0;
			winType = 99;
			turnWait = 311;
		}

		if(Input.GetKey(KeyCode.LeftArrow) && turnWait < 1){
			mData.score[1] = 80;
			for(int i = 0; i<2; i++){
				if(mData.score[i]<10){
					scoreDigit[i*2].SetGfxFrame(0,false,false,true);
					scoreDigit[i*2+1].SetGfxFrame(mData.score[i],false,false,true);
				}
				if(mData.score[i]>9){
					scoreDigit[i*2].SetGfxFrame(mData.score[i]/10,false,false,true);
					scoreDigit[i*2+1].SetGfxFrame(mData.score[i]%10,false,false,true);
				}
			}

			winner = 1;
			turn = 1;
			winType = 99;
			turnWait = 311;
		}

		//Is Control Completed?
		if(controlX>-1 && controlY>-1 && cardOwner[controlX,controlY] != -1){

			statusControl[turn] = false;
			controlX = -1;

		}

		//Not Control Turn
		if(controlX<0){
			statusControl[turn] = false;
		}

		opponent = 0;
		if(turn == 0){
			opponent = 1;
		}

		// Player 1 is AI-driven except on difficulty 3, where both seats take mouse input.
		aiTurn = false;
		if(turn == 1 && mData.difficulty != 3){
			aiTurn = true;
		}

		//PLAYER SWITCH
		if(switchTime>0){
			switchTime++;
			specialText[11].Write("player " + (turn+1) + "'s turn",1f);
			battleGui[8].transform.position = new Vector3(5.6f,-2.5f,-6.9f);
			
			if(switchTime<20){
				touchLock = true;
			}
			if(switchTime==2){
				if(turn == 0){
					cardFolder.transform.position = new Vector3(0,0,0);
					cardFolder2.transform.position = new Vector3(0,-15,0);
				}
				if(turn == 1){
					cardFolder2.transform.position = new Vector3(0,0,0);
					cardFolder.transform.position = new Vector3(0,-15,0);
				}
				
			}

		}else{
			battleGui[8].transform.position = new Vector3(5.6f,200f,-6.9f);
		}

		// When delayTime runs out, a pending special replay is dropped.
		if(delayTime>0){
			delayTime--;
			if(delayTime<1){
				delaySpecial = false;
			}
		}

		
		// Deal sequence: tick 0 builds the board in memory, tick 10 plays the shuffle sound, ticks
		// 11 onward place one card object per tick, tick 58 marks the starting safe cards, and
		// input and the AI wait until initTime passes 50.
		if(initTime < 100){
			
			if(initTime==0){
				//INIT BOARD	
				redSkulls = 0;
				blueSkulls = 0;
				redFruits = 0;
				blueFruits = 0;
				//

				match = Random.Range(0,8);
				if(Random.Range(0,100)>80){
					match = match + 1;
				}
				if(match>8){
					match = 0;
				}
				if(mData.ruleSet == 4){
					match = Random.Range(0,3) + 10;
					if(Random.Range(0,100)>80){
						match = match + 1;
					}
					if(match>13){
						match = 10;
					}
				}
				
				// Picks the layout of unused cells: 0 to 3 at random, raised by 1 about one time
				// in five, so 0 to 4.
				match = Random.Range(0,4);
				if(Random.Range(0,100)>80){
					match = match + 1;
				}
				if(match>4){
					match = 0;
				}

				// Each layout gives color 2 to eight cells, so those cells are dealt as unused and
				// their sort slots stay free for the rest of the board.
				if(match == 0){
					cardColor[1,1] = 2;
					cardColor[8,1] = 2;
					cardColor[1,2] = 2;
					cardColor[8,2] = 2;

					cardColor[4,1] = 2;
					cardColor[5,1] = 2;
					cardColor[4,2] = 2;
					cardColor[5,2] = 2;
				}
				if(match == 1){
					cardColor[2,0] = 2;
					cardColor[7,0] = 2;
					cardColor[2,1] = 2;
					cardColor[7,1] = 2;
					cardColor[2,2] = 2;
					cardColor[7,2] = 2;
					cardColor[2,3] = 2;
					cardColor[7,3] = 2;
				}
				if(match == 2){
					cardColor[4,0] = 2;
					cardColor[5,0] = 2;
					cardColor[2,1] = 2;
					cardColor[7,1] = 2;
					cardColor[2,2] = 2;
					cardColor[7,2] = 2;
					cardColor[4,3] = 2;
					cardColor[5,3] = 2;
				}
				if(match == 3){
					cardColor[1,1] = 2;
					cardColor[5,2] = 2;
					cardColor[2,1] = 2;
					cardColor[6,2] = 2;
					cardColor[3,1] = 2;
					cardColor[7,2] = 2;
					cardColor[4,1] = 2;
					cardColor[8,2] = 2;
				}
				if(match == 4){
					cardColor[1,1] = 2;
					cardColor[5,1] = 2;
					cardColor[2,2] = 2;
					cardColor[6,2] = 2;
					cardColor[3,1] = 2;
					cardColor[7,1] = 2;
					cardColor[4,2] = 2;
					cardColor[8,2] = 2;
				}

				// Keys run from -100 to 19999, so any real key beats the -100000 cut-off used when
				// dealing.
				for(int i=0; i<60; i++){
			
					cardSort[i] = Random.Range(-100,20000);
				}


				// These bumps shift random slots among the first 31 up or down the ranking,
				// changing which types land early in the raster order.
				cardSort[Random.Range(0,31)] += 1000;
				
				cardSort[Random.Range(0,31)] -= 99;
				cardSort[Random.Range(0,31)] += 3000;

				cardSort[Random.Range(0,31)] = Random.Range(-100,20000);

				if(cardSort[10]>5000){
					cardSort[10] -= 999;
				}

				// Slots 0, 1, 5 and 6 (two fruit slots and two skull slots) get fresh keys so
				// their position in the deal order is re-rolled.
				cardSort[0] = Random.Range(-100,20000);
				cardSort[5] = Random.Range(-100,20000);
				
				cardSort[1] = Random.Range(0,22000);
				cardSort[6] = Random.Range(0,22000);

				colorRisk[0] = 0;
				colorRisk[1] = 0;
				
				
				// Slots past the deck size get -1000000 so they are never dealt: 45 usable slots
				// for rule set 4, 32 otherwise, and 24 for rule set 1 because the later loop
				// overrides the 32.
				if(mData.ruleSet == 4){
					for(int y = 45; y<60; y++){
						cardSort[y] = -1000000;
					}
				}

				if(mData.ruleSet != 4){
					for(int y = 32; y<60; y++){
						cardSort[y] = -1000000;
					}
				}
				
				if(mData.ruleSet == 1){
					for(int y = 24; y<60; y++){
						cardSort[y] = -1000000;
					}
				}

				// Cells are dealt row by row; each playable cell takes the slot with the highest
				// remaining key.
				for(int y = 0; y<boardY; y++){
					for(int x = 0; x<boardX; x++){
						
						if(cardColor[x,y]<2){
							
							cardOwner[x,y] = -1; //NONE

							// The scan starts from the previous choice, whose key is already
							// -1000001, so any remaining valid key replaces it.
							for(int i=0; i<60; i++){
								if(cardSort[i]>cardSort[chosen] && cardSort[i] > -100000){
									chosen = i;
								}
							}
							
							// Marking the slot as used keeps it from being dealt twice.
							cardSort[chosen] = -1000001;

							// With the usual deck this gives five fruits, three skulls and two
							// stars; every slot above 9 is a plain card.
							if(chosen<5){
								cardType[x,y] = 1; //FRUIT
							}

							if(chosen==5 || chosen==6 || chosen == 7){
								cardType[x,y] = 2; //SKULL
							}

							if(chosen==8 || chosen == 9){
								cardType[x,y] = 3; //STAR
							}

							if(chosen>9){
								cardType[x,y] = 0; //CARD
							}


							// Rule set 1 turns the third skull slot into a plain card, leaving two
							// skulls.
							if(mData.ruleSet == 1 && chosen == 7){ //TRIPLE-SKULL
								cardType[x,y] = 0;
							}

							// Rule set 3 turns slot 10 into an extra skull and forces every dealt
							// card to color 0.
							if(mData.ruleSet == 3 && chosen == 10){ //SPADE
								cardType[x,y] = 2;
							}

							if(mData.ruleSet == 3){ //ONE-COLOR
								cardColor[x,y] = 0;
							}

							
							if(cardType[x,y] == 2 && cardColor[x,y] == 0){
								redSkulls = redSkulls + 1;
							}
							
							if(cardType[x,y] == 2 && cardColor[x,y] == 1){
								blueSkulls = blueSkulls + 1;
							}

							
							if(cardType[x,y] == 1 && cardColor[x,y] == 0){
								redFruits = redFruits + 1;
							}
							
							if(cardType[x,y] == 1 && cardColor[x,y] == 1){
								blueFruits = blueFruits + 1;
							}

							// Counts dealt cells per color so the skull percentage can be computed
							// after the loop.
							colorRisk[cardColor[x,y]]++;
							
							for(int i=0; i<2; i++){
								cardKnow[x,y].safe[i] = false;
								cardKnow[x,y].fruit[i] = false;
								cardKnow[x,y].skull[i] = false;
								cardKnow[x,y].star[i] = false;
								cardKnow[x,y].deathRisk[i] = false;
							}
						}

						if(cardColor[x,y] == 2){
							cardType[x,y] = 4; //NOT IN USE
							
						}

					}
				}

				// Percentage of each color's cells that are skulls, rounded down: 2 skulls among
				// 12 color-0 cells gives 16.
				colorRisk[0] = Mathf.FloorToInt(100*((float)redSkulls/(float)colorRisk[0]));
				colorRisk[1] = Mathf.FloorToInt(100*((float)blueSkulls/(float)colorRisk[1]));

				// Gives each player one known-safe plain card on their home row: the bottom row
				// (boardY-1) for player 0 and row 0 for player 1.
				for(int i = 0; i<2; i++){
					
					startSafeCard[i] = -1;

					// Starts at a random column from 0 to boardX-2 and walks right, wrapping to 0,
					// until it finds a plain card; if the row has none after boardX steps, no safe
					// card is given.
					chosen = Random.Range(0,(boardX-1));

					for(int x = 0; x<boardX; x++){
						if(cardType[chosen,(boardY - 1) - i*(boardY - 1)] != 0){
							chosen++;
							if(chosen>(boardX-1)){
								chosen = 0;
							}
						}else{
							break;
						}
					}

					for(int x = 0; x<boardX; x++){ //NO SNEAKING FRUIT AT THE START
						if(cardType[chosen,(boardY - 1) - i*(boardY - 1)] == 2 || cardType[chosen,(boardY - 1) - i*(boardY - 1)] == 4){
							chosen++;
							if(chosen>(boardX-1)){
								chosen = 0;
							}
						}else{
							break;
						}
					}

					// Only a plain card is recorded, and its safe flag is set for that player
					// alone.
					if(cardType[chosen,(boardY - 1) - i*(boardY - 1)] == 0){
						
						startSafeCard[i] = chosen;
						cardKnow[chosen,(boardY - 1) - i*(boardY - 1)].safe[i] = true;
					}

				}
				// Carpet sense: the fruitRow special later reveals bestFruitRow, and the AI adds
				// priority for cells with fruit potential once that row is known.
				bestFruitRow = 0;
				tempy = 0;

				//CARPET SENSE
				for(int y = 0; y<boardY; y++){
					tempx = 0;
					for(int x = 0; x<boardX; x++){
						if(cardType[x,y] == 1){
							tempx++;
						}
					}
					if(tempx>tempy){
						bestFruitRow = y;
						tempy = tempx;
					}
				}

				// Counts fruits, skulls and stars in the 3x3 block around each cell, the cell
				// itself included, clipped at the board edges; a corner cell checks only 4 cells.
				for(int y = 0; y<boardY; y++){
					for(int x = 0; x<boardX; x++){
			
						if(cardType[x,y] == 0){
							countFruit = 0;
							countSkull = 0;
							countStar = 0;

							for(int i = -1; i<2; i++){
								for(int j = -1; j<2; j++){
									if((j+y > -1 && j+y < boardY && i+x > -1 && i+x < boardX)){
										if(cardType[i+x,j+y] == 1){
											countFruit++;
										}
										if(cardType[i+x,j+y] == 2){
											countSkull++;
										}
										if(cardType[i+x,j+y] == 3){
											countStar++;
										}
									}
								}
							}

							cardFruitsNear[x,y] = countFruit;
							cardSkullsNear[x,y] = countSkull;
							cardStarsNear[x,y] = countStar;
							
							
							// Plain cards store both the visible hint counts and the true counts;
							// other cards below store only the true counts.
							trueCardFruitsNear[x,y] = countFruit;
							trueCardSkullsNear[x,y] = countSkull;
							trueCardStarsNear[x,y] = countStar;
						}

						
						if(cardType[x,y] != 0){
		
							countFruit = 0;
							countSkull = 0;
							countStar = 0;

							for(int i = -1; i<2; i++){
								for(int j = -1; j<2; j++){
									if((j+y > -1 && j+y < boardY && i+x > -1 && i+x < boardX)){
										if(cardType[i+x,j+y] == 1){
											countFruit++;
										}
										if(cardType[i+x,j+y] == 2){
											countSkull++;
										}
										if(cardType[i+x,j+y] == 3){
											countStar++;
										}
									}
								}
							}

							trueCardFruitsNear[x,y] = countFruit;
							trueCardSkullsNear[x,y] = countSkull;
							trueCardStarsNear[x,y] = countStar;

						}

						
						// Assumed safety restarts at 0 for every match.
						cardAssumedSafety[x,y] = 0;

					}
				}

				placeCardX = 0;
				placeCardY = 0;

			}
			
			if(initTime == 10){
				Sound.Play("Shuffle",1f,0f);
			}

			// Places one card per tick in raster order; on an 8 by 4 board the 32 cards appear on
			// ticks 11 to 42.
			if(initTime > 10 && initTime < (10+((boardX * boardY)+1))){
				
				match = 0;
				if(cardColor[placeCardX,placeCardY] == 1){
					match = 5;
				}

				// The prefab slot is the card type plus 5 for color 1, so face-down cards already
				// differ by type and color.
				cardObj[placeCardX,placeCardY] = Instantiate(cardPrefab[cardType[placeCardX,placeCardY]+match], cardFolder.transform.position, Quaternion.identity);
				cardObj[placeCardX,placeCardY].transform.parent = cardFolder.transform.root;
				cardObj[placeCardX,placeCardY].transform.localEulerAngles = new Vector3(270f,0,0);
				// Cards sit 1.6 units apart horizontally and 2.1 vertically from the folder
				// origin; rule set 4 uses 1.4 and 1.7 with a smaller scale to fit its larger
				// board.
				cardObj[placeCardX,placeCardY].transform.position = new Vector3(cardFolder.transform.position.x + (placeCardX * 1.6f),cardFolder.transform.position.y + (placeCardY * -2.1f),0);
				
				if(mData.ruleSet == 4){
					cardObj[placeCardX,placeCardY].transform.localScale = new Vector3(0.9f,0.8f,0.8f);
					cardObj[placeCardX,placeCardY].transform.position = new Vector3((placeCardX * 1.4f),(placeCardY * -1.7f),0);
				}
				// Unused cells still get an object so the grid stays full, but it is parked at
				// (1000, 1000).
				if(cardType[placeCardX,placeCardY] == 4){
					
					cardObj[placeCardX,placeCardY].transform.position = new Vector3(1000f,1000f,0);
				}

				// Player 0's noColor flag picks cardMat[1] instead of cardMat[0] for their card
				// copies.
				if(!mData.noColor[0]){
					

					var newRenderer = cardObj[placeCardX,placeCardY].GetComponentInChildren<Renderer>();
					
					if(newRenderer != null){
						newRenderer.material = cardMat[0];
					}
				}
				
				if(mData.noColor[0]){
					
					var newRenderer = cardObj[placeCardX,placeCardY].GetComponentInChildren<Renderer>();
					
					if(newRenderer != null){
						newRenderer.material = cardMat[1];
					}
				}

				// The card learns its own grid coordinates.
				var newScript =  cardObj[placeCardX,placeCardY].GetComponentInChildren<CardData>();
					
				newScript.x = placeCardX;
				newScript.y = placeCardY;

				// Two-player mode builds player 1's own copy of every card at the [x+10, y+6]
				// slot, under the second folder.
				if(mData.difficulty == 3){

					cardObj[placeCardX+10,placeCardY+6] = Instantiate(cardPrefab[cardType[placeCardX,placeCardY]+match], cardFolder2.transform.position, Quaternion.identity);
					cardObj[placeCardX+10,placeCardY+6].transform.parent = cardFolder2.transform.root;
					cardObj[placeCardX+10,placeCardY+6].transform.localEulerAngles = new Vector3(270f,0,0);
					cardObj[placeCardX+10,placeCardY+6].transform.position = new Vector3(cardFolder2.transform.position.x + (placeCardX * 1.6f),cardFolder2.transform.position.y + (placeCardY * -2.1f),0);

					if(cardType[placeCardX,placeCardY] == 4){
					
						cardObj[placeCardX+10,placeCardY+6].transform.position = new Vector3(1000f,1000f,0);
					}

					if(!mData.noColor[1]){
						

						var newRenderer = cardObj[placeCardX+10,placeCardY+6].GetComponentInChildren<Renderer>();
						
						if(newRenderer != null){
							newRenderer.material = cardMat[0];
						}
					}
					
					if(mData.noColor[1]){

						var newRenderer = cardObj[placeCardX+10,placeCardY+6].GetComponentInChildren<Renderer>();
						
						if(newRenderer != null){
							newRenderer.material = cardMat[1];
						}
					}

				}

				// Moves the placement cursor right and wraps to the next row after column
				// boardX-1.
				placeCardX = placeCardX + 1;
				if(placeCardX > (boardX - 1)){
				
					placeCardY = placeCardY + 1;
					placeCardX = 0;
				}

				
			}

			// On tick 58, after all cards are placed, a safe marker appears on player 0's starting
			// card, and on player 1's only in two-player mode.
			if(initTime == 58){

				for(int i = 0; i<2; i++){
					if(startSafeCard[i] > -1){
						if(i == 0 && playerSense[i] != 1){
							var fxObj = Instantiate(fx[1],cardObj[startSafeCard[i]+(i*10),boardY - 1].transform.position,Quaternion.identity);
							fxObj.transform.parent = cardObj[startSafeCard[i]+(i*10),boardY - 1].transform;
							fxObj.transform.Translate(0,-0.2f,-1);
						}

						if(i == 1 && mData.difficulty == 3 && playerSense[i] != 1){
							Debug.Log("safe1:" + startSafeCard[i]);
							var fxObj = Instantiate(fx[1],cardObj[startSafeCard[i]+(i*10),0 + (i*6)].transform.position,Quaternion.identity);
							fxObj.transform.parent = cardObj[startSafeCard[i]+(i*10),0 + (i*6)].transform;
							fxObj.transform.Translate(0,-0.2f,-1);
						}
					}
				}


			}
			
			initTime = initTime + 1;

		}

		// Closed menus are parked off screen rather than disabled.
		if(!specialMenu){
			specialMenuPrefab.transform.position = new Vector3(100f,0,0);
		}

		if(!helpMenu){
			helpMenuPrefab.transform.position = new Vector3(200f,0,0);
		}

		// Against the AI only player 0's silence is shown; in two-player mode the indicator
		// follows whoever's turn it is.
		if(mData.difficulty != 3){
			battleGui[6].layer = 8;
			if(statusSilence[0] > 0){
				battleGui[6].layer = 0;
			}
		}else{
			battleGui[6].layer = 8;
			if(statusSilence[turn] > 0){
				battleGui[6].layer = 0;
			}
		}

		//STAR LOCK LAYER
		if(mData.difficulty != 3){
			battleGui[9].layer = 8;
			if(mData.starLock[0]){
				battleGui[9].layer = 0;
			}
		}else{
			battleGui[9].layer = 8;
			if(mData.starLock[turn]){
				battleGui[9].layer = 0;
			}

		}

		//DISPLAY CHANGE DELAY FOR PVP
		if(!aiTurn && mData.difficulty == 3 && delayTime>0 && delayTime == 25 && delayDrawX >-1 && delayDrawY >-1 ){
			//TURN CARD
			if(cardType[delayDrawX,delayDrawY] != 2){
				//NEW CARD
				match = 4;
				// Two-player reveal: five ticks after the new player presses TurnSwitch (delayTime
				// 30 down to 25), the previous player's flip becomes visible on the new player's
				// copy; a non-skull card is swapped for the face-up prefab, slot 4 or slot 9 for
				// color 1.
				if(cardColor[delayDrawX,delayDrawY] == 1){
					match = match + 5;
				}
				
				var drawCard = Instantiate(cardPrefab[match], cardFolder.transform.position, Quaternion.identity);
				drawCard.transform.parent = cardFolder.transform.root;
				drawCard.transform.localEulerAngles = new Vector3(270f,0,0);
				drawCard.transform.position = new Vector3(cardFolder.transform.position.x + (delayDrawX * 1.6f),cardFolder.transform.position.y + (delayDrawY * -2.1f),0);
				
				if(mData.ruleSet == 4){
					drawCard.transform.localScale = new Vector3(0.9f,0.8f,0.8f);
					drawCard.transform.position = new Vector3((delayDrawX * 1.4f),(delayDrawY * -1.7f),0);
				}
				
				//OPPONENT ONLY CARD COLORS
				if(!mData.noColor[turn]){
					

					var newRenderer = drawCard.GetComponentInChildren<Renderer>();
					
					if(newRenderer != null){
						newRenderer.material = cardMat[0];
					}
				}
				
				if(mData.noColor[turn]){
					
					var newRenderer = drawCard.GetComponentInChildren<Renderer>();
					
					if(newRenderer != null){
						newRenderer.material = cardMat[1];
					}
				}
				// The old face-down object is destroyed and the face-up one takes its grid slot,
				// so later effects attach to the new object.
				Destroy(cardObj[delayDrawX+(turn*10),delayDrawY+(turn*6)]);

				cardObj[delayDrawX+(turn*10),delayDrawY+(turn*6)] = drawCard;
				
				if(mData.ruleSet == 2 && cardType[delayDrawX,delayDrawY] == 3){
							
					var fxObj = Instantiate(fx[4],cardObj[delayDrawX+(turn*10),delayDrawY+(turn*6)].transform.position,Quaternion.identity);
					fxObj.transform.parent = cardObj[delayDrawX+(turn*10),delayDrawY+(turn*6)].transform;
					fxObj.transform.Translate(-0.02f,0.012f,-2f);

					var fxObj2 = Instantiate(fx[10],cardObj[delayDrawX+(turn*10),delayDrawY+(turn*6)].transform.position,Quaternion.identity);
					fxObj2.transform.parent = cardObj[delayDrawX+(turn*10),delayDrawY+(turn*6)].transform;
					fxObj2.transform.Translate(-0.02f,0.012f,-2f);

				}

				if(cardType[delayDrawX,delayDrawY] == 3){
					stars[turn] = stars[turn] + 1;
				}

			}
			
			// A skull is not swapped; its existing object plays the flip animation instead.
			Sound.Play("HiddenFlip",1f,0.1f);
			if(cardType[delayDrawX,delayDrawY] == 2){
				var newAnimation = cardObj[delayDrawX+turn*10,delayDrawY+turn*6].GetComponentInChildren<Animation>();
				newAnimation.Play("flip");
				Sound.Play("Skull",0.8f,0.3f);
			}


			// Resetting to -1 keeps this reveal from running again.
			delayDrawX = -1;
			delayDrawY = -1;
		}


		//SCENERY DAMAGE DELAY
		if(damageDelay>0){
			// Delayed damage from SetDamage: at 20 ticks left the attacker's portrait switches to
			// its action pose and moves inward (43 to 35), and at 0 the damage lands and the pose
			// resets; a fruit flip queued at 35 ticks shows the pose 15 ticks after the flip.
			damageDelay--;

			if(damageDelay == 20){
				scoreDigit[6+turn].SetGfxFrame(mData.battleSprite[turn]*2+1,false,false,true);
				
				if(turn == 0){
					scoreDigit[6].transform.localPosition = new Vector3(-35f,-4.75f,-22);
				}

				if(turn == 1){
					scoreDigit[7].transform.localPosition = new Vector3(35f,-4.75f,-22);
				}
			}
			
			if(damageDelay == 0){
				DealDamage(damageTarget,damage,damageFx);
				scoreDigit[6+turn].SetGfxFrame(mData.battleSprite[turn]*2,false,false,true);

				if(turn == 0){
					scoreDigit[6].transform.localPosition = new Vector3(-43f,-4.75f,-22);
				}

				if(turn == 1){
					scoreDigit[7].transform.localPosition = new Vector3(43f,-4.75f,-22);
				}

			}

		}
		
		
		//NOT AI CARD FLIPPING
		if(!aiTurn && turnWait<1 && initTime > 50 && specialTime<1 && delayTime<1 && damageDelay<1){
			
			//PLAYERS CAN ONLY MOVE ON P1 TURN

			if(!Input.GetMouseButton(0)){
				// touchLock clears only when the button is released, so each action needs a fresh
				// press.
				touchLock = false;
			}

			if(Input.GetMouseButton(0) && !touchLock){
				
				
				//CLICK
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				// Casts a ray up to 1000 units from the main camera through the cursor; the hit
				// object's name or identity decides the action.
				RaycastHit hit;
				
				if(Physics.Raycast(ray, out hit, 1000)){
					if(hit.collider.gameObject.name == "TurnSwitch" && !touchLock){
						
						
						// Ends the two-player handover and starts the 30-tick delay that drives
						// the delayed reveal; if a special was cast last turn, both timers start
						// at the full special length so the other player sees it replayed.
						switchTime = 0;
						delayTime = 30;
						if(delaySpecial){

							delayTime = defaultSpecialTime;
							specialTime = defaultSpecialTime;

						}

						touchLock = true;

					}
	

					//SPECIAL MENU OPEN
					if(!specialMenu && hit.collider.gameObject.name == "OpenSpecialMenu" && statusSilence[turn]<1 && !mData.starLock[turn] && !touchLock && !statusControl[turn]){
					
						specialMenu = true;
						specialMenuPrefab.transform.position = new Vector3(0,0,-10);
						touchLock = true;
					}



					//SPECIAL MENU IS NOT OPEN, NOT HELP MENU
					if(!specialMenu && !helpMenu && !touchLock){
						
						// Finds the grid cell whose object was hit by comparing against every card
						// object; tempx stays -1 when no card was hit.
						tempx = -1;
						
						for(int y = 0; y<boardY; y++){
							for(int x = 0; x<boardX; x++){
								
								if(cardObj[x,y] == hit.collider.gameObject){
									tempx = x;
									tempy = y;
								}
								
								// In two-player mode, player 1 clicks on their own copy, so the
								// [x+10, y+6] objects are checked as well.
								if(mData.difficulty == 3 && turn == 1){
									if(cardObj[x+10,y+6] == hit.collider.gameObject){
										tempx = x;
										tempy = y;
									}
								
								}
							}
						}

						// After a control special, the caster's next click on a face-down card
						// names the card the opponent must flip; the click flips nothing because
						// tempx is cleared, and the target markers are removed.
						if(tempx!=-1 && statusControl[opponent] && controlX<0){
							
							if(cardOwner[tempx,tempy] == -1){
								
								controlX = tempx;
								controlY = tempy;
								
								targetlist = battleGui[10].GetComponentsInChildren<VisualRotate>();
		
								foreach (VisualRotate target in targetlist) {
									Destroy(target.gameObject);
								}

								var glowFx = Instantiate(fx[8],cardObj[controlX+(turn*10),controlY+(turn*6)].transform.position,Quaternion.identity);
								glowFx.transform.parent = cardObj[controlX+(turn*10),controlY+(turn*6)].transform;
								glowFx.transform.Translate(-0.02f,0.012f,-2f);

								// In two-player mode the controlled player's copy also gets the
								// vortex effects so they can see which card is forced.
								if(mData.difficulty == 3){
									var glowFx2 = Instantiate(fx[9],cardObj[controlX+(opponent*10),controlY+(opponent*6)].transform.position,Quaternion.identity);
									glowFx2.transform.parent = cardObj[controlX+(opponent*10),controlY+(opponent*6)].transform;
									glowFx2.transform.Translate(-0.02f,0.012f,-6f);

									var glowFx3 = Instantiate(fx[0],cardObj[controlX+(opponent*10),controlY+(opponent*6)].transform.position,Quaternion.identity);
									glowFx3.transform.parent = cardObj[controlX+(opponent*10),controlY+(opponent*6)].transform;
									glowFx3.transform.Translate(-0.02f,0.012f,-2f);
								}
							}

							tempx = -1;

							touchLock = true;

						}

						//IF CONTROLLING DON'T CHOOSE ANYTHING EXCEPT THAT CARD
						if(tempx != -1 && statusControl[turn] && controlX>-1){
							// A controlled player clicking any card other than the forced one gets
							// the error sound and no flip.
							if(tempx != controlX || tempy != controlY){
								tempx = -1;
								//ERROR
								Sound.Play("Error",1f,0f);
								touchLock = true;
				
							}
						}

						//RESTRICT
						if(tempx != -1 && statusRestrict[turn] && !cardKnow[tempx,tempy].restrictAllow[turn]){
								// Under restriction, only cells with restrictAllow set for this
								// player may be flipped.
								tempx = -1;
								//ERROR
								Sound.Play("Error",1f,0f);
								touchLock = true;
						}

						
						//CHOSE A SPACE
						if(tempx != -1 && cardOwner[tempx,tempy] == -1){
							

							// A valid face-down card is flipped: animation and sound, ownership,
							// hints and the wait before the turn ends.
							var newAnimation = hit.collider.gameObject.GetComponentInChildren<Animation>();
							newAnimation.Play("flip");
							Sound.Play("Flip",1f,0f);
							
							// Two-player mode remembers the cell so the other player's copy can
							// reveal it after the handover.
							if(mData.difficulty == 3){
								delayDrawX = tempx;
								delayDrawY = tempy;
							}
							
							lastDrawX = tempx;
							lastDrawY = tempy;

							
							// Against the AI the type sound plays at once; in two-player mode only
							// the skull sound plays, so the other player cannot hear the type.
							if(mData.difficulty != 3){
								
								if(cardType[tempx,tempy] == 1){
									Sound.Play("Apple",1f,0.3f);
								}

								if(cardType[tempx,tempy] == 2){
									Sound.Play("Skull",0.8f,0.3f);
								}

								if(cardType[tempx,tempy] == 3){
									Sound.Play("Star",1f,0.3f);
								}
								
							}

							if(mData.difficulty == 3){
								if(cardType[tempx,tempy] == 2){
									Sound.Play("Skull",0.8f,0.3f);
								}
							}




							//NOTHING HAPPENS IN STAR
							if(cardType[tempx,tempy] == 1){
								// A fruit queues an attack on the opponent equal to the flipper's
								// attack, landing 35 ticks later.
								SetDamage(opponent,mData.atk[turn],15,35);
							}

							cardOwner[tempx,tempy] = turn;

							// Shows the hint of a plain card and records it as seen for this
							// player.
							showHints(turn,tempx,tempy,playerSense[turn],false);

							
							//AI INTUITION OPENING CARD
							tempx2 = 0;
							// tempx2 states: -3 when the card's color has no skulls, -1 when no
							// own neighbour is found yet, -2 when there are several, otherwise the
							// single own neighbour's column.
							tempy2 = 0;
							if(cardColor[tempx,tempy] == 0 && redSkulls < 1){
								tempx2 = -3;
							}

							if(cardColor[tempx,tempy] == 1 && blueSkulls < 1){
								tempx2 = -3;
							}

							if(tempx2 > -3){
								tempx2 = -1;
								tempy2 = -1;
							
								for(int i = -1; i<2; i++){
									for(int j = -1; j<2; j++){
										if((tempy+i > -1 && tempy+i < boardY && tempx+j > -1 && tempx+j < boardX && cardOwner[tempx+j,tempy+i] == turn)){
											if(j == 0 && i == 0){
												continue;
											}
											// The first own neighbour found is stored; a second
											// one turns the result into -2, so only a lone
											// neighbour counts.
											if(tempx2 != -1){
												tempx2 = -2;
												tempy2 = -2;
											}
											if(tempx2 == -1){
												tempx2 = tempx+j;
												tempy2 = tempy+i;
											}
										}
									}
								}

								// With exactly one own neighbour, the 3x3 block around that
								// neighbour gains 1 assumed safety; a player who flips beside
								// (3,2) raises every cell from (2,1) to (4,3).
								if(tempx2 > -1){
									for(int i = -1; i<2; i++){
										for(int j = -1; j<2; j++){
											if((tempy2+i > -1 && tempy2+i < boardY && tempx2+j > -1 && tempx2+j < boardX)){
												cardAssumedSafety[tempx2+j,tempy2+i] = cardAssumedSafety[tempx2+j,tempy2+i] + 1;
											}
										}
									}
								}
							}

							// A star grants mana later in the end-turn countdown, when turnWait
							// reaches 5.
							if(cardType[tempx,tempy] == 3){
								gotPower = true;
							}
							
							if(cardType[tempx,tempy] == 3){
								stars[turn] = stars[turn] + 1;
							}

							// Wait before the turn ends: 20 ticks, 80 in two-player mode, 60 for a
							// fruit in either mode so its delayed damage can land.
							turnWait = 20;
							if(mData.difficulty == 3){
								turnWait = 80;
							}
							aiWait = 0;
							if(cardType[tempx,tempy] == 1){
								turnWait = 60;
							}

							
							// Removes hint and marker effects from the flipped card's
							// current-player copy.
							fxlist = cardObj[tempx+(turn*10),tempy+(turn*6)].GetComponentsInChildren<ParticleSystem>();

							foreach(ParticleSystem target in fxlist) {
								Destroy(target.gameObject);
							}
							
							// Flipping ends this player's restriction display and any control on
							// them.
							if(statusRestrict[turn]){
								Destroy(restrictFx);
							}
							statusControl[turn] = false;

							
							// In rule set 2 a flipped star is lit up and also marked as known to
							// the opponent.
							if(mData.ruleSet == 2 && cardType[tempx,tempy] == 3){
							
								var fxObj = Instantiate(fx[4],cardObj[tempx+(turn*10),tempy+(turn*6)].transform.position,Quaternion.identity);
								fxObj.transform.parent = cardObj[tempx+(turn*10),tempy+(turn*6)].transform;
								fxObj.transform.Translate(-0.02f,0.012f,-2f);

								var fxObj2 = Instantiate(fx[10],cardObj[tempx+(turn*10),tempy+(turn*6)].transform.position,Quaternion.identity);
								fxObj2.transform.parent = cardObj[tempx+(turn*10),tempy+(turn*6)].transform;
								fxObj2.transform.Translate(-0.02f,0.012f,-2f);

								cardKnow[tempx,tempy].star[opponent] = true;

							}

						}
					}


					//CLICK SPECIAL MENU
					if(specialMenu && !touchLock){
						// Each click in the menu costs a fresh press; a spell casts only if the
						// player's mana covers its cost, and then the menu closes and the special
						// timeline starts.
						touchLock = true;

						if(hit.collider.gameObject != null){
							
							
							//SPECIAL BOX 0
							if(hit.collider.gameObject.name == "Specialbox0" && mData.spell0 != null){
								

								//CAST SPELL ONCE
								if(mData.mp[turn] >= mData.spell0.mpCost){
									specialTime = defaultSpecialTime;
									specialUsed = 0;
									specialMenu = false;

									mData.mp[turn] = mData.mp[turn] - mData.spell0.mpCost;

									updatePower();
									updateSpecial();
								}
							}

							//SPECIAL BOX 1
							if(hit.collider.gameObject.name == "Specialbox1" && mData.spell1 != null){
								

								//CAST SPELL ONCE
								if(mData.mp[turn] >= mData.spell1.mpCost){
									specialTime = defaultSpecialTime;
									specialUsed = 1;
									specialMenu = false;

									mData.mp[turn] = mData.mp[turn] - mData.spell1.mpCost;

									updatePower();
									updateSpecial();
								}
							}

							// The exit button closes the menu without casting.
							if(hit.collider.gameObject.name == "Specialexit"){
								specialMenu = false;
							}
						}
					}


					//CLOSE HELP

					if(hit.collider.gameObject.name == "Helpexit" && !touchLock){
						// Closing the help panel also needs a fresh press.
						helpMenu = false;
						touchLock = true;
					}
					
				}
			}
		}
		
		//AI TURN
		if(aiTurn && turnWait<1 && initTime > 50 && specialTime<1 && damageDelay<1){
			
			// The AI block reruns every tick while its turn is open; safe choices and death risk
			// are recomputed each time.
			safeChoices = 0;
			deathRisk = false;


			// The AI waits 20 ticks before acting so its move does not follow the human's at once.
			aiWait = aiWait + 1;

			//AI REACTS AFTER P1'S TURN
			if(aiWait>20){
				
				// Skull percentages are recomputed over face-down cells only; a flipped skull ends
				// the match, so redSkulls and blueSkulls still count face-down skulls: 3 skulls
				// among 10 face-down color-0 cells gives 30.
				colorRisk[0] = 0;
				colorRisk[1] = 0;
				
				// Counts fruits the AI already owns, for the needFinalFruit special condition.
				aiFruits = 0;
				for(int y = 0; y<boardY; y++){
					for(int x = 0; x<boardX; x++){

						if(cardOwner[x,y] == -1){ //NONE
							colorRisk[cardColor[x,y]]++;
						}
						if(cardOwner[x,y] == turn && cardType[x,y] == 1){ 
							aiFruits++;
						}
					}
				}

				// Division is skipped when no face-down cell of a color is left.
				if(colorRisk[0] != 0 && !mData.noColor[turn]){
					colorRisk[0] = Mathf.FloorToInt(100*((float)redSkulls/(float)colorRisk[0]));
				}
				
				if(colorRisk[1] != 0 && !mData.noColor[turn]){
					colorRisk[1] = Mathf.FloorToInt(100*((float)blueSkulls/(float)colorRisk[1]));
				}

				// Under noColor the AI cannot tell colors apart, so both colors get the pooled
				// rate: 3 skulls over 18 face-down cells gives 16.
				if(mData.noColor[turn]){
					colorRisk[0] = Mathf.FloorToInt(100*((float)(redSkulls + blueSkulls)/(float)(colorRisk[0]+colorRisk[1])));
					colorRisk[1] = colorRisk[0];
				}
				
				for(int y = 0; y<boardY; y++){
					for(int x = 0; x<boardX; x++){
						cardPrio[x,y] = 0;
					}
				}

				//CARD PRIO
				topPrio = -99999;


				// topPrio tracks the best score before noise, and bottomPrio the worst face-down
				// cell, used to pick control targets.
				bottomPrio = 99999;
				for(int y = 0; y<boardY; y++){
					for(int x = 0; x<boardX; x++){
						// Every cell starts at 100 plus a random bonus up to the character's
						// aiBaseRandom; after hint0Self, aiRandomAdd is negative and the bonus
						// narrows to 0-9.
						cardPrio[x,y] = 100 + Random.Range(0,bData.character[mData.chara[turn]].aiBaseRandom); //100 BASE
						if(aiRandomAdd<0){
							cardPrio[x,y] = 100 + Random.Range(0,10); //100 BASE
						}

						
						// Edge preference uses fixed row 3 and column 7 as the far edges, which
						// are the board edges when the board is 8 by 4; edge-avoiders lose 5 per
						// matching edge, edge-lovers gain 3.
						if(!bData.character[mData.chara[turn]].aiLikesEdge){
							if(y == 0){
								cardPrio[x,y] = cardPrio[x,y] - 5;
							}
							if(y == 3){
								cardPrio[x,y] = cardPrio[x,y] - 5;
							}
							if(x == 0){
								cardPrio[x,y] = cardPrio[x,y] - 5;
							}
							if(x == 7){
								cardPrio[x,y] = cardPrio[x,y] - 5;
							}
						}

						if(bData.character[mData.chara[turn]].aiLikesEdge){
							if(y == 0){
								cardPrio[x,y] = cardPrio[x,y] + 3;
							}
							if(y == 3){
								cardPrio[x,y] = cardPrio[x,y] + 3;
							}
							if(x == 0){
								cardPrio[x,y] = cardPrio[x,y] + 3;
							}
							if(x == 7){
								cardPrio[x,y] = cardPrio[x,y] + 3;
							}

						}
						
						// Knowledge dominates the score: a known fruit adds 10000 and a known
						// skull subtracts 10000, so randomness and risk never outweigh them, while
						// a star chaser adds 1000 for a known star.
						if(cardKnow[x,y].safe[turn]){ // KNOWN SAFE
							cardPrio[x,y] = cardPrio[x,y] + 24;
		
							//DEFENSIVE +BONUS
							if(bData.character[mData.chara[turn]].aiDefensive){
								cardPrio[x,y] = cardPrio[x,y] + 20;
							}
						}

						if(cardKnow[x,y].star[turn]){ // KNOWN STAR
							cardPrio[x,y] = cardPrio[x,y] + 10;

							if(bData.character[mData.chara[turn]].aiStarChaser){
								cardPrio[x,y] = cardPrio[x,y] + 1000;
							}
						}

						if(cardKnow[x,y].fruit[turn]){ // KNOWN FRUIT
							cardPrio[x,y] = cardPrio[x,y] + 10000;
						}

						if(cardKnow[x,y].skull[turn]){ // KNOWN SKULL
							cardPrio[x,y] = cardPrio[x,y] - 10000;
						}

						
						// Fruit potential is weighted by difficulty: 8 per point on difficulty 0,
						// 6 on 1, 9 on 2.
						if(mData.difficulty == 0){
							cardPrio[x,y] = cardPrio[x,y] + (getFruitPotential(x,y) * 8);
						}
						

						if(mData.difficulty == 1){
							cardPrio[x,y] = cardPrio[x,y] + (getFruitPotential(x,y) * 6);
						}

						if(mData.difficulty == 2){
							cardPrio[x,y] = cardPrio[x,y] + (getFruitPotential(x,y) * 9);
						}
						
						// Once the fruit row is known, any cell with fruit potential gets 5 more.
						if(knowFruitRow[turn] && getFruitPotential(x,y)>0){
							cardPrio[x,y] = cardPrio[x,y] + 5;
						}
						
						//LIMIT RANDOMNESS POTENTIAL STARS ON RULESET 2
						match = getStarPotential(x,y);
						// Star potential is capped at 3 except in rule set 2, where stars are
						// worth more.
						if(match>3 && mData.ruleSet != 2){
							match = 3;
						}


						//GREEDY STAR CHASER GENERAL STAR SEEKERS
						if(!bData.character[mData.chara[turn]].aiStarChaser){

							// Ordinary characters add star potential once on difficulty 0 and
							// twice on difficulty 2, and star chasers three and four times;
							// difficulty 1 adds none.
							if(mData.difficulty == 0){
								cardPrio[x,y] = cardPrio[x,y] + match;
							}

							if(mData.difficulty == 2){
								cardPrio[x,y] = cardPrio[x,y] + (match*2);
							}
							
						}

						//GREEDY STAR CHASER
						if(bData.character[mData.chara[turn]].aiStarChaser){

							if(mData.difficulty == 0){
								cardPrio[x,y] = cardPrio[x,y] + (match*3);
							}

							if(mData.difficulty == 2){
								cardPrio[x,y] = cardPrio[x,y] + (match*4);
							}
						}

						//GREEDY RULESET 2
						if(mData.ruleSet == 2){
							// Rule set 2 adds star potential once more for every character.
							cardPrio[x,y] = cardPrio[x,y] + match;
						}
						
						// Cells not known safe lose points for risk: the color's skull percentage,
						// 100 more if that rate is above 95, and 14 per skull-potential point; a
						// 30 percent color with skull potential 2 loses 58.
						if(!knownSafe(x,y)){

							//AVOID SKULLS
							if(!bData.character[mData.chara[turn]].aiDefensive){
								cardPrio[x,y] = cardPrio[x,y] - colorRisk[cardColor[x,y]];
								
								if(colorRisk[cardColor[x,y]] > 95){ //KEEP SAFER COLOR IF

									cardPrio[x,y] = cardPrio[x,y] - 100;

								}

								cardPrio[x,y] = cardPrio[x,y] - (getSkullPotential(x,y)*14);

							}

							// Defensive characters double the color penalty, take the extra 100
							// above 90 percent, and lose 25 per skull-potential point.
							if(bData.character[mData.chara[turn]].aiDefensive){
								cardPrio[x,y] = cardPrio[x,y] - colorRisk[cardColor[x,y]]*2;
								
								if(colorRisk[cardColor[x,y]] > 90){ //KEEP SAFER COLOR IF
									
									cardPrio[x,y] = cardPrio[x,y] - 100;

								}
								cardPrio[x,y] = cardPrio[x,y] - (getSkullPotential(x,y)*25);
							}

							
						}

						// Scouts add a quarter of the scout potential, rounded down.
						if(bData.character[mData.chara[turn]].aiScout){
							
							cardPrio[x,y] = cardPrio[x,y] + (getScoutPotential(x,y)/4);
						}
						
						//HARASSER OPENS CARDS THAT ARE POSSIBLY MADE
						if(bData.character[mData.chara[turn]].aiHarass && cardAssumedSafety[x,y]>0){

							// Harassers favour cells the human seems to be building toward, by 5
							// to 14 points.
							cardPrio[x,y] = cardPrio[x,y] + Random.Range(5,15);

						}

						
						if(bData.character[mData.chara[turn]].aiExtraHarass && cardAssumedSafety[x,y]>0){
							cardPrio[x,y] = cardPrio[x,y] + 20;
						}

					// Difficulty 2 reads the true card type: fruit gains 1, plus 2 more when the
					// roll is 81 to 99, and a skull loses 1 or 2.
					if(mData.difficulty == 2){ //MORE RICH AND AVOID SOLDIERS
						if(cardType[x,y] == 1){
							cardPrio[x,y] = cardPrio[x,y] + 1;
						}
						if(cardType[x,y] == 1 && Random.Range(0,100)>80){
							cardPrio[x,y] = cardPrio[x,y] + 2;
						}

						if(cardType[x,y] == 2){
							cardPrio[x,y] = cardPrio[x,y] - Random.Range(1,3);
						}
					}
					
					// Lucky characters also read the true type: fruit gains 0 to 4, a skull loses
					// 0 to 4, a star gains 0 to 2.
					if(bData.character[mData.chara[turn]].aiLucky){
						
						if(cardType[x,y] == 1){
							cardPrio[x,y] = cardPrio[x,y] + Random.Range(0,5);
						}
						if(cardType[x,y] == 2){
							cardPrio[x,y] = cardPrio[x,y] - Random.Range(0,5);
						}
						if(cardType[x,y] == 3){
							cardPrio[x,y] = cardPrio[x,y] + Random.Range(0,3);
						}
					}

					//RANDOM VARIATION FOR EASY AI
					if(mData.difficulty == 1){
						

						
						// Difficulty 1 adds noise from -5 to 4, and crazy characters below add -8
						// to 7.
						cardPrio[x,y] = cardPrio[x,y] + Random.Range(-5,5);
						
					}
					
					if(bData.character[mData.chara[turn]].aiCrazy){
						cardPrio[x,y] = cardPrio[x,y] + Random.Range(-8,8);
					}


					//DON'T PICK ALREADY OPENED CARDS
					if(cardOwner[x,y] != -1){
						// Owned cells drop far below any real score so they are never chosen;
						// unused cells and cells outside a restriction get their own large
						// negative values.
						cardPrio[x,y] = -999999;
					}
						
					//DON'T PICK UNUSED SPOTS
					if(cardType[x,y] == 4){
						cardPrio[x,y] = -99999;
					}

					if(statusRestrict[turn] && !cardKnow[x,y].restrictAllow[turn]){
						cardPrio[x,y] = -90000;
					}
					// Counts face-down cells the AI considers safe; zero means every choice is a
					// gamble.
					if(cardOwner[x,y] == -1 && knownSafe(x,y)){
						

						safeChoices = safeChoices + 1;

					}

					// The highest score is taken before the aiRandomAdd noise, so the risk-based
					// special conditions see the clean value.
					if(cardPrio[x,y]>topPrio){
						topPrio = cardPrio[x,y];
					}
					
					//BOTTOM PRIO OPTION IN CASE OF CONTROL

					if(cardType[x,y] != 4 && cardPrio[x,y]<bottomPrio && cardOwner[x,y] == -1 ){
						bottomPrio = cardPrio[x,y];
						
						if(getSkullPotential(x,y)>0){
							bottomPrio = bottomPrio - 50;
						}

						if(statusControl[opponent]){
							controlX = x;
							controlY = y;
						}

					}

					// After a clear special, the AI's scores get up to aiRandomAdd of random loss,
					// making its picks less precise.
					if(aiRandomAdd>0){
						cardPrio[x,y] = cardPrio[x,y] - Random.Range(0,aiRandomAdd);
					}
					
					// Owned cells are set again after the noise so the exclusion holds.
					if(cardOwner[x,y] != -1){
						cardPrio[x,y] = -999999;
					}
					}

				}
				
				deathRisk = false;

				//LAST CHOICE
				if(safeChoices < 1){
					// With no safe choice the AI is at risk, which feeds the risk and
					// riskSafeCheck special conditions.
					deathRisk  = true;
				}


				//KILLER INSTINCT
				for(int y = 0; y<boardY; y++){
					// For each AI-owned plain card whose hint shows skulls, if only one face-down
					// cell remains around it, that cell must hold the skull, since any flipped
					// skull ends the match, and it loses 100.
					for(int x = 0; x<boardX; x++){
						tempx = -1;
						tempy = -1;
						tempx2 = 0;

						if(cardOwner[x,y] == turn && cardSkullsNear[x,y]>0){
						
							for(int i = -1; i<2; i++){
								for(int j = -1; j<2; j++){
									if(y+i > -1 && y+i < boardY && x+j > -1 && x+j < boardX && cardOwner[x+j,y+i] == -1){
										tempx = x+j;
										tempy = y+i;
										tempx2 = tempx2 + 1;
									}
								}
							}
							if(tempx2 == 1){
								cardPrio[tempx,tempy] = cardPrio[tempx,tempy] - 100;
							}
						}

					}
				}


				//SPECIAL CALC
				specialUsed = 0;

				// Each of the two specials gets a score; the highest above 0 is kept, ties keep
				// special 0, and the cast needs more than 50.
				aiSpecialPrioFinal = 0;
				for(int i = 0; i<2; i++){
					
					// A missing special, too little mana, silence, star lock or control rules a
					// special out.
					aiCantAffordSpecial = false;
					if(i == 0 && bData.character[mData.chara[turn]].special0 == null){
						aiCantAffordSpecial = true;
					}

					if(i == 1 && bData.character[mData.chara[turn]].special1 == null){
						aiCantAffordSpecial = true;
					}

					
					if(!aiCantAffordSpecial){

						aiCantAffordSpecial = false;
					
						if(i == 0 && mData.mp[turn]<bData.character[mData.chara[turn]].special0.mpCost){
							aiCantAffordSpecial = true;
						}

						if(i == 1 && mData.mp[turn]<bData.character[mData.chara[turn]].special1.mpCost){
							aiCantAffordSpecial = true;
						}

						if(statusSilence[turn]>0 || mData.starLock[turn]){
							aiCantAffordSpecial = true;
						}

						if(statusControl[turn]){
							aiCantAffordSpecial = true;
						}

						if(!aiCantAffordSpecial){
							
							//DEFAULT -100, NEVER USES SPECIAL

							aiSpecialPrio = -100;

							// Each AI condition sets the score by a random range; ranges reaching
							// above 50 can cast, and a condition whose test fails leaves the
							// default -100.
							if(bData.character[mData.chara[turn]].specialCondition[i] == BattleDatabase.SpecialCondition.randomRare){
								aiSpecialPrio = Random.Range(-50,55);
							}

							if(bData.character[mData.chara[turn]].specialCondition[i] == BattleDatabase.SpecialCondition.randomFrequent){
								aiSpecialPrio = Random.Range(0,70);
							}

							if(bData.character[mData.chara[turn]].specialCondition[i] == BattleDatabase.SpecialCondition.always){
								aiSpecialPrio = 100;
							}

							if(bData.character[mData.chara[turn]].specialCondition[i] == BattleDatabase.SpecialCondition.risk && deathRisk){
								
								// Risk scores rise as the best option gets worse: with topPrio 100
								// the range is 0 to 99, and with topPrio 140 it is 0 to 59.
								aiSpecialPrio = Random.Range(0,80+(120-topPrio));

							}

							if(bData.character[mData.chara[turn]].specialCondition[i] == BattleDatabase.SpecialCondition.needFinalFruit && aiFruits>1){
								
								aiSpecialPrio = Random.Range(0,100);

							}

							if(bData.character[mData.chara[turn]].specialCondition[i] == BattleDatabase.SpecialCondition.earlyRound && roundTurns<3){
								
								aiSpecialPrio = Random.Range(0,70);

							}

							if(bData.character[mData.chara[turn]].specialCondition[i] == BattleDatabase.SpecialCondition.lateRound && roundTurns>10){
								
								aiSpecialPrio = Random.Range(10,100);

							}

							// A bottomPrio under 60 means some face-down cell looks dangerous,
							// making skull-finding specials worthwhile.
							if(bData.character[mData.chara[turn]].specialCondition[i] == BattleDatabase.SpecialCondition.knowSkull && bottomPrio<60){
								
								aiSpecialPrio = Random.Range(20,100);

							}
							
							
							// A peek is weighed only when the last flip sits in a mostly
							// unexplored area, scout potential above 20.
							if(bData.character[mData.chara[turn]].specialCondition[i] == BattleDatabase.SpecialCondition.goodPeek && lastDrawX > -1 && lastDrawY > -1 && getScoutPotential(lastDrawX,lastDrawY)>20){
								
								aiSpecialPrio = Random.Range(-50,58);

							}

							// A safe-card special is worth casting only if its placement area has
							// a face-down cell; the own-line check reads row opponent*(boardY-1),
							// which is row 0, the AI's home row, when the AI is player 1.
							if(bData.character[mData.chara[turn]].specialCondition[i] == BattleDatabase.SpecialCondition.riskSafeCheck){
								aiSpecialPrio = -100;

								if(i == 0 && bData.character[mData.chara[turn]].special0.safePlacement == SpecialData.Placement.ownLine){
									for(int x = 0; x<boardX; x++){
										if(cardOwner[x,(opponent * (boardY-1))] == -1){
											aiSpecialPrio = 1;
										}
									}
								}

								if(i == 0 && bData.character[mData.chara[turn]].special0.safePlacement == SpecialData.Placement.border){
									for(int x = 0; x<boardX; x++){
										if(cardOwner[x,0] == -1){
											aiSpecialPrio = 1;
										}
									}
									for(int x = 0; x<boardX; x++){
										if(cardOwner[x,boardY-1] == -1){
											aiSpecialPrio = 1;
										}
									}
									for(int y = 0; y<boardY; y++){
										if(cardOwner[0,y] == -1){
											aiSpecialPrio = 1;
										}
									}
									for(int y = 0; y<boardY; y++){
										if(cardOwner[boardX-1,y] == -1){
											aiSpecialPrio = 1;
										}
									}
								}

								if(i == 1 && bData.character[mData.chara[turn]].special1.safePlacement == SpecialData.Placement.ownLine){
									for(int x = 0; x<boardX; x++){
										if(cardOwner[x,(opponent * (boardY-1))] == -1){
											aiSpecialPrio = 1;
										}
									}
								}
								
								if(i == 1 && bData.character[mData.chara[turn]].special1.safePlacement == SpecialData.Placement.border){
									for(int x = 0; x<boardX; x++){
										if(cardOwner[x,0] == -1){
											aiSpecialPrio = 1;
										}
									}
									for(int x = 0; x<boardX; x++){
										if(cardOwner[x,boardY-1] == -1){
											aiSpecialPrio = 1;
										}
									}
									for(int y = 0; y<boardY; y++){
										if(cardOwner[0,y] == -1){
											aiSpecialPrio = 1;
										}
									}
									for(int y = 0; y<boardY; y++){
										if(cardOwner[boardX-1,y] == -1){
											aiSpecialPrio = 1;
										}
									}
								}

								// Finding a placement only gives 1, below the casting threshold;
								// the special is weighed for real only under death risk.
								if(aiSpecialPrio == 1 && deathRisk){

									aiSpecialPrio = Random.Range(0,80+(120-topPrio));

								}

							} //END RISK SAFE

							if(bData.character[mData.chara[turn]].specialCondition[i] == BattleDatabase.SpecialCondition.secondTurn && roundTurns == 2){
								aiSpecialPrio = Random.Range(0,90);
							}

							if(bData.character[mData.chara[turn]].specialCondition[i] == BattleDatabase.SpecialCondition.isDamaged && mData.hp[turn]<mData.maxHP[turn]){
								aiSpecialPrio = Random.Range(0,70);
							}

							if(bData.character[mData.chara[turn]].specialCondition[i] == BattleDatabase.SpecialCondition.secondTurnColor && roundTurns == 2 && !mData.noColor[opponent]){
								aiSpecialPrio = Random.Range(0,100);
							}

							if(bData.character[mData.chara[turn]].specialCondition[i] == BattleDatabase.SpecialCondition.goodRestrict && lastDrawX > -1 && lastDrawY > -1){
								aiSpecialPrio = Random.Range(20,45);

								// Restrict scores higher when the last flip's 3x3 block holds
								// cells with skull potential: 5 more for potential 1, 10 more for
								// more than 1.
								for(int y = -1; y<2; y++){
									for(int x = -1; x<2; x++){
										if(y+lastDrawY > -1 && y+lastDrawY < boardY && x+lastDrawX > -1 && x+lastDrawX < boardX){
											
											if(getSkullPotential(x+lastDrawX,y+lastDrawY) == 1){
												aiSpecialPrio = aiSpecialPrio + 5;
											}

											if(getSkullPotential(x+lastDrawX,y+lastDrawY) >1){
												aiSpecialPrio = aiSpecialPrio + 10;
											}

										}
									}
								}
							}

							if(bData.character[mData.chara[turn]].specialCondition[i] == BattleDatabase.SpecialCondition.hasManyStars){
								
								
								if(stars[turn] == 1){
									aiSpecialPrio = Random.Range(0,70);
								}
								
								if(stars[turn] > 1){
									aiSpecialPrio = Random.Range(20,90);
								}
							}

							// Haunting needs a known grave on a playable cell that the AI does not
							// own, and only once per match.
							if(bData.character[mData.chara[turn]].specialCondition[i] == BattleDatabase.SpecialCondition.goodHaunt && graveX > -1 && graveY > -1 && !aiHaunt && cardType[graveX,graveY] <4 && cardOwner[graveX,graveY] != turn){
								
								
								aiSpecialPrio = Random.Range(0,70);
								
							}
							// The AI grows more willing to cast as the human nears the score
							// limit: 10 more within 6 points and 10 more within 4.
							if(mData.score[opponent] > (mData.scoreLimit-6)){
								aiSpecialPrio = aiSpecialPrio + 10;
							}

							if(mData.score[opponent] > (mData.scoreLimit-4)){
								aiSpecialPrio = aiSpecialPrio + 10;
							}
							if(aiSpecialPrio > aiSpecialPrioFinal){
								aiSpecialPrioFinal = aiSpecialPrio;
								specialUsed = i; 
							}
						}
					}
				}

				
				// A previous react blocks another special in the same turn.
				if(didReact1 || didReact2){ //NO BACK TO BACK SPECIAL
					aiSpecialPrioFinal = -100;
				}

				// Silence also covers the AI's own cast: after it casts, statusSilence is 1, so
				// when this block reruns after the special the score is -100.
				if(statusSilence[turn]>0 || mData.starLock[turn]){
					
					aiSpecialPrioFinal = -100;
				}


				// The chosen special is cast only if the score is above 50 and the mana still
				// covers its cost.
				if(aiSpecialPrioFinal > 50){
					if(specialUsed == 0 && mData.mp[turn] >= bData.character[mData.chara[turn]].special0.mpCost){
						specialTime = defaultSpecialTime;
						specialUsed = 0;
						specialMenu = false;
						mData.mp[turn] = mData.mp[turn] - bData.character[mData.chara[turn]].special0.mpCost;
						
						updatePower();
						updateSpecial();
						statusSilence[turn] = 1;
					}

					if(specialUsed == 1 && mData.mp[turn] >= bData.character[mData.chara[turn]].special1.mpCost){
						specialTime = defaultSpecialTime;
						specialUsed = 1;
						specialMenu = false;
						mData.mp[turn] = mData.mp[turn] - bData.character[mData.chara[turn]].special1.mpCost;
						
						updatePower();
						updateSpecial();
						statusSilence[turn] = 1;
					}

					statusSilence[turn] = 1;
				}



				//AI SPECIAL, NO CARD PICK
				if(specialTime > -1){
					aiPickedCard = false;
				}


				//AI CHOOSE CARD
				if(!aiPickedCard && specialTime < 1){
					
					// Takes the highest-scoring cell; with >= the last of tied cells in raster
					// order wins.
					aiCardX = 0;
					aiCardY = 0;
					for(int y = 0; y<boardY; y++){
						for(int x = 0; x<boardX; x++){
						
							if(cardPrio[x,y]>=cardPrio[aiCardX,aiCardY]){
								aiCardX = x;
								aiCardY = y;
								aiPickedCard = true;
							}
						}

					}
				}

				//CONTROLLED CARD
				if(statusControl[turn]){
					// A controlled AI must flip the forced cell whatever its scores say.
					aiCardX = controlX;
					aiCardY = controlY;
				}
				
				//VORTEX
				if(statusControl[opponent] && controlX>-1 && !placedVortex){
                                            
				    // The vortex on the forced cell is drawn once on player 0's view, as this
				    // block reruns every tick.
				    var fxObj = Instantiate(fx[9],cardObj[controlX,controlY].transform.position,Quaternion.identity);
				    fxObj.transform.parent = cardObj[controlX,controlY].transform;
				    fxObj.transform.Translate(-0.02f,0.012f,-6f);

				    var fxObj2 = Instantiate(fx[0],cardObj[controlX,controlY].transform.position,Quaternion.identity);
				    fxObj2.transform.parent = cardObj[controlX,controlY].transform;
				    fxObj2.transform.Translate(-0.02f,0.012f,-2f);
				    
					
					placedVortex = true;
				}



				//REVEAL CARD
				if(aiPickedCard && reactTime<1 && aiCardX>-1 && aiCardY>-1){
					
					if(aiCardX == controlX && aiCardY == controlY){
						Debug.Log("AI PICKED IT'S CONTROLLED CARD!");
					}

					// Only a face-down cell is revealed, so a rerun of this block cannot flip the
					// same cell twice.
					if(cardOwner[aiCardX,aiCardY] == -1){
						//NOT A SKULL
						if(cardType[aiCardX,aiCardY] != 2){
							// Non-skull cards are swapped for the face-up prefab, slot 4 or 9 for
							// color 1; skulls play their flip animation instead.
							match = 4;

							//COLOR ON BLUE
							if(cardColor[aiCardX,aiCardY] == 1){
								
								match = match + 5;
						
							}
							
							var aiCard = Instantiate(cardPrefab[match], cardFolder.transform.position, Quaternion.identity);
							aiCard.transform.parent = cardFolder.transform.root;
							aiCard.transform.localEulerAngles = new Vector3(270f,0,0);
							aiCard.transform.position = new Vector3(cardFolder.transform.position.x + (aiCardX * 1.6f),cardFolder.transform.position.y + (aiCardY * -2.1f),0);
							
							if(mData.ruleSet == 4){
								aiCard.transform.localScale = new Vector3(0.9f,0.8f,0.8f);
								aiCard.transform.position = new Vector3((aiCardX * 1.4f),(aiCardY * -1.7f),0);
							}
							
							// The AI remembers the flip as a seen hint and learns the exact type
							// it found.
							cardKnow[aiCardX,aiCardY].sense[turn] = playerSense[turn];

							//SET AI KNOWN CARD INFO BASED ON WHAT IT JUST SAW
							if(cardType[aiCardX,aiCardY] == 1){
								cardKnow[aiCardX,aiCardY].fruit[turn] = true;
							}
							if(cardType[aiCardX,aiCardY] == 2){
								cardKnow[aiCardX,aiCardY].skull[turn] = true;
							}
							if(cardType[aiCardX,aiCardY] == 3){
								cardKnow[aiCardX,aiCardY].star[turn] = true;
							}
							if(!mData.noColor[0]){
								
								var newRenderer = aiCard.GetComponentInChildren<Renderer>();
								
								if(newRenderer != null){
									newRenderer.material = cardMat[0];
								}
							}
							
							if(mData.noColor[0]){
								
								var newRenderer = aiCard.GetComponentInChildren<Renderer>();
								
								if(newRenderer != null){
									newRenderer.material = cardMat[1];
								}
							}

							// The face-down object is replaced so later effects attach to the
							// visible card.
							Destroy(cardObj[aiCardX,aiCardY]);
							cardObj[aiCardX,aiCardY] = aiCard;

							if(mData.ruleSet == 2 && cardType[aiCardX,aiCardY] == 3){
							
								var fxObj = Instantiate(fx[4],cardObj[aiCardX,aiCardY].transform.position,Quaternion.identity);
								fxObj.transform.parent = cardObj[aiCardX,aiCardY].transform;
								fxObj.transform.Translate(-0.02f,0.012f,-2f);

								var fxObj2 = Instantiate(fx[10],cardObj[aiCardX,aiCardY].transform.position,Quaternion.identity);
								fxObj2.transform.parent = cardObj[aiCardX,aiCardY].transform;
								fxObj2.transform.Translate(-0.02f,0.012f,-2f);

							}

							lastDrawX = aiCardX;
							lastDrawY = aiCardY;
							

							if(cardType[aiCardX,aiCardY] == 3){
								stars[turn] = stars[turn] + 1;
							}

							//LOSE POINTS FOR FRUIT
							if(cardType[aiCardX,aiCardY] == 1){
								// A fruit queues the AI's attack on the human, landing 30 ticks
								// later.
								SetDamage(opponent,mData.atk[turn],15,30);
							}



						}
						
						
						//SKULL SOUND
						Sound.Play("HiddenFlip",1f,0.1f);
						if(cardType[aiCardX,aiCardY] == 2){
							var newAnimation = cardObj[aiCardX,aiCardY].GetComponentInChildren<Animation>();
							newAnimation.Play("flip");
							Sound.Play("Skull",0.8f,0.3f);

							// A skull on a cell knownSafe called safe is logged with the reason
							// knownSafe recorded.
							if(knownSafe(aiCardX,aiCardY)){
								Debug.Log("WARNING: SUPPOSEDLY KNOWN SAFE CARD WAS A SKULL (" + safeReason + ")");
							}
						}
						


						//POWER GAIN!!!
						if(cardType[aiCardX,aiCardY] == 3){
							gotPower = true;
						}

						// Owning the cell ends the AI's move; the 20-tick wait then runs the
						// end-turn checks.
						cardOwner[aiCardX,aiCardY] = turn;
						
						//DELAY AFTER REACT...
						turnWait = 20;
						if(reactState == 1 && cardType[aiCardX,aiCardY] != 1){
							reactState = 3;
							reactTime = 90;
						}
					}
				}
			}
		}

		//END TURN
		if(turnWait>0 && reactTime<1 && specialTime < 1 && damageDelay<1){
			// At turnWait 11, before the countdown step, zero hit points for player 0 returns to
			// the quest map as a defeat, and for player 1 as a victory.
			if(turnWait==11){
				//DEAD END
				if(mData.hp[0] < 1){
				//MENU DEFEAT
					Music.FadeOut();
					mData.questBattleStatus = 1;
					//LOAD SCENE
					SceneManager.LoadScene("Quest");

				}else if(mData.hp[1] < 1){
				//MENU VICTORY
					Music.FadeOut();
					mData.questBattleStatus = 2;
					
					if(mData.chara[1] == 14){
						SceneManager.LoadScene("QuestEnd");
					}

					if(mData.chara[1] != 14){
						SceneManager.LoadScene("Quest");
					}
				
				}
			}

			// The countdown moves one tick; the checks below fire at fixed values, so turnWait
			// values set elsewhere must pass through them.
			turnWait = turnWait - 1;

			//POWER GAIN
			if(turnWait == 5 && gotPower){
				// A star flipped this turn grants mana at turnWait 5.
				gainPower();
			}
			
			//VICTORY CHECK
			if(turnWait == 10){

				// Counts owned fruits per player; three or more wins the match, and if both reach
				// three, player 1 wins because its test runs second.
				points[0] = 0;
				points[1] = 0;

				for(int y = 0; y<boardY; y++){
					for(int x = 0; x<boardX; x++){
						
						if(cardType[x,y] == 1 && cardOwner[x,y] > -1){
							points[cardOwner[x,y]]++;
						}
					}
				}

				tempx = -1;

				if(points[0]>2){
					tempx = 0;
				}

				if(points[1]>2){
					tempx = 1;
				}

				if(tempx >-1){

				
					for(int y = 0; y<boardY; y++){
						for(int x = 0; x<boardX; x++){
							
							if(cardType[x,y] == 1 && cardOwner[x,y] == tempx){
								
								// Each winning fruit gets an effect, placed on the current
								// player's copy in two-player mode.
								var fxObj = Instantiate(fx[0],transform.position,Quaternion.identity);
								fxObj.transform.parent = transform.root;

								if(mData.difficulty != 3){
									fxObj.transform.position = cardObj[x,y].transform.position;
								}
								if(mData.difficulty == 3){
									fxObj.transform.position = cardObj[x+turn*10,y+turn*6].transform.position;

								}
								
								fxObj.transform.Translate(0,0,-1);
							}
						}
					}

					winner = tempx;
					winType = 0;

					// Jumping to 320 starts the end-match sequence and also stops the skull check
					// below in the same tick, since it tests for 10.
					turnWait = 320;

					// The winner is the current player here, so they also gain mana.
					gainPower();
				}
			}



			//GRAVE CHECK
			if(turnWait == 10){

				// Any owned skull ends the match: its owner loses, and its cell is saved as the
				// grave for the next match.
				for(int y = 0; y<boardY; y++){
					for(int x = 0; x<boardX; x++){
						if(cardType[x,y] == 2 && cardOwner[x,y] > -1){
							
							mData.graveX = x;
							mData.graveY = y;

							winner = 0;
							if(cardOwner[x,y] == 0){
								winner = 1;
							}
							winType = 1;
							turnWait = 320;

						}
					}
				}
			}

			// Turn handover, when the wait runs out: restrictions are updated, the turn passes,
			// and per-turn state is reset.
			if(turnWait<1){
				
				//RESTRICT OPPONENT - FIRST CLEAR
				statusRestrict[turn] = false;

				// The restricted opponent may pick only face-down cells in the 3x3 block around
				// the restrict cell; the markers are drawn only for a human opponent.
				if(statusRestrict[opponent]){
					for(int y = 0; y<boardY; y++){
						for(int x = 0; x<boardX; x++){
							cardKnow[x,y].restrictAllow[opponent] = false;
						}
					}

					tempx = 0;
					if(restrictX > -1 && restrictY > -1){
						if(opponent == 0 || mData.difficulty == 3){
							
							statusRestrict[opponent] = true;
							
							restrictFx = Instantiate(fx[13],cardObj[restrictX+(opponent*10),restrictY+(opponent*6)].transform.position,Quaternion.identity);
							restrictFx.transform.parent = cardObj[restrictX+(opponent*10),restrictY+(opponent*6)].transform;
							restrictFx.transform.Translate(-0.02f,0.012f,-2f);
							
						}

						for(int y = -1; y<2; y++){
							for(int x = -1; x<2; x++){
								if(restrictX+x > -1 && restrictX+x < boardX && restrictY+y > -1 && restrictY+y < boardY && cardOwner[restrictX+x,restrictY+y] == -1){
									tempx++;

									if(opponent == 0 || mData.difficulty == 3){
										
										var	restrictFx2 = Instantiate(fx[12],cardObj[restrictX+x+(opponent*10),restrictY+y+(opponent*6)].transform.position,Quaternion.identity);
										restrictFx2.transform.parent = restrictFx.transform;
										restrictFx2.transform.Translate(-0.02f,0.012f,-2f);

									}

									cardKnow[restrictX+x,restrictY+y].restrictAllow[opponent] = true;
								}
							}
						}
					}
					
					// If no face-down cell is left in that block, the restriction is lifted.
					if(tempx<1){
							
						statusRestrict[opponent] = false;

						if(opponent == 0 || mData.difficulty == 3){
							Destroy(restrictFx);
						}

					}

				}


				// The turn alternates 0, 1, 0; each wrap back to player 0 counts one round.
				turn = turn + 1;
				if(turn>1){
					turn = 0;

					roundTurns = roundTurns + 1;
				}

				// Player 0 regenerates only when regen is nonzero and between -9 and 9, and the
				// result is clamped to 1 through maxHP, so regen alone cannot knock player 0 out.
				if(mData.hp[0] > 0 && turn == 0 && mData.regen>-10 && mData.regen<10 && mData.regen != 0){
					mData.hp[0] += mData.regen;
					if(mData.hp[0]>mData.maxHP[0]){
						mData.hp[0] = mData.maxHP[0];
					}

					if(mData.hp[0]<1){
						mData.hp[0] = 1;
					}

					specialText[6].Write(mData.hp[0] + "/" + mData.maxHP[0],1f);

				}

				
				// Two-player mode starts the handover banner and waits for TurnSwitch.
				if(mData.difficulty == 3){
					switchTime = 1;
				}

				// Silence ticks down as its owner's turn starts: causeSilenceTurns 1 stores 2,
				// which is 1 and blocking on the next turn and 0 on the one after.
				statusSilence[turn] = statusSilence[turn] - 1;

				reactTime = 0;
				reactState = 0;
				aiPickedCard = false;
				aiCardX = -1;
				aiCardY = -1;
				gotPower = false;

				updateSpecial();
				updatePower();
			}

			//END MATCH
			if(turnWait == 311){
				// From 310 to 281 hint icons shrink by 0.05 per tick and reach 0.
				fadeS = 1f;
			}

			//END MATCH FADE ANIMATION
			if(turnWait < 310 && turnWait > 280){

				fadeS = fadeS - 0.05f;
				if(fadeS <0.05f){
					fadeS = 0;
				}

				senselist = cardFolder.GetComponentsInChildren<SenseData>();

				foreach(SenseData target in senselist) {
					target.transform.localScale = new Vector3(fadeS,fadeS,fadeS);
				}


			}
			

			//TAKE DEBUFF
			if(turnWait == 300 && winType == 1){

				// At 300 after a skull, the player who flipped it, still the current player, takes
				// twice the opponent's attack and the screen shakes.
				screenShake = 14;
				DealDamage(turn,mData.atk[opponent]*2,17);

			}

			// The loser's portrait jitters on even ticks from 299, ending at 281 because of the
			// jump from 280 to 160.
			if(turnWait < 300 && turnWait >200 && turnWait%2 == 0 && winType == 1){
				if(turn == 0){
					scoreDigit[6].transform.localPosition = new Vector3(-43f + Random.Range(-2f,2f),-4.75f + Random.Range(-2f,2f),-22);
				}

				if(turn == 1){
					scoreDigit[7].transform.localPosition = new Vector3(43f + Random.Range(-2f,2f),-4.75f + Random.Range(-2f,2f),-22);
				}
			}

			if(turnWait < 200){ 
				if(turn == 0){
					scoreDigit[6].transform.localPosition = new Vector3(-43f,-4.75f,-22);
				}

				if(turn == 1){
					scoreDigit[7].transform.localPosition = new Vector3(43f,-4.75f,-22);
				}
			}

			//END MATCH - MULTIPLY
			if(turnWait == 280){
				
				// Skips from 280 to 160, so the next match loads 60 ticks later, at 100.
				turnWait = 160;

			}

			//LOAD NEW MATCH
			if(turnWait == 100){


				
				//DEAD END
				if(mData.hp[0] < 1){
				//MENU DEFEAT
					Music.FadeOut();
					mData.questBattleStatus = 1;
					//LOAD SCENE
					SceneManager.LoadScene("Quest");

				}else if(mData.hp[1] < 1){
				//MENU VICTORY
					Music.FadeOut();
					mData.questBattleStatus = 2;
					
					if(mData.chara[1] == 14){
						SceneManager.LoadScene("QuestEnd");
					}

					if(mData.chara[1] != 14){
						SceneManager.LoadScene("Quest");
					}
				
				}else{
					
					//REMOVE COLOR LOCK AND STAR LOCK
					mData.noColor[winner] = false;
					// Without a knockout, the match winner's color and star locks are cleared and
					// the battle scene loads again for the next match.
					mData.starLock[winner] = false;

					
					SceneManager.LoadScene("QuestBattle");

				}

			}



		}

		//SPECIAL ONGOING
		if(specialTime > 0){
			// The special acts for the current player, or for the opponent during a replay, which
			// picks whose table entry is shown.
			specialTurn = turn;
			if(delayTime>0){
				specialTurn = opponent;
			}
			
			specialTime = specialTime - 1;

			//SPELL ID MATCH
			if(specialTime == defaultSpecialTime-1){

				// Player 0's spells come from mData; player 1's come from its character table.
				if(turn == 0){
					if(specialUsed == 0){
						sp = mData.spell0;
					}
					if(specialUsed == 1){
						sp = mData.spell1;
					}
				}

				if(turn == 1){
					if(specialUsed == 0){
						sp = bData.character[mData.chara[specialTurn]].special0;
					}
					if(specialUsed == 1){
						sp = bData.character[mData.chara[specialTurn]].special1;
					}
				}
				Sound.Play("SpellReveal",1f,0f);
			}

			if(specialTime == defaultSpecialTime-1){
				
				// The graphics object starts off screen at (100,100,100) and moves in when the
				// zoom begins.
				specialGfx = Instantiate(specialPrefab,new Vector3(100,100,100),Quaternion.identity);
				if(specialGfx == null){
					specialTime = 0;
				}
				specialGfx.textTitle.Write(sp.name,1f);
				specialGfx.textDesc.Write(sp.description,1f);

				// A replay skips straight to the zoom at 140, and the effect stage needs delayTime
				// below 1, so replays show graphics only.
				if(delayTime>0){
					specialTime = defaultSpecialTime - 10;
				}
				
				// The caster's portrait takes its action pose while the special plays.
				scoreDigit[6+turn].SetGfxFrame(mData.battleSprite[turn]*2+1,false,false,true);
				
				var fxObj = Instantiate(fx[16],scoreDigit[6+turn].transform.position,Quaternion.identity);
				fxObj.transform.Translate(0f,0f,-2f);
				Destroy(fxObj,3f );
				
			}

			//SPECIAL ZOOM IN
			if(specialTime == defaultSpecialTime-10){
				// At 140 the panel appears at scale 1.2 with a shake and flash, then shrinks by
				// 0.05 per tick until it settles at 1, four ticks later.
				specialPan = 5.6f;
				specialScale = 1.2f;

				if(specialGfx != null){
					specialGfx.transform.position = new Vector3(specialPan,-2.6f,0f);
					specialGfx.transform.localScale = new Vector3(specialScale,specialScale,specialScale);
				}

				screenShake = 8;
				screenFlash = 6;
			}

			//SPECIAL ZOOM OUT
			if(specialTime  > defaultSpecialTime-61 && specialTime < defaultSpecialTime-10){
				specialScale = specialScale - 0.05f;
				if(specialScale<1){
					specialScale = 1f;
				}
				specialGfx.transform.localScale = new Vector3(specialScale,specialScale,specialScale);
			}

			
			//STOP
			if(specialTime == 40){
				// From 40 the timeline jumps to 30, and the block below runs in the same tick to
				// close the panel.
				specialTime = 30;
			}

			//SPECIAL REACT COMPLETE
			if(specialTime == 30){

				scoreDigit[6+turn].SetGfxFrame(mData.battleSprite[turn]*2,false,false,true);

				Destroy(specialGfx.gameObject);
				screenFlash = 6;
			}

			//DEAD END
			if(specialTime == 1){
				// A special that dealt lethal damage ends the battle at its last tick.
				if(mData.hp[0] < 1){
				//MENU DEFEAT
					Music.FadeOut();
					mData.questBattleStatus = 1;
					//LOAD SCENE
					SceneManager.LoadScene("Quest");

				}else if(mData.hp[1] < 1){
				//MENU VICTORY
					Music.FadeOut();
					mData.questBattleStatus = 2;
					
					if(mData.chara[1] == 14){
						SceneManager.LoadScene("QuestEnd");
					}

					if(mData.chara[1] != 14){
						SceneManager.LoadScene("Quest");
					}
				}
			}


			//SPECIAL IS DONE, ENACT UPON STATS

			if(specialTime == 29 && delayTime < 1){ //SPECIAL EFFECT, NOT SWITCHED TO OTHER PLAYER SURPRISE


				// Marks a special for replay in two-player mode and silences the caster for the
				// rest of this turn.
				delaySpecial = true;
				statusSilence[turn] = 1;

				//LIKE FRUIT SAFE
				if(sp.addSafes>0){
					
					// Each extra safe card rebuilds the candidate list: face-down cards not yet
					// known safe and not skulls, that match the special's placement rule.
					for(int i = 0; i<sp.addSafes; i++){
						for(int y = 0; y<100; y++){
							cardList[y,0] = -1;
							cardList[y,1] = -1;
						}
						cardListMax = 0;

						for(int y = 0; y<boardY; y++){
							for(int x = 0; x<boardX; x++){
								if(cardOwner[x,y] == -1 && !cardKnow[x,y].safe[turn] && cardType[x,y] != 2){
									
									
									//NOT A SKULL CARD, ANYWHERE!
									if(sp.safePlacement == 0){ 

										// Placement value 0 accepts every candidate.
										cardList[cardListMax,0] = x;
										cardList[cardListMax,1] = y;

										cardListMax = cardListMax + 1;

									}

									// Own line is the caster's home row: the bottom row for player
									// 0 and row 0 for player 1.
									if(sp.safePlacement == SpecialData.Placement.ownLine && y == (boardY - 1) - turn*(boardY - 1)){

										cardList[cardListMax,0] = x;
										cardList[cardListMax,1] = y;

										cardListMax = cardListMax + 1;

									}

									if(sp.safePlacement == SpecialData.Placement.border){

										if(x == 0 || x == (boardX - 1) || y == 0 || y == (boardY - 1)){
											cardList[cardListMax,0] = x;
											cardList[cardListMax,1] = y;

											cardListMax = cardListMax + 1;
										}

									}

									if(sp.safePlacement == SpecialData.Placement.center && x != 0 && x != (boardX - 1) && y != 0 && y != (boardY - 1)){ 

										cardList[cardListMax,0] = x;
										cardList[cardListMax,1] = y;

										cardListMax = cardListMax + 1;

									}

									if(sp.safePlacement == SpecialData.Placement.nearFruit && trueCardFruitsNear[x,y] > 0){

										cardList[cardListMax,0] = x;
										cardList[cardListMax,1] = y;

										cardListMax = cardListMax + 1;

									}

									if(sp.safePlacement == SpecialData.Placement.nearSkull && trueCardSkullsNear[x,y] > 0){

										cardList[cardListMax,0] = x;
										cardList[cardListMax,1] = y;
										cardListMax = cardListMax + 1;

									}

									if(sp.safePlacement == SpecialData.Placement.nearStar && trueCardStarsNear[x,y] > 0){

										cardList[cardListMax,0] = x;
										cardList[cardListMax,1] = y;

										cardListMax = cardListMax + 1;

									}

									// Near-nothing accepts a cell only if no fruit, skull or star
									// lies in its 3x3 block; -2 marks a rejected entry.
									if(sp.safePlacement == SpecialData.Placement.nearNothing){
										cardList[cardListMax,0] = -1;
										
										for(int j = -1; j<2; j++){
											for(int k = -1; k<2; k++){
												if(x+k > -1 && x+k < boardX && y+j > -1 && y+j < boardY){
													if(cardType[x+k,y+j] == 1 || cardType[x+k,y+j] == 2 || cardType[x+k,y+j] == 3){
														cardList[cardListMax,0] = -2;
														break;
													}
												}
											}
										}

										if(cardList[cardListMax,0]>-2){


											cardList[cardListMax,0] = x;
											cardList[cardListMax,1] = y;

											cardListMax = cardListMax + 1;

										}

									} //END NOTHING

									// Near-opponent accepts a cell with any opponent-owned
									// neighbour; the entry stays -1 otherwise and is not kept.
									if(sp.safePlacement == SpecialData.Placement.nearOpponent){
										for(int j = -1; j<2; j++){
											for(int k = -1; k<2; k++){
												if((x+k)>-1 && (x+k)<boardX && (y+j)>-1 && (y+j)<boardY && cardOwner[x+k,y+j] == opponent){

													cardList[cardListMax,0] = x;
													cardList[cardListMax,1] = y;
													break;
												}
											}
										}

										if(cardList[cardListMax,0] >-1){
											
											
											cardListMax = cardListMax + 1;

										}

									}

								}
							}
						}

						
						
						if(cardListMax>0){

							
							// One candidate is picked at random and marked safe for the caster;
							// with no candidates nothing happens.
							tempx = Random.Range(0,cardListMax);
							if(turn == 0 || mData.difficulty == 3){						
								var fxObj = Instantiate(fx[1],cardObj[cardList[tempx,0]+(turn*10),cardList[tempx,1]+(turn*6)].transform.position,Quaternion.identity);
								fxObj.transform.parent = cardObj[cardList[tempx,0]+(turn*10),cardList[tempx,1]+(turn*6)].transform;
								fxObj.transform.Translate(0,-0.2f,-1);
							}

							cardKnow[cardList[tempx,0],cardList[tempx,1]].safe[turn] = true;
						}

					}
				}

				//FLEETING VISION FRUIT
				if(sp.senseFruits>0){
					// Each sensed fruit is picked at random from fruits the caster neither knows
					// nor owns; with unpicked set, only face-down fruits count.
					for(int i = 0; i<sp.senseFruits; i++){
						for(int y = 0; y<100; y++){
							cardList[y,0] = -1;
							cardList[y,1] = -1;
						}
						cardListMax = 0;

						for(int y = 0; y<boardY; y++){
							for(int x = 0; x<boardX; x++){
								if(cardType[x,y] == 1 && !cardKnow[x,y].fruit[turn] && cardOwner[x,y] != turn){
									if(!sp.unpicked || cardOwner[x,y] == -1){
										cardList[cardListMax,0] = x;
										cardList[cardListMax,1] = y;

										cardListMax = cardListMax + 1;
									}
								}
							}
						}

						if(cardListMax > 0){
							tempx = Random.Range(0,cardListMax);
							

							cardKnow[cardList[tempx,0],cardList[tempx,1]].fruit[turn] = true;
							
							if(turn == 0 || mData.difficulty == 3){
								var fxObj = Instantiate(fx[2],cardObj[cardList[tempx,0]+(turn*10),cardList[tempx,1]+(turn*6)].transform.position,Quaternion.identity);
								fxObj.transform.parent = cardObj[cardList[tempx,0]+(turn*10),cardList[tempx,1]+(turn*6)].transform;
								fxObj.transform.Translate(-0.02f,0.012f,-2f);
							}
						}
					}
				}

				//SENSE SKULL
				if(sp.senseSkulls>0){
					// Skull sensing picks any skull the caster does not know yet.
					for(int i = 0; i<sp.senseSkulls; i++){
						for(int y = 0; y<100; y++){
							cardList[y,0] = -1;
							cardList[y,1] = -1;
						}
						cardListMax = 0;

						for(int y = 0; y<boardY; y++){
							for(int x = 0; x<boardX; x++){
								if(cardType[x,y] == 2 && !cardKnow[x,y].skull[turn]){
									cardList[cardListMax,0] = x;
									cardList[cardListMax,1] = y;

									cardListMax = cardListMax + 1;
								}
							}
						}

						if(cardListMax > 0){
							tempx = Random.Range(0,cardListMax);
							

							cardKnow[cardList[tempx,0],cardList[tempx,1]].skull[turn] = true;

							if(turn == 0 || mData.difficulty == 3){
								
								var fxObj = Instantiate(fx[3],cardObj[cardList[tempx,0]+(turn*10),cardList[tempx,1]+(turn*6)].transform.position,Quaternion.identity);
								fxObj.transform.parent = cardObj[cardList[tempx,0]+(turn*10),cardList[tempx,1]+(turn*6)].transform;
								fxObj.transform.Translate(-0.02f,0.012f,-2f);
							}

						}
					}
				}


				//SENSE STAR
				if(sp.senseStars>0){
					// Star sensing follows the fruit rules: unknown, not owned by the caster, and
					// face-down only when unpicked is set.
					for(int i = 0; i<sp.senseStars; i++){
						for(int y = 0; y<100; y++){
							cardList[y,0] = -1;
							cardList[y,1] = -1;
						}
						cardListMax = 0;

						for(int y = 0; y<boardY; y++){
							for(int x = 0; x<boardX; x++){
								if(cardType[x,y] == 3 && !cardKnow[x,y].star[turn] && cardOwner[x,y] != turn){
									if(!sp.unpicked || cardOwner[x,y] == -1){

										cardList[cardListMax,0] = x;
										cardList[cardListMax,1] = y;

										cardListMax = cardListMax + 1;
									}
								}
							}
						}

						if(cardListMax > 0){
							tempx = Random.Range(0,cardListMax);
							

							cardKnow[cardList[tempx,0],cardList[tempx,1]].star[turn] = true;

							if(turn == 0 || mData.difficulty == 3){
								
								var fxObj = Instantiate(fx[4],cardObj[cardList[tempx,0]+(turn*10),cardList[tempx,1]+(turn*6)].transform.position,Quaternion.identity);
								fxObj.transform.parent = cardObj[cardList[tempx,0]+(turn*10),cardList[tempx,1]+(turn*6)].transform;
								fxObj.transform.Translate(-0.02f,0.012f,-2f);
							}

						}
					}
				}


				//SILENCE
				if(sp.causeSilenceTurns>0){
					// Silence stores one more than the turn count because it decreases as the
					// opponent's next turn starts.
					statusSilence[opponent] = sp.causeSilenceTurns + 1;
				}

				//HURT PLAYER
				if(sp.damage != 0){

					// Positive damage hits the opponent; negative damage goes to the caster, where
					// subtracting it raises hit points up to maxHP.
					if(sp.damage>0){ //DAMAGE DONE TO OPPONENT
						DealDamage(opponent,sp.damage,sp.icon);

					}

					if(sp.damage<0){
						DealDamage(turn,sp.damage,sp.icon);
						
					}
					
				}


				//EFFECTS

				for(int i = 0; i<sp.effect.Length; i++){
					
					//FIND LATEST CARD
					if(sp.effect[i] == SpecialData.Effect.peekLatest && lastDrawX > -1 && lastDrawY > -1){
						
						// The last flipped cell shows its full hint in the faint material, and its
						// exact type becomes known to the caster.
						if(turn == 0 || mData.difficulty == 3){
							var fxObj = Instantiate(fx[7],cardObj[lastDrawX+(turn*10),lastDrawY+(turn*6)].transform.position,Quaternion.identity);
							fxObj.transform.parent = cardObj[lastDrawX+(turn*10),lastDrawY+(turn*6)].transform;
							fxObj.transform.Translate(-0.02f,0.012f,-2f);

							showHints(turn,lastDrawX,lastDrawY,0,true);
						}
						
						
						cardKnow[lastDrawX,lastDrawY].sense[turn] = 0;

						if(cardType[lastDrawX,lastDrawY] == 1){
							
							cardKnow[lastDrawX,lastDrawY].fruit[turn] = true;

						}
						if(cardType[lastDrawX,lastDrawY] == 2){
							cardKnow[lastDrawX,lastDrawY].skull[turn] = true;
						}
						if(cardType[lastDrawX,lastDrawY] == 3){
							cardKnow[lastDrawX,lastDrawY].star[turn] = true;
						}

					}

					//FIND ALL OPPONENT CARDS!
					if(sp.effect[i] == SpecialData.Effect.peekAll){
						// Every card the opponent owns is shown to the caster the same way.
						for(int y = 0; y<boardY; y++){
							for(int x = 0; x<boardX; x++){

								if(cardOwner[x,y] == opponent){

									if(turn == 0 || mData.difficulty == 3){
										var fxObj = Instantiate(fx[7],cardObj[x+(turn*10),y+(turn*6)].transform.position,Quaternion.identity);
										fxObj.transform.parent = cardObj[x+(turn*10),y+(turn*6)].transform;
										fxObj.transform.Translate(-0.02f,0.012f,-2f);

										showHints(turn,x,y,0,true);
									}
									
										cardKnow[x,y].sense[turn] = 0;

									if(cardType[x,y] == 1){
										
										cardKnow[x,y].fruit[turn] = true;

									}
									if(cardType[x,y] == 2){
										cardKnow[x,y].skull[turn] = true;
									}
									if(cardType[x,y] == 3){
										cardKnow[x,y].star[turn] = true;
									}

								}

							}
						}

					}

					//REVEAL ALL SELF CARDS!
					if(sp.effect[i] == SpecialData.Effect.peekAllSelf){

						// Reveals the caster's own cards to the opponent instead.
						for(int y = 0; y<boardY; y++){
							for(int x = 0; x<boardX; x++){

								if(cardOwner[x,y] == turn){

									if(opponent == 0 || mData.difficulty == 3){
										var fxObj = Instantiate(fx[7],cardObj[x+(opponent*10),y+(opponent*6)].transform.position,Quaternion.identity);
										fxObj.transform.parent = cardObj[x+(opponent*10),y+(opponent*6)].transform;
										fxObj.transform.Translate(-0.02f,0.012f,-2f);

										showHints(opponent,x,y,0,true);
									}
									
									cardKnow[x,y].sense[opponent] = 0;

									if(cardType[x,y] == 1){
										
										cardKnow[x,y].fruit[opponent] = true;

									}
									if(cardType[x,y] == 2){
										cardKnow[x,y].skull[opponent] = true;
									}
									if(cardType[x,y] == 3){
										cardKnow[x,y].star[opponent] = true;
									}

								}

							}
						}

					}

					//KNOW FOR DEATH
					if(sp.effect[i] == SpecialData.Effect.deathRisk){
						// Marks every fruit and skull for the caster; the potential functions add
						// 10 around neighbours whose hints then point one way.
						for(int y = 0; y<boardY; y++){
							for(int x = 0; x<boardX; x++){

								if(cardType[x,y] == 2 || cardType[x,y] == 1){

									if(turn == 0 || mData.difficulty == 3){
										var fxObj = Instantiate(fx[5],cardObj[x+(turn*10),y+(turn*6)].transform.position,Quaternion.identity);
										fxObj.transform.parent = cardObj[x+(turn*10),y+(turn*6)].transform;
										fxObj.transform.Translate(-0.02f,0.012f,-2f);
									}
									
									
									cardKnow[x,y].deathRisk[turn] = true;

								}
							}
						}
					}
								
					//KNOW GRAVEYARD
					if(sp.effect[i] == SpecialData.Effect.senseGrave){
						
						// Shows the grave cell from the last match and its current card type; the
						// same cell may hold any type after a new deal.
						if(graveX >-1 && graveY > -1){					
							if(turn == 0 || mData.difficulty == 3){
								var fxObj = Instantiate(fx[6],cardObj[graveX+(turn*10),graveY+(turn*6)].transform.position,Quaternion.identity);
								fxObj.transform.parent = cardObj[graveX+(turn*10),graveY+(turn*6)].transform;
								fxObj.transform.Translate(-0.02f,0.012f,-2f);
								
							}
							
							if(cardType[graveX,graveY] > -1 && cardType[graveX,graveY] < 4){
								if(turn == 0 || mData.difficulty == 3){
									var fxObj2 = Instantiate(fx[1+cardType[graveX,graveY]],cardObj[graveX+(turn*10),graveY+(turn*6)].transform.position,Quaternion.identity);
									fxObj2.transform.parent = cardObj[graveX+(turn*10),graveY+(turn*6)].transform;
									fxObj2.transform.Translate(-0.02f,0.012f,-2f);
								}

								if(cardType[graveX,graveY] == 0){
									cardKnow[graveX,graveY].safe[turn] = true;
								}
								if(cardType[graveX,graveY] == 1){
									cardKnow[graveX,graveY].fruit[turn] = true;
								}
								if(cardType[graveX,graveY] == 2){
									cardKnow[graveX,graveY].skull[turn] = true;
								}
								if(cardType[graveX,graveY] == 3){
									cardKnow[graveX,graveY].star[turn] = true;
								}
							}
						}

						// The AI flags its haunt so the goodHaunt condition does not fire again.
						if(turn == 1){
							aiHaunt = true;
						}

					}

					
					//NO COLOR
					if(sp.effect[i] == SpecialData.Effect.noColor){
						// Sets the opponent's noColor flag and swaps their visible card copy to
						// cardMat[1]; the AI's risk maths also pools colors under this flag.
						mData.noColor[opponent] = true;

						for(int y = 0; y<boardY; y++){
							for(int x = 0; x<boardX; x++){
								
								if(mData.difficulty != 3 && opponent == 0){

									var newRenderer = cardObj[x,y].GetComponentInChildren<Renderer>();
									
									if(newRenderer != null){
										newRenderer.material = cardMat[1];
									}
								}

								if(mData.difficulty == 3){
									var newRenderer = cardObj[x+(opponent*10),y+(opponent*6)].GetComponentInChildren<Renderer>();
									
									if(newRenderer != null){
										newRenderer.material = cardMat[1];
									}		
								}
							}
						}
					}
					if(sp.effect[i] == SpecialData.Effect.noColorSelf){
						mData.noColor[turn] = true;

						for(int y = 0; y<boardY; y++){
							for(int x = 0; x<boardX; x++){
								
								if(mData.difficulty != 3 && turn == 0){

									var newRenderer = cardObj[x,y].GetComponentInChildren<Renderer>();
									
									if(newRenderer != null){
										newRenderer.material = cardMat[1];
									}
								}

								if(mData.difficulty == 3){
									var newRenderer = cardObj[x+(turn*10),y+(turn*6)].GetComponentInChildren<Renderer>();
									
									if(newRenderer != null){
										newRenderer.material = cardMat[1];
									}		
								}
							}
						}
					}
					
					//STAR LOCK
					if(sp.effect[i] == SpecialData.Effect.starLock){
						mData.starLock[opponent] = true;
					}

					if(sp.effect[i] == SpecialData.Effect.starLockSelf){
						mData.starLock[turn] = true;
					}

					//RESTRICT
					if(sp.effect[i] == SpecialData.Effect.restrict && lastDrawX > -1 && lastDrawY > -1){
						// Restrict targets the last flipped cell; the allowed block is computed
						// when this turn ends.
						restrictX = lastDrawX;
						restrictY = lastDrawY;
						statusRestrict[opponent] = true;
					}

					//CONTROL
					if(sp.effect[i] == SpecialData.Effect.control){
						
						// Puts the opponent under control and shows target markers on every
						// face-down cell of the caster's view; the caster's next click, or the
						// AI's lowest-scoring cell, becomes the forced card.
						statusControl[opponent] = true;
						controlX = -1;

						for(int y = 0; y<boardY; y++){
							for(int x = 0; x<boardX; x++){
								if(mData.difficulty == 3 || turn == 0){
									if(cardOwner[x,y] == -1){	

										var control = Instantiate(battleGui[11],cardObj[x+(turn*10),y+(turn*6)].transform.position,Quaternion.identity);
										control.transform.parent = battleGui[10].transform;
										control.transform.Translate(-0.02f,0.012f,-3f);
									}
								}
							}
						}

						placedVortex = false;

					}


					//COLOR FRUIT
					if(sp.effect[i] == SpecialData.Effect.fruitColor){
						statusColorFruit[turn] = true;
					}

					//CLEAR ALL
					if(sp.effect[i] == SpecialData.Effect.clear){
						// Removes hint icons from the opponent's view; when the opponent is the
						// AI, it adds scoring noise instead.
						if(opponent == 1 && mData.difficulty != 3){
							aiRandomAdd = 10;
						}
						for(int y = 0; y<boardY; y++){
							for(int x = 0; x<boardX; x++){
								if(mData.difficulty == 3 || opponent == 0){
									senselist = cardObj[x+(opponent*10),y+(opponent*6)].GetComponentsInChildren<SenseData>();

									foreach(SenseData target in senselist) {
										Destroy(target.gameObject);
									}
								}
							}
						}

					}


					//CLEAR ALL SELF
					if(sp.effect[i] == SpecialData.Effect.clearSelf){
						// Clears the caster's own hint icons, with the same noise for an AI
						// caster.
						if(turn == 1 && mData.difficulty != 3){
							aiRandomAdd = 10;
						}
						for(int y = 0; y<boardY; y++){
							for(int x = 0; x<boardX; x++){

								if(mData.difficulty == 3 || turn == 0){
									senselist = cardObj[x+(turn*10),y+(turn*6)].GetComponentsInChildren<SenseData>();

									foreach(SenseData target in senselist) {
										Destroy(target.gameObject);
									}
								}
							}
						}
					}


					//HINT OFF FOR SELF
					if(sp.effect[i] == SpecialData.Effect.hint0Self){
						// Shows the full hint on the caster's owned plain cards that lack one; an
						// AI caster narrows its base randomness to 0-9 by setting aiRandomAdd to
						// -30.
						if(turn == 1 && mData.difficulty != 3){
							aiRandomAdd = -30;
						}
						for(int y = 0; y<boardY; y++){
							for(int x = 0; x<boardX; x++){
								if(mData.difficulty == 3 || turn == 0){
									if(cardOwner[x,y] == turn && cardType[x,y] == 0 && cardKnow[x,y].sense[turn] != 0){

										showHints(turn,x,y,0,true);
										cardKnow[x,y].sense[turn] = 0;
									}
								}
							}
						}
					}

					//FIND BEST FRUIT ROW
					if(sp.effect[i] == SpecialData.Effect.fruitRow){
						if(!knowFruitRow[turn]){
							if(turn == 0 || mData.difficulty == 3){
								
								// The row marker is placed from column 0 of the best row and
								// shifted 6 units along it.
								var fxObj = Instantiate(fx[11],cardObj[(turn*10),bestFruitRow+(turn*6)].transform.position,Quaternion.identity);
								fxObj.transform.Translate(6*(1),0.012f,9);

							}
						}

						knowFruitRow[turn] = true;
					}
					

					if(sp.effect[i] == SpecialData.Effect.manyFruits){
						for(int y = 0; y<boardY; y++){
							for(int x = 0; x<boardX; x++){
								// Plain cards whose hint counts more than two fruits become known
								// safe and sugar, which raises the fruit potential of their
								// neighbours.
								if(cardFruitsNear[x,y]>2 && cardType[x,y] == 0){
									
									if(mData.difficulty == 3 || turn == 0){
										var fxObj = Instantiate(fx[14],cardObj[x+(turn*10),y+(turn*6)].transform.position,Quaternion.identity);
										fxObj.transform.parent = cardObj[x+(turn*10),y+(turn*6)].transform;
										fxObj.transform.Translate(-0.02f,0.012f,-2f);
									}
							
									cardKnow[x,y].safe[turn] = true;
									cardKnow[x,y].sugar[turn] = true;
								}
							}
						}
					}
				}


			}

		}

		//SCREEN SHAKE
		if(screenShake>0){
			// The camera jitters by up to 0.1 units while the counter runs and returns to its rest
			// position at the end.
			cam.transform.position = new Vector3(5.6f + Random.Range(-0.1f,0.1f),-1.8f + Random.Range(-0.1f,0.1f),-20);
			screenShake = screenShake - 1;
			if(screenShake<1){
				cam.transform.position = new Vector3(5.6f,-1.8f,-20);
			}
		}

		//SCREEN FLASH
		if(screenFlash>0){
			// The flash overlay is in view only while its counter is above 0.
			flash.transform.position = new Vector3(5.6f,-2.6f,-2.1f);
			screenFlash = screenFlash - 1;
			if(screenFlash<1){
				flash.transform.position = new Vector3(5.6f,20,-2.1f);
			}
		}

	
	} //UPDATE

	//GET POTENTIAL FOR CARPET SENSE YEAH!
	public int getFruitPotential(int bx, int by){
		// Scores a cell by the seen hints around it: a neighbour showing one fruit adds 1 if no
		// fruit near it is known yet, and one showing two or more adds 2, or 1 with one known; two
		// such neighbours with no known fruit give 4.
		fruitPotential = 0;
		for(int y = -1; y<2; y ++){
			for(int x = -1; x<2; x ++){

				if((by+y > -1 && by+y < boardY && bx+x > -1 && bx+x < boardX)){
					
					// Known fruits around each neighbour, its own cell included, reduce what its
					// hint still promises.
					fruitTemp = getKnownFruitsNearby(bx+x,by+y);

					


					if(cardKnow[bx+x,by+y].sense[turn] == 0){
						if(cardFruitsNear[bx+x,by+y] == 1 && fruitTemp < 1){
							fruitPotential = fruitPotential + 1;
						}
						if(cardFruitsNear[bx+x,by+y] > 1){
							if(fruitTemp == 0){
								fruitPotential = fruitPotential + 2;
							}
							if(fruitTemp == 1){
								fruitPotential = fruitPotential + 1;
							}
						}


					}

					// With death-risk knowledge on the cell, each seen neighbour showing fruit but
					// no skull adds 10.
					if(cardKnow[bx,by].deathRisk[turn] && cardKnow[bx+x,by+y].sense[turn] == 0 && cardSkullsNear[bx+x,by+y] < 1 && cardFruitsNear[bx+x,by+y]>0){
						fruitPotential = fruitPotential + 10;
					}

					// Sugar neighbours add 1 while fewer than three fruits around them are known.
					if(!(x==0 && y==0)){
						if(cardKnow[bx+x,by+y].sugar[turn] && fruitTemp<3){
							fruitPotential = fruitPotential + 1;

						}
					}

				}
			}
		}

		return fruitPotential;
	}

	public int getKnownFruitsNearby(int bx, int by){
		// Counts cells in the 3x3 block, the cell itself included, where this player knows a
		// fruit.
		int returnValue = 0;
		for(int y = -1; y<2; y ++){
			for(int x = -1; x<2; x ++){

				if(y+by > -1 && y+by < boardY && x+bx > -1 && x+bx < boardX && cardKnow[bx+x,by+y].fruit[turn]){
					returnValue = returnValue + 1;
				}
			}
		}

		return returnValue;
	}
	//AVOID AREAS WITH SKULLS
	public int getSkullPotential(int bx, int by){
		// Counts seen neighbours whose hint shows a skull; a seen neighbour showing no skull
		// proves the block skull-free and forces the result to 0.
		skullPotential = 0;
		for(int y = -1; y<2; y ++){
			for(int x = -1; x<2; x ++){

				if((by+y > -1 && by+y < boardY && bx+x > -1 && bx+x < boardX)){
					

					if(cardKnow[bx+x,by+y].sense[turn] == 0){
						if(cardSkullsNear[bx+x,by+y] > 0){
							skullPotential = skullPotential + 1;
						}
						if(cardSkullsNear[bx+x,by+y] < 1){
							// -9999 stays negative whatever is added later, so the final clamp
							// returns 0: neighbours showing 1, 0 and 2 skulls give 0, not 2.
							skullPotential = -9999;
						}

					}

					// Death-risk knowledge adds 10 for each seen neighbour showing skulls but no
					// fruit.
					if(cardKnow[bx,by].deathRisk[turn] && cardKnow[bx+x,by+y].sense[turn] == 0 && cardSkullsNear[bx+x,by+y] > 0 && cardFruitsNear[bx+x,by+y]<1){
						skullPotential = skullPotential + 10;
					}



				}
			}
		}

		if(skullPotential<0){
			skullPotential = 0;
		}
		return skullPotential;
	}
	
	//FIND CLOSE STARS
	public int getStarPotential(int bx, int by){
		// Counts seen neighbours in the 3x3 block whose hint shows at least one star.
		starPotential = 0;
		for(int y = -1; y<2; y ++){
			for(int x = -1; x<2; x ++){

				if((by+y > -1 && by+y < boardY && bx+x > -1 && bx+x < boardX)){
					

					if((cardKnow[bx+x,by+y].sense[turn] == 0) && cardStarsNear[bx+x,by+y] > 0){
						starPotential = starPotential + 1;
					}

				}
			}
		}

		return starPotential;
	}

	//IF SAFE KNOWN, OTHERWISE CHECK SENSE
	public bool knownSafe(int bx, int by){
		// Tests safety rules in order, recording the first one that holds for the log; a known
		// skull overrides all of them.
		isSafe = false;
		safeReason = "-";
		// Any seen plain neighbour whose hint shows no skull proves the cell safe.
		if(playerSense[turn] == 0){
			for(int y = -1; y<2; y ++){
				for(int x = -1; x<2; x ++){

					if(by+y > -1 && by+y < boardY && bx+x > -1 && bx+x < boardX && cardType[bx+x,by+y] == 0 && cardKnow[bx+x,by+y].sense[turn] == 0 && cardSkullsNear[bx+x,by+y] == 0){

						isSafe = true;
						safeReason = "normal sense";

					}

				}
			}
		}

		// A cell known to hold a fruit, star or safe card is safe; fruit and star cells are never
		// skulls.
		if(cardKnow[bx,by].fruit[turn]){

			isSafe = true;
		}

		if(cardKnow[bx,by].star[turn]){
			isSafe = true;

		}

		if(cardKnow[bx,by].safe[turn]){
			isSafe = true;

		}
		
		if(safeReason == "-" && isSafe){
			safeReason = "special sense";
		}

	
		// A color with no skulls left makes each of its cells safe.
		if(cardColor[bx,by] == 0 && redSkulls < 1){
			isSafe = true;
		}

		if(cardColor[bx,by] == 1 && blueSkulls < 1){
			isSafe = true;
		}


		if(safeReason == "-" && isSafe){
			safeReason = "color";
		}

		//HARASSER KEEPS CHECKING UNTIL IT FINDS A SKULL
		if(bData.character[mData.chara[turn]].aiHarass && cardAssumedSafety[bx,by]>1){
			// Harassers treat cells with assumed safety above 1 as safe, and difficulty 2 does so
			// above 2.
			isSafe = true;
		}

		if(safeReason == "-" && isSafe){
			safeReason = "harass (assumed safety)";
		}


		//HARD MODE ASSUMED SAFETY
		if(mData.difficulty == 2 && cardAssumedSafety[bx,by]>2){
			isSafe = true;
		}

		if(safeReason == "-" && isSafe){
			safeReason = "hard mode (assumed safety)";
		}

		//KNOWN SKULL IS NEVER SAFE
		if(cardKnow[bx,by].skull[turn]){
			// A known skull overrides every rule above.
			isSafe = false;
		}

		return isSafe;
	}

	//NEW INSTINCT - MINIMIZE RISK BY UNCOVERING UNKNOWN AREAS
	public int getScoutPotential(int bx, int by){
		// Only with hints enabled: each face-down cell in the 3x3 block adds 4 plus the skull
		// count of its color, so three face-down color-0 cells with 2 color-0 skulls give 18.
		scoutPotential = 0;

		if(playerSense[turn] == 0){
			

			for(int y = -1; y<2; y++){
				for(int x = -1; x<2; x++){
					if(by+y > -1 && by+y < boardY && bx+x > -1 && bx+x < boardX){

						if(cardOwner[bx+x,by+y] == -1){
							scoutPotential = scoutPotential + 4;

							if(cardColor[bx+x,by+y] == 0){
								scoutPotential = scoutPotential + redSkulls;
							}

							if(cardColor[bx+x,by+y] == 1){
								scoutPotential = scoutPotential + blueSkulls;
							}
							
						}
					}
				}
			}

		}
		
		return scoutPotential;
	}
	
	/// <summary>
	/// Adds a fifth of the current player's maximum mana, rounded down and capped at the maximum:
	/// 12 maximum gives 2.
	/// </summary>
	public void gainPower(){
		mData.mp[turn] = mData.mp[turn] + (mData.maxMP[turn]/5);
		if(mData.mp[turn] > mData.maxMP[turn]){
			mData.mp[turn] = mData.maxMP[turn];
		}
		
		if(turn == 0){
			var fxObj = Instantiate(fx[14],specialText[8].transform.position,Quaternion.identity);

			fxObj.transform.Translate(.8f,0.3f,-2f);
			Destroy(fxObj,3f );
		}


		// The mana text always shows player 0, so an AI gain changes no visible number.
		specialText[8].Write(mData.mp[0] + "/" + mData.maxMP[0],1f);
	}

	/// <summary>
	/// Refreshes player 0's mana text only.
	/// </summary>
	public void updatePower(){
		specialText[8].Write(mData.mp[0] + "/" + mData.maxMP[0],1f);
	}

	/// <summary>
	/// Queues damage for FixedUpdate, which applies it after delay ticks and shows the attacker's
	/// action pose 20 ticks before impact.
	/// </summary>
	public void SetDamage(int p, int dam, int atkfx, int delay){
		damageTarget = p;
		damage = dam;
		damageFx = atkfx;
		damageDelay = delay;
	}

	/// <summary>
	/// Applies damage or healing at once and refreshes the hit-point texts and bars.
	/// </summary>
	public void DealDamage(int p, int dam, int atkfx){
						
		// With magicShell, amounts for player 0 are halved toward zero: 5 becomes 2, and a heal of
		// -5 becomes -2.
		if(mData.magicShell && p == 0){
			dam = dam/2;
		}
		
		// Negative amounts heal; the result is kept between 0 and maxHP.
		mData.hp[p] = mData.hp[p] - dam;

		if(mData.hp[p]<0){
			mData.hp[p] = 0;
		}

		if(mData.hp[p]>mData.maxHP[p]){
			mData.hp[p] = mData.maxHP[p];
		}

		// Zero and positive amounts count as hits with shake, flash and slash sound; negative
		// amounts flash and play the points sound.
		if(dam > -1){
			
			var fxObj = Instantiate(fx[atkfx],scoreDigit[6+p].transform.position,Quaternion.identity);
			fxObj.transform.Translate(0f,0f,-2f);
			Destroy(fxObj,3f );

			screenShake = 8;
			screenFlash = 6;
			Sound.Play("bigslash",1f,0.1f);
		}

		if(dam < 0){
			var fxObj = Instantiate(fx[atkfx],scoreDigit[6+p].transform.position,Quaternion.identity);
			fxObj.transform.Translate(0f,0f,-2f);
			Destroy(fxObj,3f );

			screenFlash = 6;
			Sound.Play("Points",1f,0.1f);
		}

		specialText[6].Write(mData.hp[0] + "/" + mData.maxHP[0],1f);
		specialText[7].Write(mData.hp[1] + "/" + mData.maxHP[1],1f);

		specialText[8].Write(mData.mp[0] + "/" + mData.maxMP[0],1f);
		
		// Bars are redrawn from the clamped values, so a full heal shows 77 units.
		battleGui[13].transform.localScale = new Vector3(77f/mData.maxHP[0]*mData.hp[0],8,1);
		battleGui[14].transform.localScale = new Vector3(77f/mData.maxHP[1]*mData.hp[1],8,1);
	}

	/// <summary>
	/// Shows player 0's two spells; a spell's darken overlay switches layer when the current
	/// player's mana is below its cost.
	/// </summary>
	public void updateSpecial(){
		if(mData.spell0 != null){
			specialText[0].Write(mData.spell0.name,1f);
			specialText[2].Write(mData.spell0.mpCost + " mp",1f);
			specialText[4].Write(mData.spell0.description,1f);

			specialDarken[0].layer = 8;
			if(mData.mp[turn]<mData.spell0.mpCost){
				specialDarken[0].layer = 0;
			}
		}else{
			// A missing spell blanks its texts and sets its icon to frame 63.
			specialText[0].Write(string.Empty,1f);
			specialText[2].Write(string.Empty,1f);
			specialText[4].Write(string.Empty,1f);
			specialIcon[0].SetGfxFrame(63,false,false,true);
		}

		if(mData.spell1 != null){
			specialText[1].Write(mData.spell1.name,1f);
			specialText[3].Write(mData.spell1.mpCost + " mp",1f);
			specialText[5].Write(mData.spell1.description,1f);

			specialDarken[1].layer = 8;
			if(mData.mp[turn]<mData.spell1.mpCost){
				specialDarken[1].layer = 0;
			}
		}else{
			specialText[1].Write(string.Empty,1f);
			specialText[3].Write(string.Empty,1f);
			specialText[5].Write(string.Empty,1f);
			specialIcon[1].SetGfxFrame(63,false,false,true);
		}
	}

	//SHOW WHAT A SENSE SHOWS
	public void showHints(int p, int x, int y, int sense, bool faint){
		
		//ALL CARD SENSE
		if(cardType[x,y] == 0 && sense == 0){
			// Hints appear only for plain cards with sense 0; the icons draw only on a human
			// player's view, but the seen flag is recorded for every player.
			if(p == 0 || mData.difficulty == 3){
					
				// One fruit icon appears at the left for one fruit and a second at the right for
				// two or more; skulls and stars get one icon whatever their count.
				if(cardFruitsNear[x,y]>0){
					var senseObj = Instantiate(sensePrefab[0],cardObj[x+(p*10),y+(p*6)].transform.position,Quaternion.identity);
					senseObj.transform.parent = cardObj[x+(p*10),y+(p*6)].transform;
		
					senseObj.transform.localPosition = new Vector3(-0.26f,0f,0.55f);
					senseObj.transform.localEulerAngles = new Vector3(0f,0,0);
					
					if(mData.ruleSet == 4){
						senseObj.transform.localScale = new Vector3(0.95f,0.95f,0.95f);
					}

					// Faint hints, from peek effects, use cardMat[2] to tell them apart from hints
					// of cards flipped normally.
					if(faint){

						var newRenderer = senseObj.GetComponentInChildren<Renderer>();
						
						if(newRenderer != null){
							newRenderer.material = cardMat[2];
						}
					}
				}
				if(cardFruitsNear[x,y]>1){
					var senseObj = Instantiate(sensePrefab[0],cardObj[x+(p*10),y+(p*6)].transform.position,Quaternion.identity);
					senseObj.transform.parent = cardObj[x+(p*10),y+(p*6)].transform;
		
					senseObj.transform.localPosition = new Vector3(0.26f,0f,0.55f);
					senseObj.transform.localEulerAngles = new Vector3(0f,0,0);
					
					if(mData.ruleSet == 4){
						senseObj.transform.localScale = new Vector3(0.95f,0.95f,0.95f);
					}

					if(faint){

						var newRenderer = senseObj.GetComponentInChildren<Renderer>();
						
						if(newRenderer != null){
							newRenderer.material = cardMat[2];
						}
					}
				}
				if(cardSkullsNear[x,y]>0){
					var senseObj = Instantiate(sensePrefab[1],cardObj[x+(p*10),y+(p*6)].transform.position,Quaternion.identity);
					senseObj.transform.parent = cardObj[x+(p*10),y+(p*6)].transform;
		
					senseObj.transform.localPosition = new Vector3(0f,0,-0.5f);
					senseObj.transform.localEulerAngles = new Vector3(0f,0,0);

					if(mData.ruleSet == 4){
						senseObj.transform.localScale = new Vector3(0.95f,0.95f,0.95f);
					}

					if(faint){

						var newRenderer = senseObj.GetComponentInChildren<Renderer>();
						
						if(newRenderer != null){
							newRenderer.material = cardMat[2];
						}
					}

				}
				if(cardStarsNear[x,y]>0){
					var senseObj = Instantiate(sensePrefab[2],cardObj[x+(p*10),y+(p*6)].transform.position,Quaternion.identity);
					senseObj.transform.parent = cardObj[x+(p*10),y+(p*6)].transform;
		
					senseObj.transform.localPosition = new Vector3(0f,0,0.05f);
					senseObj.transform.localEulerAngles = new Vector3(0f,0,0);

					if(mData.ruleSet == 4){
						senseObj.transform.localScale = new Vector3(0.95f,0.95f,0.95f);
					}

					if(faint){

						var newRenderer = senseObj.GetComponentInChildren<Renderer>();
						
						if(newRenderer != null){
							newRenderer.material = cardMat[2];
						}
					}

				}

			}
			// Recording sense 0 lets the potential functions and knownSafe use this card's counts.
			cardKnow[x,y].sense[p] = 0;

		}

		//FAINT SHOW
		if(faint && cardType[x,y] == 1){
			// A faint showing of a fruit, skull or star marks it and records the exact type for
			// player p.
			if(p == 0 || mData.difficulty == 3){
				var fxObj = Instantiate(fx[2],cardObj[x+(p*10),y+(p*6)].transform.position,Quaternion.identity);
				fxObj.transform.parent = cardObj[x+(p*10),y+(p*6)].transform;
				fxObj.transform.Translate(-0.02f,0.012f,-2f);
			}

			cardKnow[x,y].fruit[p] = true;

		}
		if(faint && cardType[x,y] == 2){
			if(p == 0 || mData.difficulty == 3){
				var fxObj = Instantiate(fx[3],cardObj[x+(p*10),y+(p*6)].transform.position,Quaternion.identity);
				fxObj.transform.parent = cardObj[x+(p*10),y+(p*6)].transform;
				fxObj.transform.Translate(-0.02f,0.012f,-2f);
			}

			cardKnow[x,y].skull[p] = true;


		}
		if(faint && cardType[x,y] == 3){
			if(p == 0 || mData.difficulty == 3){
				var fxObj = Instantiate(fx[4],cardObj[x+(p*10),y+(p*6)].transform.position,Quaternion.identity);
				fxObj.transform.parent = cardObj[x+(p*10),y+(p*6)].transform;
				fxObj.transform.Translate(-0.02f,0.012f,-2f);
			}

			cardKnow[x,y].star[p] = true;


		}
	}
}
