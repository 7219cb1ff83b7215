// Stand-in for the Unity player (not Unity's code): the card battle scenes, "Battle" and "SplitBattle".
// The camera looks along +z at the board (cards at x 0..11.2, y 0..-6.3); menus and panels wait off screen
// until the script moves them in. Layer 8 is hidden; 9 and 10 are the players' views.
using System.Linq;
using UnityEngine;

public static partial class Scenes {
	static readonly string[] cardFaces = { "empty", "fruit", "skull", "star", "taken" };
	static readonly string[] fxNames = { "glow", "safe", "fruit known", "skull known", "star known", "fruit or skull", "grave",
		"peek", "control target", "vortex", "star bonus", "fruit row", "allowed", "restricted here", "sugar" };

	static void Battle() { BattleScene(false); }

	static void SplitBattle() { BattleScene(true); }

	static void BattleScene(bool split) {
		var prefabs = Obj("Prefabs");	// inactive, as assets are: only their clones play
		prefabs.SetActive(false);
		var charMat = new[] { "Player 1", "Player 2", "Special art", "unused", "Player 1 reaction", "Player 2 reaction" }.Select(Mat).ToArray();
		var cardMat = new[] { "cards", "no colour", "faint", "cards (holes)", "cards (big stars)", "cards (blue)", "cards (large)" }.Select(Mat).ToArray();
		var tableMat = new[] { "table", "table (holes)", "table (big stars)", "table (blue)", "table (large)" }.Select(Mat).ToArray();

		// Unlike a card prefab made in the editor, each card here has no art: its colour and face
		// exist only in its name, which is how Player.Card reads them.
		var cards = new GameObject[10];
		for (int i = 0; i < 10; i++) {
			cards[i] = Obj((i < 5 ? "red " : "blue ") + cardFaces[i % 5], prefabs);
			cards[i].AddComponent<BoxCollider>().size = new Vector3(1.5f, 0.1f, 2f);	// flat once the card is turned to face the camera
			cards[i].AddComponent<CardData>();
			var model = Add<SkinnedMeshRenderer>("Model", cards[i]);
			model.sharedMaterial = cardMat[0];
			model.gameObject.AddComponent<Animation>();
		}
		var senses = new[] { "fruit hint", "skull hint", "star hint" }.Select(n => Drawn(n, prefabs)).ToArray();
		foreach (var s in senses) s.AddComponent<SenseData>();
		var fx = fxNames.Select(n => Drawn(n, prefabs)).ToArray();
		foreach (var i in new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 14 }) fx[i].AddComponent<ParticleSystem>();	// a pick clears these from its card
		var art = Obj("Special", prefabs);
		var special = Script<SpecialGfx>(art, ("mainPicture", Drawn("Picture", art, charMat[2]).GetComponent<Renderer>()),
			("textTitle", Add<MeshText>("Title", art)), ("textDesc", Add<MeshText>("Description", art)));
		var db = Database();
		foreach (var c in db.character) c.specialPrefab = special;

		var gui = new GameObject[15];
		gui[0] = Obj("Red skull counter", prefabs);
		Drawn("Counter", gui[0]);
		gui[1] = Obj("Blue skull counter", prefabs);
		Drawn("Counter", gui[1]);
		gui[2] = Drawn("Skull", prefabs);
		gui[3] = At(Obj("Results (click to go on)"), 0, 50, -6);
		gui[4] = At(Drawn("Winner", gui[3]), 6, -3.65f, -3.97f);
		gui[5] = At(Drawn("Bar", gui[3]), 0, -3, -1);
		gui[6] = Hidden(At(Drawn("Silenced"), -2.2f, 0.5f, -1));
		gui[9] = Hidden(At(Drawn("Star-locked"), -2.2f, 0f, -1));
		gui[8] = At(Obj("TurnSwitch"), 5.6f, 200, -6.9f);
		gui[8].AddComponent<BoxCollider>().size = new Vector3(16, 9, 0.1f);
		gui[10] = Obj("Control markers");
		gui[11] = Drawn("Control marker", prefabs);
		gui[11].AddComponent<VisualRotate>();
		gui[12] = Obj("Table");
		At(Drawn("Cloth", gui[12], tableMat[0]), 5.6f, -3, 5);
		gui[13] = Hidden(At(Drawn("Help hint"), 12.5f, -6.5f, -1));
		gui[14] = Hidden(At(Drawn("Specials hint"), -2.2f, -1, -1));

		var specialMenu = At(Obj("Special menu"), 100, 0, 0);
		var helpMenu = At(Obj("Help menu"), 200, 0, 0);
		gui[7] = Hidden(At(Drawn("Example", helpMenu), 9, -5, -8));
		var specialText = new MeshText[13];
		var specialIcon = new Sprite[6];
		var darken = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			var box = At(Obj("Specialbox" + i, specialMenu), 2.5f + i * 6, -2.5f, -8);
			box.AddComponent<BoxCollider>().size = new Vector3(5, 5, 0.1f);
			specialText[i] = Add<MeshText>("Name", box);
			specialText[2 + i] = Add<MeshText>("Cost", box);
			specialText[4 + i] = Add<MeshText>("Description", box);
			specialIcon[i] = Sheet("Icon", box);
			darken[i] = Hidden(At(Drawn("Too dear", box), 0, 0, -0.5f));
		}
		At(Obj("Specialexit", specialMenu), 13.5f, 1.5f, -8).AddComponent<BoxCollider>();
		for (int i = 0; i < 5; i++) specialText[6 + i] = At(Add<MeshText>("Line " + (i + 1), helpMenu).gameObject, 3, 1 - i * 1.5f, -8).GetComponent<MeshText>();
		for (int i = 0; i < 4; i++) specialIcon[2 + i] = At(Sheet("Icon " + (i + 1), helpMenu).gameObject, 1, 1 - i * 1.5f, -8).GetComponent<Sprite>();
		At(Obj("Helpexit", helpMenu), 13.5f, 1.5f, -8).AddComponent<BoxCollider>();
		specialText[11] = Add<MeshText>("Whose turn", gui[8]);
		specialText[12] = At(Add<MeshText>("Score limit").gameObject, 5.6f, 2, -1).GetComponent<MeshText>();
		At(Obj("OpenSpecialMenu"), -2.2f, -1.5f, -1).AddComponent<BoxCollider>().size = new Vector3(2, 1, 0.1f);
		At(Obj("OpenHelpMenu"), 13.4f, -6.5f, -1).AddComponent<BoxCollider>().size = new Vector3(2, 1, 0.1f);

		var react = new GameObject[4];
		var reactRenderer = new Renderer[4];
		var reactTalk = new MeshText[5];
		var reactNames = new[] { "Sure", "Scared", "Let down", "Special" };
		for (int i = 0; i < 4; i++) {
			react[i] = At(Obj(reactNames[i]), 30, 0.9f, -5.6f);
			var face = Drawn("Face", react[i], charMat[4]);
			face.AddComponent<Animation>();
			reactRenderer[i] = face.GetComponent<Renderer>();
			reactTalk[i] = Add<MeshText>("Says", react[i]);
		}
		reactTalk[4] = Add<MeshText>("Does", react[3]);

		At(Drawn("Player 1 portrait", null, charMat[0]), -2.2f, -5, 1);
		At(Drawn("Player 2 portrait", null, charMat[1]), 13.4f, -1, 1);
		var scores = Obj("Score");
		var digits = new[] { "Player 1 tens", "Player 1 ones", "Player 2 tens", "Player 2 ones", "Won by", "Stars", "Red fruits", "Blue fruits" }
			.Select(n => Sheet(n, scores)).ToArray();
		for (int i = 0; i < 4; i++) At(digits[i].gameObject, i < 2 ? -2.6f + i * 0.5f : 13f + i % 2 * 0.5f, 1.8f, -1);
		for (int i = 4; i < 6; i++) {
			digits[i].transform.SetParent(gui[3].transform, false);
			digits[i].transform.localPosition = new Vector3(4 + i % 2 * 2, -3.1f, -3.56f);
			digits[i].gameObject.layer = 8;
		}
		At(digits[6].gameObject, 3, 1.8f, -1);
		At(digits[7].gameObject, 8, 1.8f, -1);
		var meters = new[] { Sheet("Power meter"), Sheet("Power meter 2") };
		At(meters[0].gameObject, -2.2f, -3.3f, -1);
		At(meters[1].gameObject, 13.4f, -3.3f, split ? -1 : -100);	// behind the camera unless the screen is split
		var glow = Enumerable.Range(1, 3).Select(i => Hidden(At(Drawn("Power glow " + i), -2.8f + i * 0.4f, -2.6f, -1))).ToArray();
		var splitGui = new[] { Hidden(At(Drawn("Star-locked 2"), 13.4f, 0f, -1)), Hidden(At(Drawn("Silenced 2"), 13.4f, 0.5f, -1)) };

		var at = new Vector3(5.6f, -2.6f, -13f);
		var main = MainCamera(split ? "Split camera 1" : "Main Camera", at, 5f, split ? ~(1 << 8 | 1 << 10) : ~(1 << 8));
		var second = split ? View("Split camera 2", at, 5f, ~(1 << 8 | 1 << 9)) : null;
		Script<BattleUpdate>(Obj("Battle"), ("bData", db), ("cam", main), ("splitCam0", split ? main : null), ("splitCam1", second),
			("flash", At(Drawn("Flash"), 5.6f, 20, -2.1f)), ("cardFolder", Obj("Cards")), ("cardFolder2", At(Obj("Cards 2"), 0, 0, 17)),
			("cardPrefab", cards), ("sensePrefab", senses), ("charMat", charMat), ("cardMat", cardMat), ("tableMat", tableMat),
			("fx", fx), ("battleGui", gui), ("scoreDigit", digits), ("powerMeter", meters), ("powerGlow", glow),
			("specialMenuPrefab", specialMenu), ("helpMenuPrefab", helpMenu), ("boardX", 8), ("boardY", 4), ("splitGui", splitGui),
			("reactPrefab", react), ("reactRenderer", reactRenderer), ("reactTalk", reactTalk), ("specialText", specialText),
			("specialIcon", specialIcon), ("specialDarken", darken));
	}

	/// <summary>
	/// Materials here carry only a name, with no shader or texture, unlike the materials of a Unity
	/// scene; Player's Look and Card go by these names alone.
	/// </summary>
	static Material Mat(string name) {
		return new Material { name = name };
	}

	// something that is drawn: a renderer with a material of its name, unless one is given
	static GameObject Drawn(string name, GameObject parent = null, Material material = null) {
		var g = Obj(name, parent);
		g.AddComponent<MeshRenderer>().sharedMaterial = material ?? Mat(name.ToLower());
		return g;
	}

	static GameObject At(GameObject g, float x, float y, float z) {
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GameObject Hidden(GameObject g) {
		g.layer = 8;
		return g;
	}
}
