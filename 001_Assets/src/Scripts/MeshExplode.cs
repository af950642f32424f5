using UnityEngine;

/// <summary>
/// Scatters numMarkers copies of marker over the skinned mesh surface, picking triangles with
/// FastSample built from per-triangle areas.
/// </summary>
public class MeshExplode : MonoBehaviour
{
    public Transform meshifer;
    public Transform anchor;
    public Transform marker;
    
    public Material flashMaterial;
    
    public int numMarkers;
    
    public float travelTime;
    
    public float fadeTime;
    
    public Vector3 targetPos;
    
    public bool start;
    private bool started = false;
    
    // Mesh to explode.
    private Mesh mesh;
    
    // Areas of the individual triangles.
    private float[] triAreas;
    
    // Mesh positions of the bonus markers.
    private Vector3[] bonusPos;
    
    // Mesh normals of the bonus markers.
    private Vector3[] bonusNorm;
    
    // Transforms of the bonus markers.
    private Transform[] markers;
    
    // Computed travel times of the markers.
    private float[] travelTimes;
    
    // Variation in the rotation rates of the markers.
    private float[] rotRateVar;
    
    // Time at which the flash effect was started.
    private float startTime;
    
    // Color to set after the explosion is done.
    private Color startCol;
    
    // Color to fade to.
    private Color fadeCol;
    
    void Start()
    {
    }
    
    void Init()
    {
        // Pick a set of random points, using the locations and normals of the transform.
        GameObject go = meshifer.gameObject;
        SkinnedMeshRenderer smr = (SkinnedMeshRenderer) go.GetComponent("SkinnedMeshRenderer");
        
        mesh = smr.sharedMesh;
        
        // Precompute the areas of the individual triangles.
        triAreas = new float[mesh.triangles.Length / 3];
        
        Vector3[] verts = mesh.vertices;
        int[] tris = mesh.triangles;
        Vector3[] normals = mesh.normals;
        
        for(int i = 0; i < triAreas.Length; i++)
        {
            Vector3 A = verts[tris[i * 3 + 0]];
            Vector3 B = verts[tris[i * 3 + 1]];
            Vector3 C = verts[tris[i * 3 + 2]];
            
            Vector3 N = B - A;
            Vector3 M = C - A;
            
            Vector3 X = Vector3.Cross(N, M);
            
            // Kill the polygon if it's inverted.
            if(Vector3.Dot(X, Vector3.up) < 0.0f)
            {
                triAreas[i] = 0.0f;
            } 
            else 
            {
                // The cross product's length is twice the triangle area; A=(0,0,0), B=(0,0,1),
                // C=(1,0,0) gives X=(0,1,0) and area 0.5.
                triAreas[i] = 0.5f * X.magnitude;
            }
        }
        
        FastSample sam = new FastSample(triAreas);
        
        bonusPos = new Vector3[numMarkers];
        bonusNorm = new Vector3[numMarkers];
        markers = new Transform[numMarkers];
        travelTimes = new float[numMarkers];
        rotRateVar = new float[numMarkers];
        
        for(int i = 0; i < numMarkers; i++)
        {
            // Choose triangle.
            int index = sam.Sample();
            
            // Verts of triangle.
            Vector3 A = verts[tris[index * 3 + 0]];
            Vector3 B = verts[tris[index * 3 + 1]];
            Vector3 C = verts[tris[index * 3 + 2]];
            
            // Normals of triangle.
            Vector3 N0 = normals[tris[index * 3 + 0]];
            Vector3 N1 = normals[tris[index * 3 + 1]];
            Vector3 N2 = normals[tris[index * 3 + 2]];
            
            // Random barycentric operators.
            float r = Random.value;
            float s = Random.value;
            float t = Random.value;
            
            // Dividing by the weight sum makes the weights add up to 1, so the point always lies
            // inside the triangle.
            float f = r + s + t;
            
            bonusPos[i] = (r * A + s * B + t * C) / f;
            // Normals are blended with the same weights and are not renormalized here.
            bonusNorm[i] = (r * N0 + s * N1 + t * N2) / f;
            
            // Extend marker a little off the model.
            bonusNorm[i] *= (1.0f + (Random.value * 0.1f));
            
            // Create marker at bonusPos and orient along (local up -> bonusNorm).
            GameObject k = (GameObject) Object.Instantiate(marker.gameObject, anchor.TransformPoint(bonusPos[i]), 
              Quaternion.FromToRotation(Vector3.forward, anchor.TransformDirection(bonusNorm[i])));
            // Thinner along z, the axis that points along the normal.
            k.transform.localScale = new Vector3(0.0025f, 0.0025f, 0.001f);
            
            markers[i] = k.transform;
            // Per-marker jitter: travel time gets up to 0.25 extra, and the rotation rate factor
            // lies between 1 and 1.5.
            travelTimes[i] = travelTime + (Random.value * 0.25f);
            rotRateVar[i] = 1.0f + (Random.value * 0.5f);
        }
    }
    
}
