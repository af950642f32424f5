using UnityEngine;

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
			tempGO = GameObject.Find("TorchLocator" + NUM_TORCHES);
			if (tempGO == null) break;
			//Et voila, a special-cased hack
			if ((LevelControl_script.currentBasket == 5) && (NUM_TORCHES == 6)) tempGO.transform.localRotation = tempGO.transform.localRotation * Quaternion.Euler(0.0f, -90.0f, 0.0f);
			NUM_TORCHES++;
		}
	
		//Set member variables based on number of torches
	
		torchesLo = new GameObject[NUM_TORCHES];
		torchLightsHigh = new GameObject[NUM_TORCHES];
		torchAnimationsHigh = new GameObject[NUM_TORCHES];
		torchLightsLocationsLo = new GameObject[NUM_TORCHES];
		torchAnimationsLocationsLo = new GameObject[NUM_TORCHES];
		wallLo = new GameObject[NUM_TORCHES];
	
		//Initialize torch LODs
		
		torchMasterHighLOD = GameObject.Find("TorchMasterHighLOD");
		torchMasterLowLOD = GameObject.Find("TorchMasterLowLOD");
	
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
		PlaceTorchLights(false);
		torchParentLowLOD.SetActiveRecursively(false);
		
		
		
		
		
	}
	
	public static void PlaceTorchLights (bool useHighLOD) {
	
		//Select the correct prefab to use
	
		GameObject temp = torchMasterLowLOD;
	
		if (useHighLOD) {
	
			temp = torchMasterHighLOD;
	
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
		
			GameObject temp3;
		
			temp3 = GameObject.Find("TorchLocator" + i);
		
			if (temp3 == null) {
		
				continue;
			}
	
		
			//Create the torch
		
			GameObject temp2 = (GameObject)Instantiate(temp);
		
			temp2.name = "TorchMaster(Clone" + i + ")";
		
			temp2.transform.parent = useHighLOD ? torchParentHighLOD.transform : torchParentLowLOD.transform;
		
			temp2.transform.position = temp3.transform.position;
			temp2.transform.rotation = temp3.transform.rotation;
			temp2.transform.localScale = temp3.transform.localScale;
		
			torchesLo[i] = temp2;
			
			//Shift a bit to put this at the base of the sconce, otherwise it rests on the mount, not 100% flush with the wall
			
			if(!useHighLOD) temp2.transform.position += temp2.transform.TransformDirection(new Vector3(0.0f, 0.0f, 0.1f));
			
		
			//Add a mesh collider to the torch frame and handle
			
			if (useHighLOD) {
				GameObject temp4 = temp2.transform.FindChild("TorchFrame1").gameObject;
				temp4.AddComponent(typeof(MeshCollider));
				GameObject temp5 = temp2.transform.FindChild("TorchHolder").gameObject;
				temp5.AddComponent(typeof(MeshCollider));
				
			}
			
			//Add a mesh collider to the LOD master
			
			else {
				if (torchMasterLowLOD.GetComponent(typeof(MeshCollider)) == null)
					torchMasterLowLOD.AddComponent(typeof(MeshCollider));
			}
	
			//Handle the torch light and flame
		
			//Pull these out of the parent hierarchy, rename them as needed, maintain a reference to them, and a reference to the fake lights
	
	
			if (useHighLOD) {
		
				GameObject temp3b = (GameObject)temp2.transform.FindChild("PointLight").gameObject;
		
				CharacterShadow tempCS = (CharacterShadow)temp3b.GetComponent(typeof(CharacterShadow));
				tempCS.idx = i;
				
				torchLightsHigh[i] = temp3b;
				
		
				GameObject temp4 = (GameObject)temp2.transform.FindChild("TorchFlame").gameObject;
				torchAnimationsHigh[i] = temp4;
		
				
				//Built-in object material
				GameObject tempWall = GameObject.Find("TorchWall" + i + "_c_");
				tempWall.layer = 12;
				tempCS.torchWallMaterial = tempWall.renderer.material;
				
				
				
				
				//Also, set the point lights to render the pillar shadows
				temp3b.light.cullingMask |= 8192;
				
				//Give torches 0 and 1 in torch room lights 30 ft deep
				
				if ((LevelControl_script.currentBasket == 4) && (i <= 1)) {
					temp3b.light.range = 30;
				}
			
			
			}
			
			else {
			
				GameObject temp5 = (GameObject)temp2.transform.FindChild("PointLightLocation").gameObject;
				torchLightsLocationsLo[i] = temp5;
			
				GameObject temp6 = (GameObject)temp2.transform.FindChild("TorchFlameLocation").gameObject;
				torchAnimationsLocationsLo[i] = temp6;
			
				wallLo[i] = GameObject.Find("TorchWall" + i + "_c_");
				wallLo[i].layer = 12;
			}
		
		}
	}
	
	
	public static void SwitchInLowLODLights() {
		
		//parent the emission sphere in the torch in the low LOD group, and set it to the right position
		
		torchParentHighLOD.SetActiveRecursively(false);
		
		for (int i=0; i < NUM_TORCHES; i++) {
			
			//Move the light and flame into the low LOD torch
			torchLightsHigh[i].transform.parent = torchesLo[i].transform;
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
