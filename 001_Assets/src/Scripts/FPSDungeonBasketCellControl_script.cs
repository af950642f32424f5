/*
 * Quality controller for the cell scene. It registers with FPSControl_script, which calls
 * ModifyFPSStrategyLevel to raise or lower rendering cost. Awake starts at full quality: far clip
 * 90, pixel light distance 90, an FPS band of 40 to 50 and a 3 s delay. Each lowering call removes
 * one thing in a fixed order: stair physics, high-LOD torches, character shadows, blocks, dirt,
 * then the switch to the low-LOD scene. After that it shrinks light distance and then far clip one
 * unit at a time. Raising calls give back far clip first, then light distance.
 */
using UnityEngine;

using System;
using System.Xml.Serialization;

public class FPSDungeonBasketCellControl_script : FPSBasketControl_script {

	/***************************************************************************
	 * static class instance variables
	 **************************************************************************/
	protected static GameObject dirt;
	/// <summary>
	/// Set in Awake and set to null once destroyed; only the matching Drop method uses it.
	/// </summary>
	protected static GameObject blocks;
	
	/***************************************************************************
	 * instance variables
	 **************************************************************************/		
	protected float	farClipPlaneMin;
	/// <summary>
	/// The min and max pairs bound the one-unit steps made in ModifyFPSStrategyLevel.
	/// </summary>
	protected float farClipPlaneMax;
	protected float pixelLightsDistMin;
	protected float pixelLightsDistMax;
	public static float totalPixelLightsDist;
	public static float totalFarClipPlane;
	/// <summary>
	/// Starts at 1 and grows by one on each call, so it is never zero when used as a divisor.
	/// </summary>
	public static float totalModifyCounts;	
	/// <summary>
	/// Counts down from 4 (full detail) to -1 (low-LOD scene); each value triggers its drop only
	/// once.
	/// </summary>
	public static int LODLevel;
	
	/***************************************************************************
	 * constructors/destructors
	 **************************************************************************/
	
	public FPSDungeonBasketCellControl_script() {
	}	

	/***************************************************************************
	 * instance methods
	 **************************************************************************/		
	
	// Use this for initialization
	public void Awake() {
		
		farClipPlaneMin = 50f;
		farClipPlaneMax = 90f;
		pixelLightsDistMin = 0f;
		pixelLightsDistMax = 90f;
		
		totalPixelLightsDist = 0f;
		totalFarClipPlane = 0f;
		totalModifyCounts = 1f;
		
		LODLevel = 4;
		
		// Registers this object as the one FPSControl_script calls to change quality.
		FPSControl_script.basketSpecificFPSControlScript = this;
		FPSControl_script.delayInSecondsForNextPossibleLevelChange = 3.0f; // inherited so must set > 0 in basket
		
		Camera.main.farClipPlane = farClipPlaneMax;
		CharacterShadow.shadowDistanceCutoff = 0.9f;
		CharacterShadow.pixelLightsDist = pixelLightsDistMax;
		
		dirt = GameObject.Find("Dirt");
		blocks = GameObject.Find("Blocks");
		
		FPSControl_script.lowerLimit = 40f;
		FPSControl_script.upperLimit = 50f;
	}
	
	/// <summary>
	/// LeaveBasket is never changed, so this always returns false.
	/// </summary>
	public override bool ModifyFPSStrategyLevel(bool increase) {
		
		bool LeaveBasket = false;
		
		// try to improve display
		if(increase) {
			
			// Raising restores far clip to 90 first; light distance rises only after that, one
			// unit per call.
			if(Camera.main.farClipPlane < farClipPlaneMax) {
				Camera.main.farClipPlane += 1f;	
			} else if(CharacterShadow.pixelLightsDist < pixelLightsDistMax) {
				CharacterShadow.pixelLightsDist++;
			}			
			
		// drop rezolution
		} else {
			
			// Example sequence of lowering calls: 4->3, 3->2, shadows 0.9->0, 2->1, 1->0, 0->-1.
			// After that, 90 calls bring light distance to 0 and 40 more bring far clip to 50.
			if(LODLevel == 4) {
				DropStairPhysics();
				
				// Once stair physics is gone, the FPS band drops to 20 to 30.
				FPSControl_script.lowerLimit = 20f;
				FPSControl_script.upperLimit = 30f;
				FPSControl_script.delayInSecondsForNextPossibleLevelChange = 2f;
				LODLevel = 3;
			} else if(LODLevel == 3) {
				DropHighLODTorches();
				
				FPSControl_script.delayInSecondsForNextPossibleLevelChange = 2f;
				LODLevel = 2;
			} else if(CharacterShadow.shadowDistanceCutoff > 0f) {
				CharacterShadow.shadowDistanceCutoff = 0f;
				FPSControl_script.delayInSecondsForNextPossibleLevelChange = 2f;
			} else if(LODLevel == 2) {
				DropBlocks();
				FPSControl_script.delayInSecondsForNextPossibleLevelChange = 2f;
				LODLevel = 1;
			} else if(LODLevel == 1) {
				DropDirt();
				FPSControl_script.delayInSecondsForNextPossibleLevelChange = 2f;
				LODLevel = 0;
			} else if(LODLevel == 0) {
				GB_Cell_script.TurnOnLoLOD();
				// A zero delay lets the one-unit steps that follow happen without waiting.
				FPSControl_script.delayInSecondsForNextPossibleLevelChange = 0f;				
				LODLevel = -1;
			} else if(CharacterShadow.pixelLightsDist > pixelLightsDistMin) {
				CharacterShadow.pixelLightsDist--;				
			} else if(Camera.main.farClipPlane > farClipPlaneMin) {
				Camera.main.farClipPlane -= 1f;
			} 
			
		}
		
		// Totals are added after every call, raise or lower, so dividing by the count gives the
		// average setting.
		totalModifyCounts++;
		totalPixelLightsDist += CharacterShadow.pixelLightsDist;
		totalFarClipPlane += Camera.main.farClipPlane;
		
		return LeaveBasket;
	}
	
	/***************************************************************************
	 * class methods
	 **************************************************************************/
	public static void DropStairPhysics() {
		// Update in GB_Cell_script checks this flag before dropping both stair and ceiling blocks,
		// so it stops both; the call below also hides the floor blocks.
		GB_Cell_script.canRunStairPhysics = false;		
		GB_Cell_script.RemoveFallingBlocks();
	}
	
	public static void DropBlocks() {
		// The LODLevel order calls this only once, so blocks is still set when it runs.
		blocks.SetActiveRecursively(false);
		UnityEngine.Object.Destroy(blocks);
		blocks = null;
	}
	
	public static void DropHighLODTorches() {
		// The torches are switched to their low-LOD lights by PlaceTorchLights_script.
		PlaceTorchLights_script.SwitchInLowLODLights();
	}
	
	public static void DropDirt() {
		// Same deactivate, destroy and null pattern as DropBlocks, reached only on the step after
		// it.
		dirt.SetActiveRecursively(false);
		UnityEngine.Object.Destroy(dirt);
		dirt = null;
	}

}
