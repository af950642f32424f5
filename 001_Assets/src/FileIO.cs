/*
 * Keeps one game's progress in static state and moves it between memory and either line-per-value
 * text files on disk or, in the online build, a web service reached through GET requests.
 * SynchronousAwake must run first: it fixes the platform's save paths and creates the folders, and
 * online it fetches the game string and purchase type that set GB.gameVersion. LoadGame and
 * SaveGame share currentGame and currentPathAndFilename, and the getters and setters read and
 * change currentGame in between; most of them fall back to a default or do nothing when no game is
 * loaded. Class and home-slot helpers manage the game files on disk, and a small binary file holds
 * flag bits, an install date, a day count and a key.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Random = UnityEngine.Random;

public class FileIO_script : MonoBehaviour
{
	/// <summary>
	/// Set by Awake and used by LoadGame and SaveGame to start the upload coroutines, so those
	/// uploads need an instance to have woken first.
	/// </summary>
	public static FileIO_script s_fileIO_script = null;
	
	/// <summary>
	/// Filled in SynchronousAwake with the server's encoded game for onlineGameID, or with the
	/// encoding of a new empty game when the ID is quickplay or empty or the server returned
	/// nothing.
	/// </summary>
	public static string encodedOnlineGameString = null;
	/// <summary>
	/// Comes from an environment variable or, on the Windows player, from the command line;
	/// "quickplay" means no server game, and SaveGame does not upload for it.
	/// </summary>
	public static string onlineGameID = null;
	/// <summary>
	/// Purchase type text from the server; SynchronousAwake maps "free", "permanent", "demo" and
	/// "paid" to GB.gameVersion, and DemoDaysRemaining checks it again.
	/// </summary>
	public static string onlineGameType = null;
	/// <summary>
	/// True only when SynchronousAwake had to create at least one of the four save folders on this
	/// run.
	/// </summary>
	public static bool createdDirectories = false;
	
	/// <summary>
	/// Windows base folder, built in SynchronousAwake from Application.dataPath; the relative names
	/// below are appended to it.
	/// </summary>
	private static string winSaveDir;
	private static string winSavedGamesDir 	= "SavedGames\\";
	private static string winSavedGamesHomeDir	 = "SavedGames\\Home\\";
	private static string winSavedGamesSchoolDir = "SavedGames\\School\\";
	private static string winErrorFile		= "status.txt";
	
	/// <summary>
	/// Same layout as the Windows set but with forward slashes; the recursive Chmod also works on
	/// this base folder.
	/// </summary>
	private static string macSaveDir;
	private static string macSavedGamesDir 		= "SavedGames/";
	private static string macSavedGamesHomeDir	 = "SavedGames/Home/";
	private static string macSavedGamesSchoolDir = "SavedGames/School/";
	private static string macErrorFile		= "status.txt";
	
	/// <summary>
	/// The active paths, copied from either the Windows or the Mac set in SynchronousAwake; every
	/// disk helper reads these, so they stay null until that call has run offline.
	/// </summary>
	private static string SaveDir;
	private static string SavedGamesDir;
	private static string SavedGamesHomeDir;
	private static string SavedGamesSchoolDir;
	private static string ErrorFile;
	
	/// <summary>
	/// The last raw reply of each server query, stored next to the value the query method returns.
	/// </summary>
	private static string getGame;
	private static string getExpirationDate;
	private static string getGamePurchaseStatus;
	
	// ===============================================================
	
	// repeatBasketMarker crossreference: [basket index] [battleRoom] / value == timesee
	public static int[,] repeatTimeseeOrderByBasket = new int[4, 3] { { 4, 10, 2 }, { 6, 5, 11 }, { 8, 7, 1 }, { 9, 12, 3 } };
	
	// data for the currently-loaded game
	public static GameFileContents currentGame;
	/// <summary>
	/// Path that the parameterless SaveGame and FlushCurrentGame write to; LoadGame sets it and
	/// CloseGame clears it.
	/// </summary>
	protected static string currentPathAndFilename;
	/// <summary>
	/// Numbers 1 to 12 whose repeat flag is 0, rebuilt by Populate_repeatTimeseeOrderByBasket; it
	/// stays null until that method has run.
	/// </summary>
	public static ArrayList repeatTimeseeThatWasPassedOff;
	/// <summary>
	/// Options used while no game is loaded, so option reads and resets still have a target before
	/// a game is chosen.
	/// </summary>
	protected static GameOptions preGameOptions;
	/// <summary>
	/// Time.time at the last successful load; UploadWhenSaved reports the minutes elapsed since
	/// then.
	/// </summary>
	public static float startGameTime;

	// ===============================================================
	
		// URL file handling
		[DllImport ("AGG", EntryPoint="AGG_URLDownloadToFile")]
		private static extern int AGG_URLDownloadToFile(string URL, string filename);
		/// <summary>
		/// Fetches a URL by having the platform write the reply to url_data.txt in the data folder,
		/// then returns only the first line of that file, or "" when reading fails. The Windows
		/// player uses the native download call, the Mac player uses the file-message helper and
		/// polls it, and other platforms download nothing and only read whatever file is already
		/// there.
		/// </summary>
		private static string GETURL(string URL)
		{
			string downloadContents = "";
			
			string filename = Application.dataPath + "/url_data.txt";
			// Only the Windows call sets hresult, so a download failure is logged only there; the
			// other platforms always go on to read the file.
			int hresult = 0;
			if (Application.platform == RuntimePlatform.WindowsPlayer)
			{
				hresult = AGG_URLDownloadToFile(URL, filename);
			}
			else
			if (Application.platform == RuntimePlatform.OSXPlayer)
			{
				GetURLFromPluginUsingFileMessages geturl = new GetURLFromPluginUsingFileMessages(URL, filename);
				geturl.MakeRequest();
				// Polls once a second and stops when the helper reports done or when Time.time has
				// moved more than 10 seconds past the start.
				float startGetTime = Time.time;
				while (true)
				{
					if (geturl.IsDone()) break;
					System.Threading.Thread.Sleep(1000);
					if (Time.time - startGetTime > 10) break;
				}
			}
			
			// A nonzero result is appended to the online error log, and the empty string is
			// returned without reading the file.
			if (hresult != 0)
			{
				ErrOutOnline(hresult.ToString());
			}
			else
			{
				// Any read failure, such as a missing file, is swallowed and leaves
				// downloadContents empty.
				try
				{
					StreamReader sr = File.OpenText(filename);
					downloadContents = sr.ReadLine();
					sr.Close();
				}
				catch { }
			}
			return downloadContents;
		}
		/// <summary>
		/// Appends one line to url_data_errors.txt in the data folder; unlike ErrOut, it also runs
		/// in the online build.
		/// </summary>
		public static void ErrOutOnline(string message)
		{
			StreamWriter st = File.AppendText(Application.dataPath + "/url_data_errors.txt");
			st.WriteLine(message);
			st.Close();
		}
		/// <summary>
		/// Builds a throwaway name=value pair so that each request URL differs. Example: Time.time
		/// 12.5 and 1000 seconds since the Unix epoch give "dummy12051000=" followed by a random
		/// number from 0 to 999999, because the dot in the time is replaced by '0'.
		/// </summary>
		private static string GetRandomGETVars()
		{
			System.DateTime epochDateTime = new System.DateTime(1970,1,1,0,0,0,0);
			System.TimeSpan epochTimeSpan = System.DateTime.Now - epochDateTime;
			// Whole seconds from the Unix epoch to the local clock, since DateTime.Now is used
			// rather than UTC, floored and then cast to int.
			int secondsSinceEpoch = (int)System.Math.Floor(epochTimeSpan.TotalSeconds);
			string rand = "dummy";
			string nowString = Time.time.ToString();
			nowString = nowString.Replace('.', '0');
			rand += nowString;
			rand += secondsSinceEpoch.ToString();
			rand += "=";
			rand += Random.Range(0, 1000000);
			return rand;
		}
		
		/// <summary>
		/// Asks the server for the encoded game data of ID; the result is the first line GETURL
		/// reads back, or "" on failure.
		/// </summary>
		private static string GetGame(string ID)
		{
			string url = "http://www.dorverix.example/Online/OnlineGIO.php?GAction=GetGData&gID=" + ID + "&" + GetRandomGETVars();
			getGame = GETURL(url);
			return getGame;
		}
		/// <summary>
		/// Sends the encoded game as the gData query value and ignores any reply.
		/// </summary>
		private static void SetGame(string ID, string newGameData)
		{
			string url = "http://www.dorverix.example/Online/OnlineGIO.php?GAction=SetGData&gID=" + ID;
			url += "&gData=" + newGameData + "&" + GetRandomGETVars();
			GETURL(url);
		}
		
		/// <summary>
		/// Returns the server's expiration value as raw text; DemoDaysRemaining reads it as seconds
		/// since the Unix epoch, as "never", or as empty or "0" for unknown.
		/// </summary>
		private static string GetExpirationDate(string ID)
		{
			string url = "http://www.dorverix.example/Online/OnlineGIO.php?GAction=GetExpirationDate&gID=" + ID + "&" + GetRandomGETVars();
			getExpirationDate = GETURL(url);
			return getExpirationDate;
		}
		
		/// <summary>
		/// Returns the purchase type text that SynchronousAwake maps to a game version.
		/// </summary>
		private static string GetGamePurchaseStatus(string ID)
		{
			string url = "http://www.dorverix.example/Online/OnlineGIO.php?GAction=GetPurchaseStatus&gID=" + ID + "&" + GetRandomGETVars();
			getGamePurchaseStatus = GETURL(url);
			return getGamePurchaseStatus;
		}

		/// <summary>
		/// Adds one name=value pair for each non-empty name. idx advances on every name, skipped
		/// ones included, so values[idx] always pairs with names[idx]; values must therefore be at
		/// least as long as names.
		/// </summary>
		public static void UploadDebugInfo(string[] names, string[] values)
		{
			string url = "http://www.dorverix.example/Online/OnlineGIO.php?GAction=ReportDebugInfo";
			int idx = 0;
			foreach(string name in names)
			{
				if (name != "")
				{
					url += "&" + names[idx] + "=" + values[idx];
				}
				++idx;
			}
			url += "&" + GetRandomGETVars();
			GETURL(url);
		}
			
	// ===============================================================
	// stand-in for the Awake() function, which doesn't immediately get run
	public void Awake() { s_fileIO_script = this; }

	// need awakeness handled in mach, but random awakeness doesn't happen always
	//	right away so a call is forced from Overlord_script	
	public static void SynchronousAwake()
	{
		// Disk setup runs only in the offline build: it chooses the paths, creates the folders,
		// empties the status file and applies any redirect of the School folder. Each failure sets
		// GB.writeAccessAbort and records the failing path instead of throwing.
		if (!GB.online)
		{
			// dir/file names
			if (Application.platform == RuntimePlatform.WindowsPlayer)
			{
				// The save root sits two folders above the data folder, so a data folder at X/A/B
				// puts the save root inside X.
				winSaveDir = Application.dataPath + "\\..\\..\\TimezAttackData\\";
				SaveDir 			= winSaveDir;
				SavedGamesDir 		= winSaveDir + winSavedGamesDir;
				SavedGamesHomeDir 	= winSaveDir + winSavedGamesHomeDir;
				SavedGamesSchoolDir	= winSaveDir + winSavedGamesSchoolDir;
				ErrorFile			= winSaveDir + winErrorFile;
			}
			else
			{
				// Every platform other than the Windows player, editors included, takes this
				// branch with forward slashes.
				macSaveDir = Application.dataPath + "/../../TimezAttackData/";
				SaveDir 			= macSaveDir;
				SavedGamesDir 		= macSaveDir + macSavedGamesDir;
				SavedGamesHomeDir 	= macSaveDir + macSavedGamesHomeDir;
				SavedGamesSchoolDir	= macSaveDir + macSavedGamesSchoolDir;
				ErrorFile			= macSaveDir + macErrorFile;
			}
			
			// make sure directories are there
			try
			{
				// Each missing folder is created parent first, because each later path lies inside
				// an earlier one; ChmodDir acts only on the Mac.
				createdDirectories = false;
				if (!Directory.Exists(SaveDir))
				{
					Directory.CreateDirectory(SaveDir);
					ChmodDir(macSaveDir);
					createdDirectories = true;
				}
				if (!Directory.Exists(SavedGamesDir))
				{
					Directory.CreateDirectory(SavedGamesDir);
					ChmodDir(SavedGamesDir);
					createdDirectories = true;
				}
				if (!Directory.Exists(SavedGamesHomeDir))
				{
					Directory.CreateDirectory(SavedGamesHomeDir);
					ChmodDir(SavedGamesHomeDir);
					createdDirectories = true;
				}
				if (!Directory.Exists(SavedGamesSchoolDir))
				{
					Directory.CreateDirectory(SavedGamesSchoolDir);
					ChmodDir(SavedGamesSchoolDir);
					createdDirectories = true;
				}
				
				// shortcut attempt to find all of the school directories...
				// this cannot come later because suspendedgames need the school directory names at Awake()
				string[] classNames = GetClassNames();
			}
			catch
			{
				// One message covers every step in this try, including the class listing, so the
				// saved-games folder is reported as the failing place.
				GB.writeAccessAbortString = SavedGamesDir + " or lower";
				GB.writeAccessAbort = true;
			}
			
			if (!GB.online)
			{
				try
				{
					// File.CreateText truncates the file, so the status file starts empty on every
					// start; a failure here replaces any earlier abort string.
					StreamWriter errFile = File.CreateText(ErrorFile);
					errFile.Close();
					ChmodFile(ErrorFile);
				}
				catch
				{
					GB.writeAccessAbortString = ErrorFile;
					GB.writeAccessAbort = true;
				}
			}
			
			// mulitple-pilot hookup for saved games
			string pathAndFilename = SaveDir + "SavedGamesLocation.txt";
			// An optional SavedGamesLocation.txt in the save root redirects only the School
			// folder: its first line names a base folder, and the same save-folder name and School
			// path are appended to it. If the result does not exist, the run is flagged as a
			// write-access abort, and the other folders keep their local paths.
			try
			{
				if (File.Exists(pathAndFilename))
				{
					StreamReader r = File.OpenText(pathAndFilename);
					
					// location of SaveDir
					string	actualSavedGamesLocation = r.ReadLine();
					
					// modify
					if (Application.platform == RuntimePlatform.WindowsPlayer)
					{
						SavedGamesSchoolDir	= actualSavedGamesLocation + "\\TimezAttackData\\" + winSavedGamesSchoolDir;
					}
					else
					{
						SavedGamesSchoolDir	= actualSavedGamesLocation + "/TimezAttackData/" + macSavedGamesSchoolDir;
					}
					
					// failover
					if (!Directory.Exists(SavedGamesSchoolDir))
					{
						GB.writeAccessAbortString = SavedGamesSchoolDir;
						GB.writeAccessAbort = true;
					}
				}
			}
			catch
			{
				GB.writeAccessAbortString = pathAndFilename;
				GB.writeAccessAbort = true;
			}
		}
		
		// Runs in both builds: no game is loaded, and the pre-game options start from a new
		// GameOptions.
		currentGame = null;
		currentPathAndFilename = null;
		preGameOptions = new GameOptions();
		
		// online version: the game data comes from the server
	    if (GB.online)
		{
			// The online ID comes from the TAStudentID environment variable, except on the Windows
			// player, where it is "quickplay" unless a fourth command-line argument (index 3)
			// supplies it.
			string[] args = System.Environment.GetCommandLineArgs();
			
			onlineGameID = System.Environment.GetEnvironmentVariable("TAStudentID");
			
			// overwrite from command line if needed
			if (Application.platform == RuntimePlatform.WindowsPlayer)
			{
				onlineGameID = "quickplay";
				if ((args != null) && (args.Length >= 4))
				{
					onlineGameID = args[3];
				}
			}
			
			// Only a real ID is queried, first for the game string and then for the purchase type;
			// for one hard-coded ID, each reply is also reported through UploadDebugInfo.
			if ((onlineGameID != "quickplay") && (onlineGameID != ""))
			{
				encodedOnlineGameString	= GetGame(onlineGameID);
				if (onlineGameID == "BB01NOIP90670655120081211T152511879Z")
				{
					FileIO_script.UploadDebugInfo(new string[]{"gString_B"}, new string[]{encodedOnlineGameString});
				}
				onlineGameType			= GetGamePurchaseStatus(onlineGameID);
				if (onlineGameID == "BB01NOIP90670655120081211T152511879Z")
				{
					FileIO_script.UploadDebugInfo(new string[]{"onlineGType_B"}, new string[]{onlineGameType});
				}
			}
			
			// Falls back to a new empty game and the "free" type when there is no ID or the server
			// sent nothing. Example: the ID "quickplay" skips both queries and ends up here as
			// "free".
			if ((onlineGameID == "quickplay") || (onlineGameID == "") || (encodedOnlineGameString == ""))
			{
				GameFileContents newGame = new GameFileContents("");
				encodedOnlineGameString = newGame.EncodeToString();
				onlineGameType = "free";
			}
			
			if (onlineGameID == "BB01NOIP90670655120081211T152511879Z")
			{
				FileIO_script.UploadDebugInfo(new string[]{"gID", "onlineGType"}, new string[]{onlineGameID, onlineGameType});
			}
			
			// "free" maps to FREE, "permanent" to FULL, and "demo" and "paid" to FULL unless
			// GB.ExpiredVersion reports expiry; any other type leaves GB.gameVersion as it was.
			if (onlineGameType == "free")
			{
				GB.gameVersion = GB.GameVersionEnum.FREE;
			}
			else
			if (onlineGameType == "permanent")
			{
				GB.gameVersion = GB.GameVersionEnum.FULL;
			}
			else
			if ((onlineGameType == "demo") || (onlineGameType == "paid"))
			{
				GB.gameVersion = GB.GameVersionEnum.FULL;
				if (GB.ExpiredVersion()) 
				{
					GB.gameVersion = GB.GameVersionEnum.FREE;
					if (onlineGameID == "BB01NOIP90670655120081211T152511879Z")
					{
						FileIO_script.UploadDebugInfo(new string[]{"expiredStatus"}, new string[]{"expired"});
					}
				}
				else
				{
					if (onlineGameID == "BB01NOIP90670655120081211T152511879Z")
					{
						FileIO_script.UploadDebugInfo(new string[]{"expiredStatus"}, new string[]{"notexpired"});
					}
				}
			}
		}
	}
	
	// ===============================================================
	
	
	// return whether there's a game in play
	public static bool GameInPlay()
	{
		// Every accessor below checks this first, so calls made before a game loads return
		// defaults or do nothing.
		if (currentGame == null){return false;}
		return true;
	}
	
	
	// write the current state of the game to disk
	public static void FlushCurrentGame()
	{
		// Writes to currentPathAndFilename without starting an upload; nothing is written when no
		// game is loaded.
		SaveGame(false);
	}
	public static void FlushCurrentGame(bool upload)
	{
		SaveGame(upload);
	}
	
	
	// close the current game
	public static void CloseGame()
	{
		CloseGame(false);
	}
	public static void CloseGame(bool upload)
	{
		// The game is saved before the fields are cleared; LoadGame calls this to write the
		// previous game to its own file before reading a new one.
		FlushCurrentGame(upload);
		currentGame = null;
		currentPathAndFilename = null;
	}
	
	
	// return the lowest timeser that is not complete
	public static int GetLowestIncompleteTimeser()
	{
		// Returns 2 when no game is loaded and also when every map entry is finished or skipped.
		if (!GameInPlay()){return 2;}
		
		// Walks the ten-entry map order rather than 1 to 12, indexing stats by timeser-1. With the
		// default order 2 to 9, 11, 12 and with 2 and 3 finished, the result is 4; the result is
		// also stored in GB.
		for (int i = 0; i < 10; ++i)
		{
			int timeser = currentGame.timeserOrder[i];
			if ((currentGame.timeserStats[timeser-1].finished == 0) && (currentGame.timeserStats[timeser-1].skip == 0))
			{
				GB.lowestIncompleteTimeserForWindowsBetaUpload = timeser;
				return timeser;
			}
		}
		
		return 2;
	}
	
	
	// return whether all the timesers are complete
	public static bool AreAllTimesersCompleted()
	{
		if (!GameInPlay()){return false;}

		// Checks all twelve stat entries, not only those in the map order; an entry counts as done
		// when it is finished or skipped.
		for (int t = 0; t < 12; ++t)
		{
			if ((currentGame.timeserStats[t].finished == 0) && (currentGame.timeserStats[t].skip == 0) ) {return false;}
		}
		
		return true;
	}
	
		
	// how many timesers have been completed
	public static int NumTimesersWorkedThrough()
	{
		if (!GameInPlay()){return 0;}
		
		int nw = 0;
		for (int t = 0; t < 12; ++t)
		{
			// Skipped entries are not counted, even when they are also marked finished.
			if ((currentGame.timeserStats[t].finished == 1) && (currentGame.timeserStats[t].skip == 0) ) {++nw;}
		}
		
		return nw;
	}
		
		// how many timesers have been marked to skip
		public static int NumTimesersMarkedToSkip()
		{
			if (!GameInPlay()){return 0;}
			
			int nw = 0;
			for (int t = 0; t < 12; ++t)
			{
				// Counts skip flags alone, whatever the finished state.
				if (currentGame.timeserStats[t].skip == 1) {++nw;}
			}
			
			return nw;
		}
		
		
	// return which checkpoint was reached
	public static int GetWhichCheckpointReached()
	{
		if (!GameInPlay())return 0;
		
		return currentGame.whichCheckpointReached;
	}
	
	
	// set which checkpoint was reached
	public static void SetWhichCheckpointReached(int checkpoint)
	{
		// Setters that record progress also need GB.updateFile; when it is false, the call is
		// ignored.
		if (!GameInPlay() || !GB.updateFile){return;}

		currentGame.whichCheckpointReached	= checkpoint;
	}
	
	
	public static void IncrementCheckpointReached()
	{
		if (!GameInPlay() || !GB.updateFile){return;}
		
		// Checkpoints run 1 to 5 and wrap, so 5 becomes 1. In repeat mode each checkpoint also
		// moves the basket marker to the next row of the basket table and resets the mini-boss
		// marker to 0.
		currentGame.whichCheckpointReached += 1;
		if (currentGame.whichCheckpointReached > 5)
		{
			currentGame.whichCheckpointReached = 1;
		}
		
		// increment markers
		if (currentGame.repeat == 1)
		{
			++currentGame.repeatBasketMarker;
			currentGame.repeatMiniBossMarker = 0;
		}
	}
	
	
	// return the state of the level lock
	public static int GetLevelLock()
	{
		if (!GameInPlay()){return 0;}
		
		return currentGame.levelLock;
	}
	
	
	// set the state of the level lock
	public static void SetLevelLock(int levelUnlockIdx)
	{
		if (!GameInPlay()){return;}
		
		currentGame.levelLock = levelUnlockIdx;
	}
	
	
	// return which world the player is currently on
	public static int GetCurrentWorld()
	{
		if (!GameInPlay()){return 0;}
		
		return currentGame.currentWorld;
	}
	
	
	// set which world the player is currently on
	public static void SetCurrentWorld(int currentWorld)
	{
		if (!GameInPlay()){return;}
		
		currentGame.currentWorld = currentWorld;
	}
	
	
	// increment the attempts for a particular fact pair
	public static void IncrementFactPair_Attempts(int timeser, int timesee)
	{
		// Out-of-range numbers are clamped to 1..12 before the game check, so 0 counts against 1
		// and 15 against 12.
		if (timeser < 1) {timeser = 1;}
		if (timeser > 12) {timeser = 12;}
		if (timesee < 1) {timesee = 1;}
		if (timesee > 12) {timesee = 12;}
		
		if (!GameInPlay() || !GB.updateFile){return;}
		
		++currentGame.factPairs[timeser-1, timesee-1].attempts;
	}
	
	
	// increment the attempts for a particular fact pair
	public static void IncrementFactPair_Successes(int timeser, int timesee)
	{
		// Same clamping as the attempts counter, with successes counted separately so that both
		// can be compared per pair.
		if (timeser < 1) {timeser = 1;}
		if (timeser > 12) {timeser = 12;}
		if (timesee < 1) {timesee = 1;}
		if (timesee > 12) {timesee = 12;}
		
		if (!GameInPlay() || !GB.updateFile){return;}
		
		++currentGame.factPairs[timeser-1, timesee-1].successes;
	}
	
	
	// set the complete status on a particular fact pair
	public static void SetFactPair_Completed(int timeser, int timesee)
	{
		// Clamped like the counters above; setting a pair that is already complete still advances
		// the mini-boss marker.
		if (timeser < 1) {timeser = 1;}
		if (timeser > 12) {timeser = 12;}
		if (timesee < 1) {timesee = 1;}
		if (timesee > 12) {timesee = 12;}
		
		if (!GameInPlay() || !GB.updateFile){return;}
		
		currentGame.factPairs[timeser-1, timesee-1].completed = 1;

		// On the first completion the marker is lifted from 0 to 1 and then incremented, so it
		// becomes 2; later completions add 1 each.
		if (currentGame.repeatMiniBossMarker == 0) { currentGame.repeatMiniBossMarker = 1; }
		++currentGame.repeatMiniBossMarker;
	}
	
	
	// increment one of the timeser statistics
	public static void IncrementTimeserStats_Minutes(int timeser, int additionalMinutes)
	{
		// additionalMinutes is added as given, so a negative value lowers the total.
		if (timeser < 1) {timeser = 1;}
		if (timeser > 12) {timeser = 12;}

		if (!GameInPlay() || !GB.updateFile){return;}
		
		currentGame.timeserStats[timeser-1].numMinutesOnTimeser += additionalMinutes;
	}
	
	
	// increment one of the timeser statistics
	public static void IncrementTimeserStats_Attempts(int timeser)
	{
		if (timeser < 1) {timeser = 1;}
		if (timeser > 12) {timeser = 12;}

		if (!GameInPlay() || !GB.updateFile){return;}
		
		currentGame.timeserStats[timeser-1].attempts++;
	}
	
	
	// increment one of the timeser statistics
	public static void IncrementTimeserStats_Challenges(int timeser)
	{
		if (timeser < 1) {timeser = 1;}
		if (timeser > 12) {timeser = 12;}

		if (!GameInPlay() || !GB.updateFile){return;}
		
		currentGame.timeserStats[timeser-1].challenges++;
	}
	
	
	// return the timeser state
	public static bool GetTimeserStats_Finished(int timeser)
	{
		if (timeser < 1) {timeser = 1;}
		if (timeser > 12) {timeser = 12;}

		if (!GameInPlay()){return false;}
		
		// Any positive stored value counts as finished, not only 1.
		return (currentGame.timeserStats[timeser-1].finished > 0);
	}
	
	
	// set the timeser state
	public static void SetTimeserStats_Finished(int timeser)
	{
		if (timeser < 1) {timeser = 1;}
		if (timeser > 12) {timeser = 12;}

		if (!GameInPlay() || !GB.updateFile){return;}
		
		currentGame.timeserStats[timeser-1].finished = 1;
	}
	
	
	// return the timeser skip
	public static bool GetTimeserStats_Skip(int timeser)
	{
		// Skip flags clamp to 2..12, so a request for timeser 1 reads or sets the flag of 2.
		if (timeser < 2) {timeser = 2;}
		if (timeser > 12) {timeser = 12;}

		if (!GameInPlay()){return false;}
		
		return (currentGame.timeserStats[timeser-1].skip > 0);
	}
	
	
	// set the timeser skip
	public static void SetTimeserStats_Skip(int timeser, bool skip)
	{
		if (timeser < 2) {timeser = 2;}
		if (timeser > 12) {timeser = 12;}

		if (!GameInPlay() || !GB.updateFile){return;}
		
		currentGame.timeserStats[timeser-1].skip = ((skip == false) ? 0 : 1);
	}
	
	
	// return whether the game is a repeat game
	public static bool IsRepeat()
	{
		if (!GameInPlay()){return false;}
		
		return currentGame.repeat == 1;
	}
	
	
	// set repeat marker
	public static void SetRepeat(bool repeat)
	{
		if (!GameInPlay()){return;}
		
		currentGame.repeat = ((repeat == false) ? 0 : 1);
	}
	
	
	// get repeat markers
	public static int GetRepeatBasketMarker()
	{
		// With no game loaded the defaults differ: 1 for the basket marker and 0 for the mini-boss
		// marker.
		if (!GameInPlay()){return 1;}
		
		return currentGame.repeatBasketMarker;
	}
	public static int GetRepeatMiniBossMarker()
	{
		if (!GameInPlay()){return 0;}
		
		return currentGame.repeatMiniBossMarker;
	}
	
	// get repeat timeser
	public static int GetRepeatTimeser()
	{
		if (!GameInPlay()){return 2;}
		
		return currentGame.repeatTimeser;
	}
	
	
	// set repeat timeser
	public static void SetRepeatTimeser(int repeatTimeser)
	{
		if (!GameInPlay()){return;}
		
		currentGame.repeatTimeser = repeatTimeser;
	}
	
	
	// get repeat timesee
	public static int GetRepeatTimesee(int battleRoomIdx)
	{
		// Returns 2 when no game is loaded.
		if (!GameInPlay()){return 2;}
		
		// repeatBasketMarker is 1-based and battleRoomIdx is 0-based, and neither is clamped.
		// Example with the initial table: marker 2 and room 1 give 5.
		return repeatTimeseeOrderByBasket[currentGame.repeatBasketMarker - 1, battleRoomIdx];
	}
	
	
	// set repeat timesee state
	public static void SetRepeatTimesee(int repeatTimesee, bool _repeat)
	{
		if (GameInPlay())
		{
			// Clamping happens only when a game is loaded, and the flag is stored as 0 or 1; the
			// basket table changes only after ComputeRepeatMarkers runs again.
			if (repeatTimesee < 1) {repeatTimesee = 1;}
			if (repeatTimesee > 12) {repeatTimesee = 12;}
			
			currentGame.repeatTimesee[repeatTimesee - 1] = ((_repeat == false) ? 0 : 1);
		}
	}
	
	// based on the repeat set, figure out the repeat markers
	public static void ComputeRepeatMarkers()
	{
		// Unlike most accessors, this has no loaded-game check and needs currentGame to be set. It
		// counts the flags equal to 1 and, when repeat is on, sets the starting markers and
		// redraws the basket table.
		int repeatCount = 0;
		for (int i = 0; i < 12; ++i)
		{
			if (currentGame.repeatTimesee[i] == 1) { ++repeatCount; }
		}
		
		if ((currentGame.repeat > 0) && (repeatCount > 0))
		{
			// Each basket holds three numbers and baskets fill from the last one backwards, so the
			// start basket is the lowest row holding any number. Example: 5 flagged give basket
			// 4-(4/3)=3 and mini-boss 1-(5-(5-3)*3)=2; 3 flagged give basket 4 and mini-boss 1; 12
			// flagged give basket 1 and mini-boss 1.
			currentGame.repeatBasketMarker = 4 - ((repeatCount - 1) / 3);
			currentGame.repeatMiniBossMarker = 1 - (repeatCount - ((5 - currentGame.repeatBasketMarker) * 3));
			Populate_repeatTimeseeOrderByBasket(repeatCount);
		}
	}
	
	
	/// <summary>
	/// Replaces the shared table with a fresh 4x3 array of zeros and fills repeatCount cells with
	/// the flagged numbers in random order, starting at the last cell [3,2] and moving left, then
	/// up a row. Cells that are not reached stay 0, and the unflagged numbers go to
	/// repeatTimeseeThatWasPassedOff.
	/// </summary>
	protected static void Populate_repeatTimeseeOrderByBasket(int repeatCount)
	{
		repeatTimeseeOrderByBasket = new int[4, 3];
		repeatTimeseeThatWasPassedOff = new ArrayList();
		
		ArrayList foundTimesees = new ArrayList();
		for (int i = 0; i < 12; ++i)
		{
			if (currentGame.repeatTimesee[i] == 1)
			{
				foundTimesees.Add(i+1);
			}
			else
			{
				repeatTimeseeThatWasPassedOff.Add(i+1);
			}
		}
		int basketIdx = 4 - 1;
		int battleRoomIdx = 3 - 1;
		// Example with repeatCount 5: cells [3,2], [3,1], [3,0], [2,2] and [2,1] are filled and
		// rows 0 and 1 stay zero, which matches start basket 3 from ComputeRepeatMarkers.
		for (int i = 0; i < repeatCount; ++i)
		{
			int listCount = foundTimesees.Count;
			// The integer Random.Range excludes its upper bound, so each draw picks one of the
			// remaining entries and removes it, and each flagged number is placed once.
			int rand = Random.Range(0, listCount);
			repeatTimeseeOrderByBasket[basketIdx, battleRoomIdx] = (int)foundTimesees[rand];
			foundTimesees.RemoveAt(rand);

			--battleRoomIdx;
			if (battleRoomIdx < 0)
			{
				battleRoomIdx = 3 - 1;
				--basketIdx;
			}
			
			// These clamps only take effect after the twelfth entry, when basketIdx drops to -1
			// and is held at 0; no entries follow.
			if (battleRoomIdx < 0){battleRoomIdx = 0;}
			if (battleRoomIdx > 3 - 1){battleRoomIdx = 3 - 1;}
			if (basketIdx < 0){basketIdx = 0;}
			if (basketIdx > 4 - 1){basketIdx = 4 - 1;}
		}
	}
	
	
	// return random timesee to pass off
	public static int GetRandomRepeatTimeseeThatWasPassedOff()
	{
		// Returns 2 when no game is loaded and -1 when every number was flagged; the list must
		// first have been built by Populate_repeatTimeseeOrderByBasket.
		if (!GameInPlay()){return 2;}

		int count = repeatTimeseeThatWasPassedOff.Count;
		if (count == 0) {return -1;}
		
		return (int)(repeatTimeseeThatWasPassedOff[Random.Range(0, count)]);
	}

	
	// get and set the timeser order for the map
	public static int GetTimeserOrderForMap(int idx)
	{
		// idx clamps to the ten map slots 0..9.
		if (idx < 0) {idx = 0;}
		if (idx > 10 - 1) {idx = 10 - 1;}

		if (!GameInPlay()){return 0;}
		
		return currentGame.timeserOrder[idx];
	}
	public static void SetTimeserOrderForMap(int idx, int timeser)
	{
		if (idx < 0) {idx = 0;}
		if (idx > 10 - 1) {idx = 10 - 1;}
		// Timesers are clamped to 2..12 on write, so 1 never enters the map order.
		if (timeser < 2) {timeser = 2;}
		if (timeser > 12) {timeser = 12;}

		if (!GameInPlay()){return;}
		
		currentGame.timeserOrder[idx] = timeser;
	}
	
	
	// return the base answer time of the current game
	public static float GetBaseAnswerTime()
	{
		// 3.75 is also the value that version 3 and 4 files load with.
		if (GameInPlay())
		{
			return currentGame.baseAnswerTime;
		}
		
		return 3.75f;
	}
	
	
	// return whether the current game is widescreen
	public static bool IsWidescreen()
	{
		// Uses the loaded game's options when there is one and the pre-game options otherwise;
		// returns true only for aspect 1.
		if (currentGame != null)
		{
			if (currentGame.options.aspect == 1)
			{
				return true;
			}
			return false;
		}
		else
		{
			if (preGameOptions.aspect == 1)
			{
				return true;
			}
		}
		return false;
	}
	
	
	// return whether the current camera is easy
	public static bool IsCurrentCameraEasy()
	{
		// Same source choice as IsWidescreen; returns true only for camera 0.
		if (currentGame != null)
		{
			if (currentGame.options.camera == 0)
			{
				return true;
			}
			return false;
		}
		else
		{
			if (preGameOptions.camera == 0)
			{
				return true;
			}
		}
		return false;
	}
	
	
	// return the current game's options
	public static GameOptions GetCurrentOptions()
	{
		if (currentGame != null)
		{
			return currentGame.options;
		}
		
		return preGameOptions;
	}
	
	
	// clear the options in the current game, or preGame game
	public static void ResetCurrentOptions()
	{
		// Resets whichever option set is active, then saves; the save happens only when a game is
		// loaded.
		if (currentGame != null)
		{
			currentGame.options = new GameOptions();
		}
		else
		{
			preGameOptions = new GameOptions();
		}
		
		FlushCurrentGame();
	}
	
	
	// copy the options from the current game to the preGame game options
	public static void CopyGameOptionsToPreGameOptions()
	{
		// Does nothing when no game is loaded; otherwise the pre-game options are rebuilt through
		// GameOptions' copy constructor.
		if (currentGame != null)
		{
			preGameOptions = new GameOptions(currentGame.options);
		}
	}
	
	
	// load a game from disk
	public static void LoadGame(string pathAndFilename)
	{
		// The online build never loads from disk, because its game comes from the server string.
		if (GB.online)
		{
			return;
		}
		
		// Saves and closes any previous game first, so its progress goes to its own file before
		// currentPathAndFilename is replaced.
		CloseGame();
		
		try {
			currentPathAndFilename = (string)pathAndFilename.Clone();
			StreamReader r = File.OpenText(pathAndFilename);
			
			// version id
			string	version = r.ReadLine();
			
			// Each version is a fixed sequence of one value per line, read in the order SaveGame
			// writes them. A line past the end reads as null, which Convert turns into 0, while
			// non-numeric text throws into the catch. An unrecognised version runs no branch and
			// leaves currentGame null.
			if (version == "TAFileIOVersion0x0003")
			{

				string	gameName;
				
				gameName					= r.ReadLine();
				currentGame = new GameFileContents(gameName);
				currentGame.studentName		= r.ReadLine();
				currentGame.options.resX	= Convert.ToInt32(r.ReadLine());
				currentGame.options.resY	= Convert.ToInt32(r.ReadLine());
				currentGame.options.window	= Convert.ToInt32(r.ReadLine());
				currentGame.options.aspect	= Convert.ToInt32(r.ReadLine());
				currentGame.options.camera	= Convert.ToInt32(r.ReadLine());
				currentGame.options.volume	= (float)Convert.ToDouble(r.ReadLine());
				currentGame.options.brightness	= (float)Convert.ToDouble(r.ReadLine());
				
				for (int i = 0; i < 12; ++i)
				{
					currentGame.timeserStats[i].numMinutesOnTimeser	= Convert.ToInt32(r.ReadLine());
					currentGame.timeserStats[i].attempts			= Convert.ToInt32(r.ReadLine());
					currentGame.timeserStats[i].challenges			= Convert.ToInt32(r.ReadLine());
					currentGame.timeserStats[i].finished			= Convert.ToInt32(r.ReadLine());
					currentGame.timeserStats[i].skip				= 0; // Added in V4
					
					for (int timesee = 0; timesee < 12; ++timesee)
					{
						currentGame.factPairs[i, timesee].attempts	= Convert.ToInt32(r.ReadLine());
						currentGame.factPairs[i, timesee].successes	= Convert.ToInt32(r.ReadLine());
						currentGame.factPairs[i, timesee].completed	= Convert.ToInt32(r.ReadLine());
					}
				}				
				
				currentGame.whichCheckpointReached	= Convert.ToInt32(r.ReadLine());
				currentGame.levelLock				= Convert.ToInt32(r.ReadLine());
				// The stored lock is read to keep the later lines aligned and is then reset to 0
				// in versions 3 and 4; version 5 keeps it.
				currentGame.levelLock				= 0;
				currentGame.currentWorld			= Convert.ToInt32(r.ReadLine());
				
				currentGame.repeat 					= Convert.ToInt32(r.ReadLine());
				currentGame.repeatTimeser 			= Convert.ToInt32(r.ReadLine());
				
				int	repeatCount = 0;
				for (int i = 0; i < 12; ++i)
				{
					currentGame.repeatTimesee[i] 	= Convert.ToInt32(r.ReadLine());
					if (currentGame.repeatTimesee[i] > 0) { ++repeatCount; }
				}
				// Markers are computed only when repeat is on and at least one flag is set;
				// otherwise they keep whatever the new GameFileContents started with.
				if ((currentGame.repeat > 0) && (repeatCount > 0))
				{
					ComputeRepeatMarkers();
				}
					
				// Version 3 stores no map order, so the fixed order 2 to 9, 11, 12 is used,
				// leaving 1 and 10 out.
				currentGame.timeserOrder[0]			= 2;
				currentGame.timeserOrder[1]			= 3;
				currentGame.timeserOrder[2]			= 4;
				currentGame.timeserOrder[3]			= 5;
				currentGame.timeserOrder[4]			= 6;
				currentGame.timeserOrder[5]			= 7;
				currentGame.timeserOrder[6]			= 8;
				currentGame.timeserOrder[7]			= 9;
				currentGame.timeserOrder[8]			= 11;
				currentGame.timeserOrder[9]			= 12;
				
				currentGame.baseAnswerTime			= 3.75f;
			}
			else
			if (version == "TAFileIOVersion0x0004")
			{
				string	gameName;
				
				gameName					= r.ReadLine();
				currentGame = new GameFileContents(gameName);
				currentGame.studentName		= r.ReadLine();
				currentGame.options.resX	= Convert.ToInt32(r.ReadLine());
				currentGame.options.resY	= Convert.ToInt32(r.ReadLine());
				currentGame.options.window	= Convert.ToInt32(r.ReadLine());
				currentGame.options.aspect	= Convert.ToInt32(r.ReadLine());
				currentGame.options.camera	= Convert.ToInt32(r.ReadLine());
				currentGame.options.volume	= (float)Convert.ToDouble(r.ReadLine());
				currentGame.options.brightness	= (float)Convert.ToDouble(r.ReadLine());
				
				for (int i = 0; i < 12; ++i)
				{
					currentGame.timeserStats[i].numMinutesOnTimeser	= Convert.ToInt32(r.ReadLine());
					currentGame.timeserStats[i].attempts			= Convert.ToInt32(r.ReadLine());
					currentGame.timeserStats[i].challenges			= Convert.ToInt32(r.ReadLine());
					currentGame.timeserStats[i].finished			= Convert.ToInt32(r.ReadLine());
					currentGame.timeserStats[i].skip				= Convert.ToInt32(r.ReadLine());
					
					for (int timesee = 0; timesee < 12; ++timesee)
					{
						currentGame.factPairs[i, timesee].attempts	= Convert.ToInt32(r.ReadLine());
						currentGame.factPairs[i, timesee].successes	= Convert.ToInt32(r.ReadLine());
						currentGame.factPairs[i, timesee].completed	= Convert.ToInt32(r.ReadLine());
					}
				}				
				
				currentGame.whichCheckpointReached	= Convert.ToInt32(r.ReadLine());
				currentGame.levelLock				= Convert.ToInt32(r.ReadLine());
				currentGame.levelLock				= 0;
				currentGame.currentWorld			= Convert.ToInt32(r.ReadLine());
				
				currentGame.repeat 					= Convert.ToInt32(r.ReadLine());
				currentGame.repeatTimeser 			= Convert.ToInt32(r.ReadLine());
				
				int	repeatCount = 0;
				for (int i = 0; i < 12; ++i)
				{
					currentGame.repeatTimesee[i] 	= Convert.ToInt32(r.ReadLine());
					if (currentGame.repeatTimesee[i] > 0) { ++repeatCount; }
				}
				if ((currentGame.repeat > 0) && (repeatCount > 0))
				{
					ComputeRepeatMarkers();
				}
				
				// Version 4 adds a skip line per timeser and ten map-order lines after the repeat
				// flags; the answer time still defaults to 3.75.
				for (int i = 0; i < 10; ++i)
				{
					currentGame.timeserOrder[i] = Convert.ToInt32(r.ReadLine());
				}
				
				currentGame.baseAnswerTime			= 3.75f;
			}
			else
			if (version == "TAFileIOVersion0x0005")
			{
				string	gameName;
				
				gameName					= r.ReadLine();
				currentGame = new GameFileContents(gameName);
				currentGame.studentName		= r.ReadLine();
				currentGame.options.resX	= Convert.ToInt32(r.ReadLine());
				currentGame.options.resY	= Convert.ToInt32(r.ReadLine());
				currentGame.options.window	= Convert.ToInt32(r.ReadLine());
				currentGame.options.aspect	= Convert.ToInt32(r.ReadLine());
				currentGame.options.camera	= Convert.ToInt32(r.ReadLine());
				currentGame.options.volume	= (float)Convert.ToDouble(r.ReadLine());
				currentGame.options.brightness	= (float)Convert.ToDouble(r.ReadLine());
				
				for (int i = 0; i < 12; ++i)
				{
					currentGame.timeserStats[i].numMinutesOnTimeser	= Convert.ToInt32(r.ReadLine());
					currentGame.timeserStats[i].attempts			= Convert.ToInt32(r.ReadLine());
					currentGame.timeserStats[i].challenges			= Convert.ToInt32(r.ReadLine());
					currentGame.timeserStats[i].finished			= Convert.ToInt32(r.ReadLine());
					currentGame.timeserStats[i].skip				= Convert.ToInt32(r.ReadLine());
					
					for (int timesee = 0; timesee < 12; ++timesee)
					{
						currentGame.factPairs[i, timesee].attempts	= Convert.ToInt32(r.ReadLine());
						currentGame.factPairs[i, timesee].successes	= Convert.ToInt32(r.ReadLine());
						currentGame.factPairs[i, timesee].completed	= Convert.ToInt32(r.ReadLine());
					}
				}				
				
				currentGame.whichCheckpointReached	= Convert.ToInt32(r.ReadLine());
				currentGame.levelLock				= Convert.ToInt32(r.ReadLine());
				currentGame.currentWorld			= Convert.ToInt32(r.ReadLine());
				
				currentGame.repeat 					= Convert.ToInt32(r.ReadLine());
				currentGame.repeatTimeser 			= Convert.ToInt32(r.ReadLine());
				
				int	repeatCount = 0;
				for (int i = 0; i < 12; ++i)
				{
					currentGame.repeatTimesee[i] 	= Convert.ToInt32(r.ReadLine());
					// Version 5 also forces any repeat flag other than 0 or 1 back to 0 before
					// counting, so a stray value such as 2 neither counts nor reaches
					// ComputeRepeatMarkers.
					if ((currentGame.repeatTimesee[i] != 0) && (currentGame.repeatTimesee[i] != 1))
					{
						currentGame.repeatTimesee[i] = 0;
					}
					
					if (currentGame.repeatTimesee[i] > 0) { ++repeatCount; }
				}
				if ((currentGame.repeat > 0) && (repeatCount > 0))
				{
					ComputeRepeatMarkers();
				}
				
				for (int i = 0; i < 10; ++i)
				{
					currentGame.timeserOrder[i] = Convert.ToInt32(r.ReadLine());
				}
				
				// Only version 5 stores the base answer time, as its final line.
				currentGame.baseAnswerTime			= (float)Convert.ToDouble(r.ReadLine());
			}
			
			
			// GameVersion hacks
			if (GB.gameVersion == GB.GameVersionEnum.DEV)
			{
				
			}
			else
			if (GB.gameVersion == GB.GameVersionEnum.PILOT)
			{
				// After the read, the build type can override the world: expired pilot builds and
				// free builds restart at world 0, and dev builds keep the stored value.
				if (GB.ExpiredVersion())
				{
					currentGame.currentWorld			= 0;
				}
			}
			else
			if (GB.gameVersion == GB.GameVersionEnum.FREE)
			{
				currentGame.currentWorld			= 0;
			}
			
			r.Close();
			// startGameTime is set only after a read that did not throw; the start upload goes
			// through the instance that Awake stored.
			startGameTime = Time.time;
			
			if (GB.pingHome)
			{
				s_fileIO_script.StartCoroutine("UploadWhenLoaded");
			}

		} catch {
			// Any exception, including a missing file or a bad number, is reported with the path,
			// and currentGame may then hold a partly filled game.
			GB.Err(1, "could not load game [" + pathAndFilename + "]");
		}
	}
	
	
	// convenience function to just pull the name out of a game

	protected static string ReadJustTheGameName(string pathAndFilename)
	{
		// Reads only the version line and the line after it, and accepts versions 2 to 5,
		// including version 2, which LoadGame does not read; an unknown version or an unreadable
		// file gives "".
		string	gameName = "";
		try {
			StreamReader r = File.OpenText(pathAndFilename);
			
			// version id
			string	version = r.ReadLine();
			
			if (version == "TAFileIOVersion0x0002")
			{
				gameName			= r.ReadLine();
			}
			else
			if (version == "TAFileIOVersion0x0003")
			{
				gameName			= r.ReadLine();
			}
			else
			if (version == "TAFileIOVersion0x0004")
			{
				gameName			= r.ReadLine();
			}
			else
			if (version == "TAFileIOVersion0x0005")
			{
				gameName			= r.ReadLine();
			}
			
			r.Close();
		} catch {
			GB.Err(1, "could not load game [" + pathAndFilename + "]");
		}
		
		return gameName;
	}
	
	
	// write the current game to disk
	public static void SaveGame()
	{
		// Saves only when a game is loaded, to the path it was loaded from.
		if (currentGame != null)
		{
			SaveGame(currentPathAndFilename, currentGame);
		}
	}
	public static void SaveGame(bool upload)
	{
		if (currentGame != null)
		{
			SaveGame(currentPathAndFilename, currentGame, upload);
		}
	}
	
	
	// write the game to disk
	public static void SaveGame(string pathAndFilename, GameFileContents game)
	{
		SaveGame(pathAndFilename, game, false);
	}
	/// <summary>
	/// Offline, this writes the version 5 layout that LoadGame reads back in the same order: 530
	/// lines, 492 of which are the twelve timeser blocks of 5 stats plus 12 pairs of 3 values.
	/// Online, it sends the encoded game to the server instead, except for quickplay. The
	/// saved-game upload starts only when upload is true and GB.pingHome is set.
	/// </summary>
	public static void SaveGame(string pathAndFilename, GameFileContents game, bool upload)
	{
		if (!GB.online)
		{
			try {
				// File.CreateText replaces the whole file on each save.
				StreamWriter w = File.CreateText(pathAndFilename);
				
				// version id
				w.WriteLine("TAFileIOVersion0x0005");
				
				w.WriteLine(game.gameName);
				w.WriteLine(game.studentName);
				w.WriteLine(game.options.resX.ToString());
				w.WriteLine(game.options.resY.ToString());
				w.WriteLine(game.options.window.ToString());
				w.WriteLine(game.options.aspect.ToString());
				w.WriteLine(game.options.camera.ToString());
				w.WriteLine(game.options.volume.ToString());
				w.WriteLine(game.options.brightness.ToString());
				
				for (int i = 0; i < 12; ++i)
				{
					w.WriteLine(game.timeserStats[i].numMinutesOnTimeser.ToString());
					w.WriteLine(game.timeserStats[i].attempts.ToString());
					w.WriteLine(game.timeserStats[i].challenges.ToString());
					w.WriteLine(game.timeserStats[i].finished.ToString());
					w.WriteLine(game.timeserStats[i].skip.ToString());
					
					for (int timesee = 0; timesee < 12; ++timesee)
					{
						w.WriteLine(game.factPairs[i, timesee].attempts.ToString());
						w.WriteLine(game.factPairs[i, timesee].successes.ToString());
						w.WriteLine(game.factPairs[i, timesee].completed.ToString());
					}
				}		
				
				w.WriteLine(game.whichCheckpointReached.ToString());
				w.WriteLine(game.levelLock.ToString());
				w.WriteLine(game.currentWorld.ToString());
				
				w.WriteLine(game.repeat.ToString());
				w.WriteLine(game.repeatTimeser.ToString());	
				for (int i = 0; i < 12; ++i)
				{
					w.WriteLine(game.repeatTimesee[i].ToString());
				}
				
				for (int i = 0; i < 10; ++i)
				{
					w.WriteLine(game.timeserOrder[i].ToString());
				}
				
				w.WriteLine(game.baseAnswerTime.ToString());
				
				w.Close();
			} catch {
				GB.Err(1, "could not save game [" + pathAndFilename + "]");
			}
			
			// Permissions are set even when the write failed.
			ChmodFile(pathAndFilename);
		}
		else
		{
			if (onlineGameID != "quickplay")
			{
				SetGame(onlineGameID, game.EncodeToString());
			}
		}
		
		if (upload && GB.pingHome)
		{
			s_fileIO_script.StartCoroutine("UploadWhenSaved");
		}
	}
	
	/// <summary>
	/// Started by name on the stored instance after a load; it sends the escaped registration key
	/// with mode GameStart and waits for the request without reading the reply.
	/// </summary>
	public IEnumerator UploadWhenLoaded()
	{
		string	pilotIDString = FileIO_script.GetRegistrationKey();
		string	url = "http://www.dorverix.example/PilotIDCheck.php?PilotID=" + WWW.EscapeURL(pilotIDString);
			
		// GameStart = this was a new game for this PilotID
		url += "&mode=GameStart";
			
		WWW getIDCheck = new WWW(url);
		yield return getIDCheck;
	}
	
	public IEnumerator UploadWhenSaved()
	{
		string	pilotIDString = FileIO_script.GetRegistrationKey();
		string	url = "http://www.dorverix.example/PilotIDCheck.php?PilotID=" + WWW.EscapeURL(pilotIDString);
			
		url += "&mode=GameEnd";
		
		// Whole minutes since the last load, truncated, so 150 seconds give 2.
		float getTimeInGame = (Time.time - startGameTime);
		int getInMinutes = (int)(getTimeInGame / 60.0f);
		url += "&LoggedTime=" + WWW.EscapeURL(getInMinutes.ToString());
		
		int	timeser = GetLowestIncompleteTimeser();
		// Maps the lowest unfinished map entry to a Timezer value; numbers outside 2 to 9, 11 and
		// 12 add nothing. When every entry is done, GetLowestIncompleteTimeser returns 2, so the
		// URL carries Timezer=G2s followed by Timezer=Finished.
		switch(timeser)
		{
			case 2: url += "&Timezer=G2s"; break;
			case 3: url += "&Timezer=G3s"; break;
			case 4: url += "&Timezer=G4s"; break;
			case 5: url += "&Timezer=G5s"; break;
			case 6: url += "&Timezer=G6s"; break;
			case 7: url += "&Timezer=G7s"; break;
			case 8: url += "&Timezer=G8s"; break;
			case 9: url += "&Timezer=G9s"; break;
			case 11: url += "&Timezer=G11s"; break;
			case 12: url += "&Timezer=G12s"; break;
		}
		
		if (AreAllTimesersCompleted())
		{
			url += "&Timezer=Finished";
		}
		
		WWW getIDCheck = new WWW(url);
		yield return getIDCheck;
	}
		
	// class/game file handling
	public static void AddNewClass(string name)
	{
		// Creates the class folder under the School path when it is missing, appending the name as
		// given, and sets its permissions in either case.
		if (GB.online) 
		{
			return;
		}
		
		string fullClassName = SavedGamesSchoolDir + name;
		if (!Directory.Exists(fullClassName))
		{
			Directory.CreateDirectory(fullClassName);
		}
		ChmodDir(fullClassName);
	}
		
	public static void RenameClass(string oldName, string newName)
	{
		if (GB.online) 
		{
			return;
		}
		
		string oldFullClassName = SavedGamesSchoolDir + oldName;
		string newFullClassName = SavedGamesSchoolDir + newName;
		// Moves the folder only when no folder already has the new name, so renaming onto an
		// existing class leaves both folders as they are.
		if (!Directory.Exists(newFullClassName))
		{
			Directory.Move(oldFullClassName, newFullClassName);
		}
		ChmodDir(newFullClassName);
	}
	
	public static void DeleteClass(string className)
	{
		if (GB.online) 
		{
			return;
		}
		
		string fullClassName = SavedGamesSchoolDir + className;
		if (Directory.Exists(fullClassName))
		{
			// Deletes each game the class listing returns, then the .DS_Store file that the
			// listing skips, because Directory.Delete without the recursive flag needs an empty
			// folder.
			string[] files = GetClassGameNames(className);
			for (int i = 0; i < files.Length; ++i)
			{
				DeleteClassGame(className, files[i]);
			}
		
			string dsStoreFile = fullClassName + "/.DS_Store";
			if (File.Exists(dsStoreFile))
			{
				File.Delete(dsStoreFile);
			}
			Directory.Delete(fullClassName);
		}
	}
	
	public static string[] GetClassNames()
	{
		// Online, the result is a one-element array whose only entry is null.
		string[] list = new string[1];  
			
		if (GB.online) 
		{ 
			return list;
		}
		
		list = Directory.GetDirectories(SavedGamesSchoolDir);
		for (int i = 0; i < list.Length; ++i)
		{
			// Strips the School path, trailing separator included, so a folder P + "Room5" becomes
			// "Room5"; the names are then sorted.
			list[i] = list[i].Substring(SavedGamesSchoolDir.Length);
		}
		Array.Sort(list);
		return list;
	}
	
	/// <summary>
	/// Makes sure the file exists first, creating a new game with the current options when needed,
	/// and then loads it, so one call both creates and opens a new name.
	/// </summary>
	public static void LoadClassGame(string className, string gameName)
	{
		if (GB.online) 
		{
			return;
		}
		
		CreateAndSaveNewClassGame(className, gameName);
		
		string pathAndFilename = SavedGamesSchoolDir + className + "/" + gameName;
		LoadGame(pathAndFilename);
	}
	
	public static void CreateAndSaveNewClassGame(string className, string gameName)
	{
		if (GB.online) 
		{
			return;
		}
		
		// Only a missing file gets a new game, with its resolution replaced by the values from
		// OptionsSlider_script; an existing file is left as it is apart from its permissions.
		string pathAndFilename = SavedGamesSchoolDir + className + "/" + gameName;
		if (!File.Exists(pathAndFilename))
		{
			GameFileContents newGame = new GameFileContents(gameName);
			newGame.options					= GetCurrentOptions();
			int adjustedResX, adjustedResY;
			OptionsSlider_script.GetListedResolutionClosestToActual(out adjustedResX, out adjustedResY);
			newGame.options.resX			= adjustedResX;
			newGame.options.resY			= adjustedResY;
			SaveGame(pathAndFilename, newGame);
		}
		ChmodFile(pathAndFilename);
	}
	
	public static void DeleteClassGame(string className, string gameName)
	{
		if (GB.online) 
		{
			return;
		}
		
		string pathAndFilename = SavedGamesSchoolDir + className + "/" + gameName;
		if (File.Exists(pathAndFilename))
		{
			File.Delete(pathAndFilename);
		}
	}
	
	public static string[] GetClassGameNames(string className)
	{
		// Online, the result is a one-element array holding null; offline, a missing class folder
		// makes Directory.GetFiles throw.
		string[] list = new string[1]; 
		
		if (GB.online) 
		{ 
			return list;
		}
		
		
		string pathAndFilename = SavedGamesSchoolDir + className;
		list = Directory.GetFiles(pathAndFilename);
		ArrayList arrayListList = new ArrayList();
		for (int i = 0; i < list.Length; ++i)
		{
			// Cuts the folder path plus one separator character to leave the bare file name, and
			// skips .DS_Store.
			if (list[i].Substring(pathAndFilename.Length+1)==".DS_Store"){continue;}
			// The two-argument Substring takes the rest of the string, the same text the check
			// above compared.
			arrayListList.Add(list[i].Substring(pathAndFilename.Length+1, (list[i].Length - pathAndFilename.Length - 1)));
		}
		arrayListList.Sort();
		
		string[] strList = new string[arrayListList.Count];
		for (int i = 0; i < arrayListList.Count; ++i)
		{
			strList[i] = (string)(arrayListList[i]);
		}
		return strList;
	}
	
	// home game file handling
	public static void PopulateSavedHomeGamesList()
	{
		if (GB.online) 
		{
			return;
		}

		// Home games use five fixed slots named hm0.txt to hm4.txt; an empty slot gets an empty
		// label.
		for (int i = 0; i < 5; ++i)
		{
			string pathAndFilename = SavedGamesHomeDir + "hm" + i + ".txt";
			string gameName = "";
			if (File.Exists(pathAndFilename))
			{
				gameName = ReadJustTheGameName(pathAndFilename);
			}
			ShellControl_script.SavedGamesFinalText[i].guiText.text = gameName;
		}
	}
	
	public static bool AllSlotsFull()
	{
		if (GB.online) 
		{
			return false;
		}
		
		// True only when all five slot files exist.
		bool foundOpen = false;
		for (int i = 0; i < 5; ++i)
		{
			string pathAndFilename = SavedGamesHomeDir + "hm" + i + ".txt";
			if (!File.Exists(pathAndFilename))
			{
				foundOpen = true;
			}
		}
		return !foundOpen;
	}
	
	public static int FindNextOpenSlot()
	{
		if (GB.online) 
		{
			return 0;
		}
		
		// Returns the lowest missing slot index, or -1 when all five are taken.
		for (int i = 0; i < 5; ++i)
		{
			string pathAndFilename = SavedGamesHomeDir + "hm" + i + ".txt";
			if (!File.Exists(pathAndFilename))
			{
				return i;
			}
		}
		return -1;
	}
	
	public static void DeleteHomeGame(int slotIdx)
	{
		if (GB.online) 
		{
			return;
		}
		
		// Slot indexes outside 0..4 are ignored without error.
		if ((slotIdx < 0) || (slotIdx > 4))
		{
			return;
		}
		
		string pathAndFilename = SavedGamesHomeDir + "hm" + slotIdx + ".txt";
		if (File.Exists(pathAndFilename))
		{
			File.Delete(pathAndFilename);
		}
	}
	
	public static void SaveNewHomeGame(int slotIdx, string name)
	{
		if (GB.online) 
		{
			return;
		}
		
		if ((slotIdx < 0) || (slotIdx > 4))
		{
			return;
		}
		
		// Overwrites any game already in the slot with a new one that takes the current options
		// and a resolution from OptionsSlider_script.
		string pathAndFilename = SavedGamesHomeDir + "hm" + slotIdx + ".txt";
		GameFileContents newGame = new GameFileContents(name);
		newGame.options				= GetCurrentOptions();
		int adjustedResX, adjustedResY;
		OptionsSlider_script.GetListedResolutionClosestToActual(out adjustedResX, out adjustedResY);
		newGame.options.resX		= adjustedResX;
		newGame.options.resY		= adjustedResY;
		SaveGame(pathAndFilename, newGame);
		ChmodFile(pathAndFilename);
	}
	
	public static void LoadHomeGame(int slotIdx)
	{
		if (GB.online) 
		{
			// Online, no file is read and the slot is ignored: an in-memory game named "web game"
			// with window set to 1 is created instead.
			currentGame = new GameFileContents("web game");
			currentGame.options.window = 1;
			return;
		}
		
		if ((slotIdx < 0) || (slotIdx > 4))
		{
			return;
		}
		
		string pathAndFilename = SavedGamesHomeDir + "hm" + slotIdx + ".txt";
		LoadGame(pathAndFilename);
	}
		
	// error output
	public static void ErrOut(string message)
	{
		if (GB.online) 
		{
			return;
		}
		
		// Appends to the status file, which SynchronousAwake empties on each start, so ErrorFile
		// must already be set.
		StreamWriter st = File.AppendText(ErrorFile);
		st.WriteLine(message);
		st.Close();
		
		ChmodFile(ErrorFile);
	}
	
	// mahcine permissions handling
	public static void Chmod()
	{
		if (GB.online) 
		{
			return;
		}
		
		// On the Mac player or editor this starts a chmod process without waiting for it, so
		// permissions may change after the call returns. Chmod applies 775 recursively to the save
		// root, ChmodDir applies 777 to one folder and ChmodFile applies 666 to one file; on other
		// platforms all three do nothing.
		if ((Application.platform == RuntimePlatform.OSXPlayer) || (Application.platform == RuntimePlatform.OSXEditor))
		{
			System.Diagnostics.Process.Start("chmod", " -R 775 \"" + EscapeChmodArg(macSaveDir) + "\"");
		}
	}
	
	public static void ChmodDir(string dir)
	{
		if (GB.online) 
		{
			return;
		}
		
		if ((Application.platform == RuntimePlatform.OSXPlayer) || (Application.platform == RuntimePlatform.OSXEditor))
		{
			System.Diagnostics.Process.Start("chmod", " 777 \"" + EscapeChmodArg(dir) + "\"");
		}
	}
	
	public static void ChmodFile(string file)
	{
		if (GB.online) 
		{
			return;
		}
		
		if ((Application.platform == RuntimePlatform.OSXPlayer) || (Application.platform == RuntimePlatform.OSXEditor))
		{
			System.Diagnostics.Process.Start("chmod", " 666 \"" + EscapeChmodArg(file) + "\"");
		}
	}
	
	// keep a path inside its quotes on the chmod command line
	private static string EscapeChmodArg(string arg)
	{
		// Backslashes are doubled before quotes are escaped, because the other order would double
		// the backslash just added for a quote. Example: a"b becomes a\"b, and null gives an empty
		// argument.
		if (arg == null) { return ""; }
		return arg.Replace("\\", "\\\\").Replace("\"", "\\\"");
	}
		
	// check for SchoolOptions file
	public static bool CanStudentsCreateGames()
	{
		if (GB.online) 
		{
			return false;
		}
		
		// A missing options file means students may create games.
		string adminOptionsPathAndFilename = SavedGamesSchoolDir + "SchoolOptions.txt";
		if (!File.Exists(adminOptionsPathAndFilename))
		{
			return true;
		}
			
		bool	mayCreateNewGame = true;
		
		// read the SchoolOptions file
		try {
			StreamReader r = File.OpenText(adminOptionsPathAndFilename);
			
			// version id
			string	version = r.ReadLine();
			
			if (version == "TAAdminOptionsVersion0x0002")
			{
				string	options = r.ReadLine();
				int lastIdx = options.Length;
				if (options[lastIdx-2] == '0')
				{
					mayCreateNewGame = false;
				}
			}
			r.Close();
		} catch {
			GB.Err(1, "could not open [" + adminOptionsPathAndFilename + "]");
		}
		
		return mayCreateNewGame;

		
	}
	
	
	// get the registration key
	public static string GetRegistrationKey()
	{
		// online version returns a fake registration key
		if (GB.online)
		{
			// Fake registration key for online 
			return "000000000";
		}
		
		// Bytes 6 to 15 of the utility data hold the key, one character per byte. Zero bytes
		// before the first nonzero byte become '0', and zero bytes after it are dropped. Example:
		// the bytes 0, 0, '4', '7' and then zeros give "0047"; with fewer than 16 bytes the key is
		// empty.
		byte[] data;
		LoadUtilData(out data);
		
		string	key = "";
		bool	nonZeroHit = false;
		if (data.Length >= 16)
		{
			for (int i = 6; i < 16; ++i)
			{
				char c = (char)data[i];
				if (c == 0)
				{
					if (nonZeroHit == false)
					{
						key += '0';
					}
				}
				else
				{
					key += c;
					nonZeroHit = true;
				}
			}
		}
		
		return key;
	}

	
	// set the registration key
	public static void SetRegistrationKey(string key)
	{
		if (GB.online) 
		{
			return;
		}
		
		// basic sanity check
		if (key.Length != 10)
		{
			return;
		}
		
		byte[] data;
		LoadUtilData(out data);
		
		if (data.Length >= 16)
		{
			// Each of the ten characters is cut to one byte and written at offsets 6 to 15, and
			// the other bytes are kept. If the read failed, the buffer is 16 zero bytes, so the
			// saved file holds the key and zeros elsewhere.
			for (int i = 0; i < 10; ++i)
			{
				data[i + 6] = (byte)key[i];
			}
		}
		
		SaveUtilData(data);
	}
	
	
	// return the version option set on file
	public static int GetVersionOptionOnFile()
	{
		if (GB.online) 
		{
			return 0;
		}
		
		byte[] data;
		LoadUtilData(out data);
		
		// The version option is bit 0 of byte 0.
		if ((data[0] & 1) == 0) { return 0; }
		return 1;
	}
	
	
	// set the version option on file
	public static void SetVersionOptionOnFile(int i)
	{
		if (GB.online) 
		{
			return;
		}
		
		byte[] data;
		LoadUtilData(out data);
		
		// Only bit 0 changes: masking with 254 clears it and ORing with 1 sets it, so bit 1 and
		// the rest survive.
		if (i == 0)
		{
			data[0] &= 254;
		}
		else
		{
			data[0] |= 1;
		}
		
		SaveUtilData(data);
	}
	
	
	// return the ping mode option set on file
	public static int GetPingModeOnFile()
	{
		if (GB.online)
		{
			return 0;
		}
		
		byte[] data;
		LoadUtilData(out data);
		
		// The ping mode is bit 1 of byte 0.
		if ((data[0] & 2) == 0) { return 0; }
		return 1;
	}
	
	
	// return whether the expiration date has passed
	public static bool IsExpirationDatePassed()
	{
		// Expiry means fewer than zero days remain, so 0 days still count as not passed.
		if (DemoDaysRemaining() < 0)
		{
			return true;
		}
		return false;
	}
		
	
	// return the total number of days allotted in demo mode
	public static int TotalDemoDays()
	{
		if (GB.online)
		{
			return 0;
		}
		
		byte[] data;
		LoadUtilData(out data);
		
		// Bytes 4 and 5 hold the total as a little-endian 16-bit number, so data[4]=44 and
		// data[5]=1 give 300. The value 30 applies only when fewer than 16 bytes were read; a
		// failed read yields 16 zero bytes and therefore 0.
		int itotal = 30;
		if (data.Length >= 16)
		{
			itotal = ((data[5] * 256) + data[4]);
		}
		
		return itotal;
	}
	
	
	// return the number of days remaining in demo mode
	public static int DemoDaysRemaining()
	{	
		if (GB.online)
		{
			// Online, quickplay and free games report -1, which IsExpirationDatePassed treats as
			// expired, and permanent games report 1.
			if (onlineGameID == "quickplay") {return -1;}
			
			if (onlineGameType == "free")
			{
				return -1;
			}
			
			if (onlineGameType == "permanent")
			{
				return 1;
			}
			
			// Only the demo, paid and unknown types reach this server query.
			string expirationNumber = GetExpirationDate(onlineGameID);
			
			if (onlineGameID == "BB01NOIP90670655120081211T152511879Z")
			{
				FileIO_script.UploadDebugInfo(new string[]{"expirationNumber", "utcNow"}, new string[]{expirationNumber, System.DateTime.UtcNow.ToString()});
			}

			// Completely unknown, treat as unpaid but let the student play the game
			if ((expirationNumber == "") || (expirationNumber == "0"))
			{
				return 1;
			}
			
			// Never expires
			if (expirationNumber == "never")
			{
				return 2;
			}
			
			// Convert from string to double
			double expireIn = 0;
			// Only FormatException is caught here; unparsable text leaves expireIn at 0 and so
			// takes the unknown path below.
			try
			{
				expireIn = (double)(System.Convert.ToDouble(expirationNumber));
			}
			catch (System.FormatException)
			{
			}
			
			// Expiration date unknown, treat as unpaid but let the student play the game
			if (expireIn == 0)
			{
				return 1;
			}
			
			// Compute timespan
			System.DateTime epochDateTime = new System.DateTime(1970, 1, 1, 0, 0, 0);

			// The server value is read as seconds since the Unix epoch in UTC. TimeSpan.Days
			// truncates toward zero, so an expiry 36 hours ahead gives 1 and one 12 hours past
			// gives 0, which is still not passed.
			System.DateTime then         = epochDateTime.AddSeconds(expireIn);
			System.TimeSpan span         = then.Subtract(System.DateTime.UtcNow);
			
			
			if (onlineGameID == "BB01NOIP90670655120081211T152511879Z")
			{
				FileIO_script.UploadDebugInfo(new string[]{"spanDays"}, new string[]{span.Days.ToString()});
			}

			
			return span.Days;
		}
		
		// Offline, the result is the allotted days minus the days since install; for example, 30
		// and 31 give -1, which counts as expired.
		return TotalDemoDays() - FileIO_script.DaysSinceInstall();
	}
	
	
	// return the number of days since installing
	public static int DaysSinceInstall()
	{
		if (GB.online)
		{
			return 0;
		}
		
		byte[] data;
		LoadUtilData(out data);
		
		// Bytes 1, 2 and 3 hold the month, the day and the year counted from 2000; when all three
		// are zero, the result is 10000 days.
		if ((data[1] == 0) && (data[2] == 0) && (data[3] == 0))
		{
			return 10000;
		}
		
		System.DateTime installDay = new System.DateTime(2000 + data[3], data[1], data[2]);
		return (int)((System.DateTime.Today - installDay).Days);
	}

	
	// save / load utility functions
	protected static void SaveUtilData(byte[] data)
	{
		if (GB.online)
		{
			return;
		}
		
		try {
			// FileMode.OpenOrCreate does not truncate, so the bytes overwrite the start of any
			// existing file and anything beyond them stays.
			System.IO.FileStream fs = new System.IO.FileStream(SaveDir + "UtilData.bin", System.IO.FileMode.OpenOrCreate); 
			BinaryWriter fileWriter = new BinaryWriter(fs);
			fileWriter.Write(data);
			fileWriter.Close();
			fs.Close();
		} catch {
			GB.Err(1, "could not write to UtilData.bin");
		}

	}
	protected static void LoadUtilData(out byte[] data)
	{	
		// Starts with 16 zero bytes so callers get a full buffer when the file cannot be opened; a
		// successful read returns up to 16 bytes, fewer when the file is shorter, which is why the
		// key and day-count helpers check Length.
		data = new byte[16];
		
		if (GB.online)
		{
			return;
		}
		
		try {
			System.IO.FileStream fs = new System.IO.FileStream(SaveDir + "UtilData.bin", System.IO.FileMode.Open);
			BinaryReader fileReader = new BinaryReader(fs);
			data = fileReader.ReadBytes(16);
			fileReader.Close();
			fs.Close();
		} catch {
			GB.Err(1, "could not read from UtilData.bin");
		}
	}
}
