/*
 * Base class for scripted scenes. A subclass's Run coroutine calls the protected helpers to set
 * the current line, portrait and backdrop loads, choices, fades and music, then yields so the host
 * can read the public properties. Text, Input, TextStyle and Choices hold only the latest step,
 * and each helper overwrites them. Portraits and backdrops load as ResourceRequests and are handed
 * out once through Sprite and Backdrop. battle, tournament, sleep and endscene write what the next
 * scene needs to Progress, MainData or Tournament.Current, then set SceneToLoad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

// Data file is just code.
// Contains all the scripted, over-the-top content of the dialogue scenes.

public class Dialogue {
	
	/// <summary>
	/// Each check reads Progress's "Character" string again, so after parrotification switches it,
	/// Dee becomes false and ParrotD true on the next access.
	/// </summary>
	protected bool Alf { get { return Progress.String("Character") == "A"; } }
	protected bool Bee { get { return Progress.String("Character") == "B"; } }
	protected bool Sea { get { return Progress.String("Character") == "C"; } }
	protected bool Dee { get { return Progress.String("Character") == "D"; } }
	protected bool ParrotD { get { return Progress.String("Character") == "ParrotD"; } }
	/// <summary>
	/// AnyDee stays true across that switch.
	/// </summary>
	protected bool AnyDee { get { return Dee || ParrotD; } }

	public enum Action {
		Tap,
		Choose
		}
	public enum TextType {
		Say,
		Think,
		God
	}

	public BattleDatabase BattleDatabase { get; set; }

	public Action Input { get; private set; }
	public TextType TextStyle { get; private set; }
	public bool Think { get { return TextStyle==TextType.Think; } }
	public string Text { get; private set;}
	protected void say(string text) {
		Text = text;
		Input = Action.Tap;
		TextStyle = TextType.Say;
	}
	protected void think(string text) {
		Text = text;
		Input = Action.Tap;
		TextStyle = TextType.Think;
	}
	protected void god(string text) {
		Text = text;
		Input = Action.Tap;
		TextStyle = TextType.God;
	}

	public ResourceRequest SpriteRequest { get; private set; }

	/// <summary>
	/// This is a one-shot hand-off. It returns null while no load is pending or the load is still
	/// running. Once the load is done, the request is cleared so the texture comes back on that
	/// read only, and a load that found no asset yields Campaign.NullTexture instead of null.
	/// </summary>
	public Texture Sprite {
		get {
			if(SpriteRequest==null)
				return null;
			if(!SpriteRequest.isDone)
				return null;
			Texture tex = (Texture)SpriteRequest.asset;
			SpriteRequest = null;
			if(tex == null)
				return Campaign.NullTexture;
			return tex;
		}
	}

	public ResourceRequest BackdropRequest { get; private set; }
	/// <summary>
	/// Unlike Sprite, a missing backdrop comes back as null, which cannot be told apart from no
	/// request or one still loading.
	/// </summary>
	public Texture Backdrop {
		get {
			if(BackdropRequest==null)
				return null;
			if(!BackdropRequest.isDone)
				return null;
			Texture tex = (Texture)BackdropRequest.asset;
			BackdropRequest = null;
			return tex;
		}
	}
	protected void spr(string img) {
		SpriteRequest = Resources.LoadAsync<Texture>("Portraits/"+img);
	}
	protected void sprchr(string img) {
		// The path is built from the character string: character "B" with "idle" loads
		// Portraits/B_idle.
		SpriteRequest = Resources.LoadAsync<Texture>("Portraits/"+Progress.String("Character")+"_"+img);
	}
	protected void bg(string img) {
		BackdropRequest = Resources.LoadAsync<Texture>("Backdrops/"+img);
	}
	public int choice { protected get; set; }
	public string[] Choices { get; private set; }
	/// <summary>
	/// Choices always has three slots, and the third is null when only two options are given. Text
	/// and TextStyle are left unchanged, so scenes call say("") first. The host writes choice, and
	/// the scene reads it after its next yield.
	/// </summary>
	protected void choose(string a, string b, string c=null) {
		Choices = new string[]{ a, b, c };
		Input = Action.Choose;
	}
	protected void battle(string win, string lose, int opponent, int difficulty=0, string song="Psyche") {
		// The shared MainData is cleared before it is filled, so nothing from an earlier battle
		// carries over. BattleDatabase must be set first, or the Met lookup dereferences null.
		MainData main = Utility.MainData;
		main.Clear();
		main.music = song;
		main.win = win;
		main.lose = lose;
		main.chara[0] = Progress.CharacterIndex;
		main.chara[1] = opponent;
		main.difficulty = difficulty;
		Progress.Set("Met"+BattleDatabase.character[opponent].gfxName, 1);
		SceneToLoad = "Battle";
	}
	protected void tournament(string win, string lose, string competitors, int scoreLimit=12, int gameMode=0, int winnerPoints=100, int runnerupPoints=50) {
		// Each entry is "a/b", where a is a character index (-1 meaning the player's) and b is the
		// second Competitor argument. Any entry whose a equals the player's index gets b = 3. Four
		// entries make a short bracket that fills slots 0, 2, 4 and 6, because i>>1 maps those to
		// names 0 to 3. Any count other than 4 or 8 throws.
		string[] names = competitors.Split(new char[]{' '}, System.StringSplitOptions.RemoveEmptyEntries);
		bool shortTournament = names.Length==4;
		if(!shortTournament && names.Length!=8)
			throw new System.Exception("Tournament needs exactly 8 competitors.");
		var data = new Tournament.Data();
		data.Win = win;
		data.Lose = lose;
		data.ScoreLimit = scoreLimit;
		// Current points at the same object that the loop fills and Setup prepares.
		Tournament.Current = data;
		for(int i=0; i<8; i++) {
			if(shortTournament && i%2==1) continue;
			string[] arr = names[shortTournament? i>>1 : i].Split('/');
			int a = int.Parse(arr[0]);
			int b = int.Parse(arr[1]);
			if(a == -1) {
				a = Progress.CharacterIndex;
				}
			if(a == Progress.CharacterIndex) {
				b = 3; //Set player deck
				}
			data.Competitors[i] = new Tournament.Data.Competitor(a, b);
			Progress.Set("Met"+BattleDatabase.character[a].gfxName, 1);
			}
		data.Setup(gameMode, false, shortTournament, winnerPoints, runnerupPoints);
		SceneToLoad = "Tournament";
		}
	
	
	protected void qp(string name, int change) {
		Progress.QueueQP(name, change);
	}
	/// <summary>
	/// Queues a fixed QP change for each of twelve names through Progress.QueueQP.
	/// </summary>
	protected void qpStandardMinor() {
		const int
			nicebad = 5,
			saturnus = 15,
			fae = 10,
			sam = 10,
			aya = 10,
			phoebe = 10,
			coolGuy = 5,
			parrot = 10,
			sofia = 15,
			bFia = 15,
			awakeBlunda = 15,
			boss = 20
			;
		qp("Nicebad", 	nicebad);
		qp("Saturnus", 	saturnus);
		qp("Fae", 		fae);
		qp("Sam", 		sam);
		qp("Aya", 		aya);
		qp("Phoebe", 	phoebe);
		qp("CoolGuy", 	coolGuy);
		qp("Parrot", 	parrot);
		qp("Sofia", 	sofia);
		qp("BFia", 		bFia);
		qp("AwakeBlunda", awakeBlunda);
		qp("Boss", 		boss);
	}
	
	public string SceneToLoad { get; set; }
	
	protected void endscene(string next, string unityScene=null) {
		Progress.Set("Dialogue", next);
		SceneToLoad = unityScene;
	}
	/// <summary>
	/// Saving after the Dialogue key is set to Almanac keeps what the scene changed before the
	/// scene switch.
	/// </summary>
	protected void sleep() {
		Progress.Set("Dialogue", "Almanac");
		SceneToLoad = "Almanac";
		Progress.Save();
	}
	/// <summary>
	/// This does anything only when the character is D. It moves D's standings points to the
	/// ParrotD entry, zeroes D's, and switches the character; for example, D with 40 points ends
	/// with D at 0 and ParrotD at 40.
	/// </summary>
	protected void parrotification() {
		if(Dee) {
			Standings.Entry deeEntry = Progress.Standings.Get("D");
			Standings.Entry parrotDeeEntry = Progress.Standings.Get("ParrotD");
			
			Progress.Set("Character", "ParrotD");
			parrotDeeEntry.Points = deeEntry.Points;
			deeEntry.Points = 0;
		}
	}

	/// <summary>
	/// Fade stays null until a fade helper runs: true means fade out and false means fade in. A
	/// null FadeTime leaves the length to the host.
	/// </summary>
	public bool? Fade { get; set; }
	public float? FadeTime { get; set; }
	protected void fadeout(float? time=null) {
		Fade = true;
		FadeTime = time;
	}
	protected void fadein(float? time=null) {
		Fade = false;
		FadeTime = time;
	}
	protected void fadeoutMusic() {
		Music.FadeOut();
	}
	
	protected void music(string song) {
		Music.Play(song, 1f);
	}
	
	protected void sfx(string sfx, float volume=1f) {
		Sound.Play(sfx, volume, 0f);
	}
	
	protected void pauseMusic() {
		Music.Pause();
	}
	
	protected void resumeMusic() {
		Music.Resume();
	}

	/// <summary>
	/// Each yield return null pauses after one step so the host can read the state the helpers set
	/// before it resumes the scene.
	/// </summary>
	public virtual IEnumerator Run() {
		yield return null;
	}

}
