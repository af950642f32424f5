/*
 * Holds a waypoint reference; its Start and Update are empty.
 */
using UnityEngine;

public class CrateSpawnPoint : MonoBehaviour
{
	public GameObject waypoint;
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
