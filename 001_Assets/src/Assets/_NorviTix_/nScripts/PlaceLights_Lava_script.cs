/*
 * Adds point lights to the lava rooms and sets their color and range. SynchronousAwake picks one
 * of five embedded light strings by LevelControl_script.currentBasket and hands it to a maParser.
 * It then finds scene objects named by letter, series and index, adds a Light to each, and lets
 * SetupLight ask the parser for color and range by the object's name. ReadNWrite runs first only
 * when READFILES and GB.debugBuild are both true. It flattens five external light files into
 * one-line text files and does not change the embedded strings.
 */
using UnityEngine;

//-----------------------------------------

public class PlaceLights_Lava_script : MonoBehaviour
{
	/// <summary>
	/// Public and static, so it can be switched for the whole class; while it is false,
	/// SynchronousAwake never opens or writes any file.
	/// </summary>
	public	static bool READFILES = false;
	
	/// <summary>
	/// Each string holds semicolon-terminated records of space-separated key=value pairs, one
	/// record per light, each with its own name value.
	/// </summary>
	protected static string mayaLightStringA =
	@"g=0.50196078431373 b=0 range=3.3273979800195 posZ=107.16423473113 name=__aLight1__ intensity=3 blue=0 red=1 posX=247.68667065876;";

	protected static string mayaLightStringB =
	@"g=0.50196078431373 b=0 range=3.3273979800195 posZ=32.982400404952 name=Bightb0 intensity=3 blue=0 red=1 posX=28.452402292517;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-13.142464682047 name=Bightb1 intensity=3 blue=0 red=1 posX=18.240377408203;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-0.15232891910024 name=Bightb2 intensity=3 blue=0 red=1 posX=213.99194504332;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-14.247894272487 name=Bightb3 intensity=3 blue=0 red=1 posX=-22.241753362061;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-44.520176614383 name=Bightb4 intensity=3 blue=0 red=1 posX=9.3757185443379;";
	
	protected static string mayaLightStringC =
	@"g=0.50196078431373 b=0 range=3.3273979800195 posZ=19.403488019484 name=Bightb0 intensity=3 blue=0 red=1 posX=74.863 rangeColorTlranslX=74.863 rangeColorTlranslY=0 rangeColorTlranslZ=19.403;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-11.337264994 name=Bightb2 intensity=3 blue=0 red=1 posX=65.5 rangeColorTlranslX=65.5 rangeColorTlranslY=0 rangeColorTlranslZ=-11.337;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-34.733760108834 name=Bightb3 intensity=3 blue=0 red=1 posX=77.225 rangeColorTlranslX=77.225 rangeColorTlranslY=0,rangeColorTlranslZ=-34.733;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-60.958411076605 name=Bightb1 intensity=3 blue=0 red=1 posX=96.5 rangeColorTlranslX=96.5 rangeColorTlranslY=0,rangeColorTlranslZ=-60.958;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-63.762340368808 name=Bightb4 intensity=3 blue=0 red=1 posX=67.1 rangeColorTlranslX=67.1 rangeColorTlranslY=0,rangeColorTlranslZ=-63.762;";

	protected static string mayaLightStringD =
	@"g=0.50196078431373 b=0 range=3.3273979800195 posZ=37.711734526368 name=Dright0 intensity=3 blue=0 red=1 posX=-27.5;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-12 name=Dright1 intensity=3 blue=0 red=1 posX=-97.5;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-20.584497437803 name=Dright2 intensity=3 blue=0 red=1 posX=0;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-62.706508404 name=Dright3 intensity=3 blue=0 red=1 posX=-86.5;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-33.403125246182 name=Dright4 intensity=3 blue=0 red=1 posX=-74.5;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-25.835072378697 name=Dright5 intensity=3 blue=0 red=1 posX=-53;";
	
	protected static string mayaLightStringE =
	@"g=0.50196078431373 b=0 range=3.3273979800195 posZ=34.830402355297 name=__eLight1__ intensity=3 blue=0 red=1 posX=-168.28315660285;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-89.738750807506 name=__eLight5__ intensity=3 blue=0 red=1 posX=-103.30120607898;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-87.068942673038 name=__eLight4__ intensity=3 blue=0 red=1 posX=-158.46060891902;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-32.745985101219 name=__eLight2__ intensity=3 blue=0 red=1 posX=-124.24798440907;
	g=0.50196078431373 b=0 range=3.3273979800195 posZ=-67.019566991002 name=__eLight3__ intensity=3 blue=0 red=1 posX=-161.80819880715;
	";

	/// <summary>
	/// Clamps idx into 0..4, so -3 reads room A's file and 9 reads room E's; the default label
	/// shares case 0. The output name has no directory, so the text file is written relative to the
	/// process's working directory.
	/// </summary>
	protected static void ReadNWrite( int idx )
	{
		if (idx<0) idx=0;
		if (idx>4) idx=4;
		string pathToFile = "";
		string outFile = "";
		switch(idx)
		{
			default:
				case 0:
				pathToFile = "/Users/evdevex/1TA/Assets/Umeshes/Lava/LavaRoomA_Lights.ma";
				outFile = "LavaRoomA_Lights.ma.txt";
				break;
			
				case 1:
				pathToFile = "/Users/evdevex/1TA/Assets/Umeshes/Lava/LavaRoomB_Lights.ma";
				outFile = "LavaRoomB_Lights.ma.txt";
				break;
			
				case 2:
				pathToFile = "/Users/evdevex/1TA/Assets/Umeshes/Lava/LavaRoomC_Lights.ma";
				outFile = "LavaRoomC_Lights.ma.txt";
				break;
			
				case 3:
				pathToFile = "/Users/evdevex/1TA/Assets/Umeshes/Lava/LavaRoomD_Lights.ma";
				outFile = "LavaRoomD_Lights.ma.txt";
				break;
			
				case 4:
				pathToFile = "/Users/evdevex/1TA/Assets/Umeshes/Lava/LavaRoomE_Lights.ma";
				outFile = "LavaRoomE_Lights.ma.txt";
				break;
		}
		
		string s = "";
		System.IO.StreamReader file = System.IO.File.OpenText( pathToFile );
		System.IO.StreamWriter writer = System.IO.File.CreateText( outFile );
		string line;
		// Appends each line plus a space, so a two-line file holding a and b becomes the single
		// line a b with a trailing space, which WriteLine ends with one newline.
		while ((line = file.ReadLine()) != null)
		{
			s += line + " ";
		}
	
		writer.WriteLine( s );
		
		file.Close();
		writer.Close();
	}
	
	public static void SynchronousAwake()
	{
		if (READFILES && GB.debugBuild)
		{
			for(int i=0; i<5; i++)			
			ReadNWrite(i);
		}
		
		string mayaLightString = "";
		// Basket values 1 to 5 select strings A to E; any other value leaves the parser with an
		// empty string.
		switch(LevelControl_script.currentBasket)
		{
			case 1: mayaLightString = mayaLightStringA;	break;
			case 2: mayaLightString = mayaLightStringB;	break;
			case 3: mayaLightString = mayaLightStringC;	break;
			case 4: mayaLightString = mayaLightStringD;	break;
			case 5: mayaLightString = mayaLightStringE;	break;
		}
		
		maParser rose = new maParser(mayaLightString);
		
		int numLights = 0;
		
		// Letters must run without a gap from 'a'. The loop stops at the first letter for which
		// none of the three series has an index-0 object, so with only aLight0 and cLight0 in the
		// scene, cLight0 gets no light.
		for(char c='a'; c<='z'; c++)
		{
			bool found = false;
			GameObject oGO;
			Light l;
			int i=0;
			// Indices within a series must also be contiguous: with aLavaLight0, aLavaLight1 and
			// aLavaLight3, only the first two get lights, because Find returns null at index 2 and
			// ends the series.
			while( (oGO=GameObject.Find(c+"LavaLight"+i) ) != null)
			{
				found = true;
				i++;
				l = (Light)oGO.AddComponent(typeof(Light));
				// numLights counts only lights for which the parser reported a match; a light with
				// no match is still configured.
				if (SetupLight(l,rose)) numLights++;
			}
			
			i=0;
			while( (oGO=GameObject.Find(c+"Light"+i) ) != null)
			{
				found = true;
				i++;
				l = (Light)oGO.AddComponent(typeof(Light));
				if (SetupLight(l,rose)) numLights++;
			}
			
			i=0;
			while( (oGO=GameObject.Find(c+"Mouthlite"+i) ) != null)
			{
				found = true;
				i++;
				l = (Light)oGO.AddComponent(typeof(Light));
				if (SetupLight(l,rose)) numLights++;
			}
			
			if (!found) break;
		}
	}
	
	/// <summary>
	/// Configures the light whatever GetData returns and passes that result back. Color and range
	/// are the parser's out values for light.name, which Component.name takes from the owning
	/// GameObject.
	/// </summary>
	protected static bool SetupLight( Light light, maParser parser )
	{
		Color color;
		float range;
		bool k = parser.GetData( light.name, out color, out range);
		
		light.type = LightType.Point;
		light.color = color;
		light.attenuate = true;
		light.range = range;
		
		light.renderMode = LightRenderMode.ForceVertex ;
		// ForceVertex makes this a per-vertex light, and mask bit 8 means it lights only objects
		// on layer 8.
		light.cullingMask = 1<<8;
		return k;
	}
}
