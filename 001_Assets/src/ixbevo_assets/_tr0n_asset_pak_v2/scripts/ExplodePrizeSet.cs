/*
 * Spreads numPrizes prizes over the upward-facing surface of a mesh. Triangles are chosen by area
 * with an alias sampler, and a random point is taken inside each chosen triangle. Each point is
 * moved to world space through trans, and its prize is sent toward endPos. DoFrame, Destroy and
 * IsFinished fan out to every prize.
 */
using UnityEngine;

public class ExplodePrizeSet : PrizeSet
{
	public ExplodePrizeSet ()
	{
	}

	// area ratios
	public void Init(int prizeType, int numPrizes, Transform trans, Mesh mesh, Vector3 endPos)
	{
		// Prizes from an earlier Init are destroyed before the array is replaced.
		if (prizes != null)
		{
			for (int i = 0; i < prizes.Length; i++)
			{
				prizes[i].Destroy();
			}
		}
		prizes = new Prize[numPrizes];

		float[] ratios = new float[mesh.triangles.Length / 3];
		Vector3[] vertices = mesh.vertices;
		int[] tris = mesh.triangles;
		for (int i = 0; i < ratios.Length; i++)
		{
			Vector3 a = vertices[tris[i*3 + 0]];
			Vector3 b = vertices[tris[i*3 + 1]];
			Vector3 c = vertices[tris[i*3 + 2]];
			Vector3 r1 = b - a;
			Vector3 r2 = c - a;
			Vector3 area = Vector3.Cross (r1, r2);
			
            // The normal is tested in the mesh's local space and depends on winding order; a face
            // pointing down gets weight 0 and is never sampled.
            if (Vector3.Dot(area, Vector3.up) < 0)
            {
                ratios[i] = 0;
                continue;
            }
            else
            {
                // Half the cross product's length is the triangle's area; for example r1 = (0,0,1)
                // and r2 = (1,0,0) give (0,1,0), so the area is 0.5.
                ratios[i] = 0.5f * area.magnitude;
            }
		}
		
		FastSample f = new FastSample (ratios);
		for (int i = 0; i < prizes.Length; i++)
		{
			int sample = f.Sample();
			
			Vector3 a = vertices[tris[sample * 3 + 0]];
			Vector3 b = vertices[tris[sample * 3 + 1]];
			Vector3 c = vertices[tris[sample * 3 + 2]];
			
			float wa = Random.value;
			float wb = Random.value;
			float wc = Random.value;
			float sum = wa + wb + wc;
			// Dividing by the sum gives weights that add up to 1, so every point lies inside the
			// triangle.
			Vector3 s = (wa * a + wb * b + wc * c) / sum;
			
			prizes[i] = new Prize();
			prizes[i].Init(prizeType, trans.TransformPoint(s), endPos);
		}
	}

	public override void DoFrame()
	{
		if (prizes != null && prizes[0] != null)
		{	
			for (int i = 0; i < prizes.Length; i++)
			{
				prizes[i].DoFrame();
			}
		}
	}

	public override void Destroy()
	{
		if (prizes != null && prizes[0] != null)
		{
			for (int i = 0; i < prizes.Length; i++)
			{
				prizes[i].Destroy();
			}
		}
	}
	
	/// <summary>
	/// With no prizes this returns true.
	/// </summary>
	public override bool IsFinished()
	{
		if (prizes != null && prizes[0] != null)
		{
			for (int i = 0; i < prizes.Length; i++)
			{
				if (!prizes[i].IsFinished())
				{
					return false;
				}
			}
		}
		return true;
	}
}
