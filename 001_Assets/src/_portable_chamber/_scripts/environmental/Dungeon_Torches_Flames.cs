/*
 * Empty class: no fields, and a constructor that does nothing.
 */
using UnityEngine;

public class Dungeon_Torches_Flames
{
	public Dungeon_Torches_Flames () {}
}
