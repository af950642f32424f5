using UnityEngine;

public partial class Transporter : MonoBehaviour
{
  // Builds the open cylinder of the beam: a bottom ring of numCylSegments + 1
  // vertices at y = 0 (the last one closes the ring on the first, with its own
  // u) and a top ring above it, whose height and uvs UpdateGeom keeps.
  void CalcGeom()
  {
    // For example, 8 segments give 9 vertices a ring, 18 in all, and 48 triangle indices.
    int ring = numCylSegments + 1;
    verts = new Vector3[2 * ring];
    Vector3[] normals = new Vector3[verts.Length];
    
    for(int i = 0; i <= numCylSegments; i++)
    {
      float angle = 2.0f * Mathf.PI * i / numCylSegments;
      Vector3 dir = new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle));
      
      // Bottom vertices.
      verts[i] = dir * radius;
      // Top vertices.
      verts[i + ring] = dir * radius + Vector3.up * height;
      
      normals[i] = dir;
      normals[i + ring] = dir;
    }
    
    // Done before triangles are assigned, because Unity rejects triangle indices beyond the mesh's
    // vertex count.
    UpdateGeom();
    
    // Two triangles a segment, facing out.
    int[] triangles = new int[numCylSegments * 2 * 3];
    
    for(int i = 0; i < numCylSegments; i++)
    {
      int t = i * 2 * 3;
      
      // Bottom, top, next bottom, then top, next top, next bottom.
      triangles[t + 0] = i;
      triangles[t + 1] = i + ring;
      triangles[t + 2] = i + 1;
      
      triangles[t + 3] = i + ring;
      triangles[t + 4] = i + 1 + ring;
      triangles[t + 5] = i + 1;
    }
    
    mf.mesh.triangles = triangles;
    mf.mesh.normals = normals;
  }
}
