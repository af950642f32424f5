/*
 * Sets up a pickup bundle when Unity creates the component, filling fields inherited from the base
 * class. It looks up the bundle's child objects by name and keeps references to them. It gives the
 * pickup a random size and hides every part of the bundle. It also finds the scene's "Answer3"
 * object and builds card layout tables, which hold one card position per slot for each card count
 * from 1 to 12. Finally it resets the mode and the pickup flags.
 */
using UnityEngine;
using System;

public class PickupBundle_Lava_script : PickupBundle_Parent_script {
	/// <summary>
	/// Unity calls Awake once per instance, so the scaling steps below each run once.
	/// </summary>
	public void Awake() {
		//---------------------------------
		//Get all the game objects.
		pickupWrapper = transform.FindChild("PickupWrapper").gameObject;
		pickupMeshObject = pickupWrapper.transform.FindChild("DragonFlyForUnity").gameObject;
		ballWrapper = transform.FindChild("BallWrapper").gameObject;
		ball = ballWrapper.transform.FindChild("ball_56").gameObject;
		topLight = ballWrapper.transform.FindChild("TopLight").gameObject;
		explosion = ballWrapper.transform.FindChild("explosion").gameObject;
		card = transform.FindChild("Card").gameObject;
		numberBillboard = transform.FindChild("NumberBillboard").gameObject;
		digit1 = numberBillboard.transform.FindChild("Digit1").gameObject;
		digit2 = numberBillboard.transform.FindChild("Digit2").gameObject;
		digit3 = numberBillboard.transform.FindChild("Digit3").gameObject;
		// The billboard shrinks to 75% of its prefab scale.
		numberBillboard.transform.localScale *= .75f;
		
		// Only the x scale is read and treated as a uniform size. It is multiplied by a factor
		// between 0.25 and 1, so an original scale of 2 becomes somewhere between 0.5 and 2.
		pickupOriginalScale = pickupWrapper.transform.localScale.x;
		pickupOriginalScale *= UnityEngine.Random.Range(0.25f, 1f);
		
		//---------------------------------
		//Deactivate all the game objects to begin
		pickupWrapper.SetActiveRecursively(false);
		ballWrapper.SetActiveRecursively(false);
		card.SetActiveRecursively(false);
		numberBillboard.SetActiveRecursively(false);
		
		// GameObject.Find matches only active scene objects and returns null if none has this
		// name.
		answer3 = GameObject.Find("Answer3");
		
		//---------------------------------
		//Define the card layouts.
		cardOffsetsX1 = new float[]{0};
		cardOffsetsX2 = new float[]{0, 0};
		cardOffsetsX3 = new float[]{0, 20, -20};
		cardOffsetsX4 = new float[]{20, -20, 20, -20};
		cardOffsetsX5 = new float[]{28, -28, 0, 28, -28};
		cardOffsetsX6 = new float[]{20, -20, 20, -20, 20, -20};
		cardOffsetsX7 = new float[]{0, 28, 0, -28, 28, 0, -28};
		cardOffsetsX8 = new float[]{16, -16, 16, -16, 16, -16, 16, -16};
		cardOffsetsX9 = new float[]{28, 0, -28, 28, 0, -28, 28, 0, -28};
		cardOffsetsX10 = new float[]{20, 0, -20, 20, -20, 20, 0, -20, 20, -20};
		cardOffsetsX11 = new float[]{28, 0, -28, 28, 0, -28, 28, -28, 28, 0, -28};
		cardOffsetsX12 = new float[]{28, 0, -28, 28, 0, -28, 28, 0, -28, 28, 0, -28};
		
		cardOffsetsY1 = new float[]{0};
		cardOffsetsY2 = new float[]{24, -24};
		cardOffsetsY3 = new float[]{30, -10, -10};
		cardOffsetsY4 = new float[]{30, 30, -10, -10};
		cardOffsetsY5 = new float[]{36, 36, 8, -20, -20};
		cardOffsetsY6 = new float[]{36, 36, 0, 0, -36, -36};
		cardOffsetsY7 = new float[]{36, 8, 8, 8, -20, -20, -20};
		cardOffsetsY8 = new float[]{40, 40, 12, 12, -16, -16, -44, -44};
		cardOffsetsY9 = new float[]{36, 36, 36, 8, 8, 8, -20, -20, -20};
		cardOffsetsY10 = new float[]{44, 32, 44, 20, 20, -20, -32, -20, -44, -44};
		cardOffsetsY11 = new float[]{40, 40, 40, 12, 0, 12, -16, -16, -44, -44, -44};
		cardOffsetsY12 = new float[]{40, 40, 40, 12, 12, 12, -16, -16, -16, -44, -44, -44};
		
		// There are twelve entries, one for each of the twelve layouts.
		cardScales = new float[]{1.5f, 1.5f, 1.5f, 1.5f, 1.35f, 1.5f, 1.25f, 1.25f, 1.25f, 1, 1.25f, 1.25f};
		
		//Scale the card items
		float cardScale = 0.05f;
		for(int i = 0; i < cardOffsetsX1.Length; i++){
			cardOffsetsX1[i] *= cardScale;
			cardOffsetsY1[i] *= cardScale;
		}
		for(int i = 0; i < cardOffsetsX2.Length; i++){
			cardOffsetsX2[i] *= cardScale;
			cardOffsetsY2[i] *= cardScale;
		}
		for(int i = 0; i < cardOffsetsX3.Length; i++){
			cardOffsetsX3[i] *= cardScale;
			cardOffsetsY3[i] *= cardScale;
		}
		for(int i = 0; i < cardOffsetsX4.Length; i++){
			cardOffsetsX4[i] *= cardScale;
			cardOffsetsY4[i] *= cardScale;
		}
		for(int i = 0; i < cardOffsetsX5.Length; i++){
			cardOffsetsX5[i] *= cardScale;
			cardOffsetsY5[i] *= cardScale;
		}
		for(int i = 0; i < cardOffsetsX6.Length; i++){
			cardOffsetsX6[i] *= cardScale;
			cardOffsetsY6[i] *= cardScale;
		}
		for(int i = 0; i < cardOffsetsX7.Length; i++){
			cardOffsetsX7[i] *= cardScale;
			cardOffsetsY7[i] *= cardScale;
		}
		for(int i = 0; i < cardOffsetsX8.Length; i++){
			cardOffsetsX8[i] *= cardScale;
			cardOffsetsY8[i] *= cardScale;
		}
		for(int i = 0; i < cardOffsetsX9.Length; i++){
			cardOffsetsX9[i] *= cardScale;
			cardOffsetsY9[i] *= cardScale;
		}
		for(int i = 0; i < cardOffsetsX10.Length; i++){
			cardOffsetsX10[i] *= cardScale;
			cardOffsetsY10[i] *= cardScale;
		}
		for(int i = 0; i < cardOffsetsX11.Length; i++){
			cardOffsetsX11[i] *= cardScale;
			cardOffsetsY11[i] *= cardScale;
		}
		for(int i = 0; i < cardOffsetsX12.Length; i++){
			cardOffsetsX12[i] *= cardScale;
			cardOffsetsY12[i] *= cardScale;
		}
		
		//---------------------------------
		
		mode = 0;
		
		// The bundle starts out not picked up and not queued to relaunch.
		relaunchPickup = false;
		pickedUp = false;
	}
}
