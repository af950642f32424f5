/*
 * Draws a ribbon trail as a GL triangle strip. Each position update appends a ContrailVertexPair
 * whose two vertices sit on either side of the point, across both the view direction and the
 * direction of travel. Each pair narrows to nothing over segmentLifespan. DoRenderFrame ticks
 * every pair and drops the oldest once the next one has expired. When the list is empty it
 * unsubscribes itself from G.onPostRenderDelegate. Vertex colors are blended along colors by each
 * pair's age.
 */
using UnityEngine;
using System.Collections;

public class Exc_Utils_Contrail
{
    public Exc_Utils_Contrail() { }
}

public partial class Contrail
{
    /// <summary>
    /// Half-width of the ribbon at the moment a pair is created.
    /// </summary>
    public float size;
    public float segmentLifespan;
    public float maxSegmentLength;
    /// <summary>
    /// Color gradient by age: a new pair uses colors[0] and an expired pair uses the last color.
    /// </summary>
    public Color[] colors;

    /// <summary>
    /// ContrailVertexPair entries, oldest first.
    /// </summary>
    protected ArrayList list;
    protected Vector3 prevPos;

    /// <summary>
    /// Alpha-blended, double-sided, with depth writes on, and colored by the GL vertex colors.
    /// </summary>
    protected Material ContrailMaterial = new Material(
    "Shader \"Hidden/ContrailMaterial\" {" +
    "SubShader { " +
        "Pass { " +
            "Blend SrcAlpha OneMinusSrcAlpha " +
            "Cull Off ZWrite On " +
            "BindChannels { " +
            "Bind \"Vertex\", vertex " +
            "Bind \"TexCoord\", texcoord " +
            "Bind \"Color\", color " +
        "} " +
            "SetTexture [_Dummy] { combine primary } " +
        "} " +
    "} " +
    "}"
    );

    public Contrail(Vector3 startPos) 
    { _Contrail(startPos); }
    public void StartItUp() 
    { _StartItUp(); }
    public void UpdatePosition(Vector3 newPos) 
    { _UpdatePosition(newPos); }
    public void UpdatePosition(Vector3 newPos, Vector3 newDir) 
    { _UpdatePosition(newPos, newDir); }

    protected void _StartItUp()
    {
        list.Add(new ContrailVertexPair(prevPos, size, segmentLifespan));
    }
    /// <summary>
    /// Needs at least one pair already in the list, for example from StartItUp; with an empty list,
    /// the index -1 throws.
    /// </summary>
    protected void _UpdatePosition(Vector3 newPos)
    {
        ContrailVertexPair old = (ContrailVertexPair)list[list.Count - 1];
        list.Add(new ContrailVertexPair(newPos, old.P, size, segmentLifespan));
    }

    protected void _UpdatePosition(Vector3 newPos, Vector3 newDir)
    {
        // Passing newPos - newDir as the old point lays the width across the given direction.
        list.Add(new ContrailVertexPair(newPos, newPos - newDir, size, segmentLifespan));
    }

    protected void DoRenderFrame()
    {
        //send the vertices down to the card to be rendered
        //colored and what not

        bool finishedALoop = false;
        for (int i = 0; i < list.Count; i++)
        {
            ContrailVertexPair cvp = (ContrailVertexPair)list[i];

            bool loopIsFinished = cvp.DoFrame();
            if (loopIsFinished)
            {
                // Only the expiry of the second pair, or of a sole pair, removes the first, and at
                // most one pair is removed per frame. Example: pairs made at 0, 0.1 and 0.2 s with
                // lifespan 1; at 1.1 s the second expires and the first is dropped.
                if (i == 1 || list.Count == 1)
                {
                    finishedALoop = true;
                }
            }
        }

        if (finishedALoop)
        {
            list.RemoveAt(0);
        }

        if (list.Count == 0)
        {
            // Removing a delegate built from the same method and target takes this contrail off
            // the post-render list.
            G.onPostRenderDelegate -= new G.OnPostRenderDelegate(DoRenderFrame);
        }

        // Nothing is drawn if the pass cannot be set or there are fewer than two pairs to form a
        // quad.
        if (!ContrailMaterial.SetPass(0)) { return; }
        if (list.Count < 2) { return; }

        GL.PushMatrix();
        GL.Begin(GL.TRIANGLE_STRIP);

        // With zero or one color, a single color is set once for the whole strip.
        if (colors.Length == 0) { GL.Color(Color.white); }
        if (colors.Length == 1) { GL.Color(colors[0]); }

        for (int i = 0; i < list.Count; i++)
        {
            ContrailVertexPair cvp = (ContrailVertexPair)list[i];

            if (colors.Length > 1)
            {
                // Example with 3 colors: an age of 0.75 gives theFloat 1.5, index 1 and mu 0.5, so
                // halfway between colors[1] and colors[2]. An age of 1 clamps index to 1 with mu
                // 1, giving colors[2].
                float perc = cvp.GetPercentageFinished();
                float theFloat = perc * (colors.Length - 1);
                int index = (int)theFloat;
                if (index >= colors.Length - 1) { index = colors.Length - 2; }

                float mu = theFloat - index;
                GL.Color(Color.Lerp(colors[index], colors[index+1], mu));
            }

            // Two vertices per pair, so each pair and the next one form a quad in the strip.
            GL.Vertex3(cvp.v1.x, cvp.v1.y, cvp.v1.z);
            GL.Vertex3(cvp.v2.x, cvp.v2.y, cvp.v2.z);
        }
        GL.End();
        GL.PopMatrix();
    }
}

public class ContrailVertexPair
{
    public Vector3 P;
    public Vector3 v1;
    public Vector3 v2;

    protected Vector3 dV;

    protected float startTime;
    protected float lifespan;

    public ContrailVertexPair(Vector3 p, float size, float _lifespan)
    { _ContrailVertexPair(p, Vector3.up, size, _lifespan); }
    public ContrailVertexPair(Vector3 p, Vector3 pOld, float size, float _lifespan)
    { _ContrailVertexPair(p, pOld, size, _lifespan); }

    public bool DoFrame() { return _DoFrame(); }
    public float GetPercentageFinished() { return _GetPercentageFinished(); }

    protected void _ContrailVertexPair(Vector3 p, Vector3 pOld, float size, float _lifespan)
    {
        P = p;
        lifespan = _lifespan;

        // The cross product of point-to-camera and point-to-old is at right angles to both, so the
        // ribbon lies flat toward the camera.
        Vector3 a = (G.cam.GetPosition() - P);
        Vector3 b = (pOld - P);
        Vector3 c = Vector3.Cross(a, b);

        dV = c;
        // If the two vectors are parallel, dV stays at or near zero and the pair has no width.
        if (dV.sqrMagnitude > float.Epsilon) { dV.Normalize(); }

        dV *= size;

        v1 = P + dV;
        v2 = P - dV;

        startTime = Time.time;
    }

    protected float _GetPercentageFinished()
    {
        float perc = (Time.time - startTime) / lifespan;
        if (perc < 0) { perc = 0; }
        if (perc > 1) { perc = 1; }

        return perc;
    }

    protected bool _DoFrame()
    {
        float perc = GetPercentageFinished();

        // Width shrinks linearly with age. Example: halfway through the lifespan, the vertices are
        // size/2 from P.
        v1 = P + dV * (1 - perc);
        v2 = P - dV * (1 - perc);

        // Exact equality works because the percentage is clamped to exactly 1.
        if (perc == 1) { return true; }

        return false;
    }
}
