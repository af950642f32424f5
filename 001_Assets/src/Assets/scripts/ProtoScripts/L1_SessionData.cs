/*
 * Plain data structs for a learner's session: answer counts per fact pair, stats per timeser,
 * options, lock flags per world, the current world and repeat markers. No methods act on them
 * here. The struct fields that hold arrays store references, so copying an L1_SessionDataType
 * shares factPairs, timeserStats, repeatTimesee and timeserOrder with the original. Those arrays
 * are null until assigned.
 */
using UnityEngine;
using System.Xml.Serialization;

struct L1_FactPairStatsType
{
	public int attempts; //# of times answered
	public int successes; //# of times answered correctly
	public bool completed;//variable flag indicating if a factPairObj has been accessed

}//end FactPairStatsType

struct L1_SessionDataType {
	public L1_SessionOptionsType options;
	/// <summary>
	/// Two-dimensional array of structs: writing factPairs[i,j].attempts++ updates the stored
	/// element in place. Copying an element into a local and changing that copy leaves the array
	/// unchanged.
	/// </summary>
	public L1_FactPairStatsType[,] factPairs;
	public L1_TimeserStatsType[] timeserStats;
	public int whichCheckpointReached;
	public bool lockedDungeon;
	public bool lockedMachine;
	public bool lockedLava;
	public bool lockedRuins;
	public bool lockedDesert;
	public bool lockedAtlantis;
	public bool lockedSwamp;
	public bool lockedTech;
	public bool lockedSkeet;
	public bool lockedArena;
	public GameWorldsEnum currentWorld;
	public int repeat;
	public int repeatTimeser;
	public int[] repeatTimesee;
	public int repeatBasketMarker;
	public int repeatMiniBossMarker;
	public int[] timeserOrder;
	public float baseAnswerTime;
	public enum GameWorldsEnum { CELL, DUNGEON, MACHINE, LAVA, RUINS, DESERT, ATLANTIS, SWAMP, TECH, SKEET, ARENA };

}//end SessionData struct


struct L1_SessionOptionsType
{
	public int resX;//0
	public int resY;//1
	public bool windowed;//2
	public bool easyCamera;//3
	public float volume;//4
	public float brightness;//5

}//end SessionOptions struct

struct L1_TimeserStatsType
{
	public int numMinutesOnTimeser;
	public int attempts;
	public int challenges;
	public bool finished;
	public bool skip;

}//end TimeserStatsType
