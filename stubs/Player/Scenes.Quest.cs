// Stand-in for the Unity player (not Unity's code): the Friend Quest scenes Quest, QuestBattle and QuestEnd.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes {
	// The UI sits near the world origin, seen by the main camera; the maze lies at y -27, walked by the player object.
	static void Quest() {
		MainCamera("Main Camera", new Vector3(1, 2, -10), 10f);
		var itm = Obj("ItemDatabase").AddComponent<ItemDatabase>();
		// Item data is read from a JSON file into the component, in place of values a Unity scene
		// would store on it; QuestBattle does the same for its BattleDatabase.
		JsonUtility.FromJsonOverwrite(Data("ItemDatabase.json"), itm);
		var player = Obj("Player");
		player.transform.position = new Vector3(41, -27, 2);
		var view = Add<Camera>("View", player);	// the first-person view down the corridor ahead
		view.transform.localPosition = new Vector3(0, 0, -0.5f);
		view.orthographicSize = 0.5f;
		view.cullingMask = ~(1 << 8);
		var folder = Obj("Maze");
		Maze(folder, itm);

		var controls = Obj("Controls");
		Button("Forward", controls, 1, 0, 2, false);
		Button("Turn left", controls, 3, -2, 0.5f);
		Button("Turn right", controls, 2, 2, 0.5f);
		Button("Pick up", controls, 4, 0, -1);
		Button("Background", controls, 98, -2, -3.5f);
		Button("Save and quit", controls, 99, 2, -3.5f);
		var area = Obj("Area");
		var info = Obj("Info");
		var meld = Obj("Meld window");
		var box = Obj("Box");
		box.transform.position = new Vector3(-1000, 0, 0);
		// slots 0-7 the stackpile, 8-9 equipment, 10-11 spells, 12-13 the meld slots; a slot's item is its child sprite
		var slots = new Sprite[14];
		var slotNames = new[] { "Slot 1", "Slot 2", "Slot 3", "Slot 4", "Slot 5", "Slot 6", "Slot 7", "Slot 8",
			"Equip 1", "Equip 2", "Spell 1", "Spell 2", "Meld 1", "Meld 2" };
		var slotPlaces = new[] { -12, -10, -8, -6, -4, -2, 0, 2, 6, 8, 6, 8, 0.6f, 4.6f };
		for (int i = 0; i < 14; i++) {
			var slot = Button(slotNames[i], null, 10 + i, slotPlaces[i], i < 10 ? 3 : i < 12 ? 1 : 6.5f);
			slots[i] = Sheet("Item", slot);
		}
		Button("Meld", null, 9, 2.6f, 4.7f);
		Button("Throw away", null, 25, -3, 1);
		var yes = Button("Yes", box, 50, -2, -1);
		var no = Button("No", box, 51, 2, -1);
		Script<QuestUpdate>(Obj("Quest"), ("player", player), ("folder", folder), ("itm", itm), ("heldSprite", slots),
			("heldMarker", Sheet("Marker")), ("meldWindowSprite", Sheet("Picture", meld)), ("bkgSprite", Sheet("Backdrop")),
			("controlWindow", controls), ("areaWindow", area), ("infoWindow", info), ("meldWindow", meld), ("boxWindow", box),
			("roomText", Add<MeshText>("Room", area)), ("infoText", Add<MeshText>("Text", info)), ("boxMessage", Add<MeshText>("Message", box)),
			("boxYes", yes.AddComponent<MeshText>()), ("boxNo", no.AddComponent<MeshText>()));
	}

	// The plainest quest map: a row of items at the start, three doors north of it with an enemy between them, the boss last.
	// Every open tile has walls on its closed sides; a door is a wall with a key.
	static void Maze(GameObject folder, ItemDatabase itm) {
		var open = new HashSet<(int, int)>();
		void Thing(string name, int x, int z, int kind, string sign = "", int dataId = 0) {
			open.Add((x, z));
			if (name == null) return;
			var g = Obj(name + " at x" + x + " y" + z, folder);
			g.transform.position = new Vector3(x, -27, z);
			var sp = Sheet(null, g);
			Script<QuestThing>(g, ("kind", kind), ("itemSign", sign), ("dataId", dataId), ("itm", itm), ("sp", sp));
		}
		void Wall(int x, int z, int key) {
			var g = Obj(key == 0 ? "Wall" : "Door " + key, folder);
			g.transform.position = new Vector3(x, -27, z);
			Script<QuestWall>(g, ("key", key));
			open.Add((x, z));
		}
		Thing("sign", 41, 2, 2, "north: three doors. the keys|lie east and past the first door.");
		Thing("rock", 39, 2, 0, "rock");
		Thing("candy", 40, 2, 0, "candy");
		Thing("key", 42, 2, 0, "key");
		Thing("stick", 43, 2, 0, "stick");
		Thing(null, 41, 3, 0);
		Wall(41, 4, 1);
		Thing("flame", 40, 5, 0, "flame");
		Thing(null, 41, 5, 0);
		Thing("keycandy", 42, 5, 0, "keycandy");
		Thing("vagabond", 41, 6, 1, "", 1);
		Thing("mirror", 41, 7, 0, "mirror");
		Wall(41, 8, 2);
		Thing("rockkey", 40, 9, 0, "rockkey");
		Thing(null, 41, 9, 0);
		Thing("shell", 42, 9, 0, "shell");
		Wall(41, 10, 3);
		Thing(null, 41, 11, 0);
		Thing("vagabond king", 41, 12, 1, "", 14);
		foreach (var (x, z) in open.ToList())
			foreach (var (dx, dz) in new[] { (1, 0), (-1, 0), (0, 1), (0, -1) })
				if (!open.Contains((x + dx, z + dz))) Wall(x + dx, z + dz, 0);
	}

	static void QuestBattle() {
		var cam = MainCamera("Main Camera", new Vector3(5.6f, -1.8f, -20), 6f);
		var prefabs = Obj("Prefabs");	// inactive, as assets are: only their clones play
		prefabs.SetActive(false);
		var faces = new[] { "plain", "fruit", "skull", "star", "taken" };
		var cards = faces.Select(f => {
			var card = Obj(f, prefabs);	// named after the face that the flip shows
			card.AddComponent<BoxCollider>().size = new Vector3(1.5f, 0.2f, 2f);	// turned (270,0,0): 1.5 wide, 2 high on screen
			card.AddComponent<Animation>();
			card.AddComponent<CardData>();
			return card;
		}).ToArray();
		var senses = new[] { "fruit near", "skull near", "star near" }.Select(s => Obj(s, prefabs)).ToArray();
		foreach (var s in senses) s.AddComponent<SenseData>();
		var fx = new[] { "fruit burst", "safe", "fruit mark", "skull mark", "star mark", "death risk", "grave", "peek", "control glow",
			"vortex", "star bonus", "fruit row", "restrict", "restrict centre", "sparkle", "fruit hit", "spell cast", "skull hit" }
			.Select(f => Add<ParticleSystem>(f, prefabs).gameObject).ToArray();
		var spell = Obj("Spell", prefabs);
		var gfx = Script<SpecialGfx>(spell, ("textTitle", Add<MeshText>("Title", spell)), ("textDesc", Add<MeshText>("Description", spell)));

		var hud = Obj("HUD");
		var gui = new GameObject[15];
		gui[6] = Obj("Silenced", hud);
		gui[8] = Obj("Turn panel", hud);
		gui[8].transform.position = new Vector3(5.6f, 200, -6.9f);
		Box("TurnSwitch", gui[8], 0, 0, 4, 2);
		gui[9] = Obj("Star lock", hud);
		gui[10] = Obj("Control marks");
		gui[11] = Obj("Control mark", prefabs);
		gui[11].AddComponent<VisualRotate>();
		gui[13] = Obj("Your HP bar", hud);
		gui[14] = Obj("Foe HP bar", hud);
		var digits = new Sprite[8];
		var digitNames = new[] { "Your score 1", "Your score 2", "Foe score 1", "Foe score 2", null, null, "You", "Foe" };
		for (int i = 0; i < 8; i++) if (digitNames[i] != null) digits[i] = Sheet(digitNames[i], hud);
		var text = new MeshText[13];
		var textNames = new[] { "Your HP", "Foe HP", "Your MP" };
		for (int i = 6; i < 9; i++) text[i] = Add<MeshText>(textNames[i - 6], hud);
		text[11] = Add<MeshText>("Turn", gui[8]);
		text[12] = Add<MeshText>("Title", hud);
		Box("OpenSpecialMenu", hud, 5.6f, 2.6f, 3, 1);

		var menu = Obj("Special menu");
		menu.transform.position = new Vector3(100, 0, 0);
		var icons = new Sprite[2];
		var darken = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			var box = Box("Specialbox" + i, menu, 2 + i * 7, 1, 6, 4);
			text[i] = Add<MeshText>("Name", box);
			text[2 + i] = Add<MeshText>("Cost", box);
			text[4 + i] = Add<MeshText>("Description", box);
			icons[i] = Sheet("Icon", box);
			darken[i] = Obj("Too little mp", box);
			darken[i].layer = 8;
		}
		Box("Specialexit", menu, 5.6f, -4, 3, 1);

		var db = Obj("BattleDatabase").AddComponent<BattleDatabase>();
		JsonUtility.FromJsonOverwrite(Data("QuestBattleDatabase.json"), db);
		Script<QuestBattleUpdate>(Obj("QuestBattle"), ("bData", db), ("cam", cam), ("flash", Obj("Flash")),
			("cardFolder", Obj("Cards")), ("cardFolder2", Obj("Cards 2")), ("specialPrefab", gfx), ("cardPrefab", cards),
			("sensePrefab", senses), ("cardMat", new[] { "card", "card without colour", "faint" }.Select(m => new Material { name = m }).ToArray()),
			("fx", fx), ("battleGui", gui), ("scoreDigit", digits), ("specialMenuPrefab", menu), ("specialText", text),
			("specialIcon", icons), ("specialDarken", darken), ("helpMenuPrefab", Obj("Help")), ("boardX", 10), ("boardY", 4));
	}

	static void QuestEnd() {
		MainCamera("Main Camera", new Vector3(0, 0, -10), 5f);
		Button("Back to the title", null, 0, 0, -3);
		Script<QuestEnd>(Obj("QuestEnd"), ("winText", Add<MeshText>("Score", null)));
	}

	// Unity's main camera, orthographic; it leaves layer 8 undrawn (the scripts hide things there)
	static Camera MainCamera(string name, Vector3 position, float size, int mask = ~(1 << 8)) {
		var cam = View(name, position, size, mask);
		cam.tag = "MainCamera";
		return cam;
	}

	static Camera View(string name, Vector3 position, float size, int mask) {
		var cam = Add<Camera>(name);
		cam.transform.position = position;
		cam.orthographicSize = size;
		cam.cullingMask = mask;
		return cam;
	}

	static GameObject Box(string name, GameObject parent, float x, float y, float width, float height) {
		var g = Obj(name, parent);
		g.transform.localPosition = new Vector3(x, y, 0);
		g.AddComponent<BoxCollider>().size = new Vector3(width, height, 0.2f);
		return g;
	}

	// a QuestButton: the key it gives QuestUpdate, and whether it waits for the mouse to be let go
	static GameObject Button(string name, GameObject parent, int key, float x, float y, bool keyLock = true) {
		var g = Box(name, parent, x, y, 1.6f, 1.2f);
		Script<QuestButton>(g, ("key", key), ("keyLock", keyLock));
		return g;
	}

	// a picture from a sheet of 32-pixel frames, 8 a row; named null, it is on the given object itself
	static Sprite Sheet(string name, GameObject parent = null) {
		var g = name == null ? parent : Obj(name, parent);
		g.AddComponent<MeshFilter>();
		// Every sprite here gets the same fixed sheet layout of 256-pixel textures, whatever
		// picture it stands for.
		return Script<Sprite>(g, ("frameSizeX", 32), ("frameSizeY", 32), ("sourceW", 256), ("sourceH", 256), ("textureSize", 256));
	}
}
