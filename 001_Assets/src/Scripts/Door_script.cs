/*
 * Swings the cell door about its Y axis between 270 degrees (closed) and 200 degrees (open), using
 * a static state shared by all instances. Awake starts in CLOSING, so the first frames turn the
 * door toward 270 and leave it CLOSED. From CLOSED, the secret-door trigger switches to OPENING
 * and turns the mirror on. Opening plays the secret clip during the early part of the swing, then
 * clamps and switches to OPENED. Update does nothing while GB.noUpdate is set. GB_Cell_script adds
 * this component to CellDoor and assigns doorSecretClip.
 */
using UnityEngine;

using System.Xml.Serialization;

public class Door_script : MonoBehaviour {

	/***************************************************************************
	 * static class instance variables
	 **************************************************************************/	
	public enum doorStatusEnum {OPENING, OPENED, CLOSING, CLOSED};
	/// <summary>
	/// Static, so every Door_script instance reads and writes the same state.
	/// </summary>
	public static doorStatusEnum doorStatus;
	public AudioClip doorSecretClip; // played when door opens all the way
	
	/***************************************************************************
	 * instance variables
	 **************************************************************************/	
	protected GameObject door;
	/// <summary>
	/// Set 30 s ahead once the door reaches OPENED.
	/// </summary>
	public float timeToStartClosing;
	protected static float startSecretDoorOpenTime;
	
	/***************************************************************************
	 * constructors/destructors
	 **************************************************************************/
	
	public Door_script() {
	}	

	/***************************************************************************
	 * instance methods
	 **************************************************************************/		
	
	// Use this for initialization
	public void Awake() {
		// The AudioSource added here is the one the audio property uses when this component sits
		// on CellDoor, as GB_Cell_script arranges.
		door = GameObject.Find("CellDoor");
		door.AddComponent(typeof(AudioSource));
		doorStatus = doorStatusEnum.CLOSING;
		timeToStartClosing = 0f;
		startSecretDoorOpenTime = 0f;
	}
	
	// Update is called once per frame
	public void Update() {
		
		if(GB.noUpdate)
			return;
		
		if(doorStatus == doorStatusEnum.OPENING) {
			
			Vector3 rotation = door.transform.rotation.eulerAngles;

			// Above 260 means the door is still in its first 10 degrees of opening; the isPlaying
			// check stops the clip from restarting every frame.
			if(rotation.y > 260f) {
				if(!audio.isPlaying) {
					audio.clip = doorSecretClip;
					audio.loop = false;
					audio.Play();
				}
			}			
			
			// 5.8 * 3 == close to 17.5
			rotation.y -= 17.5f * Time.deltaTime;
			// At 17.5 degrees per second, the 70 degrees from 270 to 200 take about 4 s.
			if(rotation.y < 200f) {
				rotation.y = 200;
				doorStatus = doorStatusEnum.OPENED;
 				timeToStartClosing = Time.time + 30f;
			}			
			
			door.transform.rotation = Quaternion.Euler(rotation);		
			
			// After 2 s of opening, and only while FPS is 15 or lower, the mirror is turned off
			// again on each frame.
			if(Time.time - startSecretDoorOpenTime >= 2f && FPSControl_script.fps <= 15f) {
				Mirror_script.DisableMirror(); // reenable once animation is complete to improve effect
			}
		} else if(doorStatus == doorStatusEnum.CLOSING) {
			
			Vector3 rotation = door.transform.rotation.eulerAngles;
			
			// 5.8 * 3 == close to 17.5
			rotation.y += 17.5f * Time.deltaTime;
			// The clamp at 270 keeps the closed pose exact, so the next opening starts from the
			// same angle.
			if(rotation.y > 270) {
				rotation.y = 270;
				doorStatus = doorStatusEnum.CLOSED;
			}			
			
			door.transform.rotation = Quaternion.Euler(rotation);		
		} else if(doorStatus == doorStatusEnum.CLOSED && TriggerTest_Cell_script.inTrigger_SecretDoor) {
			doorStatus = doorStatusEnum.OPENING;
			Mirror_script.EnableMirror();
			startSecretDoorOpenTime = Time.time;
		}
		
	}
	
	/***************************************************************************
	 * class methods
	 **************************************************************************/
	
	
}
