using UnityEngine;
using System.Collections;

public partial class Contrail
{
    protected void _Contrail(Vector3 startPos)
    {
        size = 0.25f;
        segmentLifespan = 0.5f;
        maxSegmentLength = 1.0f;
        // Opaque white and the same white at alpha 0.
        colors = new Color[] { Color.white, new Color(1, 1, 1, 0) };

        list = new ArrayList();
        prevPos = startPos;

        // DoRenderFrame takes itself off again once the last segment has faded
        G.onPostRenderDelegate += new G.OnPostRenderDelegate(DoRenderFrame);
    }
}
