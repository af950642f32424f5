/*
 * Holds display and audio settings, defaulting to 640x480, and offers a copy constructor. Settings
 * are stored as a fixed-width string: four digits each for resX and resY, one digit each for
 * window, aspect and camera, then volume and brightness in "0.000" form. DecodeFromString reads
 * those same offsets back.
 */
using UnityEngine;
using System;

public class GameOptions
{
	public int resX;
	public int resY;
	public int window;
	public int aspect;
	public int camera; // 0 = normal, 1 = noob
	public float volume;
	public float brightness;
	
	public GameOptions()
	{
		resX = GameResolutions_script.GetResolution(0, false).width;
		resY = GameResolutions_script.GetResolution(0, false).height;
		window = 0;
		aspect = 0; // normal
		camera = 0; // normal
		volume = 1f;
		brightness = 0f;
	}
	public GameOptions(GameOptions options)
	{
		resX = options.resX;
		resY = options.resY;
		window = options.window;
		camera = options.camera;
		volume = options.volume;
		brightness = options.brightness;
		aspect = options.aspect;
	}
	public string EncodeToString()
	{
		string x = resX.ToString("0000");
		string y = resY.ToString("0000"); 
		string d = window.ToString("0");
		string aa = aspect.ToString("0");
		string c = camera.ToString("0"); // normal
		string v = volume.ToString("0.000");
		string b = brightness.ToString("0.000");
		// For 1024x768 with window 0, aspect 0, camera 1, volume 1 and brightness 0, this gives
		// "102407680011.0000.000", 21 characters.
		string s = x + y + d + aa + c + v + b;
		return s;
	}
	public void DecodeFromString(string s) 
	{
		// The offsets assume every field kept its width; a volume of 10 or a negative brightness
		// would shift the fields that follow.
		resX = Convert.ToInt32(s.Substring(0, 4));
		resY = Convert.ToInt32(s.Substring(4, 4));
		window = Convert.ToInt32(s.Substring(8, 1));
		aspect = Convert.ToInt32(s.Substring(9, 1));
		camera = Convert.ToInt32(s.Substring(10, 1));
		volume = (float)Convert.ToDouble(s.Substring(11, 5));
		brightness = (float)Convert.ToDouble(s.Substring(16, 5));
	}
}
