using UnityEngine;

/// <summary>
/// Class-level control of a Timezinator.
/// </summary>
public class TimezinatorController : MessageExchanger
{
	/// <summary>
	/// This is not a MonoBehaviour, so TimezinatorManager must call Update every frame.
	/// </summary>
	public GameObject go;
	public Timezinator script;
	public TimezinatorManager mgr;

	private StateController state;

	private int patrolEntryPoint;
	private AStar plotter;

	public TimezinatorController(TimezinatorManager newMgr)
	{
		this.mgr = newMgr;

		this.go = (GameObject)(Object.Instantiate(Resources.Load("Prefabs/Items/Timezinator")));
		this.script = (Timezinator)(this.go.GetComponent("Timezinator"));
		this.state = new StateController(this, "Idling");
		this.state.StartJournaling("TzCtrl");
	}

	/// <summary>
	/// Also true while still heading to the route, so Circulate does not restart the search.
	/// </summary>
	public bool isCirculating
	{
		get
		{
			return (this.state.state == "Circulating" ||
				this.state.state == "FindingPatrolRoute" ||
				this.state.state == "ReachingPatrolRoute");
		}
	}

	public StateController mailbox
	{
		get
		{
			return this.state;
		}
	}

	/// <summary>
	/// Must Update() the state machine manually its own self.
	/// </summary>
	public void Update()
	{
		this.state.Update();
		this.script.Update();
	}

	/// <summary>
	/// Finds the tree entry.
	/// </summary>
	/// <returns>The tree entry.</returns>
	/// <param name="flatTree">The arg above, basically.</param>
	public int FindTreeEntry(ProjTree[] flatTree)
	{
		// Returns the index in flatTree of the first node on the Timezinator's triangle. It
		// returns -1 when the Timezinator is off the mesh or that triangle is not in the tree.
		int triIndex = this.mgr.nav.PointInWhichTriangle(this.go.transform.position);
		for (int i = 0; i < flatTree.Length; i++)
		{
			if (flatTree[i].load.nodeNum == triIndex)
				return i;
		}
		// Return -1 if not found
		return -1;
	}

	/// <summary>
	/// Creates a Unity-style path between two triangles.
	/// </summary>
	/// <returns>The path.</returns>
	/// <param name="initPath">Init path.</param>
	/// <param name="pathStart">Path start.</param>
	/// <param name="pathLength">Path length.</param>
	private Vector3[] IntToVecPath(int[] initPath, int pathStart, int pathLength)
	{
		// The result is laid out as [one unit behind, current position, centroids of crunch[1..],
		// extrapolated end]. For a crunch of length 3 that is five points. crunch[0] is replaced
		// by the current position, and an empty crunch would index out of range.
		int[] path = new int[pathLength];
		System.Array.Copy(initPath, pathStart, path, 0, pathLength);

		int[] crunch = this.mgr.nav.StraightenPath(path);

		// Bookends that should be scrapped at the end.
		Vector3[] wpts = new Vector3[crunch.Length + 2];

		wpts[1] = this.go.transform.position;

		for (int i = 1; i < crunch.Length; i++)
		{
			wpts[i + 1] = this.mgr.nav.TriangleCentroid(crunch[i]);
		}

		// This must come after wpts[1] is set.
		wpts[0] = wpts[1] - this.go.transform.forward;

		// This way some windows are opened.
		Vector3 lastDir = wpts[wpts.Length - 2] - wpts[wpts.Length - 3];
		wpts[wpts.Length - 1] = wpts[wpts.Length - 2] + lastDir;
		// (Hopefully they are large enough).
		// (They should be, think about it).

		return wpts;
	}

	/// <summary>
	/// Variant, used strictly to save code further back.
	/// </summary>
	/// <returns>The to vec path.</returns>
	/// <param name="initPath">Path.</param>
	private Vector3[] IntToVecPath(int[] initPath)
	{
		return IntToVecPath(initPath, 0, initPath.Length);
	}

	/// <summary>
	/// Sends a Timezinator in the right direction.
	/// </summary>
	public void FollowBestPath(ProjTree treeEntryNode)
	{
		this.state.state = "Approaching";
	}

	public void Circulate()
	{
		if (this.state.state != "Circulating" && this.state.state != "FindingPatrolRoute"
			&& this.state.state != "ReachingPatrolRoute")
		{
			this.state.state = "FindingPatrolRoute";
		}
	}

	/// <summary>
	/// Finds the index of the path triangle nearest to the Timezinator.
	/// </summary>
	/// <param name="intPath">Int path.</param>
	private int NearestTriOnPath(int[] intPath)
	{
		// An empty path throws here.
		float closest = (go.transform.position - this.mgr.nav.TriangleCentroid(intPath[0])).sqrMagnitude;
		int tri = 0;
		for (int i = 0; i < intPath.Length; i++)
		{
			if (this.mgr.nav.PointInTriangle(intPath[i], this.go.transform.position))
			{
				// Easy fail.
				return i;
			}

			float dist = (this.go.transform.position - this.mgr.nav.TriangleCentroid(intPath[i])).sqrMagnitude;
			// Take pity on people who need their target further in the path.
			if (dist <= closest)
			{
				tri = i;
				closest = dist;
			}
		}
		return tri;
	}

	/// <summary>
	/// Rotates a path so that it begins at the given point.
	/// </summary>
	/// <returns>The path.</returns>
	/// <param name="origPath">Original path.</param>
	/// <param name="startPoint">Where to start.</param>
	private int[] RotatePath(int[] origPath, int startPoint)
	{
		// startPoint must lie in 0..Length. For example, [a,b,c,d] with 1 gives [b,c,d,a].
		int[] rotated = new int[origPath.Length];
		int i = 0;
		for (; i < origPath.Length - startPoint; i++)
		{
			rotated[i] = origPath[startPoint + i];
		}

		for (int j = 0; j < startPoint; j++)
		{
			rotated[i + j] = origPath[j];
		}

		return rotated;
	}

	/// <summary>
	/// StateAction.
	/// </summary>
	/// <param name="state">autofill</param>
	[StateAction]
	public void Idling(StateController state)
	{
	}

	[StateAction]
	public void Circulating(StateController state)
	{
		if (state.entering)
		{
		}
	}

	[StateAction]
	public void FindingPatrolRoute(StateController state)
	{
		if (state.entering)
		{
			Debug.Log("Pre");
			// This stores the triangle number from the route, not its index in the route.
			this.patrolEntryPoint = this.mgr.patrolRoute[this.NearestTriOnPath(this.mgr.patrolRoute)];
			Debug.Log("Post");

			Debug.Log(string.Format("Nearest tri: {0}", this.patrolEntryPoint));

			int currTri = this.mgr.nav.PointInWhichTriangle(this.go.transform.position);
			this.plotter = new AStar(this.mgr.nav);

			Debug.Log(string.Format("Curr pos: {0}, entry point {1}", currTri, this.patrolEntryPoint));

			this.plotter.Init(currTri, this.patrolEntryPoint);

			state.timeFrame = 1.0f;
		}

		// WorkCycle also runs on the entering frame, ten steps per frame.
		this.plotter.WorkCycle(10);

		if (this.plotter.found)
		{
			// A one-node path means the Timezinator already stands on the entry triangle.
			if (this.plotter.Count > 1)
			{
				state.state = "ReachingPatrolRoute";
			}
			else
			{
				state.state = "Circulating";
			}
		}
	}

	[StateAction]
	public void ReachingPatrolRoute(StateController state)
	{
	}

	/// <summary>
	/// StateAction.
	/// </summary>
	/// <param name="state">Autofill</param>
	[StateAction]
	public void Approaching(StateController state)
	{
	}
}
