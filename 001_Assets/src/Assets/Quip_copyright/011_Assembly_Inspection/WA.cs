/*
 * Holds global references for shell windows and map images in static fields, with no logic of its
 * own; each field stays null until other code assigns it.
 */
using UnityEngine;

public class WA {
	
	//statics refered to using WA.S
	
	public static ShellWindows_script S;
	
	/// <summary>
	/// Map snapshots exist for numbers 2 to 9, 11, 12 and End, with no 10, and the thumbnail sets
	/// below follow the same numbering.
	/// </summary>
	public static Texture2D mapSnap2Asset;
	public static Texture2D mapSnap3Asset;
	public static Texture2D mapSnap4Asset;
	public static Texture2D mapSnap5Asset;
	public static Texture2D mapSnap6Asset;
	public static Texture2D mapSnap7Asset;
	public static Texture2D mapSnap8Asset;
	public static Texture2D mapSnap9Asset;
	public static Texture2D mapSnap11Asset;
	public static Texture2D mapSnap12Asset;
	public static Texture2D mapSnapEndAsset;

	/// <summary>
	/// Each thumbnail has an On and an Off texture, in two parallel sets of eleven.
	/// </summary>
	public static Texture2D mapThumb2OnAsset;
	public static Texture2D mapThumb3OnAsset;
	public static Texture2D mapThumb4OnAsset;
	public static Texture2D mapThumb5OnAsset;
	public static Texture2D mapThumb6OnAsset;
	public static Texture2D mapThumb7OnAsset;
	public static Texture2D mapThumb8OnAsset;
	public static Texture2D mapThumb9OnAsset;
	public static Texture2D mapThumb11OnAsset;
	public static Texture2D mapThumb12OnAsset;
	public static Texture2D mapThumbEndOnAsset;

	public static Texture2D mapThumb2OffAsset;
	public static Texture2D mapThumb3OffAsset;
	public static Texture2D mapThumb4OffAsset;
	public static Texture2D mapThumb5OffAsset;
	public static Texture2D mapThumb6OffAsset;
	public static Texture2D mapThumb7OffAsset;
	public static Texture2D mapThumb8OffAsset;
	public static Texture2D mapThumb9OffAsset;
	public static Texture2D mapThumb11OffAsset;
	public static Texture2D mapThumb12OffAsset;
	public static Texture2D mapThumbEndOffAsset;
}
