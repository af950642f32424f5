using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Retention / fact controller.
/// After a final boss the player goes through the V2 rooms (Lobby, Whack, DigDug ...), and every room asks him
/// again the facts of the timesers passed so far. A room works through one retention level of facts; a fact that
/// is not answered stays in the level and comes round again; 13 misses in the session fail it.
/// A fact id is (timeser - 1) * 12 + (timesee - 1): its place in the fact table of the session data.
/// </summary>
public class RFC
{
	protected static int				numFactsPerLevel	= 11;		// as many facts per room as Dodgeball's guns and the troopers ask

	private static L1_SessionDataType	sessionData;					// timeser order and fact table
	protected static List<int>			timesers;						// the timesers passed so far, in the order played
	protected static List<int>			levelFacts;						// this room's facts that are still to answer
	protected static int				numMissed;						// misses in this session
	protected static G.GameWorldsEnum	nextWorld;						// where the session leads on to, past its last room
	protected static G.GameWorldsEnum	failWorld;						// where a failed session goes back to

	/// <summary>
	/// Starts a retention session over the timesers passed up to highestTimeserPassed and loads its first room
	/// </summary>
	public static void StartRetention(int highestTimeserPassed, G.GameWorldsEnum _nextWorld, G.GameWorldsEnum _failWorld)
	{
		_StartRetention(highestTimeserPassed, _nextWorld, _failWorld);
	}

	/// <summary>
	/// Hands out the next fact of this room
	/// </summary>
	/// <returns> the fact id, to give back to SetFactResult </returns>
	public static int GetNextFact(out int timeser, out int timesee)
	{
		return _GetNextFact(out timeser, out timesee);
	}

	/// <summary>
	/// The player answered the fact, right or not
	/// </summary>
	public static void SetFactResult(int factID, bool right)
	{
		_SetFactResult(factID, right);
	}

	public static int GetNumLeftInRoom()
	{
		return levelFacts.Count;
	}

	public static int GetNumMissed()
	{
		return numMissed;
	}

	public static int GetNumTimesers()
	{
		return timesers.Count;
	}

	/// <summary>
	/// The room is done: a new level of facts for the next room, and off to it
	/// </summary>
	public static void FinishedThisRoom(G.GameWorldsEnum nextRoom)
	{
		_StartNewRetentionLevel();
		TALevel.LoadLevel(nextRoom);
	}

	/// <summary>
	/// A new level of facts for this room
	/// </summary>
	public static void StartNewRetentionLevel()
	{
		_StartNewRetentionLevel();
	}

	/// <summary>
	/// 13 misses: the session is over, back to the world it came after
	/// </summary>
	public static void FailedSession_Missed13()
	{
		numMissed		= 0;
		TALevel.LoadLevel(failWorld);
	}

	// the game session's data, to read its timeser order and fact table
	private class RetentionSession : L1_GameSession
	{
		public L1_SessionDataType GetSessionData()
		{
			return sessionData;
		}
	}

	protected static void _StartRetention(int highestTimeserPassed, G.GameWorldsEnum _nextWorld, G.GameWorldsEnum _failWorld)
	{
		if (sessionData.timeserOrder == null)
		{
			sessionData		= new RetentionSession().GetSessionData();
		}

		timesers		= new List<int>();
		foreach (int timeser in sessionData.timeserOrder)
		{
			timesers.Add(timeser);
			if (timeser == highestTimeserPassed)
				break;
		}

		numMissed		= 0;
		nextWorld		= _nextWorld;
		failWorld		= _failWorld;
		_StartNewRetentionLevel();

		// the session starts in the lobby, or in the room the game was started in
		G.GameWorldsEnum firstRoom	= G.GameWorldsEnum.LOBBY;
		if (G.startWorld >= G.GameWorldsEnum.LOBBY && G.startWorld <= G.GameWorldsEnum.ENDGAME)
			firstRoom				= G.startWorld;
		TALevel.LoadLevel(firstRoom);
	}

	protected static void _StartNewRetentionLevel()
	{
		levelFacts		= LeastRightFirst().Take(numFactsPerLevel).ToList();
	}

	// all the facts of the timesers passed, those answered right the fewest times first, in random order among equals
	protected static List<int> LeastRightFirst()
	{
		List<int> facts		= new List<int>();
		foreach (int timeser in timesers)
		{
			for (int timesee = 1; timesee <= 12; timesee++)
			{
				facts.Insert(Random.Range(0, facts.Count + 1), (timeser - 1) * 12 + (timesee - 1));
			}
		}
		return facts.OrderBy(id => sessionData.factPairs[id / 12, id % 12].successes).ToList();
	}

	protected static int _GetNextFact(out int timeser, out int timesee)
	{
		int factID;
		if (levelFacts.Count > 0)
		{
			// it goes to the back until it is answered
			factID		= levelFacts[0];
			levelFacts.RemoveAt(0);
			levelFacts.Add(factID);
		}
		else
		{
			factID		= LeastRightFirst()[0];
		}

		timeser			= factID / 12 + 1;
		timesee			= factID % 12 + 1;
		return factID;
	}

	protected static void _SetFactResult(int factID, bool right)
	{
		levelFacts.Remove(factID);

		sessionData.factPairs[factID / 12, factID % 12].attempts++;
		if (right)
		{
			sessionData.factPairs[factID / 12, factID % 12].successes++;
			sessionData.factPairs[factID / 12, factID % 12].completed	= true;
		}
		else
		{
			numMissed++;
		}
	}
}
