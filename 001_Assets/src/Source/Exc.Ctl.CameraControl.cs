using UnityEngine;

public class Exc_Ctl_CameraControl: MonoBehaviour
{
	// The Camera's Field of View.
	public float vFOV = 68f;

	public float CameraTiltOrig = 10.0f;
	public float CameraLagOrig = 7.0f;
	public float CameraHgtOrig = 4.4f;
}
