/*
 * Keeps a startedAudio flag that Awake resets to false; Update is empty, so nothing happens per
 * frame.
 */
using UnityEngine;

//-------------------------------------------------------------------------------------

public class Chopper_Machine_Light_script : MonoBehaviour
{
	protected	bool					startedAudio=false;
	
	public	Chopper_Machine_Light_script()
	{
	}
	
	public void Awake()
	{
		startedAudio = false;
		
	}
	
	public void Update()
	{
	}

}
