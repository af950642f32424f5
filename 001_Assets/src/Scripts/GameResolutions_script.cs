/*
 * Maps a resolution index to a fixed size, 16:10 when wide and 4:3 otherwise, with unknown indices
 * falling back to index 0. It also tells whether the stored desktop resolution is widescreen.
 */
using UnityEngine;

public class GameResolutions_script : MonoBehaviour {

	static public Resolution initialDesktopResolution;

public static Resolution GetResolution(int idx, bool wide)
{
	Resolution r = default(Resolution);

	switch(idx) {		
	case 0: 
		r.width = wide ? 800 : 640;
		r.height = wide ? 500 : 480;
		break;
	case 1: 
		r.width = wide ? 1024 : 800;
		r.height = wide ? 640 : 600;
		break;
	case 2: 
		r.width = wide ? 1280 : 1024;
		r.height = wide ? 800 : 768;
		break;
	case 3: 
		r.width = wide ? 1344 : 1280;
		r.height = wide ? 840 : 960;
		break;
	case 4: 
		r.width = wide ? 1600 : 1400;
		r.height = wide ? 1000 : 1050;
		break;
	case 5: 
		r.width = wide ? 1680 : 1600;
		r.height = wide ? 1050 : 1200;
		break;
	default:
		r.width = wide ? 800 : 640;
		r.height = wide ? 500 : 480;
		break;
	}
	
	return r;
}

	public static bool IsMonitorWidescreen()
	{
		Resolution d = initialDesktopResolution;
		float ratio = (float)d.width / (float)d.height;
		// The threshold is about 1.433. For example, 1280x1024 (1.25) is not wide and 1440x900
		// (1.6) is.
		if (ratio > 4f/3f + 0.1f) return true;
		return false;
	}
}
