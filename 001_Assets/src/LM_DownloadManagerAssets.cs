using System;
using UnityEngine;

/// <summary>
/// Reads the first fileSize bytes of a file on a worker thread that the constructor starts at once.
/// The caller polls IsDone, takes data once it reports true, then calls CleanUp to join the thread.
/// </summary>
class LoadFromFileUsingThread
{
	// PUBLIC
	public byte[]							data;

	// PRIVATE
	private bool							done;
	/// <summary>
	/// Guards done, which the worker thread writes and the polling thread reads.
	/// </summary>
	private readonly object					varLock = new object();

	private System.Threading.ThreadStart	job;
	private System.Threading.Thread			thread;
	private string							filename;
	/// <summary>
	/// Number of bytes requested from the start of the file.
	/// </summary>
	private int								fileSize;
	
  
	/// <summary>
	/// The thread starts before the constructor returns, so filename and fileSize must already be
	/// assigned, as they are here. If creating or starting the thread throws, the error is logged
	/// and done is never set, so IsDone keeps returning false.
	/// </summary>
	public LoadFromFileUsingThread(string _filename, int _fileSize)
	{
		filename = _filename;
		fileSize = _fileSize;
		
		// Must be false before Start, since DoJob may set it true at any moment after the thread
		// begins.
		done = false;
		
		try {
			job = new System.Threading.ThreadStart(DoJob);
			thread = new System.Threading.Thread(job);
			thread.Start();
		} catch (Exception e) {
			LM_ErrorManager.Error(
				"LM_DownloadManager",
				"in LoadFromFileUsingThread, new ThreadStart(DoJob) failed with exception " + e.ToString()
				);
		}
	}

	/// <summary>
	/// Copies the flag inside the lock and returns the copy, so the answer reflects the worker's
	/// latest write.
	/// </summary>
	public bool IsDone()
	{
		bool isDone=false;
		
		lock (varLock) {
			isDone = done;
		}

		return isDone;
	}

	/// <summary>
	/// Join blocks the calling thread until DoJob returns, so calling this before IsDone reports
	/// true stalls the caller until the read ends. Clearing thread makes a second call do nothing.
	/// </summary>
	public void CleanUp()
	{
		if (thread != null) {
			thread.Join();
		}
		thread = null;
	}

	/// <summary>
	/// Runs on the worker thread. FileMode.Open throws when the file is missing, and that is caught
	/// and logged. Done still ends up true, so a poller sees completion on failure too and must
	/// then check data for null.
	/// </summary>
	private void DoJob()
	{
		System.IO.FileStream fs;
		System.IO.BinaryReader					binFile;
		
		try {
			fs = new System.IO.FileStream(filename, System.IO.FileMode.Open);
			binFile = new System.IO.BinaryReader(fs);	
			data = binFile.ReadBytes(fileSize);
			binFile.Close();
			fs.Close();
		} catch {
			LM_ErrorManager.Error(
				"LM_DownloadManager",
				"in LoadFromFileUsingThread, new FileStream(" + filename + ") failed"
				);
		}

		// Set last and under the lock, so a thread that sees done true through IsDone also sees
		// the earlier assignment to data.
		lock (varLock) {
			done = true;
		}
	}
}


/// <summary>
/// Lists the asset bundles, fixes the order in which they are fetched, and maps each one to its
/// bundle file name.
/// </summary>
class LM_DownloadManagerAssetList
{
	/// <summary>
	/// NONE is 0 and LAST follows the final asset, so the real values lie between them. A new asset
	/// needs an entry before LAST and a case in GetAssetFilename, or it gets an empty filename and
	/// a warning.
	/// </summary>
	public enum AssetsEnum {
		NONE=0,

		SCRATCH,
		CELL,
		
		DUNGEON1,
		DUNGEON2,
		DUNGEON3,
		DUNGEON4,
		DUNGEON5,
		
		MACHINE1,
		MACHINE2,
		MACHINE3,
		MACHINE4,
		MACHINE5,
		
		LAVA1,
		LAVA2,
		LAVA3,
		LAVA4,
		LAVA5,
		
		RUINS1,
		RUINS2,
		RUINS3,
		RUINS4,
		RUINS5,
		
		DESERT1,
		DESERT2,
		DESERT3,
		DESERT4,
		DESERT5,
		
		ATLANTIS1,
		ATLANTIS2,
		ATLANTIS3,
		ATLANTIS4,
		ATLANTIS5,
		
		SWAMP1,
		SWAMP2,
		SWAMP3,
		SWAMP4,
		SWAMP5,
		
		TECH1,
		TECH2,
		TECH3,
		TECH4,
		TECH5,
		
		SKEET1,
		SKEET2,
		SKEET3,
		SKEET4,
		SKEET5,
		
		ARENA1,
		ARENA2,
		ARENA3,
		ARENA4,
		ARENA5,
		
		LOBBY,
		WHACKAMOLE,
		DIGDUG,
		STOMACH,
		DODGEBALL,
		TRON,
		LAB,
		RECYCLER,
		ENDGAME,
		PRESPLASH1,
		PRESPLASH2,
		PRESPLASH3a,
		PRESPLASH3b,
		
		FONT_TA_FULL,
		FONT_TA_HALF,
		FONT_COMICSANSB12,
		FONT_ARIALNB16,
		FONT_ARIALNB24,
		FONT_ARIALNB32,
		FONT_ARIALNB48,
		
		FONT_TA_FULL_WIDTHS,
		FONT_TA_HALF_WIDTHS,
		FONT_COMICSANSB12_WIDTHS,
		FONT_ARIALNB16_WIDTHS,
		FONT_ARIALNB24_WIDTHS,
		FONT_ARIALNB32_WIDTHS,
		FONT_ARIALNB48_WIDTHS,

		/// <summary>
		/// Sentinel with no asset behind it. Passing it to GetAssetFilename returns an empty string
		/// and logs a warning.
		/// </summary>
		LAST
	}
	
	/// <summary>
	/// Fetch order: the four splash textures first, then the TA full font and its widths, then the
	/// scratch and cell bundles. Each remaining font comes next, followed by its widths entry, and
	/// then the level and minigame prefabs in theme groups.
	/// </summary>
	public static AssetsEnum[] assetDownloadOrder = {
		AssetsEnum.PRESPLASH1,
		AssetsEnum.PRESPLASH2,
		AssetsEnum.PRESPLASH3a,
		AssetsEnum.PRESPLASH3b,
		AssetsEnum.FONT_TA_FULL,
		AssetsEnum.FONT_TA_FULL_WIDTHS,
		AssetsEnum.SCRATCH,
		AssetsEnum.CELL,
		AssetsEnum.FONT_TA_HALF,
		AssetsEnum.FONT_TA_HALF_WIDTHS,
		AssetsEnum.FONT_COMICSANSB12,
		AssetsEnum.FONT_COMICSANSB12_WIDTHS,
		AssetsEnum.FONT_ARIALNB16,
		AssetsEnum.FONT_ARIALNB16_WIDTHS,
		AssetsEnum.FONT_ARIALNB24,
		AssetsEnum.FONT_ARIALNB24_WIDTHS,
		AssetsEnum.FONT_ARIALNB32,
		AssetsEnum.FONT_ARIALNB32_WIDTHS,
		AssetsEnum.FONT_ARIALNB48,
		AssetsEnum.FONT_ARIALNB48_WIDTHS,
		AssetsEnum.DUNGEON1,
		AssetsEnum.DUNGEON2,
		AssetsEnum.DUNGEON3,
		AssetsEnum.DUNGEON4,
		AssetsEnum.DUNGEON5,
		AssetsEnum.LOBBY,
		AssetsEnum.WHACKAMOLE,
		AssetsEnum.RECYCLER,
		AssetsEnum.MACHINE1,
		AssetsEnum.MACHINE2,
		AssetsEnum.MACHINE3,
		AssetsEnum.MACHINE4,
		AssetsEnum.MACHINE5,
		AssetsEnum.DIGDUG,
		AssetsEnum.STOMACH,
		AssetsEnum.LAVA1,
		AssetsEnum.LAVA2,
		AssetsEnum.LAVA3,
		AssetsEnum.LAVA4,
		AssetsEnum.LAVA5,
		AssetsEnum.DODGEBALL,
		AssetsEnum.TRON,
		AssetsEnum.LAB,
		AssetsEnum.ENDGAME,
		AssetsEnum.RUINS1,
		AssetsEnum.RUINS2,
		AssetsEnum.RUINS3,
		AssetsEnum.RUINS4,
		AssetsEnum.RUINS5,
		AssetsEnum.ATLANTIS1,
		AssetsEnum.ATLANTIS2,
		AssetsEnum.ATLANTIS3,
		AssetsEnum.ATLANTIS4,
		AssetsEnum.ATLANTIS5,
		AssetsEnum.SWAMP1,
		AssetsEnum.SWAMP2,
		AssetsEnum.SWAMP3,
		AssetsEnum.SWAMP4,
		AssetsEnum.SWAMP5,
		AssetsEnum.TECH1,
		AssetsEnum.TECH2,
		AssetsEnum.TECH3,
		AssetsEnum.TECH4,
		AssetsEnum.TECH5,
		AssetsEnum.SKEET1,
		AssetsEnum.SKEET2,
		AssetsEnum.SKEET3,
		AssetsEnum.SKEET4,
		AssetsEnum.SKEET5,
		AssetsEnum.ARENA1,
		AssetsEnum.ARENA2,
		AssetsEnum.ARENA3,
		AssetsEnum.ARENA4,
		AssetsEnum.ARENA5,
	};

	/// <summary>
	/// Maps an asset to its bundle file name through the switch. For example, DUNGEON3 gives
	/// "Dungeon3Prefab.assetbundle" and FONT_ARIALNB16_WIDTHS gives
	/// "Font_ArialNB16_Widths_V1.assetbundle". Prefab names carry no version suffix, while splash
	/// and font names end in _V1.
	/// </summary>
	public static string GetAssetFilename(AssetsEnum asset)
	{
		// Stays empty when no case matches, which is how an unmapped value such as LAST is
		// detected below.
		string filename = "";
		switch (asset) {
			// NONE maps to the literal "None" rather than an empty name, so it does not trigger
			// the warning.
			case AssetsEnum.NONE					: filename = "None"; break;
			
			case AssetsEnum.SCRATCH					: filename = "ScratchWrapperPrefab.assetbundle"; break;
			case AssetsEnum.CELL					: filename = "CellPrefab.assetbundle"; break;
			
			case AssetsEnum.DUNGEON1				: filename = "Dungeon1Prefab.assetbundle"; break;
			case AssetsEnum.DUNGEON2				: filename = "Dungeon2Prefab.assetbundle"; break;
			case AssetsEnum.DUNGEON3				: filename = "Dungeon3Prefab.assetbundle"; break;
			case AssetsEnum.DUNGEON4				: filename = "Dungeon4Prefab.assetbundle"; break;
			case AssetsEnum.DUNGEON5				: filename = "Dungeon5Prefab.assetbundle"; break;
			
			case AssetsEnum.MACHINE1				: filename = "Machine1Prefab.assetbundle"; break;
			case AssetsEnum.MACHINE2				: filename = "Machine2Prefab.assetbundle"; break;
			case AssetsEnum.MACHINE3				: filename = "Machine3Prefab.assetbundle"; break;
			case AssetsEnum.MACHINE4				: filename = "Machine4Prefab.assetbundle"; break;
			case AssetsEnum.MACHINE5				: filename = "Machine5Prefab.assetbundle"; break;
			
			case AssetsEnum.LAVA1					: filename = "Lava1Prefab.assetbundle"; break;
			case AssetsEnum.LAVA2					: filename = "Lava2Prefab.assetbundle"; break;
			case AssetsEnum.LAVA3					: filename = "Lava3Prefab.assetbundle"; break;
			case AssetsEnum.LAVA4					: filename = "Lava4Prefab.assetbundle"; break;
			case AssetsEnum.LAVA5					: filename = "Lava5Prefab.assetbundle"; break;
			
			case AssetsEnum.RUINS1					: filename = "Ruins1Prefab.assetbundle"; break;
			case AssetsEnum.RUINS2					: filename = "Ruins2Prefab.assetbundle"; break;
			case AssetsEnum.RUINS3					: filename = "Ruins3Prefab.assetbundle"; break;
			case AssetsEnum.RUINS4					: filename = "Ruins4Prefab.assetbundle"; break;
			case AssetsEnum.RUINS5					: filename = "Ruins5Prefab.assetbundle"; break;
			
			case AssetsEnum.DESERT1					: filename = "Desert1Prefab.assetbundle"; break;
			case AssetsEnum.DESERT2					: filename = "Desert2Prefab.assetbundle"; break;
			case AssetsEnum.DESERT3					: filename = "Desert3Prefab.assetbundle"; break;
			case AssetsEnum.DESERT4					: filename = "Desert4Prefab.assetbundle"; break;
			case AssetsEnum.DESERT5					: filename = "Desert5Prefab.assetbundle"; break;
			
			case AssetsEnum.ATLANTIS1				: filename = "Atlantis1Prefab.assetbundle"; break;
			case AssetsEnum.ATLANTIS2				: filename = "Atlantis2Prefab.assetbundle"; break;
			case AssetsEnum.ATLANTIS3				: filename = "Atlantis3Prefab.assetbundle"; break;
			case AssetsEnum.ATLANTIS4				: filename = "Atlantis4Prefab.assetbundle"; break;
			case AssetsEnum.ATLANTIS5				: filename = "Atlantis5Prefab.assetbundle"; break;
			
			case AssetsEnum.SWAMP1					: filename = "Swamp1Prefab.assetbundle"; break;
			case AssetsEnum.SWAMP2					: filename = "Swamp2Prefab.assetbundle"; break;
			case AssetsEnum.SWAMP3					: filename = "Swamp3Prefab.assetbundle"; break;
			case AssetsEnum.SWAMP4					: filename = "Swamp4Prefab.assetbundle"; break;
			case AssetsEnum.SWAMP5					: filename = "Swamp5Prefab.assetbundle"; break;
			
			case AssetsEnum.TECH1					: filename = "Tech1Prefab.assetbundle"; break;
			case AssetsEnum.TECH2					: filename = "Tech2Prefab.assetbundle"; break;
			case AssetsEnum.TECH3					: filename = "Tech3Prefab.assetbundle"; break;
			case AssetsEnum.TECH4					: filename = "Tech4Prefab.assetbundle"; break;
			case AssetsEnum.TECH5					: filename = "Tech5Prefab.assetbundle"; break;
			
			case AssetsEnum.SKEET1					: filename = "Skeet1Prefab.assetbundle"; break;
			case AssetsEnum.SKEET2					: filename = "Skeet2Prefab.assetbundle"; break;
			case AssetsEnum.SKEET3					: filename = "Skeet3Prefab.assetbundle"; break;
			case AssetsEnum.SKEET4					: filename = "Skeet4Prefab.assetbundle"; break;
			case AssetsEnum.SKEET5					: filename = "Skeet5Prefab.assetbundle"; break;
			
			case AssetsEnum.ARENA1					: filename = "Arena1Prefab.assetbundle"; break;
			case AssetsEnum.ARENA2					: filename = "Arena2Prefab.assetbundle"; break;
			case AssetsEnum.ARENA3					: filename = "Arena3Prefab.assetbundle"; break;
			case AssetsEnum.ARENA4					: filename = "Arena4Prefab.assetbundle"; break;
			case AssetsEnum.ARENA5					: filename = "Arena5Prefab.assetbundle"; break;
			
			case AssetsEnum.LOBBY					: filename = "LobbyPrefab.assetbundle"; break;
			case AssetsEnum.WHACKAMOLE				: filename = "WhackamolePrefab.assetbundle"; break;
			case AssetsEnum.DIGDUG					: filename = "DigdugPrefab.assetbundle"; break;
			case AssetsEnum.STOMACH					: filename = "StomachPrefab.assetbundle"; break;
			case AssetsEnum.DODGEBALL				: filename = "DodgeballPrefab.assetbundle"; break;
			case AssetsEnum.TRON					: filename = "TronPrefab.assetbundle"; break;
			case AssetsEnum.LAB						: filename = "LabPrefab.assetbundle"; break;
			case AssetsEnum.RECYCLER				: filename = "RecyclerPrefab.assetbundle"; break;
			case AssetsEnum.ENDGAME					: filename = "EndgamePrefab.assetbundle"; break;

			case AssetsEnum.PRESPLASH1				: filename = "Presplash1Texture_V1.assetbundle"; break;
			case AssetsEnum.PRESPLASH2				: filename = "Presplash2Texture_V1.assetbundle"; break;
			case AssetsEnum.PRESPLASH3a				: filename = "Presplash3aTexture_V1.assetbundle"; break;
			case AssetsEnum.PRESPLASH3b				: filename = "Presplash3bTexture_V1.assetbundle"; break;
			
			case AssetsEnum.FONT_TA_FULL			: filename = "Font_TA_Full_V1.assetbundle"; break;
			case AssetsEnum.FONT_TA_HALF			: filename = "Font_TA_Half_V1.assetbundle"; break;
			case AssetsEnum.FONT_COMICSANSB12		: filename = "Font_ComicSansB12_V1.assetbundle"; break;
			case AssetsEnum.FONT_ARIALNB16			: filename = "Font_ArialNB16_V1.assetbundle"; break;
			case AssetsEnum.FONT_ARIALNB24			: filename = "Font_ArialNB24_V1.assetbundle"; break;
			case AssetsEnum.FONT_ARIALNB32			: filename = "Font_ArialNB32_V1.assetbundle"; break;
			case AssetsEnum.FONT_ARIALNB48			: filename = "Font_ArialNB48_V1.assetbundle"; break;
			
			case AssetsEnum.FONT_TA_FULL_WIDTHS			: filename = "Font_TA_Full_Widths_V1.assetbundle"; break;
			case AssetsEnum.FONT_TA_HALF_WIDTHS			: filename = "Font_TA_Half_Widths_V1.assetbundle"; break;
			case AssetsEnum.FONT_COMICSANSB12_WIDTHS	: filename = "Font_ComicSansB12_Widths_V1.assetbundle"; break;
			case AssetsEnum.FONT_ARIALNB16_WIDTHS		: filename = "Font_ArialNB16_Widths_V1.assetbundle"; break;
			case AssetsEnum.FONT_ARIALNB24_WIDTHS		: filename = "Font_ArialNB24_Widths_V1.assetbundle"; break;
			case AssetsEnum.FONT_ARIALNB32_WIDTHS		: filename = "Font_ArialNB32_Widths_V1.assetbundle"; break;
			case AssetsEnum.FONT_ARIALNB48_WIDTHS		: filename = "Font_ArialNB48_Widths_V1.assetbundle"; break;
		}
		
		// Only logs a warning; the empty name is still returned, so callers must handle it.
		if (filename == "") {
			LM_ErrorManager.Warning(
				"LM_DownloadManagerAssetList",
				"filename not found for " + asset.ToString()
				);
		}

		return filename;
	}
}

/// <summary>
/// Static slots for the loaded splash textures, font textures and font width text assets, shared
/// across the program; Restart empties them.
/// </summary>
class LM_AssetShelf
{
	public static Texture2D			textureSplash1;
	public static Texture2D			textureSplash2;
	public static Texture2D			textureSplash3a;
	public static Texture2D			textureSplash3b;
	
	/// <summary>
	/// One texture per font, paired by name with a width text asset further down.
	/// </summary>
	public static Texture2D			textureFontTAFull;
	public static Texture2D			textureFontTAHalf;
	public static Texture2D			textureFontComicSansB12;
	public static Texture2D			textureFontArialNB16;
	public static Texture2D			textureFontArialNB24;
	public static Texture2D			textureFontArialNB32;
	public static Texture2D			textureFontArialNB48;
	
	/// <summary>
	/// One text asset per font texture above, matching the _WIDTHS enum values.
	/// </summary>
	public static TextAsset			textFontTAFullWidths;
	public static TextAsset			textFontTAHalfWidths;
	public static TextAsset			textFontComicSansB12Widths;
	public static TextAsset			textFontArialNB16Widths;
	public static TextAsset			textFontArialNB24Widths;
	public static TextAsset			textFontArialNB32Widths;
	public static TextAsset			textFontArialNB48Widths;
	
	/// <summary>
	/// Drops the references by setting each field to null. It does not call Destroy on the Unity
	/// objects themselves.
	/// </summary>
	public static void Restart()
	{
		textureSplash1					= null;
		textureSplash2					= null;
		textureSplash3a					= null;
		textureSplash3b					= null;
		
		textureFontTAFull				= null;
		textureFontTAHalf				= null;
		textureFontComicSansB12			= null;
		textureFontArialNB16			= null;
		textureFontArialNB24			= null;
		textureFontArialNB32			= null;
		textureFontArialNB48			= null;
		
		textFontTAFullWidths			= null;
		textFontTAHalfWidths			= null;
		textFontComicSansB12Widths		= null;
		textFontArialNB16Widths			= null;
		textFontArialNB24Widths			= null;
		textFontArialNB32Widths			= null;
		textFontArialNB48Widths			= null;
	}
}
