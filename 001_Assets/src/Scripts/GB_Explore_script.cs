/*
 * Runs the explore scene frame by frame. The first Update adds colliders under sceneRoot, builds
 * the camera wrapper from the attached camera-control component, and places a new player at the
 * start marker. After that, every frame advances the player and hands the returned flags to the
 * camera. It also feeds frame-rate stats into GB and shows them only in debug builds.
 */
using UnityEngine;
public class TATime
{
  public float time;
}

public class GB_Explore_script : MonoBehaviour 
{
	static public Scratch player;
	static public TACamera cam;
  public GameObject sceneRoot;
  public GameObject scratchStartLocation;
	protected bool firstFrame;
private float minfps = 1000f;
	
	public void Awake()
	{
		firstFrame = true;
	}

	public void Update()
	{
		if (firstFrame) // do one time init and override
		{
			TAUtils.AddColliders(sceneRoot.transform);
			Exc_Ctl_CameraControl camControlScriptReference = 
					(Exc_Ctl_CameraControl)GetComponent(typeof(Exc_Ctl_CameraControl));
			cam = new TACamera(camControlScriptReference);

			player = new Scratch();
			player.Enable();
			player.SetPosition(scratchStartLocation.transform.position);
			player.SetRotation(scratchStartLocation.transform.rotation);
			
			firstFrame = false;
		}
		
		int flags = player.DoFrame();
		cam.DoFrame(player, flags);

		float fps = 1f / Time.smoothDeltaTime;
		if (fps < GB.fpsMin) GB.fpsMin = fps;
		if (fps > GB.fpsMax && fps < 10000f) GB.fpsMax = fps;
		if (fps < 10000f) {
			GB.fpsTotal += fps;
		}
		GB.framesTotal++;
// The lowest frame rate shown is only tracked once play time passes 10 seconds.
if (Time.time > 10f) if (fps < minfps) minfps = fps;
		if (GB.debugBuild) guiText.text = fps.ToString("#,##0.0 : ") + minfps.ToString("#,##0.0"); 
		else guiText.text = "";
	}
}
