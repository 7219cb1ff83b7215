/*
 * Ranking table kept in Progress under keys Standings_00, Standings_01 and so on, each holding
 * "Name_Points". The constructor reads consecutive keys until the first missing one, at most 100,
 * and ToProgress writes Entries back in the same order.
 */
using System;
using System.Collections.Generic;

public class Standings
{
	public List<Entry> Entries;

	public Standings()
	{
		Entries = new List<Entry>();
		for (int i = 0; i < 100; i++)
		{
			string key = "Standings_" + i.ToString("00");
			if (Progress.Exists(key))
			{
				Entries.Add(new Entry(Progress.String(key)));
			}
			else
			{
				break;
			}
		}
	}

	public List<Entry> SortedByRank()
	{
		List<Entry> entries = new List<Entry>(Entries);
		// Sorts highest points first, so rank 0 is the leader.
		entries.Sort((a, b) => { return b.Points - a.Points; });
		return entries;
	}

	public int RankOf(string name)
	{
		List<Entry> entries = SortedByRank();
		for (int i = 0; i < entries.Count; i++)
		{
			if (entries[i].Name == name)
				return i;
		}
		throw new Exception("Couldn't get rank for: " + name);
	}

	public Entry Get(string name)
	{
		foreach (Entry s in Entries)
		{
			if (s.Name == name)
				return s;
		}
		throw new Exception("Couldn't get standing for: " + name);
	}

	public void ToProgress()
	{
		for (int i = 0; i < Entries.Count; i++)
		{
			string key = "Standings_" + i.ToString("00");
			Progress.Set(key, Entries[i].Name + "_" + Entries[i].Points);
		}
	}

	public class Entry
	{
		public string Name;
		public int Points;

		public Entry(string n)
		{
			// "Sam_120" gives Name Sam and Points 120.
			string[] split = n.Split('_');
			Name = split[0];
			Points = int.Parse(split[1]);
		}
	}
}
