using UnityEngine;
using System.Collections;

/// <summary>
/// This doesn't need to be a MonoBehaviour.
/// </summary>
public class TimezinatorManager
{
	/// <summary>
	/// Builds projection trees of where the player may go and steers every Timezinator from them.
	/// </summary>
	public NavMesh nav;

	private Transform player;

	private TimezinatorController[] nators;

	public int[] patrolRoute;

	public TimezinatorManager(NavMesh newNav, Transform playerTrans, int numNators)
	{
		this.nav = newNav;
		this.player = playerTrans;

		this.nators = new TimezinatorController[numNators];
		for (int i = 0; i < nators.Length; i++)
		{
			this.nators[i] = new TimezinatorController(this);
			// Random.Range with ints excludes the upper bound, so each spawn lands on a valid
			// triangle centroid.
			this.nators[i].go.transform.position = this.nav.TriangleCentroid(Random.Range(0, this.nav.numTriangles));
		}

		// -2 can never match a real triangle or -1 (off mesh), so the first Update always builds
		// both trees.
		this.lastNext = -2;
		this.lastCurr = -2;

		// These are triangle numbers walked in order. The first and last entries match, so the
		// route closes on itself.
		this.patrolRoute = new int[] {
			31, 30, 25, 24, 15, 14, 9, 8, 9, 6, 7, 4, 5, 12, 5, 4, 7, 6, 9, 14, 15, 24, 25, 22, 23, 21, 20, 28, 29, 28,
			20, 18, 19, 18, 20, 21, 13, 12, 5, 2, 3, 0, 1, 10, 11, 16, 17, 26, 27, 32, 33, 32, 35, 34, 37, 36, 39, 38,
			41, 40, 41, 40, 31
		};
	}

	/// <summary> 
	/// This is a neat method to numerically project the path
	/// the player may take, will make sure Zinators are aware
	/// of it if it's the right direction. Bugs come to mind.
	/// </summary>
	/// <returns>The branching.</returns>
	/// <param name="parent">Parent node of existing tree.</param>
	/// <param name="currNode">New current node.</param>
	/// <param name="prevNode">Where last path came from; won't be in children</param>
	/// <param name="branchProb">Probability of how likely the path is</param>
	/// <param name="fallOff">Decay ratio of likelihood, multiply by this</param>
	/// <param name="numSteps">How many to project ahead</param>
	public ProjTree ProjNodes(ProjTree parent, int currNode, int prevNode, float branchProb, float fallOff, int numSteps)
	{
		// Hitting the step limit gives null, so leaf nodes' children arrays hold nulls. numSteps 6
		// gives six levels of real nodes.
		if (numSteps == 0)
		{
			return null;
		}

		Digraph graph = this.nav.graph;

		ArrayList children = new ArrayList();
		ProjTree tree = new ProjTree();
		for (int i = 0; i < graph.NodeSize(currNode); i++)
		{
			// Don't go back, once seems good enough
			if (graph[currNode, i] != prevNode)
			{
				// The share is divided by all neighbours, including the skipped one, so that share
				// is lost. With 1.0 probability and three neighbours, each child gets 1/3, and the
				// next level's fallOff shrinks to 0.75.
				float nextProb = fallOff * branchProb / graph.NodeSize(currNode);
				children.Add(this.ProjNodes(tree, graph[currNode, i], currNode, nextProb, fallOff * 0.75f, numSteps - 1));
			}
		}

		tree.parent = parent;
		tree.load.nodeNum = currNode;
		tree.load.branchProb = branchProb;

		tree.children = new ProjTree[children.Count];
		children.CopyTo(tree.children, 0);
		return tree;
	}

	/// <summary>
	/// Variant, where you don't care about the case of it being already running.
	/// Save the code from having to blank it out all the time.
	/// </summary>
	/// <param name="currNode">Curr node.</param>
	/// <param name="prevNode">Previous node.</param>
	/// <param name="branchProb">Initial probability.</param>
	/// <param name="fallOff">Degradation.</param>
	/// <param name="numSteps">More Deg.</param>
	public ProjTree ProjNodes(int currNode, int prevNode, float branchProb, float fallOff, int numSteps)
	{
		return ProjNodes(null, currNode, prevNode, branchProb, fallOff, numSteps);
	}

	/// <summary>
	/// Draw it!
	/// </summary>
	/// <param name="tree">Draw this.</param>
	public void ProjDebugDraw(ProjTree tree)
	{
		if (tree.children == null)
		{
			return;
		}

		for (int i = 0; i < tree.children.Length; i++)
		{
			if (tree.children[i] != null)
			{
				Debug.DrawLine(this.nav.TriangleCentroid(tree.load.nodeNum), this.nav.TriangleCentroid(tree.children[i].load.nodeNum), Color.blue);
				this.ProjDebugDraw(tree.children[i]);
			}
		}
	}

	/// <summary>
	/// Can be used once with the forward facing, and again with the backward facing.
	/// </summary>
	/// <returns>The tree ahead.</returns>
	/// <param name="currTri">Curr tri.</param>
	/// <param name="nextTri">Next tri.</param>
	private ProjTree GetTreeAhead(int currTri, int nextTri)
	{
		if (currTri != -1 && nextTri != -1)
		{
			// The tree is rooted at the next triangle, with the current one as the excluded
			// back-link, six levels deep.
			return this.ProjNodes(nextTri, currTri, 1.0f, 1.0f, 6);
		}
		return null;
	}

	private void GetPointsAhead(out int curr, out int ahead)
	{
		curr = this.nav.PointInWhichTriangle(this.player.position);

		if (curr != -1)
		{
			// Looks 20 units along the player's facing to pick the next triangle.
			ahead = this.nav.NextInLine(this.player.position, this.player.TransformDirection(Vector3.forward * 20.0f));
		}
		else
		{
			ahead = -1;
		}
	}

	private void GetPointsBehind(out int curr, out int ahead)
	{
		curr = this.nav.PointInWhichTriangle(this.player.position);

		if (curr != -1)
		{
			ahead = this.nav.NextInLine(this.player.position, this.player.TransformDirection(Vector3.forward * -20.0f));
		}
		else
		{
			ahead = -1;
		}		
	}

	private int lastCurr;
	private int lastNext;
	private ProjTree ahead;
	private ProjTree behind;

	/// <summary>
	/// Should be called by the Raids MonoBehaviour at the safest time possible.
	/// </summary>
	public void Update()
	{
		if (this.ahead != null)
		{
			this.ProjDebugDraw(this.ahead);
		}

		if (this.behind != null)
		{
			this.ProjDebugDraw(this.behind);
		}

		int nextInLine, aheadInLine;
		this.GetPointsAhead(out nextInLine, out aheadInLine);

		// Worth a check.
		ProjTree[] flatTreeAhead = null;
		ProjTree[] flatTreeBehind = null;

		// Both trees are rebuilt only when the player's triangle or the one ahead changes, so a
		// still player costs nothing here.
		if (nextInLine != this.lastCurr || aheadInLine != this.lastNext)
		{
			this.ahead = this.GetTreeAhead(nextInLine, aheadInLine);
			this.lastCurr = nextInLine;
			this.lastNext = aheadInLine;

			int behindCurr, behindAhead;
			this.GetPointsBehind(out behindCurr, out behindAhead);
			this.behind = this.GetTreeAhead(behindCurr, behindAhead);
		}

		// Use this to drive Timezinators
		for (int i = 0; i < this.nators.Length; i++)
		{
			// Track if it's found something to do
			bool foundSomething = false;
			// The ahead tree is preferred, the behind tree is used only if that fails, and
			// circulating is the fallback.
			if (this.ahead != null)
			{
				flatTreeAhead = this.ahead.Trav();
				if (flatTreeAhead == null)
				{
					Debug.Log("Null flatTreeAhead");
				}

				int best = this.nators[i].FindTreeEntry(flatTreeAhead);
				if (best != -1)
				{
					this.nators[i].FollowBestPath(flatTreeAhead[best]);
					foundSomething = true;
				}
			}

			if (!foundSomething && this.behind != null)
			{
				flatTreeBehind = this.behind.Trav();
				int best = this.nators[i].FindTreeEntry(flatTreeBehind);
				if (best != -1)
				{
					this.nators[i].FollowBestPath(flatTreeBehind[best]);
					foundSomething = true;
				}
			}

			if (!foundSomething)
			{
				this.nators[i].Circulate();
			}

			// This is the only place the controllers are updated.
			this.nators[i].Update();
		}
	}
}
