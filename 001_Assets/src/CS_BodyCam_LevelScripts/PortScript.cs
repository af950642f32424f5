/*
 * Groups inspector-editable settings with no behaviour of their own: scene marker Transforms,
 * object references, float durations and ease values, and one Vector3.
 */
using UnityEngine;


/// <summary>
/// System.Serializable lets Unity save these public fields and show them in the inspector when an
/// instance is held as a field of a MonoBehaviour.
/// </summary>
[System.Serializable]
public class PortSupervisorParams {
	/// <summary>
	/// Every field is public, so each instance's values come from the scene or prefab it is saved
	/// with rather than from code.
	/// </summary>
	public Transform hatchMarker;
	public float hatchDetectRadius;
	public Transform hatch;
	public float hatchDescent;
	public float hatchDescentTime;
	public Transform camWithdrawMarker;
	public float camWithdrawTime;
	public float camWithdrawEaseStart;
	public float camWithdrawEaseEnd;
	public float engineDelay;
	public Transform enginePanPosMarker;
	public float leftEngineViewTime;
	public float enginePanTime;
	public float enginePanPullBack;
	public float enginePanEaseStart;
	public float enginePanEaseEnd;
	public float rightEngineViewTime;
	public float afterburnDelay;
	public float afterburnRampTime;
	public float shipJudder;
	public Transform ship;
	public GameObject shipLeftLiftEngine;
	public GameObject shipRightLiftEngine;
	public GameObject shipLeftThruster;
	public GameObject shipRightThruster;
	public float hoverHeight;
	public float takeOffTime;
	public float takeOffEaseStart;
	public float takeOffEaseEnd;
	public float hoverTime;
	public float turnEaseStart;
	public float turnEaseEnd;
	public Vector3 legRaiseVec;
	public float legRaiseTime;
	public float finalFlightTime;
	public Transform sunsetCamMarker;
	public float sunsetViewTime;
	public float timesViewTime;
	public Transform timesSymbolMarker;
	public float timesViewEaseStart;
	public float timesViewEaseEnd;
	public float timesZoomTime;
	public float timesZoomEaseStart;
	public float timesZoomEaseEnd;
	
}
