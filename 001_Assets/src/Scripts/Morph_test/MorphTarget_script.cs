/*
 * Blends a target mesh's vertices through a sequence of source meshes over a short fixed time,
 * either linearly or along a cubic curve. Awake finds the target object and the numbered source
 * objects and caches their vertex arrays. It pads the source list by repeating the first and last
 * arrays, so every segment has a point on each side. A key press sets the mode and the start time.
 * Update then maps elapsed time to a segment and a local parameter, fills the shared verts buffer,
 * and writes it back to the target mesh.
 */
using UnityEngine;

public partial class MorphTarget_script : MonoBehaviour {
	protected bool playing;
	protected float startPlayingTime;
	protected Vector3[] verts, vertsRebuilt;
	/// <summary>
	/// Source vertex arrays with the first and last repeated: with three sources the slots hold
	/// meshes 0,0,1,2,2, so segment k reads slots k through k+3.
	/// </summary>
	protected Vector3[][] inputVerts;
	protected Mesh[] inputMesh;
	protected GameObject head;
	protected Mesh headMesh;
	// for debug
	protected Vector3 old0, old1, old2;
	protected int oldIdx0, oldIdx1, oldIdx2;
	protected int next;
	
	// For constants
	protected int NUM_TARGETS = 3;
	protected float totalPlayingTime = 0.333f;
	protected string targetName = "head";
	protected bool linear = true;               //linear  or cubic
	
		
	// Use this for initialization
	public void Awake()
	{
		playing = false;		
		
		/////////////////// Load target mesh /////////////
		head = GameObject.Find(targetName); 
		MeshFilter mf = (MeshFilter) head.GetComponentInChildren(typeof(MeshFilter));
		headMesh = mf.mesh;
		ColorMeWhite(headMesh);
		verts = headMesh.vertices;
		
		vertsRebuilt = new Vector3[verts.Length];
        
		Debug.Log(targetName + ": " + verts.Length + " vertices");
		Debug.Log(targetName + ": " + headMesh.triangles.Length + " triangles");
		
		/////////////////////// Load source meshes //////////////
		inputVerts = new Vector3[NUM_TARGETS+2][];
		
		inputMesh = new Mesh[NUM_TARGETS];
		int counter = 0;
		for (int i =0; i<NUM_TARGETS; i++) {
			GameObject head = GameObject.Find(targetName+i);
			MeshFilter mfinput = (MeshFilter) head.GetComponentInChildren(typeof(MeshFilter));
			Mesh mesh = mfinput.mesh;
			inputMesh[i] = mesh;
			ColorMeWhite(mesh);
			inputVerts[counter++] = mesh.vertices;
			Debug.Log(targetName+i + ": " + mesh.vertices.Length + " vertices");
			Debug.Log(targetName+i + ": " + mesh.triangles.Length + " triangles");
			
			if(i == 0) {
				inputVerts[counter ++] = mesh.vertices;
			}
			if (i == NUM_TARGETS - 1){
				inputVerts[counter ++] = mesh.vertices;  
			}
		}
		
	}
	
	public void Debug2MorphTarget(Mesh mesh, int next)
	{
		int i = next;
		int v0 = mesh.triangles[i*3 + 0];
		int v1 = mesh.triangles[i*3 + 1];
		int v2 = mesh.triangles[i*3 + 2];
		Vector3[] verts = mesh.vertices;
		// Puts back the three vertices moved by the previous call, so only the current triangle
		// stays offset.
		if(next > 0)
		{
			verts[oldIdx0] = old0;
			verts[oldIdx1] = old1;
			verts[oldIdx2] = old2;
		}
		old0 = verts[v0];
		old1 = verts[v1];
		old2 = verts[v2];
		oldIdx0 = v0;
		oldIdx1 = v1;
		oldIdx2 = v2;
		
		verts[v0] += new Vector3(10, 3, 0.0f);
		verts[v1] += new Vector3(10, 3, 0.0f);
		verts[v2] += new Vector3(10, 3, 0.0f);
		mesh.vertices = verts;
	}
	
	// Update is called once per frame
	public void Update()
	{	
		if (Input.GetKeyDown("l"))
		{
			linear = true;
			StartMorph();  	
		}
		else if (Input.GetKeyDown("c"))
		{
			linear = false;
			StartMorph();  
		}
		else if (Input.GetKeyDown("t"))
		{
			Debug3MorphTarget(inputMesh[0], next);
			Debug3MorphTarget(inputMesh[1], next);
			Debug.Log(next);
			next++;
		}
		
		///////////  Geometric Interpolation
        if (playing) {
            float t = (Time.time - startPlayingTime) / totalPlayingTime;
			if (t < 0.0f) t = 0.0f;
			if (t > 1.0f) t = 1.0f;
		
			// With three targets and t=0.75, the segment is (int)1.5=1, t1=0.5 and
			// newT=(0.75-0.5)/0.5=0.5. At t=1 the clamp keeps the segment at 1 with newT=1.
			int whichTargetSet = (int) (t * (NUM_TARGETS-1));
			if (whichTargetSet < 0) whichTargetSet = 0;
			if (whichTargetSet >= NUM_TARGETS-1) whichTargetSet = NUM_TARGETS - 2;
	
			float t1 = 1.0f / (NUM_TARGETS-1);
			float scale = t1 * whichTargetSet;
			float newT = t - scale;
			newT = newT / t1;
		
			// Segment k blends slots k+1 and k+2, and the cubic uses slots k and k+3 as outer
			// control points.
			InterpolateHeadVertices(inputVerts[whichTargetSet + 0], inputVerts[whichTargetSet + 1],
				inputVerts[whichTargetSet + 2], inputVerts[whichTargetSet + 3], newT);
          	// InterpolateHeadVertices fills verts in place, so this assignment pushes the blend to
          	// the rendered mesh.
          	headMesh.vertices = verts;
	
			if (t >= 1.0f){
				playing = false;
			}
		}
	}
	
	public void StartMorph()
	{
		playing = true;
		startPlayingTime = Time.time;
	}
	
	public void InterpolateHeadVertices(Vector3[] verts0, Vector3[] verts1, Vector3[] verts2, Vector3[] verts3, float t)
	{
		for(int i = 0; i < verts0.Length; i++)
		{
			if(linear)
				verts[i] = Interpolate_Linear(verts1[i], verts2[i], t);
			else
				verts[i] = Interpolate_Cubic(verts0[i], verts1[i], verts2[i], verts3[i], t);
		}
	}
	
	public Vector3 Interpolate_Linear(Vector3 V1, Vector3 V2, float t)
	{
		return (1.0f - t)*V1 + t*V2;
		
	}
	
	public Vector3 Interpolate_Cubic(Vector3 V0, Vector3 V1, Vector3 V2, Vector3 V3, float t)
	{
		float t2 = t*t;
		// The curve equals V1 at t=0, and at t=1 it equals a+b+c+V1=V2, so consecutive segments
		// join.
		Vector3 a = V3 - V2 - V0 + V1;
		Vector3 b = V0 - V1 - a;
		Vector3 c = V2 - V0;
		return a*t*t2 + b*t2 + c*t + V1;
	}
}
