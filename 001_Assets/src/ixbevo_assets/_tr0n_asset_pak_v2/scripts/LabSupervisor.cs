/*
 * LabSupervisorParams holds the lab's inspector settings. CrateBrain places five crates at spawn
 * points chosen randomly, dropping each onto the surface below. When a crate is removed,
 * CrateBrain spawns a canister in its place, reports it to the supervisor with the crate's spawn
 * index, and starts the crate's fade. Remaining crates are compacted to the front of the array.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

// supervisor parameters
[Serializable]
public class LabSupervisorParams
{
	public NavMeshKeeper navKeeper;
	public Transform waypointParent;
	public Transform crateSpawnParent;
	public Transform floorPadParent;
	public Transform[] energyMeterWaypoints;
	public float crateEdgeLength;
	public Transform[] glassDoors;
	public float doorOpenTime, doorOpenHeight;
	public Transform botStartPos;
	public float questionTime;
	public float timezinatorRatio;
}

// crate brain
public class CrateBrain
{
	public LabSupervisor supervisor;
	public int numCrates;
	private Vector3[] spawnPoints;
	private Transform[] crates;
	private int[] crateSpawnIndices;
	
	public CrateBrain (LabSupervisor lSuper, int newNumQuestions, int newNumCanisters, Vector3[] newSpawnPoints, float crateEdgeLength)
	{
		numCrates = 5;
		spawnPoints = newSpawnPoints;
		supervisor = lSuper;
		
		// choose some spawn nodes randomly
		int toChoose = numCrates;
		int cSpawnNodeIndex = 0;
		crates = new Transform[numCrates];
		crateSpawnIndices = new int[numCrates];
		// Points are visited from the last index down, each taken with chance toChoose / i. For 8
		// points, index 7 is taken with chance 5/7, and at i = 0 the ratio is infinite, so index 0
		// is taken whenever crates are still needed.
		for (int i = spawnPoints.Length - 1; i >= 0; i--)
		{
			float r = toChoose / (float) i;
			if (Random.value <= r)
			{
				RaycastHit hit;
				Physics.Raycast (spawnPoints[i], -Vector3.up, out hit);
				// The crate centre is raised half an edge above the hit point so that it rests on
				// the surface.
				Vector3 vec = hit.point + Vector3.up * (0.5f * crateEdgeLength);

				GameObject g0 = (GameObject) GameObject.Instantiate (Resources.Load("Prefabs/Items/GenericCrate"), vec, Quaternion.identity);
				crates[cSpawnNodeIndex] = g0.transform;
				crateSpawnIndices[cSpawnNodeIndex] = i;
				cSpawnNodeIndex++;
				toChoose--;
				if (toChoose == 0)	
				{
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Indices follow the compacted order, so they shift after each RemoveCrate.
	/// </summary>
	public Transform this[int index]
	{
		get
		{
			return crates[index];
		}
	}
	
	public void RemoveCrate (Transform target)
	{
		for (int i = 0; i < numCrates; i++)
		{
			// Crates are matched by reference, and a target that is not found changes nothing.
			if (crates[i] == target)
			{
				// create a canister
				GameObject g0 = crates[i].gameObject;
				GameObject g1 = (GameObject) GameObject.Instantiate (Resources.Load("Prefabs/Items/Canister"), g0.transform.position, Quaternion.identity);
				CanisterBehaviour cb = (CanisterBehaviour) g1.GetComponent ("CanisterBehaviour");
				cb.supervisor = supervisor;
				// The crate's original spawn index is passed on, not its current slot in the
				// array.
				supervisor.CanisterCreated (g1, crateSpawnIndices[i]);
				
				DisinteCrate dc = (DisinteCrate) g0.GetComponent ("DisinteCrate");
				dc.Remove ();
								
				// Removing slot 1 of 5 moves slots 2 to 4 down to 1 to 3 and leaves numCrates at
				// 4; the old last slot then falls outside the range.
				for (int j = i + 1; j < numCrates; j++)
				{
					crates[j - 1] = crates[j];
					crateSpawnIndices[j - 1] = crateSpawnIndices[j];
				}
				
				numCrates -= 1;
				break;
			}
		}
	}
}
