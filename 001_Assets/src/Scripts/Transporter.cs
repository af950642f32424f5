using UnityEngine;

public partial class Transporter : MonoBehaviour
{
  /// <summary>
  /// Teleporter beam: a cylinder mesh with crawling UVs and a gradient-noise texture recomputed
  /// every frame while showing.
  /// </summary>
  public bool showing;
  
  public float height;       // Actual height of teleporter
  public float fullHeight;   // Height of mesh
  public float radius;

  public int numCylSegments;
  
  // Grid for blending stuff.
  public int gridSize;
  
  public int texSize;
  
  // Speed of blending.
  public float speed;
  public float brightness;
  
  public float uCrawlSpeed;
  public float vCrawlSpeed;
  
  public float uStart;   // Initial u offset
  public float vStart;   // Initial v offset
  
  public Color faintCol;
  public Color brightCol;
  
  // Texture.
  Texture2D tex;
  Vector3[,,] grid;
  
  MeshFilter mf;
  Vector3[] verts;
  
  void Start()
  {
    // renderer.material gives this object its own material copy, so other users of the material
    // keep their texture.
    tex = new Texture2D(texSize, texSize);
    renderer.material.mainTexture = tex;
    
    // A lattice of random unit vectors, with each dimension's last index duplicating index 0 so
    // the noise wraps.
    grid = new Vector3[gridSize, gridSize, gridSize];
    InitGrid(grid);
    
    mf = (MeshFilter) GetComponent("MeshFilter");
    mf.mesh = new Mesh();
    CalcGeom();
  }
  
  // Cubic interpolation suggested by Ken Perlin to ensure C1
  // continuity.
  float Splerp(float a, float b, float t)
  {
    // 3t^2 - 2t^3 has zero slope at both ends; for example, t=0.25 gives 0.15625 and t=0.5 gives
    // 0.5.
    float s = (3.0f - 2.0f * t) * t * t;
    return a + s * (b - a);
  }
  
  // Initializes grid of points that will be blended; I set up the
  // matrix (r, c, z) so that the radial dimension can wrap around
  // without discontinuity. The wrap around must also apply to z,
  // because interpolation will occur in the (r, c, z) cylindrical
  // space, and not in the visible (x, z, y) cyclinrical space.
  //
  // This is just a subtlety of cylindrical coordinates to Cartesian
  // mapping.
  //
  // This can probably be done more cleanly using a cylindrical
  // wavelet basis.
  void InitGrid(Vector3[,,] g)
  {
    // Only indices below these maxima get random values; the last index in each dimension is then
    // copied from index 0.
    int R = g.GetLength(0) - 1;
    int C = g.GetLength(1) - 1;
    int Z = g.GetLength(2) - 1;
    
    for(int r = 0; r < R; r++)
    {
      for(int c = 0; c < C; c++)
      {
        for(int z = 0; z < Z; z++)
        {
          // Initialize matrix
          g[r, c, z] = Random.onUnitSphere;
        }
        
        // Make bottom equal to top.
        g[r, c, Z] = g[r, c, 0];
      }
    
      // Make last row equal to the first row.
      for(int z = 0; z <= Z; z++)
      {
        g[r, C, z] = g[r, 0, z];
      }
    }
    
    // Make last circular boundary the same as the first.
    for(int c = 0; c <= C; c++)
    {
      for(int z = 0; z <= Z; z++)
      {
        g[R, c, z] = g[0, c, z];
      }
    }
  }
  
  // Computes one horizontal slice of a blended texture; the slice
  // is at z, which is a normalized height.
  void CalcTex(float z)
  {
    // Intialize color array to be set on texture.
    Color[] cols = new Color[texSize * texSize];
    
    // Number of grid points in any given direction.
    float N = gridSize - 1.0f;
    
    // Z value
    float Z = z * N;
    
    // z comes from Mathf.Repeat and lies in [0,1), so z1 is at most N and stays inside the grid.
    int z0 = Mathf.FloorToInt(Z);
    int z1 = z0 + 1;
    
    // Maps texels to lattice cells. With gridSize 5 and texSize 64, s is 0.0625 and col 63 gives
    // R=3.94, so r1=4 stays in range.
    float s = 1.0f * N / texSize;
    
    // Precompute, since we only vary the x coordinate in the inner
    // loop.
    Vector3 inLoc;
    inLoc.y = Z;
    
    for(int row = 0; row < texSize; row++)
    {
      for(int col = 0; col < texSize; col++)
      {
        // Radial
        float R = col * s;
        // Circumferential
        float C = row * s;
        
        // The above values are floats. Convert them to ints as well.
        int r0 = Mathf.FloorToInt(R);
        int r1 = r0 + 1;
        int c0 = Mathf.FloorToInt(C);
        int c1 = c0 + 1;
        
        inLoc.x = R;
        inLoc.z = C;
        
        // Locations of the 8 points. There's probably a better way
        // to do this via bit-shifting.
        Vector3 p000 = new Vector3(r0, z0, c0);
        Vector3 p100 = new Vector3(r1, z0, c0);
        Vector3 p001 = new Vector3(r0, z0, c1);
        Vector3 p101 = new Vector3(r1, z0, c1);
        Vector3 p010 = new Vector3(r0, z1, c0);
        Vector3 p110 = new Vector3(r1, z1, c0);
        Vector3 p011 = new Vector3(r0, z1, c1);
        Vector3 p111 = new Vector3(r1, z1, c1);
        
        // Random directions at the 8 points of the cube.
        Vector3 g000 = grid[r0, z0, c0];
        Vector3 g100 = grid[r1, z0, c0];
        Vector3 g001 = grid[r0, z0, c1];
        Vector3 g101 = grid[r1, z0, c1];
        Vector3 g010 = grid[r0, z1, c0];
        Vector3 g110 = grid[r1, z1, c0];
        Vector3 g011 = grid[r0, z1, c1];
        Vector3 g111 = grid[r1, z1, c1];
        
        // Dot products of the above with the query point.
        float d000 = Vector3.Dot(g000, inLoc - p000);
        float d100 = Vector3.Dot(g100, inLoc - p100);
        float d001 = Vector3.Dot(g001, inLoc - p001);
        float d101 = Vector3.Dot(g101, inLoc - p101);
        float d010 = Vector3.Dot(g010, inLoc - p010);
        float d110 = Vector3.Dot(g110, inLoc - p110);
        float d011 = Vector3.Dot(g011, inLoc - p011);
        float d111 = Vector3.Dot(g111, inLoc - p111);
        
        // Closeness to segment edges.
        float rs = Splerp(0.0f, 1.0f, R - r0);
        float zs = Splerp(0.0f, 1.0f, Z - z0);
        float cs = Splerp(0.0f, 1.0f, C - c0);
        
        // First, interpolate in r direction.
        float ss00 = Mathf.Lerp(d000, d100, rs);
        float ss01 = Mathf.Lerp(d001, d101, rs);
        
        // Next, interpolate in the c direction.
        float a = Mathf.Lerp(ss00, ss01, cs);
        
        // Now, interpolate in r direction.
        float ss10 = Mathf.Lerp(d010, d110, rs);
        float ss11 = Mathf.Lerp(d011, d111, rs);
        
        // Then, interpolate in the c direction.
        float b = Mathf.Lerp(ss10, ss11, cs);

        // Finally interpolate in the z direction.
        float c = Mathf.Lerp(a, b, zs);

        // Now 'c' will lie between -1 and 1, so take abs.
        c = Mathf.Abs(c) * brightness;
        
        // Interpolate between two pre-determined colors.
        cols[row * texSize + col] = Color.Lerp(faintCol, brightCol, c);
      }
    }
    
    // Write the blend onto the texture.
    tex.SetPixels(cols);
    // Apply uploads the pixels; without it SetPixels has no visible effect. The whole texture is
    // recomputed each frame, costing texSize squared texels.
    tex.Apply();
    
  }
  
  void UpdateGeom()
  {
    // Update UV coordinates.
    Vector2[] uvs = new Vector2[verts.Length];
    
    // Shows only the fraction of the texture matching the visible height, so the texture is not
    // stretched when height is below fullHeight.
    float vFrac = height / fullHeight;
    
    // Each ring has numCylSegments+1 vertices, with the bottom ring first and the top ring at
    // offset numCylSegments+1. The duplicated seam vertex lets u run from 0 to 1 around the
    // cylinder.
    for(int i = 0; i <= numCylSegments; i++)
    {
      float uFrac = ((float) i) / numCylSegments;
      
      // Top vertices.
      verts[i + numCylSegments + 1].y = height;
      
      uvs[i].x = uStart + uFrac;
      uvs[i].y = vStart;
      
      uvs[i + numCylSegments + 1].x = uvs[i].x;
      uvs[i + numCylSegments + 1].y = vStart + vFrac;
    }
    
    mf.mesh.vertices = verts;
    mf.mesh.uv = uvs;
  }
  
  void Update()
  {
    if(showing)
    {
      // Update texture.
      uStart += uCrawlSpeed * Time.deltaTime;
      vStart += vCrawlSpeed * Time.deltaTime;
  
      UpdateGeom();
      // The noise slice cycles with a period of 1/speed seconds; for example, speed 0.25 repeats
      // every 4 s.
      CalcTex(Mathf.Repeat(Time.time * speed, 1.0f));
    }
  }
}
