/*
 * Maps each game world to the scene that Application.LoadLevel opens. Init has to run before
 * LoadLevel, because levelNames stays null until _Init builds it. A world with no entry is logged
 * through TAError.SLog and no scene is loaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class TALevel
{
    protected static Dictionary<G.GameWorldsEnum, string> levelNames;

    public static void Init()
    {
        _Init();
    }

    public static void LoadLevel(G.GameWorldsEnum world)
    {
        _LoadLevel(world);
    }

    // One scene per world, named like the boot scene "V2_Boot"
    protected static void _Init()
    {
        // a new dictionary is built on each call, so calling Init again rebuilds the same map.
        levelNames = new Dictionary<G.GameWorldsEnum, string>();

        // the indexer overwrites instead of throwing, so a world written twice keeps its last
        // name.
        levelNames[G.GameWorldsEnum.CELL] = "V2_Cell";
        levelNames[G.GameWorldsEnum.DUNGEON] = "V2_Dungeon";
        levelNames[G.GameWorldsEnum.MACHINE] = "V2_Machine";
        levelNames[G.GameWorldsEnum.LAVA] = "V2_Lava";
        levelNames[G.GameWorldsEnum.RUINS] = "V2_Ruins";
        levelNames[G.GameWorldsEnum.DESERT] = "V2_Desert";
        levelNames[G.GameWorldsEnum.ATLANTIS] = "V2_Atlantis";
        levelNames[G.GameWorldsEnum.SWAMP] = "V2_Swamp";
        levelNames[G.GameWorldsEnum.TECH] = "V2_Tech";
        levelNames[G.GameWorldsEnum.SKEET] = "V2_Skeet";
        levelNames[G.GameWorldsEnum.ARENA] = "V2_Arena";
        levelNames[G.GameWorldsEnum.LOBBY] = "V2_Lobby";
        levelNames[G.GameWorldsEnum.WHACKAMOLE] = "V2_Whackamole";
        levelNames[G.GameWorldsEnum.DIGDUG] = "V2_Digdug";
        levelNames[G.GameWorldsEnum.STOMACH] = "V2_Stomach";
        levelNames[G.GameWorldsEnum.DODGEBALL] = "V2_Dodgeball";
        levelNames[G.GameWorldsEnum.TRON] = "V2_Tron";
        levelNames[G.GameWorldsEnum.LAB] = "V2_Lab";
        levelNames[G.GameWorldsEnum.RECYCLER] = "V2_Recycler";
        levelNames[G.GameWorldsEnum.ENDGAME] = "V2_Endgame";
    }

    protected static void _LoadLevel(G.GameWorldsEnum world)
    {
        string levelName;
        // LoadLevel(G.GameWorldsEnum.LOBBY) finds "V2_Lobby" and opens that scene.
        if (levelNames.TryGetValue(world, out levelName))
        {
            Application.LoadLevel(levelName);
        }
        else
        {
            TAError.SLog("TALevel.LoadLevel: no level for " + world);
        }
    }
}
