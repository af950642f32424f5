using UnityEngine;

/// <summary>
/// All state is static, so only one torch setup can exist at a time. SynchronousAwake must run
/// before SwitchInLowLODLights, because that method reads the arrays and both parents it fills.
/// </summary>
public class PlaceTorchLights_Dungeon_script : MonoBehaviour {
	
	
	//This script turns off the torch lights in the high LOD git before the game starts, then places new torch lights matching the locations of the old

	
	
	

	protected static GameObject torchMasterHighLOD;
	protected static GameObject torchMasterLowLOD;
	public static GameObject torchParentHighLOD;
	public static GameObject torchParentLowLOD;
	public static GameObject[] torchesLo;
	public static GameObject[] torchLightsHigh;
	public static GameObject[] torchAnimationsHigh;
	public static GameObject[] torchLightsLocationsLo;
	public static GameObject[] torchAnimationsLocationsLo;
	public static GameObject[] wallLo;
	
	
	protected static GameObject gooObj;

	protected static int NUM_TORCHES;
	
	
	
	public static void SynchronousAwake() {

	
		
		//get the number of torches, using the torch locators
		
		NUM_TORCHES = 0;
		GameObject tempGO;
		while (true) {
			// Counting stops at the first missing number, so locators after a gap are never
			// placed. GameObject.Find only sees active objects. The basket 5 rotation below is
			// multiplied in again on every call.
			tempGO = GameObject.Find("TorchLocator" + NUM_TORCHES);
			if (tempGO == null) break;
			//Et voila, a special-cased hack
			if ((LevelControl_script.currentBasket == 5) && (NUM_TORCHES == 6)) tempGO.transform.localRotation = tempGO.transform.localRotation * Quaternion.Euler(0.0f, -90.0f, 0.0f);
			NUM_TORCHES++;
		}
	
		//Set member variables based on number of torches
	
		torchesLo = new GameObject[NUM_TORCHES];
		// Index i in every array is torch i, matching TorchLocator i.
		torchLightsHigh = new GameObject[NUM_TORCHES];
		torchAnimationsHigh = new GameObject[NUM_TORCHES];
		torchLightsLocationsLo = new GameObject[NUM_TORCHES];
		torchAnimationsLocationsLo = new GameObject[NUM_TORCHES];
		wallLo = new GameObject[NUM_TORCHES];
	
		//Initialize torch LODs
		
		torchMasterHighLOD = GameObject.Find("TorchMasterHighLOD");
		torchMasterLowLOD = GameObject.Find("TorchMasterLowLOD");
	
		// The masters are only templates for Instantiate. Hiding them and their children keeps
		// them out of the scene.
		foreach (Transform child in torchMasterHighLOD.transform) {
			child.gameObject.active = false;
		}
	
		torchMasterHighLOD.active = false;
	
		foreach (Transform child in torchMasterLowLOD.transform) {
			child.gameObject.active = false;
		}
	
		torchMasterLowLOD.active = false;

		
		//Build two torch parents
		
		PlaceTorchLights(true);
		// The low pass must run second. Both passes write torchesLo[i], so the low clones
		// overwrite the high ones, and SwitchInLowLODLights depends on that.
		PlaceTorchLights(false);
		// The low set stays hidden until SwitchInLowLODLights swaps it in.
		torchParentLowLOD.SetActiveRecursively(false);
		
		
		
		
		
	}
	
	/// <summary>
	/// Needs NUM_TORCHES and both masters set by SynchronousAwake. Calling it twice with the same
	/// flag replaces the parent reference and leaves the earlier parent in the scene.
	/// </summary>
	public static void PlaceTorchLights (bool useHighLOD) {
	
		//Select the correct prefab to use
	
		GameObject torchMaster = torchMasterLowLOD;
	
		if (useHighLOD) {
	
			torchMaster = torchMasterHighLOD;
	
		}
	
		//Create the torch parent
	
		if (useHighLOD) {
	
			torchParentHighLOD = new GameObject();
			torchParentHighLOD.name = "torchParentHighLOD";
	
		}
	
		if (!useHighLOD) {
	
			torchParentLowLOD = new GameObject();
			torchParentLowLOD.name = "torchParentLowLOD";
	
		}
	
	
	
	
	
		//Create the torches
	
		for (int i=0; i<NUM_TORCHES; i++) {
	
	
		
			//Get the locator
		
			GameObject torchLocator;
		
			torchLocator = GameObject.Find("TorchLocator" + i);
		
			// A skipped index leaves null entries in the arrays for this torch.
			if (torchLocator == null) {
		
				continue;
			}
	
		
			//Create the torch
		
			GameObject torch = (GameObject)Instantiate(torchMaster);
		
			torch.name = "TorchMaster(Clone" + i + ")";
		
			torch.transform.parent = useHighLOD ? torchParentHighLOD.transform : torchParentLowLOD.transform;
		
			torch.transform.position = torchLocator.transform.position;
			torch.transform.rotation = torchLocator.transform.rotation;
			torch.transform.localScale = torchLocator.transform.localScale;
		
			torchesLo[i] = torch;
			
			//Shift a bit to put this at the base of the sconce, otherwise it rests on the mount, not 100% flush with the wall
			
			if(!useHighLOD) torch.transform.position += torch.transform.TransformDirection(new Vector3(0.0f, 0.0f, 0.1f));
			
		
			//Add a mesh collider to the torch frame and handle
			
			if (useHighLOD) {
				// High clones must have TorchFrame1 and TorchHolder children, or this throws.
				GameObject torchFrame = torch.transform.FindChild("TorchFrame1").gameObject;
				torchFrame.AddComponent(typeof(MeshCollider));
				GameObject torchHolder = torch.transform.FindChild("TorchHolder").gameObject;
				torchHolder.AddComponent(typeof(MeshCollider));
				
			}
			
			//Add a mesh collider to the LOD master
			
			else {
				// The collider goes on the shared master rather than the clone, and the check adds
				// it only once.
				if (torchMasterLowLOD.GetComponent(typeof(MeshCollider)) == null)
					torchMasterLowLOD.AddComponent(typeof(MeshCollider));
			}
	
			//Handle the torch light and flame
		
			//Pull these out of the parent hierarchy, rename them as needed, maintain a reference to them, and a reference to the fake lights
	
	
			if (useHighLOD) {
		
				GameObject torchLight = torch.transform.FindChild("PointLight").gameObject;
		
				// PointLight must carry a CharacterShadow. idx ties it back to torch i.
				CharacterShadow torchLightShadow = (CharacterShadow)torchLight.GetComponent(typeof(CharacterShadow));
				torchLightShadow.idx = i;
				
				torchLightsHigh[i] = torchLight;
				
		
				GameObject torchFlame = torch.transform.FindChild("TorchFlame").gameObject;
				torchAnimationsHigh[i] = torchFlame;
		
				
				//Built-in object material
				GameObject torchWall = GameObject.Find("TorchWall" + i + "_c_");
				// Reading renderer.material gives this renderer its own material instance, so
				// changes to it affect only this wall.
				torchWall.layer = 12;
				torchLightShadow.torchWallMaterial = torchWall.renderer.material;
				
				
				
				
				//Also, set the point lights to render the pillar shadows
				torchLight.light.cullingMask |= 8192;
				
				//Give torches 0 and 1 in torch room lights 30 ft deep
				
				if ((LevelControl_script.currentBasket == 4) && (i <= 1)) {
					// Only torches 0 and 1 in basket 4 get the longer range.
					torchLight.light.range = 30;
				}
			
			
			}
			
			else {
			
				// Low clones must have PointLightLocation and TorchFlameLocation children, or this
				// throws.
				GameObject torchLightLocation = torch.transform.FindChild("PointLightLocation").gameObject;
				torchLightsLocationsLo[i] = torchLightLocation;
			
				GameObject torchFlameLocation = torch.transform.FindChild("TorchFlameLocation").gameObject;
				torchAnimationsLocationsLo[i] = torchFlameLocation;
			
				// This is the same TorchWall object the high pass found. Its layer is set again,
				// to the same value.
				wallLo[i] = GameObject.Find("TorchWall" + i + "_c_");
				wallLo[i].layer = 12;
			}
		
		}
	}
	
	
	/// <summary>
	/// Keeps the high-LOD lights and flames alive by reparenting them under the low torches. Hiding
	/// the high set first and activating the low set last also switches the moved objects on as its
	/// children.
	/// </summary>
	public static void SwitchInLowLODLights() {
		
		//parent the emission sphere in the torch in the low LOD group, and set it to the right position
		
		torchParentHighLOD.SetActiveRecursively(false);
		
		for (int i=0; i < NUM_TORCHES; i++) {
			
			//Move the light and flame into the low LOD torch
			torchLightsHigh[i].transform.parent = torchesLo[i].transform;
			// Only the position is copied. The rotation keeps its world value.
			torchLightsHigh[i].transform.position = torchLightsLocationsLo[i].transform.position;
			
			torchAnimationsHigh[i].transform.parent = torchesLo[i].transform;
			torchAnimationsHigh[i].transform.position = torchAnimationsLocationsLo[i].transform.position;
			
			
			//Make sure I don't switch the sound back on
			
			Torch_script currLight = (Torch_script)torchAnimationsHigh[i].GetComponent(typeof(Torch_script));
			if (currLight != null) currLight.startedLightSound = false;
			
			//Switch emission walls in low LOD
			
			CharacterShadow myLightCS = (CharacterShadow)torchLightsHigh[i].GetComponent(typeof(CharacterShadow));
			myLightCS.torchWallMaterialLo = wallLo[i].renderer.material;
			
		}
		
		torchParentLowLOD.SetActiveRecursively(true);
		
	}
}
