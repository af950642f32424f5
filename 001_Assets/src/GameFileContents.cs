/*
 * Holds one saved game and flattens it to a single '_'-separated line and back. The constructor
 * sets up a new game. EncodeToString writes the fields in a fixed order and DecodeFromString reads
 * them in that same order, so a field added to one must be added at the same place in the other.
 * Names travel as hex, so a '_' in a name cannot split a field.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Per-timeser counters; finished is used as 0 or 1.
/// </summary>
public struct TimeserStatsType
{
	public int numMinutesOnTimeser;
	public int attempts;
	public int challenges;
	public int finished;
	public int skip;
}

public struct FactPairStatsType
{
	public int attempts;
	public int successes;
	public int completed;
}

// a saved game: what FileIO_script writes to disk, and what travels to the server for the online game
public class GameFileContents
{
	public string gameName;
	public string studentName;
	public GameOptions options;
	public TimeserStatsType[] timeserStats;
	public FactPairStatsType[,] factPairs;
	public int whichCheckpointReached;
	public int levelLock;
	public int currentWorld;
	public int repeat;
	public int repeatTimeser;
	public int[] repeatTimesee;
	public int repeatBasketMarker;
	public int repeatMiniBossMarker;
	public int[] timeserOrder;
	public float baseAnswerTime;
	
	public GameFileContents(string name)
	{
		gameName = name;
		studentName = "";
		options = new GameOptions();
		
		timeserStats = new TimeserStatsType[12];
		factPairs = new FactPairStatsType[12, 12];
		
		// the 1s and the 10s are not played: they start finished
		timeserStats[0].finished = 1;
		timeserStats[9].finished = 1;
		
		whichCheckpointReached = 0;
		levelLock = 0;
		currentWorld = 0;
		
		repeat = 0;
		repeatTimeser = 2;
		repeatTimesee = new int[12];
		repeatBasketMarker = 0;
		repeatMiniBossMarker = 0;
		
		// The ten playable timesers in their default order, read ten entries at a time by the
		// encode and decode loops.
		timeserOrder = new int[10] { 2, 3, 4, 5, 6, 7, 8, 9, 11, 12 };
		
		baseAnswerTime = 3.75f;
	}
	
	// the whole game on one line, fields separated by '_' (the names in hex, so the line can go in a URL)
	public string EncodeToString()
	{
		ArrayList f = new ArrayList();
		
		f.Add(NameToHex(gameName));
		f.Add(NameToHex(studentName));
		f.Add(options.EncodeToString());
		
		for (int i = 0; i < 12; ++i)
		{
			f.Add(timeserStats[i].numMinutesOnTimeser.ToString());
			f.Add(timeserStats[i].attempts.ToString());
			f.Add(timeserStats[i].challenges.ToString());
			f.Add(timeserStats[i].finished.ToString());
			f.Add(timeserStats[i].skip.ToString());
			
			for (int timesee = 0; timesee < 12; ++timesee)
			{
				f.Add(factPairs[i, timesee].attempts.ToString());
				f.Add(factPairs[i, timesee].successes.ToString());
				f.Add(factPairs[i, timesee].completed.ToString());
			}
		}
		
		f.Add(whichCheckpointReached.ToString());
		f.Add(levelLock.ToString());
		f.Add(currentWorld.ToString());
		
		f.Add(repeat.ToString());
		f.Add(repeatTimeser.ToString());
		for (int i = 0; i < 12; ++i)
		{
			f.Add(repeatTimesee[i].ToString());
		}
		f.Add(repeatBasketMarker.ToString());
		f.Add(repeatMiniBossMarker.ToString());
		
		for (int i = 0; i < 10; ++i)
		{
			f.Add(timeserOrder[i].ToString());
		}
		
		f.Add(baseAnswerTime.ToString());
		
		// The cast to string[] works because every element added above is a string.
		return String.Join("_", (string[])f.ToArray(typeof(string)));
	}
	
	public void DecodeFromString(string s)
	{
		// Nothing checks the field count: a short line throws an index exception partway, leaving
		// the earlier fields already overwritten, and a non-numeric field throws a format
		// exception.
		string[] f = s.Split('_');
		int n = 0;
		
		gameName = HexToName(f[n++]);
		studentName = HexToName(f[n++]);
		options.DecodeFromString(f[n++]);
		
		for (int i = 0; i < 12; ++i)
		{
			timeserStats[i].numMinutesOnTimeser	= Convert.ToInt32(f[n++]);
			timeserStats[i].attempts			= Convert.ToInt32(f[n++]);
			timeserStats[i].challenges			= Convert.ToInt32(f[n++]);
			timeserStats[i].finished			= Convert.ToInt32(f[n++]);
			timeserStats[i].skip				= Convert.ToInt32(f[n++]);
			
			for (int timesee = 0; timesee < 12; ++timesee)
			{
				factPairs[i, timesee].attempts	= Convert.ToInt32(f[n++]);
				factPairs[i, timesee].successes	= Convert.ToInt32(f[n++]);
				factPairs[i, timesee].completed	= Convert.ToInt32(f[n++]);
			}
		}
		
		whichCheckpointReached	= Convert.ToInt32(f[n++]);
		levelLock				= Convert.ToInt32(f[n++]);
		currentWorld			= Convert.ToInt32(f[n++]);
		
		repeat					= Convert.ToInt32(f[n++]);
		repeatTimeser			= Convert.ToInt32(f[n++]);
		for (int i = 0; i < 12; ++i)
		{
			repeatTimesee[i]	= Convert.ToInt32(f[n++]);
		}
		repeatBasketMarker		= Convert.ToInt32(f[n++]);
		repeatMiniBossMarker	= Convert.ToInt32(f[n++]);
		
		for (int i = 0; i < 10; ++i)
		{
			timeserOrder[i]		= Convert.ToInt32(f[n++]);
		}
		
		baseAnswerTime			= (float)Convert.ToDouble(f[n++]);
	}
	
	protected static string NameToHex(string name)
	{
		string hex = "";
		if (name == null) { return hex; }
		for (int i = 0; i < name.Length; ++i)
		{
			// Each UTF-16 character becomes four uppercase hex digits: 'A' (65) gives "0041", so
			// "Ab" becomes "00410062"; a null name gives "".
			hex += ((int)name[i]).ToString("X4");
		}
		return hex;
	}
	
	protected static string HexToName(string hex)
	{
		string name = "";
		// Reads four digits at a time; one to three trailing digits are dropped, and an empty
		// field gives "".
		for (int i = 0; i + 4 <= hex.Length; i += 4)
		{
			name += (char)Convert.ToInt32(hex.Substring(i, 4), 16);
		}
		return name;
	}
}
