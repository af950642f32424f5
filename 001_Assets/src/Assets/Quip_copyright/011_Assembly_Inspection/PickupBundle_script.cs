/*
 * Prepares a pickup bundle when its object wakes. Awake looks up the pickup, ball, card and
 * number-billboard children by path, caches them, records the pickup's starting scale, hides those
 * subtrees and finds the scene's Answer3 object. It then fills twelve pairs of card layout tables,
 * where the arrays for count N hold N x and N y offsets, and scales every offset by 0.05. Finally
 * it clears the mode and the relaunch and picked-up flags, so these start in a known state once
 * Awake has run.
 */
using UnityEngine;

public class PickupBundle_script : PickupBundle_Parent_script {
	/// <summary>
	/// Mode codes are explicit integers with gaps, so any code that stores or compares the mode as
	/// a number must use these exact values; Awake sets mode to 0, which matches none of them.
	/// </summary>
	public enum PickupBundleEnum { PB_RESPAWNING = 5, PB_PICKED_UP = 15, PB_EXPLODE_AND_RESPAWN = 16 }; // codes of mode

	public void Awake() {
		
		//Set member variables
		
		pickupWrapper = transform.FindChild("PickupWrapper").gameObject;
		// FindChild takes a slash path, so "Snail/SnailMesh" reaches a grandchild; if a child is
		// missing, reading .gameObject throws, so renaming prefab children breaks Awake.
		pickupMeshObject = pickupWrapper.transform.FindChild("Snail/SnailMesh").gameObject;
		
		ballWrapper = transform.FindChild("BallWrapper").gameObject;
		ball = ballWrapper.transform.FindChild("ball_56").gameObject;
		topLight = ballWrapper.transform.FindChild("TopLight").gameObject;
		explosion = ballWrapper.transform.FindChild("explosion").gameObject;
		
		card = transform.FindChild("Card").gameObject;
		
		numberBillboard = transform.FindChild("NumberBillboard").gameObject;
		digit1 = numberBillboard.transform.FindChild("Digit1").gameObject;
		digit2 = numberBillboard.transform.FindChild("Digit2").gameObject;
		digit3 = numberBillboard.transform.FindChild("Digit3").gameObject;
		
		// Shrinks the billboard relative to its prefab scale, for example a scale of 2 becomes
		// 1.5.
		numberBillboard.transform.localScale *= 0.75f;
		
		//Set the pickupOriginalScale for later use
		pickupOriginalScale = pickupWrapper.transform.localScale.x;
		
		
		
		
		
		
		
		
		//Make some stuff inactive initially
		
		pickupWrapper.SetActiveRecursively(false);
		ballWrapper.SetActiveRecursively(false);
		card.SetActiveRecursively(false);
		numberBillboard.SetActiveRecursively(false);
		
		
		
		
		//Initialize for this level
		
		answer3 = GameObject.Find("Answer3");
		
		
		
		
		//Fill in the onerous arrays of offsets that hold the card's left-to-right vertical layout
		
		//1 card
		
		cardOffsetsX1 = new float[1];
		// Arrays created without initializers hold zeros, so one card sits at the centre and two
		// cards share x 0 and differ only in y.
		cardOffsetsX2 = new float[2];
		cardOffsetsX3 = new float[3] {0.0f, 20.0f, -20.0f};
		cardOffsetsX4 = new float[4] {20.0f, -20.0f, 20.0f, -20.0f};
		cardOffsetsX5 = new float[5] {28.0f, -28.0f, 0.0f, 28.0f, -28.0f};
		cardOffsetsX6 = new float[6] {20.0f, -20.0f, 20.0f, -20.0f, 20.0f, -20.0f};
		cardOffsetsX7 = new float[7] {0.0f, 28.0f, 0.0f, -28.0f, 28.0f, 0.0f, -28.0f};
		cardOffsetsX8 = new float[8] {16.0f, -16.0f, 16.0f, -16.0f, 16.0f, -16.0f, 16.0f, -16.0f};
		cardOffsetsX9 = new float[9] {28.0f, 0.0f, -28.0f, 28.0f, 0.0f, -28.0f, 28.0f, 0.0f, -28.0f};
		cardOffsetsX10 = new float[10] {20.0f, 0.0f, -20.0f, 20.0f, -20.0f, 20.0f, 0.0f, -20.0f, 20.0f, -20.0f};
		cardOffsetsX11 = new float[11] {28.0f, 0.0f, -28.0f, 28.0f, 0.0f, -28.0f, 28.0f, -28.0f, 28.0f, 0.0f, -28.0f};
		cardOffsetsX12 = new float[12] {28.0f, 0.0f, -28.0f, 28.0f, 0.0f, -28.0f, 28.0f, 0.0f, -28.0f, 28.0f, 0.0f, -28.0f};
	

	
		// Each Y table must match the length of its X table, because the loops below index both by
		// the X length: a shorter Y throws, and a longer Y leaves its extra entries unscaled.
		cardOffsetsY1 = new float[1];
		cardOffsetsY2 = new float[2] {24.0f, -24.0f};
		cardOffsetsY3 = new float[3] {30.0f, -10.0f, -10.0f};
		cardOffsetsY4 = new float[4] {30.0f, 30.0f, -10.0f, -10.0f};
		cardOffsetsY5 = new float[5] {36.0f, 36.0f, 8.0f, -20.0f, -20.0f};
		cardOffsetsY6 = new float[6] {36.0f, 36.0f, 0.0f, 0.0f, -36.0f, -36.0f};
		cardOffsetsY7 = new float[7] {36.0f, 8.0f, 8.0f, 8.0f, -20.0f, -20.0f, -20.0f};
		cardOffsetsY8 = new float[8] {40.0f, 40.0f, 12.0f, 12.0f, -16.0f, -16.0f, -44.0f, -44.0f};
		cardOffsetsY9 = new float[9] {36.0f, 36.0f, 36.0f, 8.0f, 8.0f, 8.0f, -20.0f, -20.0f, -20.0f};
		cardOffsetsY10 = new float[10] {44.0f, 32.0f, 44.0f, 20.0f, 20.0f, -20.0f, -32.0f, -20.0f, -44.0f, -44.0f};
		cardOffsetsY11 = new float[11] {40.0f, 40.0f, 40.0f, 12.0f, 0.0f, 12.0f, -16.0f, -16.0f, -44.0f, -44.0f, -44.0f};
		cardOffsetsY12 = new float[12] {40.0f, 40.0f, 40.0f, 12.0f, 12.0f, 12.0f, -16.0f, -16.0f, -16.0f, -44.0f, -44.0f, -44.0f};
		
		// Only the offsets are multiplied by k below; these scales are used as written.
		cardScales = new float[12] {1.5f, 1.5f, 1.5f, 1.5f, 1.35f, 1.5f, 1.25f, 1.25f, 1.25f, 1.0f, 1.25f, 1.25f};
		
		
		//Multiply the values of each x and y offset by the scale of the standard playing card
		float k;
		// Converts layout units to scene units, for example 28 becomes 1.4 and -44 becomes -2.2.
		k = 0.05f;
		
		for (int i=0; i<cardOffsetsX1.Length; i++) {
			cardOffsetsX1[i] *= k;
			cardOffsetsY1[i] *= k;
		}
		
		
		for (int i=0; i<cardOffsetsX2.Length; i++) {
			cardOffsetsX2[i] *= k;
			cardOffsetsY2[i] *= k;
		}
		
		
		for (int i=0; i<cardOffsetsX3.Length; i++) {
			cardOffsetsX3[i] *= k;
			cardOffsetsY3[i] *= k;
		}
		
		
		for (int i=0; i<cardOffsetsX4.Length; i++) {
			cardOffsetsX4[i] *= k;
			cardOffsetsY4[i] *= k;
		}
		
		
		for (int i=0; i<cardOffsetsX5.Length; i++) {
			cardOffsetsX5[i] *= k;
			cardOffsetsY5[i] *= k;
		}
		
		
		for (int i=0; i<cardOffsetsX6.Length; i++) {
			cardOffsetsX6[i] *= k;
			cardOffsetsY6[i] *= k;
		}
		
		
		for (int i=0; i<cardOffsetsX7.Length; i++) {
			cardOffsetsX7[i] *= k;
			cardOffsetsY7[i] *= k;
		}
		
		
		for (int i=0; i<cardOffsetsX8.Length; i++) {
			cardOffsetsX8[i] *= k;
			cardOffsetsY8[i] *= k;
		}
		
		
		for (int i=0; i<cardOffsetsX9.Length; i++) {
			cardOffsetsX9[i] *= k;
			cardOffsetsY9[i] *= k;
		}
		
		
		for (int i=0; i<cardOffsetsX10.Length; i++) {
			cardOffsetsX10[i] *= k;
			cardOffsetsY10[i] *= k;
		}
		
		
		for (int i=0; i<cardOffsetsX11.Length; i++) {
			cardOffsetsX11[i] *= k;
			cardOffsetsY11[i] *= k;
		}
		
		
		for (int i=0; i<cardOffsetsX12.Length; i++) {
			cardOffsetsX12[i] *= k;
			cardOffsetsY12[i] *= k;
		}
		
		
		
		
		
		
		//Set other initial values
		
		mode = 0;
		// The snail AI sets these to true when the snail is stuck, times out or reaches the
		// scratch, so they must start false.
		relaunchPickup = false;
		pickedUp = false;
		
	}



}
