/*
 * Holds a floor pad's activation points and an optional target; its methods are empty.
 */
using UnityEngine;

public class FloorPadMarker : MonoBehaviour
{
	public Transform[] activationPoints;
	public Transform target;
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}

	void OnDrawGizmos ()
	{
	}
}
