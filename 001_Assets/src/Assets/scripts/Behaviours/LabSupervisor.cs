using UnityEngine;
using System.Collections;

/// <summary>
/// Owns the lab's state machine, the waypoint graph that AStar searches through Expand and
/// EstDistance, and the crate brain. Messages reach it through mailbox.
/// </summary>
public class LabSupervisor : TargetHolder, AStarExpander, MessageExchanger
{
	/// <summary> Parameters. </summary>
	private LabSupervisorParams p;
	/// <summary> State machine. </summary>
	private StateController state;
	/// <summary> Cached door origins. </summary>
	private Vector3[] doorOrigins;
	/// <summary> Locations of each of the graph points. </summary>
	private Vector3[] waypoints;
	/// <summary> Waypoints that double as crate spawning points. </summary>
	private Vector3[] crateSpawns;
	private int[] crateSpawnWaypoints;
	/// <summary> For clarity's sake these are the lists of waypoints that each graph point has. </summary>
	private int[][] graph;
	private int[] meterWaypoints;
	/// <summary> Crate faller. </summary>
	private CrateBrain crates;
	private GameObject canisterAsking;
	private int canAskingWaypointId;
	private NavMesh nav;
	private Hashtable padDict;
	private FloorPadKeeper keeper;
	private bool[] padTestTracker;
	private bool botSpawned;
	private AStar energyPlotter;

	/// <summary> Initializes a new instance of the <see cref="LabSupervisor"/> class. </summary>
	/// <param name="pm"> Parameters. </param>
	public LabSupervisor(LabSupervisorParams pm)
	{
		this.p = pm;

		this.state = new StateController(this, "PreEntry");
		this.state.StartJournaling("Lab");

		// Door origins are cached so each frame places the doors from a fixed start instead of
		// adding to where they already are.
		this.doorOrigins = new Vector3[this.p.glassDoors.Length];
		for (int i = 0; i < this.p.glassDoors.Length; i++)
			this.doorOrigins[i] = this.p.glassDoors[i].position;

		// count graph points that are also crate spawns.
		int numSpawnPoints = 0;
		int numMeters = 0;
		foreach (Transform t in this.p.waypointParent)
		{
			GraphNode g = (GraphNode)(t.gameObject.GetComponent("GraphNode"));
			if (g.crateSpawnPoint)
				numSpawnPoints++;
			if (g.energyMeter)
				numMeters++;
		}

		// Must run before the second pass below, because that pass reads g.id and InitGraph is
		// what assigns the ids. The counting pass needs no ids.
		this.InitGraph();

		this.crateSpawns = new Vector3[numSpawnPoints];
		this.crateSpawnWaypoints = new int[numSpawnPoints];
		this.meterWaypoints = new int[numMeters];

		int s = 0;
		int m = 0;
		foreach (Transform t in this.p.waypointParent)
		{
			GraphNode g = (GraphNode)(t.gameObject.GetComponent("GraphNode"));
			if (g.crateSpawnPoint)
			{
				this.crateSpawns[s] = t.position;
				this.crateSpawnWaypoints[s] = g.id;
				s++;
			}
			if (g.energyMeter)
			{
				this.meterWaypoints[m++] = g.id;
			}
		}

		this.crates = new CrateBrain(this, 5, 3, this.crateSpawns, this.p.crateEdgeLength);

		// NavMesh.
		this.nav = new NavMesh(this.p.navKeeper);
		this.InitFloorPads();
	}

	public StateController mailbox
	{
		get
		{
			return state;
		}
	}

	/// <summary>
	/// Builds padDict, which maps a nav triangle to the indices of the floor pads on it. The first
	/// pass counts pads per triangle and the second fills arrays of exactly that size.
	/// </summary>
	private void InitFloorPads()
	{
		this.keeper = (FloorPadKeeper)this.p.floorPadParent.gameObject.GetComponent("FloorPadKeeper");
		Hashtable countTable = new Hashtable();

		for (int i = 0; i < this.keeper.padTriangles.Length; i++)
		{
			if (countTable.Contains(this.keeper.padTriangles[i]))
			{
				int oldCount = (int)countTable[this.keeper.padTriangles[i]];
				countTable[this.keeper.padTriangles[i]] = (oldCount + 1);
			}
			else
			{
				countTable[this.keeper.padTriangles[i]] = 1;
			}
		}

		this.padDict = new Hashtable();
		foreach (DictionaryEntry v in countTable)
		{
			int key = (int)(v.Key);
			int value = (int)(v.Value);
			this.padDict[key] = new int[value];
		}

		for (int i = 0; i < this.keeper.padTriangles.Length; i++)
		{
			int currTri = this.keeper.padTriangles[i];
			int[] arr = (int[])this.padDict[currTri];
			int oldCount = (int)countTable[currTri];
			// The remaining count starts at the array length, so slots fill from the front in
			// ascending pad order. If pads 2 and 5 share a triangle, the count is 2: pad 2 goes to
			// slot 0, then pad 5 to slot 1.
			arr[arr.Length - oldCount] = i;
			countTable[currTri] = oldCount - 1;
		}

		// One flag per pad, so each pad spawns its ball at most once.
		this.padTestTracker = new bool[this.keeper.padTriangles.Length];
	}

	/// <summary>
	/// This is a mess and I am sorry to leave it. Only a little bit used.
	/// </summary>
	/// <returns>The test.</returns>
	/// <param name="triIndex">Tri index.</param>
	/// <param name="dirFacing">Dir facing.</param>
	private int[] PadTest(int triIndex, Vector3 dirFacing)
	{
		// A triangle with no pads gives an empty result, never null.
		if (!this.padDict.Contains(triIndex))
			return new int[0];

		int[] indices = (int[])this.padDict[triIndex];
		int pos = 0;
		int[] Valid = new int[indices.Length];

		for (int i = 0; i < indices.Length; i++)
		{
			// Only pads whose direction is strictly within 90 degrees of the facing pass. A pad at
			// exactly 90 degrees gives a dot of 0 and is left out.
			if (Vector3.Dot(dirFacing, this.keeper.directions[indices[i]]) > 0.0f)
			{
				Valid[pos++] = indices[i];
			}
		}

		int[] compressed = new int[pos];
		System.Array.Copy(Valid, 0, compressed, 0, pos);

		return compressed;
	}

	/// <summary> Walk through all graph points. Use the node id to enumerate them. </summary>
	private void InitGraph()
	{
		// Ids follow the child order of waypointParent, so they run 0 to childCount-1 and index
		// waypoints and graph directly. Every child must carry a GraphNode.
		int iter = 0;
		// Use these numbers as indices in the data arrays.
		foreach (Transform t in this.p.waypointParent)
		{
			GameObject obj = t.gameObject;
			GraphNode n = (GraphNode)(obj.GetComponent("GraphNode"));
			n.id = iter++;
		}

		this.waypoints = new Vector3[this.p.waypointParent.childCount];
		this.graph = new int[this.waypoints.Length][];

		// This is a separate pass because a linked node may come later in child order, and its id
		// has to exist before it can be read here.
		foreach (Transform t in this.p.waypointParent)
		{
			GameObject obj = t.gameObject;
			GraphNode n = (GraphNode)(obj.GetComponent("GraphNode"));

			this.waypoints[n.id] = t.position;

			this.graph[n.id] = new int[n.linkedNodes.Length];
			for (int i = 0; i < n.linkedNodes.Length; i++)
			{
				GameObject c = (GameObject)n.linkedNodes[i];
				GraphNode linked = (GraphNode)(c.GetComponent("GraphNode"));
				this.graph[n.id][i] = linked.id;
			}
		}
	}

	/// <returns>The count.</returns>
	public int Count()
	{
		return this.crates.numCrates;
	}

	/// <summary>
	/// Also me being lazy here (Really? Still?)
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="index">Index.</param>
	public Transform Item(int index)
	{
		return this.crates[index];
	}

	/// <summary>
	/// Call this from a bullet when it hits a floating crate.
	/// </summary>
	/// <param name="target">Target.</param>
	public void RegisterHit(Transform target)
	{
		this.crates.RemoveCrate(target);
	}

	/// <summary>
	/// Returns a copy so the search can never alter the shared adjacency lists.
	/// </summary>
	public int[] Expand(int starter)
	{
		int[] cpy = new int[this.graph[starter].Length];
		this.graph[starter].CopyTo(cpy, 0);
		return cpy;
	}

	/// <summary>
	/// Straight-line distance between waypoints, used as the search heuristic.
	/// </summary>
	public float EstDistance(int node1, int node2)
	{
		return (this.waypoints[node2] - this.waypoints[node1]).magnitude;
	}

	public void CanisterCreated(GameObject canister, int waypointId)
	{
		this.canisterAsking = canister;
		this.canAskingWaypointId = waypointId;
		// Switching state restarts the question timer, because CanisterQuestion sets timeFrame on
		// entering.
		this.state.state = "CanisterQuestion";
	}

	public void Update()
	{
		this.state.Update();

		// The bot spawns only once, on the "h" key. Floor-pad balls are only spawned after that.
		if (!this.botSpawned)
		{
			if (Input.GetKey("h"))
			{
				this.botSpawned = true;
				Object.Instantiate(Resources.Load("Prefabs/Items/LabLightBot"), this.p.botStartPos.position, Quaternion.identity);
			}
		}

		// Now that the nav mesh is being set up, we're gonna need a method to find
		// which triangle the player is on. So... yeah, this.

		Transform player = G.player.GetTransform();
		int phys = this.nav.PointInWhichTriangle(player.position);

		if (this.botSpawned)
		{
			// -1 means the player is not over any nav triangle.
			if (phys != -1)
			{
				int[] padTestResults = this.PadTest(phys, player.forward);
				for (int i = 0; i < padTestResults.Length; i++)
				{
					if (!this.padTestTracker[padTestResults[i]])
					{
						this.padTestTracker[padTestResults[i]] = true;
						Object.Instantiate(Resources.Load("Prefabs/Items/Ball"), this.keeper.targets[padTestResults[i]], Quaternion.identity);
					}
				}
			}
		}
	}

	private void DebugDrawGraph()
	{
		for (int i = 0; i < this.graph.Length; i++)
		{
			for (int j = 0; j < this.graph[i].Length; j++)
			{
				// Each link is stored in both directions. Links toward a higher id are drawn red
				// and offset one way, the reverse links green and offset the other, so both show.
				if (this.graph[i][j] > i)
				{
					Debug.DrawLine(this.waypoints[i] + Vector3.right * 0.1f, this.waypoints[this.graph[i][j]] + Vector3.right * 0.1f + Vector3.forward * 0.1f, Color.red);
				}
				else
				{
					Debug.DrawLine(this.waypoints[i] - Vector3.right * 0.1f, this.waypoints[this.graph[i][j]] - Vector3.right * 0.1f - Vector3.forward * 0.1f, Color.green);
				}
			}
		}
	}

	public void OpenDoors()
	{
		this.state.state = "DoorsOpening";
	}

	[StateAction]
	public void PreEntry(StateController state)
	{
		// Anything that needs to be stream-processed every cycle in a non-fancy way. The
		// StateController has some neat features to do stuff like go back and forth between two
		// states (good for a blinking light), cycle through a sequence of states, and a few other
		// things. Otherwise, we can keep an eye out for events here and have code respond to them.
	}

	[StateAction]
	public void DoorsOpening(StateController state)
	{
		if (state.entering)
		{
			state.timeFrame = this.p.doorOpenTime;
		}

		for (int i = 0; i < this.p.glassDoors.Length; i++)
		{
			this.p.glassDoors[i].position = this.doorOrigins[i] + Vector3.up * state.progress * this.p.doorOpenHeight;
		}

		if (!state.withinTime)
		{
			state.state = "Playing";
		}
	}

	[StateAction]
	public void Playing(StateController state)
	{
		// Keep it chill.
	}

	[StateAction]
	public void CanisterQuestion(StateController state)
	{
		if (state.entering)
		{
			state.timeFrame = this.p.questionTime;
		}

		// If the key is pressed in the same frame the timer runs out, the later assignment to
		// Playing wins and the canister explodes.
		if (Input.GetKey("1"))
		{
			state.state = "Plotting";
		}

		// Person must take action or the canister explodes.
		if (!state.withinTime)
		{
			CanisterBehaviour cb = (CanisterBehaviour)this.canisterAsking.GetComponent("CanisterBehaviour");
			cb.Explode();
			state.state = "Playing";
		}
	}

	[StateAction]
	public void Plotting(StateController state)
	{
		if (state.entering)
		{
			this.energyPlotter = new AStar(this);
			// canAskingWaypointId indexes crateSpawnWaypoints, so it is a spawn slot rather than a
			// graph id. The path always targets the first meter, so meterWaypoints must not be
			// empty.
			this.energyPlotter.Init(this.crateSpawnWaypoints[this.canAskingWaypointId], this.meterWaypoints[0]);
		}

		if (this.energyPlotter.found)
		{
			// The discharge direction uses path[1], so the path needs at least two nodes.
			Vector3[] path = new Vector3[this.energyPlotter.Count];
			for (int i = 0; i < path.Length; i++)
			{
				path[i] = this.waypoints[this.energyPlotter[i]] + Vector3.up * 2.5f;
			}

			CanisterBehaviour cb = (CanisterBehaviour)this.canisterAsking.GetComponent("CanisterBehaviour");
			cb.Discharge(path[1] - path[0]);

			GameObject streak = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Items/EnergyStreak"), this.waypoints[this.crateSpawnWaypoints[this.canAskingWaypointId]], Quaternion.identity);
			EnergyStreak es = (EnergyStreak)streak.GetComponent("EnergyStreak");
			es.Init(path);

			state.state = "Playing";

			Debug.Log(string.Format("Found, path length: {0}", energyPlotter.Count));
		}
		else if (this.energyPlotter.exhausted)
		{
			state.state = "Playing";
			Debug.Log("Exhausted");
		}
		else
		{
			// The search is spread over frames, ten work steps per frame.
			this.energyPlotter.WorkCycle(10);
		}
	}
}
