/*
 * Keeps the game's save state as a static map from string keys to string-valued entries, stored on
 * disk as one "key;value" line per entry. Every accessor first calls init, so the first read or
 * write loads the file, or builds the default state through Reset when there is no file. Standings
 * is rebuilt from the Standings_NN keys after each Load and Reset. Point changes collect in
 * queuedQPChanges and reach Standings only in Save, which writes the standings back into keys and
 * rewrites the whole file; Load and Reset drop any pending changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class Progress
{
	private const string StartDialogue = "Beginning";
	private const bool forceNewSave = false;
	private const int StartDate = 0; //Date set on new start
	private static Dictionary<string, int> ck;


	private static Dictionary<string, Entry> data = null;
	private static Dictionary<string, int> queuedQPChanges = new Dictionary<string, int>();

	private static string path { get { return Application.persistentDataPath + "/savefile.sav"; } }

	public static Standings Standings { get; private set; }

	private static void init()
	{
		if (data != null)
			return;

		Load();
	}

	public static void Load()
	{
		queuedQPChanges.Clear();
		if (File.Exists(path))
		{
			// The map is assigned before the Set calls below because Set calls init, which would
			// otherwise start another Load.
			data = new Dictionary<string, Entry>();
			string[] lines = File.ReadAllLines(path); //Each line is a savedata
			foreach (string l in lines)
			{
				string[] strs = l.Split(';'); //0=Key, 1=Val
				// A line with no ';' leaves strs with one element and throws here; a repeated key
				// keeps its last value.
				Set(strs[0], strs[1]); // Safe setting of entries
			}
			// Built only after every line is in, since its constructor reads the Standings_NN keys
			// back through this class.
			Standings = new Standings();
		}
		else
		{
			Reset();
		}
	}

	public static void Reset(bool carryOverOptions = false)
	{
		queuedQPChanges.Clear();
		int music = 7;
		int sound = 10;
		List<string> metPartners = new List<string>();
		if (carryOverOptions)
		{
			if (Exists("MusicVolume"))
				music = Int("MusicVolume");
			if (Exists("SoundVolume"))
				sound = Int("SoundVolume");
			// The Exists calls above run init, so data is loaded before this loop reads it.
			foreach (KeyValuePair<string, Entry> kvp in data)
			{
				if (kvp.Key.StartsWith("Met") && kvp.Value.Int == 1)
				{ metPartners.Add(kvp.Key); }
			}
		}
		// Every key not set below, including SaveNr and Character, is dropped.
		data = new Dictionary<string, Entry>();
		Set("Dialogue", StartDialogue);
		Set("MusicVolume", music);
		Set("SoundVolume", sound);
		Set("ShowButtons", "false");
		Set("Date", StartDate);
		//Standings
		Set("Standings_00", "A_0");
		Set("Standings_01", "B_0");
		Set("Standings_02", "C_0");
		Set("Standings_03", "D_0");
		Set("Standings_04", "Nicebad_10");
		Set("Standings_05", "Saturnus_115");
		Set("Standings_06", "Blunda_1");
		Set("Standings_07", "Fae_80");
		Set("Standings_08", "Sam_120");
		Set("Standings_09", "Aya_190");
		Set("Standings_10", "Friend_1");
		Set("Standings_11", "Phoebe_50");
		Set("Standings_12", "Rando_1");
		Set("Standings_13", "CoolGuy_80");
		Set("Standings_14", "Parrot_85");
		Set("Standings_15", "ParrotD_1");
		Set("Standings_16", "Sofia_110");
		Set("Standings_17", "BFia_70");
		Set("Standings_18", "AwakeBlunda_80");
		Set("Standings_19", "Boss_215");
		Set("Standings_20", "Lemon_1");
		Set("Standings_21", "Rando_1");
		Set("Standings_22", "Wasp_10");
		Set("Standings_23", "Helios_15");
		Set("Standings_24", "Hedvig_20");
		Set("Standings_25", "Idun_25");
		Set("MetA", 1);
		Set("MetB", 1);
		Set("MetC", 1);
		Set("MetD", 1);
		Set("MetFriend", 1);
		foreach (string character in metPartners)
		{
			Set(character, 1);
		}
		Standings = new Standings();
	}
	/// <summary>
	/// Sums changes per name until Save; for example +5 then -2 for the same name leaves 3 pending.
	/// </summary>
	public static void QueueQP(string name, int change)
	{
		if (queuedQPChanges.ContainsKey(name))
		{
			queuedQPChanges[name] += change;
		}
		else
		{
			queuedQPChanges.Add(name, change);
		}
	}


	public static void Save()
	{
		init();

		// A missing SaveNr starts at 1 through Add.
		Add("SaveNr", 1);
		Debug.Log("Saved (nr. " + Int("SaveNr") + ") at date: " + Int("Date") + " in " + String("Dialogue"));

		foreach (KeyValuePair<string, int> kvp in queuedQPChanges)
		{
			// Standings.Get throws if a queued name has no standing, and this happens before
			// anything is written.
			Standings.Get(kvp.Key).Points += kvp.Value;
		}
		queuedQPChanges.Clear();
		// Copies the updated points into the Standings_NN keys so the file written below includes
		// them.
		Standings.ToProgress();
		List<string> dataString = new List<string>();
		foreach (KeyValuePair<string, Entry> kvp in data)
		{
			dataString.Add(kvp.Key + ";" + kvp.Value.Val);
		}

		System.IO.File.WriteAllLines(path, dataString.ToArray());
	}

	public static bool Exists(string k)
	{ return Get(k) != null; }


	public static Entry Get(string k)
	{
		init();
		if (data.ContainsKey(k))
		{
			return data[k];
		}
		return null;
	}

	public static string String(string k)
	{
		init();

		if (data.ContainsKey(k))
		{
			return data[k].Val;
		}
		return null;
	}

	public static int Int(string k)
	{
		init();

		if (data.ContainsKey(k))
		{
			return data[k].Int;
		}
		// Missing keys read as 0; a present value that is not an integer makes Entry.Int throw.
		return 0;
	}

	//	Set
	public static void Set(string key, string val)
	{
		init();

		if (data.ContainsKey(key))
		{
			data[key] = new Entry(key, val);
		}
		else
		{
			data.Add(key, new Entry(key, val));
		}
	}

	public static void Set(string key, int val)
	{
		init();

		if (data.ContainsKey(key))
		{
			data[key] = new Entry(key, val);
		}
		else
		{
			data.Add(key, new Entry(key, val));
		}
	}

	//	Add
	public static void Add(string key, int amount)
	{
		init();

		if (data.ContainsKey(key))
		{
			data[key] = new Entry(key, data[key].Int + amount);
		}
		else
		{
			// A missing key starts at amount, so repeated Add("SaveNr", 1) gives 1, 2, 3.
			data.Add(key, new Entry(key, amount));
		}
	}

	//	get character name
	public static string Name
	{
		get
		{
			Entry name = Get("Character");

			if (name == null)
			{
				return "Bug";
			}

			return Utility.TranslateName(name.Val);
		}
	}

	public static int CharacterIndex
	{
		get
		{
			// Throws if Character is unset, since Get returns null. The numbers match the
			// positions of these names in the default Standings_NN keys; for example, ParrotD is
			// Standings_15.
			switch (Get("Character").Val)
			{
				case "A": return 0;
				case "B": return 1;
				case "C": return 2;
				case "D": return 3;
				case "ParrotD": return 15;
				default:
					throw new Exception("Harkel");
			}
		}
	}


	/// <summary>
	/// Holds every value as a string; the int constructor stores through the Int setter, and each
	/// Int read parses Val again.
	/// </summary>
	public class Entry
	{
		public string Key;

		public string Val;


		public Entry(string k, string v)
		{
			Key = k;
			Val = v;
		}

		public Entry(string k, int v)
		{
			Key = k;
			Int = v;
		}


		public int Int
		{
			get
			{ return int.Parse(Val); }
			set
			{ Val = value.ToString(); }
		}
	}
}
