/*
 * Runs a grid-based dungeon crawl scene. It reads a binary save into the player position, a
 * 14-slot item list, stat bonuses, counters and a 90 by 70 tile-state grid, then hides every scene
 * object that the grid marks as taken or opened. Each FixedUpdate turns keyboard keys and clicked
 * QuestButton colliders into one numeric key code, which drives walking, turning, wall unlocking,
 * item pickup, slot swapping, discarding and melding. Stepping onto an enemy hands stats to the
 * shared MainData and loads the battle scene, and Awake reads the outcome back on return. Almost
 * every change is written straight back through SaveGame, whose write order must match the read
 * order in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

public class QuestUpdate : MonoBehaviour
{
	MainData mData;
	public GameObject player, folder;
	public ItemDatabase itm;
	public Sprite[] heldSprite;
	public Sprite heldMarker;
	public Sprite meldWindowSprite;
	public Sprite bkgSprite;
	public GameObject controlWindow;
	public GameObject areaWindow;
	public GameObject infoWindow;
	public GameObject meldWindow;
	public GameObject boxWindow;
	public MeshText roomText;
	public MeshText infoText;
	public MeshText boxMessage;
	public MeshText boxYes;
	public MeshText boxNo;
	QuestWall[] walls;
	QuestThing[] things;
	QuestThing tileItem;
	/// <summary>
	/// moveTime counts down the FixedUpdate ticks of the current move. moveType is 1 for forward, 2
	/// and 3 for turns, and -1 for the bounce back from a wall. direction is 0-3 in quarter turns
	/// of yaw.
	/// </summary>
	int temp, key, gameState, moveType, moveTime, direction;
	int tempSlot;
	int playerX, playerY;
	/// <summary>
	/// Slot index selected for swapping or discarding, -1 when none.
	/// </summary>
	int marker;
	int exhp, exmp, exatk;
	/// <summary>
	/// Item indices into itm.item, -1 for empty. Slots 0-7 are the pickup stack, 8 and 9 add their
	/// stats in StartFight, 10 and 11 supply spells, and 12 and 13 are the meld inputs.
	/// </summary>
	int[] held = new int[14];
	int mouseRepeat;
	int currentBkg, battlesWon, battlesLost;
	int steps;
	int misc0, misc1, misc2, misc3;
	int prevX, prevY;
	/// <summary>
	/// Records which question ShowDialog is asking so the answer key can act on it; 2 is the
	/// erase-save question.
	/// </summary>
	int boxID;
	bool keyLock, tempLock, init, tempBool;
	bool meldFound;
	float tempDistance, distance;
	string tempString, areaName;
	string meldRecipe;
	/// <summary>
	/// Per-tile state indexed [world x, world z]: 0 untouched, 1 its thing was taken or beaten, 2
	/// its wall was opened. The loops name the first index y, but it holds the x coordinate.
	/// </summary>
	byte[,] tile = new byte[90, 70];
	Vector3 tempVector;

	static string path { get { return Application.persistentDataPath + "/quest.sav"; } }

	void Awake()
	{
		mData = Utility.MainData;

		Debug.Log("aspect: " + ((float)Screen.width / (float)Screen.height));
		// Screens wider than 1.4 (16:9 is about 1.78) move the windows to the fixed positions
		// below.
		if(((float)Screen.width / (float)Screen.height) > 1.4f)
		{
			controlWindow.transform.position = new Vector3(11, -2, 0);
			areaWindow.transform.position = new Vector3(-7.5f, 8.3f, 0);
			infoWindow.transform.position = new Vector3(-7.4f, -3.6f, 0.1f);
			meldWindow.transform.position = new Vector3(2.6f, 6.5f, 0.1f);
		}

		meldRecipe = string.Empty;
		walls = folder.GetComponentsInChildren<QuestWall>();
		things = folder.GetComponentsInChildren<QuestThing>();

		for(int i = 0; i < held.Length; i++) { held[i] = -1; }
		for(int y = 0; y < 90; y++)
		{
			for(int x = 0; x < 70; x++) { tile[y, x] = 0; }
		}

		if(File.Exists(path))
		{
			// The read order must match SaveGame exactly: 2 position ints, 14 held ints, 12 more
			// ints, then 90 × 70 = 6300 tile bytes, 6412 bytes in all. A shorter file makes
			// BinaryReader throw EndOfStreamException.
			using(var file = new FileStream(path, FileMode.Open, FileAccess.Read))
			using(var reader = new BinaryReader(file))
			{		
				playerX = reader.ReadInt32();
				playerY = reader.ReadInt32();
				for(int i = 0; i < held.Length; i++) { held[i] = reader.ReadInt32(); }
				exhp = reader.ReadInt32();
				exmp = reader.ReadInt32();
				exatk = reader.ReadInt32();
				battlesWon = reader.ReadInt32();
				battlesLost = reader.ReadInt32();
				currentBkg = reader.ReadInt32();
				direction = reader.ReadInt32();
				steps = reader.ReadInt32();
				misc0 = reader.ReadInt32();
				misc1 = reader.ReadInt32();
				misc2 = reader.ReadInt32();
				misc3 = reader.ReadInt32();
				for(int y = 0; y < 90; y++) 
				{ 
					for(int x = 0; x < 70; x++) { tile[y, x] = reader.ReadByte(); }
				}
			}

			// Height is fixed at -27 throughout, and grid coordinates map to world x and z.
			player.transform.position = new Vector3(playerX, -27, playerY);
			player.transform.localEulerAngles = new Vector3(0, (direction * 90), 0);
			bkgSprite.SetGfxFrame(currentBkg,false,false,true);

			// Re-applies the grid to the scene. Things on tiles marked 1 are flagged deleted and
			// put on layer 8, and walls on tiles marked 2 are moved to (1000, 1000, 0). A distance
			// below 0.5 matches each tile to the objects standing on that integer position.
			for(int y = 0; y < 90; y++)
			{
				for(int x = 0; x < 70; x++)
				{
					if(tile[y, x] == 1)
					{
						tempVector = new Vector3(y, -27f, x);
						foreach(QuestThing us in things)
						{
							distance = Vector3.Distance(tempVector, us.transform.position);
							if(distance < 0.5f) 
							{
								us.deleted = true;
								us.gameObject.layer = 8;

								// An enemy with dataId 14 is never removed. If the player was
								// saved on its tile, they are shifted one tile toward -z.
								if(us.kind == 1 && us.dataId == 14)
								{
									us.deleted = false;
									us.gameObject.layer = 0;
									if(playerX == y && playerY == x) { playerY--; }
								}
							}
						}
					}
					if(tile[y, x] == 2)
					{
						tempVector = new Vector3(y, -27f, x);
						foreach(QuestWall uw in walls)
						{
							distance = Vector3.Distance(tempVector, uw.transform.position);
							if(distance < 0.5f) { uw.transform.position = new Vector3(1000f, 1000f, 0f); }
						}
					}
				}
			}
		}
		else { Reset(); }

		// StartFight sets status 1, which counts here as a loss; 2 counts as a win. StartFight
		// saved the player on the tile before the enemy, still facing it, so the beaten enemy is
		// one tile ahead in the current direction.
		if(mData.questBattleStatus == 1) { battlesLost++; }
		if(mData.questBattleStatus == 2)
		{
			// Direction to grid offset: 0 is +z, 1 is +x, 2 is -z, 3 is -x, matching a yaw of
			// direction*90.
			if(direction == 0) { tempVector = new Vector3(playerX, -27f, playerY + 1); }
			if(direction == 1) { tempVector = new Vector3(playerX + 1, -27f, playerY); }
			if(direction == 2) { tempVector = new Vector3(playerX, -27f, playerY - 1); }
			if(direction == 3) { tempVector = new Vector3(playerX - 1, -27f, playerY); }

			foreach(QuestThing us in things)
			{
				distance = Vector3.Distance(tempVector, us.transform.position);
				if(distance < 0.5f && us.kind == 1)
				{
					if(direction == 0) { tile[playerX, playerY + 1] = 1; }
					if(direction == 1) { tile[playerX + 1, playerY] = 1; }
					if(direction == 2) { tile[playerX, playerY - 1] = 1; }
					if(direction == 3) { tile[playerX - 1, playerY] = 1; }

					us.deleted = true;
					us.gameObject.layer = 8;

					if(us.kind == 1 && us.dataId == 14)
					{
						us.deleted = false;
						us.gameObject.layer = 0;
					}
				}
			}

			battlesWon++;
		}
		// Saving only after a battle outcome keeps the counter and tile change. Clearing the
		// status afterwards stops a later load of this scene from counting it again.
		if(mData.questBattleStatus > 0) { SaveGame(); }
		mData.questBattleStatus = 0;

		marker = -1;
		init = false;
	}

	void Reset()
	{
		// Only sets fields; callers save if they need to. The start is tile (41, 2) facing +z,
		// with the self item in slot 0 and the knife in slot 8, an equipment slot whose stats
		// StartFight adds.
		for(int i = 0; i < held.Length; i++) { held[i] = -1; }
		for(int y = 0; y < 90; y++)
		{
			for(int x = 0; x < 70; x++) { tile[y, x] = 0; }
		}

		for(int i = 0; i < held.Length; i++) { held[i] = -1; }

		playerX = 41;
		playerY = 2;
		exhp = 0;
		exmp = 0;
		exatk = 0;
		battlesWon = 0;
		battlesLost = 0;
		currentBkg = 0;

		gameState = 0;
		direction = 0;
		held[0] = itm.FindItem("self");
		held[8] = itm.FindItem("knife");
		steps = 0;
	}

	void Update()
	{
		// Input is read in FixedUpdate, which can miss a short click between physics ticks.
		// Setting mouseRepeat to 2 here lets a press seen in Update still be handled by the next
		// FixedUpdate.
		if(Input.GetMouseButton(0) && !keyLock) { mouseRepeat = 2; }
	}

	void FixedUpdate()
	{
		// Grid position is taken from the transform each tick, so during a move it rounds to the
		// nearer tile.
		playerX = Mathf.RoundToInt(player.transform.position.x);
		playerY = Mathf.RoundToInt(player.transform.position.z);

		// Later tests override earlier ones. For example, x 60, y 20 gives azurin since x > 46,
		// then aquarium since y > 18, then madiris since x is also > 53.
		areaName = "yellowall";
		if(playerX < 33) { areaName = "redguarden"; }
		if(playerX < 19) { areaName = "slumbra"; }
		if(playerX > 46) { areaName = "azurin"; }
		if(playerX > 70) { areaName = "hellwell"; }

		if(playerY > 18) { areaName = "aquarium"; }
		if(playerY > 18 && playerX < 31) { areaName = "beyond"; }
		if(playerY > 18 && playerX > 53) { areaName = "madiris"; }

		if(playerY > 36) { areaName = "sanctuary"; }
		if(playerY > 36 && playerX > 49) { areaName = "lemonia"; }

		// Runs once, here rather than in Awake, because areaName is only known after the lines
		// above. steps 0 marks a new game and shows the intro dialog.
		if(!init)
		{
			UpdateRoomInfo();
			UpdateInventory();
			if(steps == 0) { ShowDialog("your 4 friends have been stolen|by vagabonds!", "ok", "good", 0); }
			init = true;
		}

		key = 0;
		// While locked, no key is read until every watched key and the mouse are released, so a
		// held key acts only once.
		if(keyLock)
		{
			temp = 0;
			if(Input.GetKey("up")) { temp = 1; }
			if(Input.GetKey("right")) { temp = 1; }
			if(Input.GetKey("left")) { temp = 1; }
			if(Input.GetKey("return")) { temp = 1; }
			if(Input.GetKey("right ctrl")) { temp = 1; }
			if(Input.GetKey("1")) { temp = 1; }
			if(Input.GetKey("2")) { temp = 1; }
			if(Input.GetKey("3")) { temp = 1; }
			if(Input.GetKey("4")) { temp = 1; }
			if(Input.GetKey("5")) { temp = 1; }
			if(Input.GetKey("6")) { temp = 1; }
			if(Input.GetKey("7")) { temp = 1; }
			if(Input.GetKey("8")) { temp = 1; }
			if(Input.GetKey("q")) { temp = 1; }
			if(Input.GetKey("w")) { temp = 1; }
			if(Input.GetKey("e")) { temp = 1; }
			if(Input.GetKey("r")) { temp = 1; }
			if(Input.GetKey("9")) { temp = 1; }
			if(Input.GetKey("0")) { temp = 1; }
			if(Input.GetKey("m")) { temp = 1; }
			if(Input.GetMouseButton(0)) { temp = 1; }
			if(temp == 0) { keyLock = false; }
		}

		if(!keyLock)
		{
			// Only key 1 (forward) leaves the lock off, so holding up walks continuously. A later
			// key in this list wins over an earlier one.
			if(Input.GetKey("up")) { key = 1; }
			if(Input.GetKey("right")) { key = 2; }
			if(Input.GetKey("left")) { key = 3; }
			if(Input.GetKey("return")) { key = 4; }
			if(Input.GetKey("right ctrl")) { key = 4; }

			if(Input.GetKey("1")) { key = 10; }
			if(Input.GetKey("2")) { key = 11; }
			if(Input.GetKey("3")) { key = 12; }
			if(Input.GetKey("4")) { key = 13; }
			if(Input.GetKey("5")) { key = 14; }
			if(Input.GetKey("6")) { key = 15; }
			if(Input.GetKey("7")) { key = 16; }
			if(Input.GetKey("8")) { key = 17; }
			if(Input.GetKey("q")) { key = 18; }
			if(Input.GetKey("w")) { key = 19; }
			if(Input.GetKey("e")) { key = 20; }
			if(Input.GetKey("r")) { key = 21; }
			if(Input.GetKey("9")) { key = 22; }
			if(Input.GetKey("0")) { key = 23; }
			if(Input.GetKey("m")) { key = 9; }
			if(key > 1) { keyLock = true; }

			tempLock = false;
			// Among the clicked QuestButton colliders, the nearest hit supplies the key, and that
			// button's own keyLock flag decides whether this click locks input.
			if(Input.GetMouseButton(0) || mouseRepeat > 0)
			{
				mouseRepeat = 0;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit[] hits = Physics.RaycastAll(ray, 100f);
				tempDistance = 100f;
				
				foreach(RaycastHit hit in hits)
				{
					var tempButton = hit.collider.GetComponent<QuestButton>();
					if(tempButton != null && hit.distance < tempDistance)
					{
						tempDistance = hit.distance;
						key = tempButton.key;
						
						tempLock = false;
						if(tempButton.keyLock) { tempLock = true; }
					}
				}
				if(tempLock) { keyLock = true; }
			}
		}

		// ---PLAYER CONTROLS---
		if(gameState == 0)
		{
			//---DIALOG OPTIONS---
			if(key == 50 || key == 51) 
			{ 
				// Keys 50 and 51 are the two dialog answers, and the box is moved off screen to x
				// -1000. Accepting the erase-save question resets the fields, overwrites the save
				// and returns to Title.
				boxWindow.transform.position = new Vector3(-1000, 0, 0);
				if(boxID == 2 && key == 50)
				{
					Reset(); 
					SaveGame();
					SceneManager.LoadScene("Title");
				}
				boxID = 0;
			}
			// A new move starts only when the last one has finished. A turn wraps direction within
			// 0-3 and lasts 10 ticks of 9 degrees (90 in all). A forward step lasts 20 ticks of
			// 0.05 (one tile).
			if(key > 0 && key < 4 && moveTime < 1)
			{
				moveType = key;
				if(key == 2) { direction++; }
				if(key == 3) { direction--; }
				if(direction > 3) { direction = 0; }
				if(direction < 0) { direction = 3; }

				moveTime = 10;
				if(key == 1) { moveTime = 20; }

				// The starting tile is kept so StartFight can put the player back there.
				prevX = playerX;
				prevY = playerY;
			}

			//---MOVING---
			if(moveTime > 0)
			{
				// At tick 15 the wall check below has already run, so only unblocked steps clear
				// the text, and door messages stay visible.
				if(moveTime == 15 && moveType == 1) { infoText.Write(string.Empty); }
				if(moveType == 1) { player.transform.Translate(Vector3.forward * 0.05f); }
				if(moveType == 2) { player.transform.Rotate(Vector3.up * 9); }
				if(moveType == 3) { player.transform.Rotate(Vector3.up * -9); }
				if(moveType == -1) { player.transform.Translate(Vector3.forward * -0.05f); }
				moveTime--;

				//---CHECK WALLS---
				if(moveTime == 16 && moveType == 1)
				{
					// Four ticks into a forward step (0.2 units moved), any wall closer than 0.9
					// turns the move into a 5-tick reverse of 0.05 per tick. The final snap then
					// rounds the player to a tile. A held item whose id matches the wall's key
					// value opens it: the item is removed, the tile marked 2, the wall moved away
					// and the game saved, while the player still bounces this step.
					foreach(QuestWall us in walls)
					{
						distance = Vector3.Distance(player.transform.position, us.transform.position);
						if(distance < 0.9f)
						{
							moveType = -1;
							moveTime = 5;

							// The break ends only this slot scan, so at most one item is spent per
							// wall, and other nearby walls are still checked.
							for(int i = 0; i < held.Length; i++)
							{
								//---KEY---
								if(held[i] == 9 && us.key == 1)
								{
									held[i] = -1;
									tile[Mathf.RoundToInt(us.transform.position.x),
									Mathf.RoundToInt(us.transform.position.z)] = 2;
									us.transform.position = new Vector3(1000, 1000, 0);
									SaveGame();

									infoText.Write("the key and door broke.|cheap trash.");
									UpdateInventory();
									break;
								}
								//---KNIFE---
								if(held[i] == 19 && us.key == 1)
								{
									held[i] = -1;
									tile[Mathf.RoundToInt(us.transform.position.x),
									Mathf.RoundToInt(us.transform.position.z)] = 2;
									us.transform.position = new Vector3(1000, 1000, 0);
									SaveGame();

									infoText.Write("well, there goes your|keyknife. good job.");
									UpdateInventory();
									break;
								}
								//---KEYCANDY---
								if(held[i] == 10 && us.key == 2)
								{
									held[i] = -1;
									tile[Mathf.RoundToInt(us.transform.position.x),
									Mathf.RoundToInt(us.transform.position.z)] = 2;
									us.transform.position = new Vector3(1000, 1000, 0);
									SaveGame();

									infoText.Write("the key and door magically|fade away...");
									UpdateInventory();
									break;
								}
								//---ROCKKEY---
								if(held[i] == 17 && us.key == 3)
								{
									held[i] = -1;
									tile[Mathf.RoundToInt(us.transform.position.x),
									Mathf.RoundToInt(us.transform.position.z)] = 2;
									us.transform.position = new Vector3(1000, 1000, 0);
									SaveGame();

									infoText.Write("the key and door broke.|cheap trash.");
									UpdateInventory();
									break;
								}
							}
						}
					}
				}

				// On the last tick the position is rounded and the yaw set exactly, removing drift
				// from the float steps. Only completed forward moves count a step and re-check the
				// tile; a bounce does neither.
				if(moveTime < 1)
				{
					player.transform.localPosition = new Vector3(Mathf.Round(player.transform.position.x), -27, 
																 Mathf.Round(player.transform.position.z));
					player.transform.localEulerAngles = new Vector3(0, (direction * 90), 0);
					if(moveType == 1)
					{
						steps++;
						UpdateRoomInfo();
					}
				}
			}

			//---PICK UP ITEM---
			if(key == 4 && moveTime < 1 && tileItem != null && !tileItem.deleted)
			{
				// Only slots 0-7 take picked-up items; slots 8-13 are filled by swapping or
				// melding.
				tempSlot = -1;
				for(int i = 0; i < 8; i++)
				{
					if(held[i] == -1) 
					{ 
						tempSlot = i;
						break;
					}
				}
				if(tempSlot > -1)
				{
					// Random.Range with ints excludes the upper bound, giving 0-5 to choose a
					// message.
					temp = Random.Range(0, 6);
					if(temp > 5) { temp = 5; }
					
					if(temp == 0) { tempString = "½ picked up " + tileItem.itm.item[tileItem.dataId].name + "."; }
					if(temp == 1) { tempString = "½ got " + tileItem.itm.item[tileItem.dataId].name + "!"; }
					if(temp == 2) { tempString = "½ snagged " + tileItem.itm.item[tileItem.dataId].name + "."; }
					if(temp == 3) { tempString = "½ stole " + tileItem.itm.item[tileItem.dataId].name + "."; }
					if(temp == 4) { tempString = "½ yoink!"; }
					if(temp == 5) { tempString = "½ took " + tileItem.itm.item[tileItem.dataId].name + "."; }

					infoText.Write(tempString);
					// The tile is marked 1 so Awake hides the thing again after a reload. Clearing
					// tileItem makes a second press do nothing.
					held[tempSlot] = tileItem.dataId;
					UpdateInventory();
					tile[playerX, playerY] = 1;

					tileItem.deleted = true;
					tileItem.gameObject.layer = 8;
					tileItem = null;
					SaveGame();
				}
				else { infoText.Write("your stackpile is full!"); }
			}

			//---SWAP ITEMS---
			if(key > 9 && key < 25)
			{
				//---PICK UP, SHOW INFO---
				if(marker < 0 && held[key - 10] > -1)
				{
					// The first press on an occupied slot selects it and shows its info. key is
					// set to -1 so the swap block below doesn't also run in this tick.
					marker = key - 10;
					key = -1;

					tempString = itm.item[held[marker]].name + ".|" + itm.item[held[marker]].description + "|";
					if(!itm.item[held[marker]].self)
					{
						if(itm.item[held[marker]].atk != 0 ||
							itm.item[held[marker]].hp != 0 ||
							itm.item[held[marker]].mp != 0) { tempString = tempString + "("; }
						if(itm.item[held[marker]].atk > 0) { tempString = tempString + "+" + itm.item[held[marker]].atk + " atk "; }
						if(itm.item[held[marker]].atk < 0) { tempString = tempString + "" + itm.item[held[marker]].atk + " atk "; }
						if(itm.item[held[marker]].hp > 0) { tempString = tempString + "+" + itm.item[held[marker]].hp + " hp "; }
						if(itm.item[held[marker]].hp < 0) { tempString = tempString + "" + itm.item[held[marker]].hp + " hp "; }
						if(itm.item[held[marker]].mp > 0) { tempString = tempString + "+" + itm.item[held[marker]].mp + " mp "; }
						if(itm.item[held[marker]].mp < 0) { tempString = tempString + "" + itm.item[held[marker]].mp + " mp "; }
					}

					// For the self item, hp and mp include the permanent bonuses, while atk is
					// shown without exatk.
					if(itm.item[held[marker]].self)
					{
						tempString = tempString + "base stats|" + itm.item[held[marker]].atk + " atk " +
															 (itm.item[held[marker]].hp + exhp) + " hp " +
															 (itm.item[held[marker]].mp + exmp) + " mp";
					}

					infoText.Write(tempString);
				}

				// On the second press, the same slot deselects and any other slot swaps the two
				// contents. If the target is empty, this moves the item.
				if(key > -1 && marker > -1)
				{
					if(key - 10 == marker) { marker = -1; }
					else
					{
						temp = held[marker];
						held[marker] = held[key - 10];
						held[key - 10] = temp;
						marker = -1;
					}
					// Rewrites the info text with the current tile's description, replacing the
					// item info.
					UpdateRoomInfo();
				}

				UpdateInventory();
			}

			//---THROW AWAY--
			if(key == 25 && marker > -1)
			{
				// Only items that are neither key items nor the self item are discarded. Choosing
				// the self item instead asks, through dialog 2, whether to erase the save.
				if(!itm.item[held[marker]].keyItem && !itm.item[held[marker]].self)
				{
					tempString = "threw away a useless|" + itm.item[held[marker]].name + ".";
					if(itm.item[held[marker]].name == "elf") { tempString = tempString + "|\"haha, very funny...\""; }
					if(itm.item[held[marker]].name == "bees") { tempString = tempString + "|\"oh well.\""; }
					if(itm.item[held[marker]].name == "z") { tempString = tempString + "|\"h-hey! wait...!\""; }
					if(itm.item[held[marker]].name == "dear") { tempString = tempString + "|\"o-ok. i understand.\""; }

					infoText.Write(tempString);
					held[marker] = -1;
					marker = -1;
					SaveGame();
				}
				else if(itm.item[held[marker]].keyItem) { infoText.Write("you can't throw away that!|it's important."); }
				else if(itm.item[held[marker]].self) { ShowDialog("really erase quest save file?", "hell yeah", "what?! no!", 2); }
				UpdateInventory();
			}

			//---MELD---
			if(key == 9 && held[12] > -1 && held[13] > -1)
			{
				// Looks for an item whose recipe equals the signatures of slots 12 and 13 joined
				// by "+", in either order. With s = 1, recipe1 is tried when it isn't empty;
				// otherwise recipe0 is tried again. The first match puts that item's index in slot
				// 12 and empties slot 13.
				meldFound = false;
				for(int i = 0; i < itm.item.Length; i++)
				{
					if(!meldFound)
					{
						for(int s = 0; s < 2; s++)
						{
							meldRecipe = string.Empty;
							if(itm.item[i].recipe0.Length > 0) { meldRecipe = itm.item[i].recipe0; }
							if(s == 1 && itm.item[i].recipe1.Length > 0) { meldRecipe = itm.item[i].recipe1; }

							if(meldRecipe == itm.item[held[12]].signature + "+" + itm.item[held[13]].signature ||
								meldRecipe == itm.item[held[13]].signature + "+" + itm.item[held[12]].signature)
							{
								held[12] = i;
								held[13] = -1;
								meldFound = true;
								SaveGame();
								break;
							}
						}
					}
				}

				// Each following rule needs both slots still filled, so a successful recipe or an
				// earlier rule stops the rest, and at most one meld happens per press. These rules
				// pair the self item with a consumable: the other slot is emptied and a permanent
				// bonus added, for example candy gives exhp +2.
				if(held[12] > -1 && held[13] > -1)
				{
					// reself puts a fresh self item from FindItem in slot 12 and empties slot 13,
					// whichever slot held the self item.
					if(itm.item[held[12]].signature == "reself" || itm.item[held[13]].signature == "reself")
					{
						for(int s = 0; s < 2; s++)
						{
							if(itm.item[held[12 + s]].self)
							{
								held[12] = itm.FindItem("self");
								held[13] = -1;
								SaveGame();
								break;
							}
						}
					}
				}

				if(held[12] > -1 && held[13] > -1)
				{
					if(itm.item[held[12]].signature == "candy" || itm.item[held[13]].signature == "candy" ||
					   itm.item[held[12]].signature == "rockcandy" || itm.item[held[13]].signature == "rockcandy")
					{
						for(int s = 0; s < 2; s++)
						{
							if(itm.item[held[12 + s]].self)
							{
								if(s == 0) { held[13] = -1; }
								if(s == 1) { held[12] = -1; }
								exhp = exhp + 2;
								SaveGame();
								break;
							}
						}
					}
				}

				if(held[12] > -1 && held[13] > -1)
				{
					if(itm.item[held[12]].signature == "lickystick" || itm.item[held[13]].signature == "lickystick")
					{
						for(int s = 0; s < 2; s++)
						{
							if(itm.item[held[12 + s]].self)
							{
								if(s == 0) { held[13] = -1; }
								if(s == 1) { held[12] = -1; }
								exmp = exmp + 1;
								SaveGame();
								break;
							}
						}
					}
				}

				if(held[12] > -1 && held[13] > -1)
				{
					if(itm.item[held[12]].signature == "bubblecandy" || itm.item[held[13]].signature == "bubblecandy")
					{
						for(int s = 0; s < 2; s++)
						{
							if(itm.item[held[12 + s]].self)
							{
								if(s == 0) { held[13] = -1; }
								if(s == 1) { held[12] = -1; }
								exhp = exhp + 4;
								SaveGame();
								break;
							}
						}
					}
				}

				if(held[12] > -1 && held[13] > -1)
				{
					if(itm.item[held[12]].signature == "elf" || itm.item[held[13]].signature == "elf")
					{
						for(int s = 0; s < 2; s++)
						{
							if(itm.item[held[12 + s]].self)
							{
								if(s == 0) { held[13] = -1; }
								if(s == 1) { held[12] = -1; }
								exhp = exhp + 10;
								infoText.Write("made out with elf.|hp permanently +10!");
								SaveGame();
								break;
							}
						}
					}
				}

				if(held[12] > -1 && held[13] > -1)
				{
					if(itm.item[held[12]].signature == "bees" || itm.item[held[13]].signature == "bees")
					{
						for(int s = 0; s < 2; s++)
						{
							if(itm.item[held[12 + s]].self)
							{
								if(s == 0) { held[13] = -1; }
								if(s == 1) { held[12] = -1; }
								exmp = exmp + 1;
								infoText.Write("made out with bees.|mp permanently +1!");
								SaveGame();
								break;
							}
						}
					}
				}

				if(held[12] > -1 && held[13] > -1)
				{
					if(itm.item[held[12]].signature == "sea" || itm.item[held[13]].signature == "sea")
					{
						for(int s = 0; s < 2; s++)
						{
							if(itm.item[held[12 + s]].self)
							{
								if(s == 0) { held[13] = -1; }
								if(s == 1) { held[12] = -1; }
								exhp = exhp + 15;
								exatk = exatk + 5;
								infoText.Write("made out with z.|hp permanently +15!|atk permanently +5!");
								SaveGame();
								break;
							}
						}
					}
				}

				if(held[12] > -1 && held[13] > -1)
				{
					if(itm.item[held[12]].signature == "dear" || itm.item[held[13]].signature == "dear")
					{
						for(int s = 0; s < 2; s++)
						{
							if(itm.item[held[12 + s]].self)
							{
								if(s == 0) { held[13] = -1; }
								if(s == 1) { held[12] = -1; }
								exmp = exmp + 5;
								infoText.Write("made out with dear.|mp permanently +5!");
								SaveGame();
								break;
							}
						}
					}
				}
				UpdateInventory();
			}

			//---TEMP BG---
			if(key == 98)
			{
				// Cycles the background frame 0 to 7 and back to 0; the value is saved with the
				// game.
				currentBkg++;
				if(currentBkg > 7) { currentBkg = 0; }
				bkgSprite.SetGfxFrame(currentBkg,false,false,true);
			}

			//---QUIT---
			if(key == 99)
			{
				// Saves before leaving so the position and grid survive the scene change.
				SaveGame();
				SceneManager.LoadScene("Title");
			}
		}

		if(mouseRepeat > 0) { mouseRepeat--; }
	}

	public void UpdateRoomInfo()
	{
		// Describes what stands on the player's tile and resets tileItem, so only an item found
		// here can be picked up. An item's text replaces anything gathered so far, while signs
		// append theirs, so the result depends on the order of things. An enemy starts a fight at
		// once, which saves and loads another scene.
		roomText.Write(areaName + " x" + playerX + " y" + playerY);
		tempString = string.Empty;
		tileItem = null;

		foreach(QuestThing us in things)
		{
			distance = Vector3.Distance(player.transform.position, us.transform.position);
			if(distance < 0.5f && !us.deleted)
			{
				//---ITEM---
				if(us.kind == 0)
				{
					tileItem = us;
					// Picks one of 8 phrasings at random.
					temp = Random.Range(0, 8);
					if(temp > 7) { temp = 7; }
					if(temp == 0) { tempString = "here lies a " + us.itm.item[us.dataId].name + ".|"; }
					if(temp == 1) { tempString = "there's a " + us.itm.item[us.dataId].name + ".|"; }
					if(temp == 2) { tempString = "behold, a " + us.itm.item[us.dataId].name + ".|"; }
					if(temp == 3) { tempString = "you spy a " + us.itm.item[us.dataId].name + ".|"; }
					if(temp == 4) { tempString = "wow, a " + us.itm.item[us.dataId].name + "!|"; }
					if(temp == 5) { tempString = "here's a " + us.itm.item[us.dataId].name + ".|"; }
					if(temp == 6) { tempString = "it's a " + us.itm.item[us.dataId].name + ".|"; }
					if(temp == 7) { tempString = "found a " + us.itm.item[us.dataId].name + ".|"; }
				}

				//---ENEMY---
				if(us.kind == 1 )
				{
 					StartFight(us.dataId);
				}

				//---SIGN---
				if(us.kind == 2 ) { tempString = tempString + us.itemSign + "|"; }
			}
		}
		infoText.Write(tempString);
	}

	public void UpdateInventory()
	{
		// Shows each filled slot with its item's gfx frame on layer 0 and puts empty slots on
		// layer 8.
		for(int i = 0; i < held.Length; i++)
		{
			if(held[i] > -1)
			{
				if(heldSprite[i] != null)
				{
					heldSprite[i].SetGfxFrame(itm.item[held[i]].gfx,false,false,true);
					heldSprite[i].gameObject.layer = 0;
				}
			}
			else
			{
				if(heldSprite[i] != null) { heldSprite[i].gameObject.layer = 8; }
			}
		}
		
		// Repeats the meld rules from FixedUpdate without changing held. This switches the meld
		// window to frame 1 when pressing meld would do something.
		tempBool = false;
		meldFound = false;
		
		if(held[12] > -1 && held[13] > -1)
		{
			for(int i = 0; i < itm.item.Length; i++)
			{
				if(!meldFound)
				{
					for(int s = 0; s < 2; s++)
					{
						meldRecipe = string.Empty;
						if(itm.item[i].recipe0.Length > 0) { meldRecipe = itm.item[i].recipe0; }
						if(s == 1 && itm.item[i].recipe1.Length > 0) { meldRecipe = itm.item[i].recipe1; }

						if(meldRecipe == itm.item[held[12]].signature + "+" + itm.item[held[13]].signature ||
							meldRecipe == itm.item[held[13]].signature + "+" + itm.item[held[12]].signature)
						{
							tempBool = true;
							meldFound = true;
							break;
						}
					}
				}
			}
			
			if(itm.item[held[12]].signature == "reself" || itm.item[held[13]].signature == "reself")
			{
				for(int s = 0; s < 2; s++)
				{
					if(itm.item[held[12 + s]].self)
					{
						tempBool = true;
						break;
					}
				}
			}
			
			if(itm.item[held[12]].signature == "candy" || itm.item[held[13]].signature == "candy" ||
			   itm.item[held[12]].signature == "rockcandy" || itm.item[held[13]].signature == "rockcandy")
			{
				for(int s = 0; s < 2; s++)
				{
					if(itm.item[held[12 + s]].self)
					{
						tempBool = true;
						break;
					}
				}
			}
			
			if(itm.item[held[12]].signature == "lickystick" || itm.item[held[13]].signature == "lickystick")
			{
				for(int s = 0; s < 2; s++)
				{
					if(itm.item[held[12 + s]].self)
					{
						tempBool = true;
						break;
					}
				}
			}
			
			if(itm.item[held[12]].signature == "bubblecandy" || itm.item[held[13]].signature == "bubblecandy")
			{
				for(int s = 0; s < 2; s++)
				{
					if(itm.item[held[12 + s]].self)
					{
						tempBool = true;
						break;
					}
				}
			}
			
			if(itm.item[held[12]].signature == "elf" || itm.item[held[13]].signature == "elf")
			{
				for(int s = 0; s < 2; s++)
				{
					if(itm.item[held[12 + s]].self)
					{
						tempBool = true;
						break;
					}
				}
			}
			
			if(itm.item[held[12]].signature == "bees" || itm.item[held[13]].signature == "bees")
			{
				for(int s = 0; s < 2; s++)
				{
					if(itm.item[held[12 + s]].self)
					{
						tempBool = true;
						break;
					}
				}
			}
			
			if(itm.item[held[12]].signature == "sea" || itm.item[held[13]].signature == "sea")
			{
				for(int s = 0; s < 2; s++)
				{
					if(itm.item[held[12 + s]].self)
					{
						tempBool = true;
						break;
					}
				}
			}
			
			if(itm.item[held[12]].signature == "dear" || itm.item[held[13]].signature == "dear")
			{
				for(int s = 0; s < 2; s++)
				{
					if(itm.item[held[12 + s]].self)
					{
						tempBool = true;
						break;
					}
				}
			}
		}
		
		if(tempBool) { meldWindowSprite.SetGfxFrame(1,false,false,true); }
		else { meldWindowSprite.SetGfxFrame(0,false,false,true); }

		// The selection marker sits 0.825 below the chosen slot's sprite and goes to layer 8 when
		// nothing is selected.
		heldMarker.gameObject.layer = 8;
		if(marker > -1)
		{
			heldMarker.transform.position = new Vector3(heldSprite[marker].transform.position.x, heldSprite[marker].transform.position.y - 0.825f, 
														heldSprite[marker].transform.position.z + 0.05f);
			heldMarker.gameObject.layer = 0;
		}
	}

	//---FIGHTING---
	public void StartFight(int encounter)
	{
		// Saves with the tile the player stepped from, so returning from battle reloads them one
		// tile short of the enemy, still facing it.
		playerX = prevX;
		playerY = prevY;
		SaveGame();

		// MainData carries the fight setup across scenes, and status 1 is what Awake reads back as
		// a loss.
		mData.Clear();
		mData.questBattleStatus = 1;
		mData.chara[1] = encounter;
		mData.chara[0] = 0;
		mData.battleSprite[0] = 0;
		mData.maxHP[0] = 1;
		mData.maxMP[0] = 1;
		mData.atk[0] = 1;
		
		// Base stats come from the self item in any slot plus the permanent bonuses; without it
		// they stay at 1.
		for(int i = 0; i < held.Length; i++){ if(held[i] > -1 && itm.item[held[i]].self) 
		{
			mData.maxHP[0] = itm.item[held[i]].hp + exhp;
			mData.maxMP[0] = itm.item[held[i]].mp + exmp;
			mData.atk[0] = itm.item[held[i]].atk + exatk;
		}}

		// Slots 8 and 9 add their item's hp, mp and atk. A regen of -9 to 9 is added to
		// mData.regen, and exactly 30 turns on magicShell instead.
		if(held[8] > -1)
		{
			mData.maxHP[0] = mData.maxHP[0] + itm.item[held[8]].hp;
			mData.maxMP[0] = mData.maxMP[0] + itm.item[held[8]].mp;
			mData.atk[0] = mData.atk[0] + itm.item[held[8]].atk;
			
			if(itm.item[held[8]].regen > -10 && itm.item[held[8]].regen < 10) { mData.regen = mData.regen + itm.item[held[8]].regen; }
			if(itm.item[held[8]].regen == 30) { mData.magicShell = true; }
		}

		if(held[9] > -1)
		{
			mData.maxHP[0] = mData.maxHP[0] + itm.item[held[9]].hp;
			mData.maxMP[0] = mData.maxMP[0] + itm.item[held[9]].mp;
			mData.atk[0] = mData.atk[0] + itm.item[held[9]].atk;

			if(itm.item[held[9]].regen > -10 && itm.item[held[9]].regen < 10) { mData.regen = mData.regen + itm.item[held[9]].regen; }
			if(itm.item[held[9]].regen == 30) { mData.magicShell = true; }
		}

		if(held[10] > -1)
		{
			if(itm.item[held[10]].spell != null) { mData.spell0 = itm.item[held[10]].spell; }
		}

		if(held[11] > -1)
		{
			if(itm.item[held[11]].spell != null) { mData.spell1 = itm.item[held[11]].spell; }
		}

		// The fight starts at full hp but a fifth of max mp, rounded down by integer division: a
		// max of 12 gives 2.
		mData.hp[0] = mData.maxHP[0];
		mData.mp[0] = mData.maxMP[0] / 5;
		SceneManager.LoadScene("QuestBattle");
	}

	public void SaveGame()
	{
		// FileMode.Create replaces any old file. The write order is the layout Awake reads, so
		// changing one without the other shifts every later field.
		using(var file = new FileStream(path, FileMode.Create))
		using(var writer = new BinaryWriter(file))
		{		
			writer.Write(playerX);
			writer.Write(playerY);
			for(int i = 0; i < held.Length; i++) { writer.Write(held[i]); }
			writer.Write(exhp);
			writer.Write(exmp);
			writer.Write(exatk);
			writer.Write(battlesWon);
			writer.Write(battlesLost);
			writer.Write(currentBkg);
			writer.Write(direction);
			writer.Write(steps);
			writer.Write(misc0);
			writer.Write(misc1);
			writer.Write(misc2);
			writer.Write(misc3);
			for(int y = 0; y < 90; y++) 
			{ 
				for(int x = 0; x < 70; x++) { writer.Write(tile[y, x]); }
			}
		}
	}
	
	public void ShowDialog(string message, string answer1, string answer2, int id)
	{
		// Moves the box on screen and records id in boxID; the answer comes back later as key 50
		// or 51 from a clicked button. The selection is cleared so no slot stays marked behind the
		// dialog.
		boxWindow.transform.position = new Vector3(-1f, 0.5f, -1f);
	    boxMessage.Write(message);
	    boxYes.Write(answer1);
	    boxNo.Write(answer2);
		boxID = id;

		marker = -1;
		UpdateInventory();
	}
}
