using UnityEngine;

public partial class Ball : MonoBehaviour {
	
	// One uv per vertex of CalcVerts: u goes round the segments, v runs from 1 at the top band to 0 at the bottom one.
	Vector2[] CalcUV() {
		Vector2[] uv = new Vector2[numSegments * (numBands+1)];
		for (int band=0; band<=numBands; band++) {
			for (int segment=0; segment<numSegments; segment++) {
				// With 8 segments and 4 bands, band 1 segment 2 gets (0.25, 0.75); u never reaches
				// 1.
				uv[band*numSegments+segment] = new Vector2((float)segment/numSegments, 1 - (float)band/numBands);
			}
		}
		return uv;
	}
}
