using UnityEngine;

/// <summary>
/// A very basic class that simply creates an object that can be used to write/read a gamesession.
/// </summary>
class L1_GameSession
{
	protected L1_SessionDataType			sessionData;	// the main object that is saved to file, and talked to by screens

	/// <summary>
	/// Creates the game session if none exists
	/// </summary>
	public L1_GameSession()
	{
		_L1_GetGameSession();
	}

	/// <summary>
	/// Shove whatever is is into this session
	/// </summary>
	public void Import(string input)
	{
		_ImportAny(input);
	}

	/// <summary>
	/// Exports the game session as an XML memory file
	/// </summary>
	/// <returns> an in memory XML file as a string </returns>	
	public string ExportXML()
	{
		return _ExportXML();
	}

	/// <summary>
	/// Fills sessionData with the defaults for a new session. Every loop and array below assumes 12
	/// tables, indexed 0 to 11.
	/// </summary>
	protected void _L1_GetGameSession()
	{
		// options
		sessionData.options.resX				= 640;
		sessionData.options.resY				= 480;
		sessionData.options.windowed			= false;
		sessionData.options.easyCamera			= true;
		sessionData.options.volume				= 1.0f;
		sessionData.options.brightness			= 0.0f;

		// data
		sessionData.factPairs					= new L1_FactPairStatsType[12,12];

		// stats
		sessionData.timeserStats				= new L1_TimeserStatsType[12];

		// data
		for (int i = 0; i < 12; i++)
		{
			// Each table's stats and its 12 fact pairs start at zero counts, unfinished and not
			// skipped.
			sessionData.timeserStats[i].numMinutesOnTimeser	= 0;
			sessionData.timeserStats[i].attempts			= 0;
			sessionData.timeserStats[i].challenges			= 0;
			sessionData.timeserStats[i].finished			= false;
			sessionData.timeserStats[i].skip				= false;

			for (int j = 0; j < 12; j++)
			{
				sessionData.factPairs[i, j].attempts		= 0;
				sessionData.factPairs[i, j].successes		= 0;
				sessionData.factPairs[i, j].completed		= false;
			}
		}

		// for testing, go straight into the pair 1 1, 2 1 world
		sessionData.timeserStats[0].finished			= true;
		// Must stay after the loop, which clears every finished flag. Indexes 0 and 9 then start
		// as finished.
		sessionData.timeserStats[9].finished			= true;

		// quick placing to keep the distance short -- this is the player's location
		sessionData.whichCheckpointReached				= 0;

		// some world have to be unlocked, and some are unlocked. How lame is this.
		sessionData.lockedDungeon						= true;
		sessionData.lockedMachine						= true;
		sessionData.lockedLava							= true;
		sessionData.lockedRuins							= true;
		sessionData.lockedDesert						= true;
		sessionData.lockedAtlantis						= true;
		sessionData.lockedSwamp							= true;
		sessionData.lockedTech							= true;			// home of tron and battle bots
		sessionData.lockedSkeet							= true;
		sessionData.lockedArena							= true;

		// what world are we currently in
		sessionData.currentWorld						= L1_SessionDataType.GameWorldsEnum.CELL;
		sessionData.repeat								= 0;

		// repeater stuff
		sessionData.repeatTimeser						= 2;			// 2 is the minimum, 11 is the max

		// One slot per table, all zero as a new int array.
		sessionData.repeatTimesee						= new int[12];

		sessionData.repeatBasketMarker					= 0;			// the first time you play it is 0, the second time it is 1
		sessionData.repeatMiniBossMarker				= 0;			// the first time you play it is 0, the second time it is 1
	

		// Ten of the values 1 to 12; 1 and 10 are not in the list.
		sessionData.timeserOrder	= new int[] { 2, 3, 4, 5, 6, 7, 8, 9, 11, 12 };

		sessionData.baseAnswerTime						= 3.75f;			// used to determine how much measuring time is allocated to the first screen
	}

	/// <summary>
	/// Import any of the three supported formats
	/// </summary>
	protected void _ImportAny(string input)
	{
	}

	/// <summary>
	/// Import an XML memory string
	/// </summary>
	protected void _ImportXML(string xml)
	{
	}

	protected void ImportSDB(string sdb)
	{
	}

	protected void ImportOldLocalFile(string oldLocal)
	{
	}

	protected string _ExportXML()
	{
		return "";
	}
}
