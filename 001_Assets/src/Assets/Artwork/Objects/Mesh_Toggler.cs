/*
 * When something enters this object's trigger, every turnOn object is activated. A coroutine then
 * waits until the Door on toggleDelayer reports CLOSED and deactivates every turnOff object; with
 * no Door, that happens within the same call.
 */
using UnityEngine;
using System.Collections;

public class Mesh_Toggler : MonoBehaviour {
	public bool beginOff = false;
	public GameObject[] turnOn;
	public GameObject[] turnOff;
	
	public GameObject toggleDelayer;
	protected Door doorScript;
	
	// Use this for initialization
	public void Start () {
		if(beginOff) {
			for(int i = 0;i < turnOn.Length;i++) {
				turnOn[i].SetActiveRecursively(false);
			}
		}
		if(toggleDelayer != null) {
			doorScript = toggleDelayer.GetComponent(typeof(Door)) as Door;
		}
		
		// Layer 2 is Unity's built-in Ignore Raycast layer.
		gameObject.layer = 2;
	}
	
	public void OnTriggerEnter() {
		for(int i = 0;i < turnOn.Length;i++) {
			turnOn[i].SetActiveRecursively(true);
		}
		
		StartCoroutine("TurnOffMesh");
	}
	
	protected IEnumerator TurnOffMesh() {
		while(doorScript != null && doorScript.doorState != Door.DoorStateEnum.CLOSED) {
			yield return 0;
		}
		for(int i = 0;i < turnOff.Length;i++) {
			turnOff[i].SetActiveRecursively(false);
		}
	}
}
