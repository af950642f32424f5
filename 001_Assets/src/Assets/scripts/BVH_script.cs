// INSTRUCTIONS
// 
//   static method Init() builds the data; if flag SAVE is set it opens bvh.bin
//   for writing, otherwise for reading
//    * you can invoke Init() at level load time 
//
//   static method GetVertexColor(hit) does all the work, returns a color value 
//    * INPUT is a hit object that spawned from a collider/raycast test
//    * OUTPUT is a color value (Unity type 'Color')
// 
// MAIN ROUTINES:
//
//   Init()
//    | called once to traverse the entire scene and build Data Objects
//    | builds an array of BVH_scripts, one for EACH collider/mesh in the entire scene
//    | builds stuff like surface normals and bounding volumes   
//    | [assumption: static geometry, possible to call at first level load]
//
//   GetVertexColor() 
//    | called multiple times, inputs are the test data you usually have
//    | hit is a test input from a Unity raycast result
//

using System.IO;
using UnityEngine;

public partial class BVH_script
{
	protected bool debugBVH = false;
	protected BVHNode root;		// bounding volume tree root
	protected Mesh mesh;		// mesh 
	protected Transform transform;	// OLD WS transform, so I can put ray back in OS

	// new stuff for saving the structure out to a file 
	
	static protected BinaryReader br;	// for saving and loading the whole thing 
	static protected BinaryWriter bw;

	protected static bool SAVE = true;	// save out the BVH as it's created? (PC)

	// data for all our objects
	static protected bool initCalled = false;
	static protected Object[] colliderArray;
	static protected BVH_script[] bvhArray;
	static protected Collider lastHitCollider;
	static protected int lastHitColliderIdx;

	// constructor
	protected BVH_script(Mesh _mesh, Transform _transform)
	{	// Inits an EMPTY root node:
		root = new BVHNode();
		// sets Transforms and Meshes for the whole tree:
		mesh = _mesh;
		transform = _transform;

		// sets the root for triangles on the master mesh
		root.triangles = mesh.triangles;
		// and a depth indicator:
		root.depthMarker = -1;

		// Sets the bounding box:
		{
			// The box starts at zero size on the first corner and grows over every corner in world
			// space, so it only matches the object where it stood at Init. A mesh with no
			// triangles throws here.
			Vector3 WSp = GetWSPointFromMeshTList(0);
			Bounds b = new Bounds(WSp, Vector3.zero);

			for (int hl1i=1; hl1i<mesh.triangles.Length; hl1i++)
			{
				b.Encapsulate(GetWSPointFromMeshTList(hl1i));
			}
			root.bounds = b;
		}

		// per-triangle normals
		root.normals = new Vector3[mesh.triangles.Length/3];
		for (int i=0; i<mesh.triangles.Length/3; i++)
		{
			Vector3 WSp0 = GetWSPointFromMeshTList(i*3+0);
			Vector3 WSp1 = GetWSPointFromMeshTList(i*3+1);
			Vector3 WSp2 = GetWSPointFromMeshTList(i*3+2);
			Vector3 U = WSp1 - WSp0;
			Vector3 V = WSp2 - WSp0;
			// One normal per triangle, following the corner winding order; a degenerate triangle
			// gets a zero vector.
			Vector3 xN = Vector3.Cross(U,V).normalized;
			root.normals[i] = xN;
		}

		// build the child nodes
		ProcessChild(root, true);
	}

	/// <summary>
	/// With SAVE set this creates or overwrites bvh.bin in the working directory.
	/// </summary>
	static public void Init()
	{	// Application top-level, controlled by global as to load it or save it
		ProtectedInit();
	}

	static public Color GetVertexColor(RaycastHit hit)
	{	// Application call-level
		return ProtectedStaticGetVertexColor(hit);
	}

	//--------------------------------------------------------------

	static protected void ProtectedInit()
	{
		// (1) might be reading or writing to the file, make the file
		if (SAVE)
		{
			// write the file
			bw = new BinaryWriter(File.Create("bvh.bin"));
			if (bw == null)
			{
				GB.Err(2, "cannot create bvh.bin for writing");
				return;
			}
		}
		else
		{	// read the file
			br = new BinaryReader(File.OpenRead("bvh.bin"));	
			if (br == null)
			{
				GB.Err(2, "cannot open bvh.bin for reading");
				return;
			}
		}

		// at this point file is either open for read or write

		// (2) gets an array of all colliders
		colliderArray = UnityEngine.Object.FindObjectsOfType(typeof(Collider));
		// bvhArray runs parallel to colliderArray: entry i belongs to collider i, and is null when
		// that object has no MeshFilter. Colliders created after this call are never tracked.
		bvhArray = new BVH_script[colliderArray.Length];

		// (3) loops that array
		for (int i=0; i<colliderArray.Length; i++)
		{
		// (4) gets the collider's GameObject and MeshFilter out
			GameObject g = ((Collider)(colliderArray[i])).gameObject;
			MeshFilter f = (MeshFilter)(g.GetComponent(typeof(MeshFilter)));

		// (5) if mesh, build a new BVH_script obj with the right params
			if (f == null)
			{
			 // a collider but no mesh, nothing useful to check
				bvhArray[i] = null;
			}
			else
			{	 // a collider and a mesh, so build & save meta data about it 
				bvhArray[i] = new BVH_script(f.mesh, g.transform);
			}
		}
		// (6) when the loop ends, we have all our data, set the flag so the
		// get color system doesn't init again
		initCalled = true;

		// (7) close the file if it is open at all
		if (SAVE && bw != null)
		{	// close the file
			bw.Close();
		}

		if (!SAVE && br != null)
		{
			// close the file
			br.Close();
		}
	}

	static protected Color ProtectedStaticGetVertexColor(RaycastHit hit)
	{
		if (!initCalled)
		{	// data Init call hasn't completed yet (ie behave safely user made a mistake)
			ProtectedInit();
		}
		// Repeated hits on one object skip the linear search; the cache is only set for colliders
		// that have a BVH_script.
		if (lastHitCollider == hit.collider)
		{	// already got to the data for this collider (std case when ray has narrow dist)
			return bvhArray[lastHitColliderIdx].ProtectedGetVertexColor(hit);
		}
		else
		{	// got to a different data object, because the collider is a different one
			// search by collider type, save index, bvh metas
			for (int i=0; i<colliderArray.Length; i++)
			{
				if (colliderArray[i] == hit.collider)
				{
					if (bvhArray[i] == null)
						return Color.black;	// collider without a mesh
					lastHitCollider = hit.collider;
					lastHitColliderIdx = i;
					return bvhArray[i].ProtectedGetVertexColor(hit);
				}
			}
			// nothing found, therefore the collider is untracked
			return Color.black;
		}
	}

	//----------------------------------------------------
	// HELPERS
	//----------------------------------------------------

	// For finding v's in the vertex list of a mesh...:
	// Input: integer index
	// Output: WS v in the mesh
	protected Vector3 GetWSPointFromMeshTList(int n)
	{
		// n indexes the triangle list, not the vertex array, so 3t, 3t+1 and 3t+2 are the corners
		// of triangle t. The transform is read at call time.
		return transform.TransformPoint(mesh.vertices[mesh.triangles[n]]);
	}
	// Extended version of GetWSPointFromMeshTList, needed when you're working on triangles
	// in the node. It allows access to triangles other than mesh.triangles.
	// Input: integer index, BVHNode
	// Output: WS v in the mesh
	protected Vector3 GetWSPointFromNodeTList(int n, BVHNode node)
	{
		return transform.TransformPoint(mesh.vertices[node.triangles[n]]);
	}

	// geometrical check if all the points are outside bounds 
	// input points
	// returns T/F
	protected bool PlaneWiseIncludes(Bounds bounds, Vector3 P1, Vector3 P2, Vector3 P3)
	{
		// False only when all three corners lie beyond the same face of the box; true does not
		// prove the triangle touches the box.
		if ((P1.x < bounds.min.x) && (P2.x < bounds.min.x) && (P3.x < bounds.min.x))
			return false;
		if ((P1.x > bounds.max.x) && (P2.x > bounds.max.x) && (P3.x > bounds.max.x))
			return false;
		if ((P1.y < bounds.min.y) && (P2.y < bounds.min.y) && (P3.y < bounds.min.y))
			return false;
		if ((P1.y > bounds.max.y) && (P2.y > bounds.max.y) && (P3.y > bounds.max.y))
			return false;
		if ((P1.z < bounds.min.z) && (P2.z < bounds.min.z) && (P3.z < bounds.min.z))
			return false;
		if ((P1.z > bounds.max.z) && (P2.z > bounds.max.z) && (P3.z > bounds.max.z))
			return false;
		return true;
	}

	//----------------------------------------------------
	// MAIN FUNCTION
	//----------------------------------------------------

	protected Color returnColor;

	// This thing holds two goals:
	// one is to figure out a cool strategy for returning a color
	// the other is an option to debug it - with line draw calls
	protected Color ProtectedGetVertexColor(RaycastHit hit)
	{
		returnColor = Color.white; // default value

		// Outside the root bounds the traversal returns at once, so white comes back after the
		// report.
		if (!root.bounds.Contains(hit.point))
			GB.Err(1, "hit point not in BVH root bounds");

		DoSearchTraversal(root, hit.point);
		if (debugBVH) // then add this functionality
			DoDrawGizmoTraversal(root, hit.point);

		return returnColor;
	}

	//----------------------------------------------------
	// Big Secondary Procedures:
	//----------------------------------------------------

	
	// Does the divide and conquer process on bounding boxes so it doesnt bother computing
	// outside them, only computes inside.
	// Also, a list of triangles in a given bounding node, so you only check a small
	// subset to find out who ya gonna call.
	// It's fast because it efficiently culls out masses of triangles quickly.
	protected void DoSearchTraversal(BVHNode node, Vector3 P)
	{
		if (!node.bounds.Contains(P))	return;

		if (node.child1 !=null)	DoSearchTraversal(node.child1, P);
		// Any node without child2 acts on itself, even one with a child1, after child1 has been
		// searched; when both children contain P, both are searched.
		if (node.child2 !=null) DoSearchTraversal(node.child2, P);
		else
			// no second child: act on this node
			DoSearchAction(node, P);
	}
	// BASIC BACKGROUND:
	//
	// Given a point in a triangle t0-t1-t2, determine relative percentage of:
	// alpha, beta, and gamma.
	//
	// This collection defines the point P:
	// 
	//  P = alpha * V0 + beta * V1 + gamma * V2
	//
	protected bool GetBarycentrics(BVHNode node, int n, Vector3 P,
		out float alpha, out float beta, out float gamma)
	{
		alpha = beta = gamma = 0;

		// get v0, v1, v2
		Vector3 v0 = GetWSPointFromNodeTList(n*3+0, node);
		Vector3 v1 = GetWSPointFromNodeTList(n*3+1, node);
		Vector3 v2 = GetWSPointFromNodeTList(n*3+2, node);

		// xfer all cross products and saves 'em here:
		Vector3 NN = Vector3.Cross(v1-v0, v2-v0);	// B-A, C-A = N
		Vector3 xV1 = Vector3.Cross(v2-v1, P-v1);	// C-B, P-B
		Vector3 xV2 = Vector3.Cross(v0-v2, P-v2);	// A-C, P-C
		Vector3 xV3 = Vector3.Cross(v1-v0, P-v0);	// B-A, P-A

		// Triangle Normal
		float mag_N_2 = NN.sqrMagnitude;

		// reject degenerate triangles, whose sqrMag is zero or too small to invert
		if (mag_N_2 == 0f || float.IsInfinity(1f / mag_N_2))
		{
			GB.Err(1, "triangle normal magnitude is near zero");
			return false; // return failure
		}
		else
		{	// tiny magnitudes already filtered out, so the division is safe here
			float xDen = 1f / mag_N_2;
			// alpha weights v0, beta v1 and gamma v2. Each is the signed area of the sub-triangle
			// opposite that corner, divided by the whole area, so they sum to 1 for P in the
			// triangle's plane. For v0=(0,0,0), v1=(1,0,0), v2=(0,1,0), P=v0 gives alpha 1, and
			// the centroid gives 1/3 each.
			alpha = Vector3.Dot(NN, xV1) * xDen;	// N·xV1 / ||N||^2
			beta  = Vector3.Dot(NN, xV2) * xDen;	// N·xV2 / ||N||^2
			gamma = Vector3.Dot(NN, xV3) * xDen;	// N·xV3 / ||N||^2
		}
		return true;
	}

	// debug action 
	protected void DoDrawGizmoTraversal(BVHNode node, Vector3 P)
	{
		if (node.child1 != null)
			DoDrawGizmoTraversal(node.child1, P);
		if (node.child2 != null)
			DoDrawGizmoTraversal(node.child2, P);
		else
		{	// node with triangle v & meta & search
			// Unlike the search this visits every leaf whatever P is, and draws boxes at 90% size:
			// extents (2,2,2) give corners at center ±1.8.
			Vector3 extent = node.bounds.extents * 0.9f;
			Vector3 V1 = node.bounds.center - extent;
			Vector3 V2 = node.bounds.center + extent;
			
			Vector3 P0 = new Vector3(V1.x, V1.y, V1.z);
			Vector3 P1 = new Vector3(V2.x, V1.y, V1.z);
			Vector3 P2 = new Vector3(V2.x, V2.y, V1.z);
			Vector3 P3 = new Vector3(V1.x, V2.y, V1.z);
			Vector3 P4 = new Vector3(V1.x, V1.y, V2.z);
			Vector3 P5 = new Vector3(V2.x, V1.y, V2.z);
			Vector3 P6 = new Vector3(V2.x, V2.y, V2.z);
			Vector3 P7 = new Vector3(V1.x, V2.y, V2.z);
			
			// Bottom
			Debug.DrawLine(P0, P1, node.color);
			Debug.DrawLine(P1, P2, node.color);
			Debug.DrawLine(P2, P3, node.color);
			Debug.DrawLine(P3, P0, node.color);
			// Top
			Debug.DrawLine(P4, P5, node.color);
			Debug.DrawLine(P5, P6, node.color);
			Debug.DrawLine(P6, P7, node.color);
			Debug.DrawLine(P7, P4, node.color);
			// Sides
			Debug.DrawLine(P0, P4, node.color);
			Debug.DrawLine(P1, P5, node.color);
			Debug.DrawLine(P2, P6, node.color);
			Debug.DrawLine(P3, P7, node.color);
		}
	}
}

public class BVHNode
{
	public Bounds bounds;
	public BVHNode child1;
	public BVHNode child2;
	public int[] triangles;		// list of mesh.triangles[] relevant to the bounds
	public Vector3[] normals;
	public int depthMarker;	// debug, a marker so depths can be checked

	public Color color;		// debug,  node bounds or triangle render color

	public BVHNode()
	{	// constructor for the BVH
		// places everything at a null state 
	}
}

public class DistanceSorter
{
	private const float FLT_MAX = 100000f; 
	protected float[] dist;
	protected bool[] tried;

	public DistanceSorter(float[] _dist)
	{
		// The caller's array is kept by reference, so its later changes affect the order.
		dist = _dist;
		tried = new bool[dist.Length];
		for (int i=0; i<dist.Length; i++)
		{
			tried[i] = false;
		}
	}

	/// <summary>
	/// Returns indices by increasing absolute distance, each at most once, with ties going to the
	/// lower index; for {-3, 1, 5} the calls give 1, 0, 2, then -1.
	/// </summary>
	public int Next()
	{
		// Entries of 100000 or more, or NaN, are never picked, so -1 comes back once only those
		// remain.
		float bestDist = FLT_MAX;
		int bestDistIdx = -1;

		for (int i=0; i<dist.Length; i++)
		{
			if (tried[i])
				continue;
			float distTest = Mathf.Abs(dist[i]);
			if (distTest <bestDist)
			{
				bestDist = distTest;
				bestDistIdx = i;
			}
		}
		if (bestDistIdx > -1)
			tried[bestDistIdx] = true;
		return bestDistIdx;
	}
}

public class PickupScriptDataMirror
{
	public int mode;
	public bool cardIsDark;
}
