/*
 * Static manager holding two shared values: the set that was requested and that set's root
 * GameObject. Each public static method forwards to a protected static counterpart. Restart clears
 * both fields, so GetSetRoot returns null until setRoot is assigned again.
 */
using UnityEngine;

class LM_SetManager {

    /// <summary>
    /// NONE is the first member, so it is the default value of any SetsEnum field.
    /// setThatHasBeenRequested therefore reads NONE even before Restart runs.
    /// </summary>
    public enum SetsEnum { NONE, CELL, DUNGEON1, DUNGEON2, DUNGEON3, DUNGEON4, DUNGEON5, MACHINE1, MACHINE2, MACHINE3, MACHINE4, MACHINE5, LAVA1, LAVA2, LAVA3, LAVA4, LAVA5, RUINS1, RUINS2, RUINS3, RUINS4, RUINS5, DESERT1, DESERT2, DESERT3, DESERT4, DESERT5, ATLANTIS1, ATLANTIS2, ATLANTIS3, ATLANTIS4, ATLANTIS5, SWAMP1, SWAMP2, SWAMP3, SWAMP4, SWAMP5, TECH1, TECH2, TECH3, TECH4, TECH5, SKEET1, SKEET2, SKEET3, SKEET4, SKEET5, ARENA1, ARENA2, ARENA3, ARENA4, ARENA5, LOBBY, WHACKAMOLE, DIGDUG, STOMACH, DODGEBALL, TRON, LAB, RECYCLER, ENDGAME }

    protected static SetsEnum setThatHasBeenRequested;
    protected static GameObject setRoot;


///////////////////
	
	public LM_SetManager() {}
    public static void Restart() {                                               _Restart(); }
    public static void DoFrame() {                                               _DoFrame(); }

    public static int WhenIsItReady() {
        return (                                                                _WhenIsItReady());
    }
    public static void RequestSet(SetsEnum set) {                                 _RequestSet(set); }
    public static GameObject GetSetRoot() { return setRoot; }
///////////////////
    protected static void _Restart() {
        setThatHasBeenRequested = SetsEnum.NONE;
        setRoot = null;

    }
    protected static void _DoFrame() {
    }
    protected static int _WhenIsItReady() {
        return 0;
    }
    protected static void _RequestSet(SetsEnum set) {
    }

}
