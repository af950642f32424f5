/*
 * Derives from save progress the basket scene to load and the battle indices used there.
 * GetBasketName prefixes the world name to the checkpoint marker, or returns Cell at marker 0, and
 * repeat mode swaps in the repeat marker. As side effects it sets the static currentBasket and the
 * mirror-camera flag, then flushes the current game.
 */
using UnityEngine;

public class LevelControl_script : MonoBehaviour {

	public static int currentBasket;
	public static string nameNull = "Null";
	public static string nameShell = "Shell";
	public static string nameCell = "Cell";
	public static string nameDungeon = "Dungeon";
	public static string nameMachine = "Machine";
	public static string nameLava = "Lava";
	public static int[] timeseeOrder = new int[] {4, 10, 2, 6, 5, 11, 8, 7, 1, 9, 12, 3};
	
	/// <summary>
	/// Row per basket; the rows are timeseeOrder split into threes.
	/// </summary>
	public static int[,] timeseeOrderbyBasket = new int[,] { {4, 10, 2}, {6, 5, 11}, {8, 7, 1}, {9, 12, 3} };
	
	public static string GetBasketName()
	{
		// The debug start world returns before the mirror flag is set or the game is flushed.
		if (GB.debugBuild && GB.startWorld != "") {
			currentBasket = GB.GBCurrentBasket;
			return GB.startWorld;
		}
	
		int marker = FileIO_script.GetWhichCheckpointReached();
		// Stays the prefix when the world is not 0-2; for example, world 3 at marker 2 gives
		// "Cell2".
		string basketName = nameCell;
		string num;

		switch (FileIO_script.GetCurrentWorld()) {
		case 0: basketName = nameDungeon; break;
		case 1: basketName = nameMachine; break;
		case 2: basketName = nameLava; break;
		}
		
		if (marker == 0) {
			num = nameCell;
			currentBasket = 1;
		}
		else {
			// For example, world 1 at marker 2 gives "Machine2" and currentBasket 2.
			num = basketName + marker.ToString();
			currentBasket = marker;
		}

		if (FileIO_script.IsRepeat()) {
			int repeatMarker = FileIO_script.GetRepeatBasketMarker();
			num = basketName + repeatMarker.ToString();

			currentBasket = repeatMarker;
		}

		FollowScratch_script.updateMirrorCamera = false; // e.g. if machine
		// Only these two scenes turn the mirror camera on.
		if (num == "Cell" || num == "Dungeon1") FollowScratch_script.updateMirrorCamera = true;

		FileIO_script.FlushCurrentGame();
		
		// An out-of-range basket is reported, but the name is still returned.
		if (currentBasket <= 0 || currentBasket > 5) GB.Err(1, "currentBasket = " + currentBasket);		
		return num;
	}

	public static int GetTimeser()
	{
		if (FileIO_script.IsRepeat()) 
			return FileIO_script.GetRepeatTimeser(); // 0-5
			
		return FileIO_script.GetLowestIncompleteTimeser();
	}

	
	public static int GetTimesee(int battleRoomIdx)
	{
		// Both indices are clamped, so the table lookup stays in range; checkpoint 2 with room 1
		// reads row 1, column 1, which gives 5.
		if (battleRoomIdx < 0) battleRoomIdx = 0;
		if (battleRoomIdx > 2) battleRoomIdx = 2;
		
		// ex: cell --> 1, dungeon1 -->2, dungeon2 --> 3, machine1 --> 4
		int worldIdx = FileIO_script.GetWhichCheckpointReached(); // worldIdx==1<cell> rooms, worldIdx==2<dungeon1>, worldIdx==3<dungeon2>, worldIdx==4<machine1>
		if (worldIdx < 1) worldIdx = 1;
		if (worldIdx > 4) worldIdx = 4;

		if (FileIO_script.IsRepeat())
			return FileIO_script.GetRepeatTimesee(battleRoomIdx); // 0-12

		return timeseeOrderbyBasket[(worldIdx - 1), battleRoomIdx];
	}
}
