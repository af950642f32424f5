/*
 * Sends four glowing trails along a smoothed path. Init builds the path, spawns one trail prefab
 * per strand above the object, and gives each strand its own random control offsets at every path
 * sample. Update moves each strand's marker along cubic Bézier segments between consecutive
 * samples, with random per-frame speed jitter so the strands drift apart. Running stops once every
 * strand has reached its last segment.
 */
using UnityEngine;

public class EnergyStreak : MonoBehaviour
{
	public float wiggleScale;
	public Transform[] markers;
	public float speed;
	public float floatHeight;
	
	public Vector3[] points;
	public Vector3[][] ctrl;
	public int numSteps;
	
	float step;
	int[] currStep;
	int numStrands;
	float[] progress;
	BezSmoothedPath path;
	bool running;
	int finishCount = 0;

	void Start ()
	{
	}
	
	public void Init (Vector3[] points)
	{
		path = new BezSmoothedPath (points);
		
		markers = new Transform[4];
		GameObject g0 = (GameObject) GameObject.Instantiate (Resources.Load("Prefabs/Items/EnergyTrail1"), transform.position + Vector3.up * floatHeight, Quaternion.identity);
		markers[0] = g0.transform;
		GameObject g1 = (GameObject) GameObject.Instantiate (Resources.Load("Prefabs/Items/EnergyTrail2"), transform.position + Vector3.up * floatHeight, Quaternion.identity);
		markers[1] = g1.transform;
		GameObject g2 = (GameObject) GameObject.Instantiate (Resources.Load("Prefabs/Items/EnergyTrail3"), transform.position + Vector3.up * floatHeight, Quaternion.identity);
		markers[2] = g2.transform;
		GameObject g3 = (GameObject) GameObject.Instantiate (Resources.Load("Prefabs/Items/EnergyTrail4"), transform.position + Vector3.up * floatHeight, Quaternion.identity);
		markers[3] = g3.transform;
		
		numStrands = markers.Length;
		
		ctrl = new Vector3[numStrands][];
		
		// With numSteps = 10, the samples are at parameters 0, 0.1, … 0.9.
		step = 1f / numSteps;
		progress = new float[numStrands];
		currStep = new int[numStrands];
		for (int j = 0; j < numStrands; j++)
		{
			ctrl[j] = new Vector3[numSteps];
			for (int i = 0; i < numSteps; i++)
			{
				Vector3 vel = path.Velocity (i * step);
				// Each offset is a random normal scaled by a random amount up to wiggleScale, plus
				// 10% of the path velocity, so the curves lean along the direction of travel.
				ctrl[j][i] = path.RandomNormal (i * step) * Random.value * wiggleScale + 0.1f * vel;
			}
			progress[j] = 0;
			currStep[j] = 0;
		}
		running = true;
	}
	
	void Update ()
	{
		if (running)
		{
			if (finishCount == numStrands)
			{
				running = false;
				return;
			}
			
			for (int i = 0; i < numStrands; i++)
			{
				// A strand stops at step numSteps - 2, so currStep + 1 never goes past the ctrl
				// array. With numSteps = 10, the last segment runs from parameter 0.7 to 0.8.
				if (currStep[i] >= numSteps - 2)
					continue;
				// The step is only advanced on a later frame, after progress has already gone past
				// 1, so the marker is never placed past the end of a segment.
				if (progress[i] > 1 && currStep[i] < numSteps - 2)
				{
					progress[i] = 0; currStep[i]++;
					if (currStep[i] >= numSteps - 2)
					{
						finishCount++;
						continue;
					}
				}
				
				Vector3 p1 = path.Interp (currStep[i] * step);
				Vector3 p2 = path.Interp ((currStep[i] + 1) * step);
				// The end control point subtracts the same offset that the next segment adds at
				// its start, so the tangent stays continuous where segments meet.
				Vector3 clr = CubicBez.Interp (p1, p2, p1 + ctrl[i][currStep[i]], p2 - ctrl[i][currStep[i] + 1], progress[i]);
				markers[i].position = clr;
				progress[i] += Time.deltaTime * speed + Random.value * 0.05f;
			}
		}
	}
}
