/*
 * Animates an energy-wall door. Every 0.1 seconds Update swaps the renderer's texture through
 * three frames. Once the static Open call names this door's scriptIdx, the wall fades out over one
 * second, a companion point light dims to black, and four tinted meshes blend back to their own
 * vertex colors. openIdx and openStartTime are static, so all doors share one open request. Awake
 * resets openIdx, so Open only takes effect if it is called after the doors have awoken.
 */
using UnityEngine;

public class ElectricDoor_script : MonoBehaviour {
	
	//set in inspector
	public int scriptIdx;
	
	protected float wallInstanceStartTime = 0f;
	protected int textureIdx = 0;
	/// <summary>
	/// Shared by every door: the scriptIdx of the door that is opening, or -1 for none.
	/// </summary>
	protected static int openIdx = -1;
	protected static float openStartTime;
	
	protected GameObject blueLight;
	protected Color blueLightColor;
	protected Color[] platformColorsOrig;
	protected Color[] platformColorsBlue;
	protected Mesh platformMesh;
	protected Color[] grateColorsOrig;
	protected Color[] grateColorsBlue;
	protected Mesh grateMesh;
	protected Color[] railingColorsOrig;
	protected Color[] railingColorsBlue;
	protected Mesh railingMesh;
	protected Color[] pylonColorsOrig;
	protected Color[] pylonColorsBlue;
	protected Mesh pylonMesh;
	
	private static string[,,] bluLightStrings = new string[,,] { 
		{
			{"Platform2floor_c_",	"Grate0_c_",	"railling1_c_",	"energyHolders0_c_"},
			{"Platform3floor_c_",	"Grate1_c_",	"railling2_c_",	"energyHolders1_c_"},
			{"platform4Floor_c_",	"Grate2_c_",	"railling3_c_",	"energyHolders2_c_"},
		},
		{
			{"Platform1floor_c_",	"PF1Grate_c_",	"railling1_c_",	"energyHolders0_c_"},
			{"Platform2floor_c_",	"PF2Grate_c_",	"railling2_c_",	"energyHolders1_c_"},
			{"Platform3floor_c_",	"PF3Grate_c_",	"railling3_c_",	"energyHolders2_c_"},
		},
		{
			{"PF1floor_c_",			"PF1Grate0_c_",	"railling1_c_",	"energyHolders0_c_"},
			{"PF2floor_c_",			"PF2Grate1_c_",	"railling2_c_",	"energyHolders1_c_"},
			{"PF3floor_c_",			"PF3Grate_c_",	"railling3_c_",	"energyHolders_c_"},
		},
		{
			{"PF1floor_c_",			"PF1Grate_c_",	"PF1railling_c_","PF1energyHolders_c_"},
			{"PF2floor_c_",			"PF2Grate_c_",	"PF2railling_c_","PF2energyHolders_c_"},
			{"PF3floor_c_",			"PF3Grate_c_",	"PF3railling_c_","PF3energyHolders_c_"},
		},
	};
	
	public void Awake () {
		wallInstanceStartTime = 0f;
		textureIdx = 0;
		openIdx = -1;
		
		blueLight = new GameObject();
		blueLight.AddComponent(typeof(Light));
		blueLight.light.type = LightType.Point;
		blueLight.light.range = 50.0f;
		blueLight.light.renderMode = LightRenderMode.ForceVertex;
		blueLight.light.color = blueLightColor;
		// 256 is 1<<8 as a layer mask, so this light affects only objects on layer 8; the position
		// offset below is in the door's own axes.
		blueLight.light.cullingMask = 256;
		blueLight.transform.position = transform.position + transform.TransformDirection(new Vector3(-3,0,6));
	}
	
	public void InitOneMesh(GameObject obj, Vector3 pos, out Mesh mesh, out Color[] colorsOrig, out Color[] colorsBlue) {
		mesh = null;
		colorsOrig = null;
		colorsBlue = null;
		
		if (obj!=null) {
			MeshFilter filter = (MeshFilter)obj.GetComponent(typeof(MeshFilter));
			if (filter!=null) {
				mesh = filter.mesh;
				// Unity's Mesh.colors returns a new array on each read, so colorsBlue can be
				// tinted while colorsOrig keeps the untinted values.
				colorsOrig = mesh.colors;
				colorsBlue = mesh.colors;
				
				for (int i=0;i<colorsBlue.Length;i++) {
					// Tint falls off with squared distance from pos: a vertex 5 units away gives
					// 25/50 = 0.5, half tinted, and a vertex about 7.07 or more units away keeps
					// its original color.
					float t = (obj.transform.TransformPoint(mesh.vertices[i])-pos).sqrMagnitude/50f;
					if (t<0f)t=0f;
					if (t>1f)t=1f;
					colorsBlue[i]=Color.Lerp(blueLightColor+colorsOrig[i],colorsOrig[i],t);
				}
				mesh.colors = colorsBlue;
			}
		}
	}
	
	public void DimMeshes(float p) {
		DimOneMesh(p,platformMesh,platformColorsOrig,platformColorsBlue);
		DimOneMesh(p,grateMesh,grateColorsOrig,grateColorsBlue);
		DimOneMesh(p,railingMesh,railingColorsOrig,railingColorsBlue);
		DimOneMesh(p,pylonMesh,pylonColorsOrig,pylonColorsBlue);
	}
	
	/// <summary>
	/// p=0 writes the tinted colors and p=1 the originals; both arrays must be at least as long as
	/// the mesh's color array.
	/// </summary>
	public void DimOneMesh(float p, Mesh mesh, Color[] colorsOrig, Color[] colorsBlue) {
		if (mesh==null || colorsOrig==null || colorsBlue==null) return;
		Color[] colors = mesh.colors;
		for (int i=0;i<colors.Length;i++) {
			colors[i] = Color.Lerp(colorsBlue[i],colorsOrig[i],p);
		}
		mesh.colors = colors;		
	}
	
	public static void Open(int battleRoomIdx) {
		openIdx = battleRoomIdx;
		openStartTime = Time.time;
	}
	
	
	public void Update () {
		// wallInstanceStartTime starts at 0, so the first texture swap happens on the first frame
		// after 0.1 s of game time.
		if (Time.time - wallInstanceStartTime>0.1f) {
			wallInstanceStartTime = Time.time;
			switch(textureIdx) {
			case 0:
				renderer.material.mainTexture = TM.T.energyWall0Asset;
				break;
			case 1:
				renderer.material.mainTexture = TM.T.energyWall1Asset;
				break;
			case 2:
				renderer.material.mainTexture = TM.T.energyWall2Asset;
				break;
			}
			textureIdx++;
			if (textureIdx>=3) textureIdx=0;
		}
		
		if (openIdx == scriptIdx) {
			float p = (Time.time - openStartTime)/1.0f;
			if (p<0f)p=0f;
			if (p>1f)p=1f;
			Color col = renderer.material.color;
			col.a = 1.0f-p;
			renderer.material.color = col;
			Color bc = Color.Lerp(blueLightColor,Color.black,p);
			blueLight.light.color = bc;
			DimMeshes(p);
			// Deactivating the door stops its Update, so the fade runs only once; the light is a
			// separate object and has to be turned off as well.
			if (p==1f) {
				gameObject.active = false;
				blueLight.active = false;
			}
		}
	}
}
