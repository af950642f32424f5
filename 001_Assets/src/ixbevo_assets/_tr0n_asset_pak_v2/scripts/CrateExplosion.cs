/*
 * Animates a crate bursting apart once `explode` is set, measuring every piece from the position
 * it had in Start. Each frame it computes progress t = elapsed / expDuration. The top rises and
 * falls on a parabola, the sides slide straight out along ±forward and ±right, the top corners
 * move diagonally while rising, and the bottom corners move diagonally along the floor. After
 * dustDelay the top's particle emitter emits every frame. Once t passes 1 both flags reset so the
 * crate can be triggered again, and the pieces stay where the last frame put them.
 */
using UnityEngine;

public class CrateExplosion : MonoBehaviour
{
	public Transform top;
	public Transform[] topCorners;
	public Transform[] sides;
	public Transform[] corners;
	public float expDuration;
	public float expDist;
	public float dustDelay;
	public bool explode;
	
	Vector3 topOrig;
	Vector3[] topCornerOrig;
	Vector3[] sideOrig;
	Vector3[] cornerOrig;
	ParticleEmitter topEmit;
	bool started = false;
	float startTime;
	
	void Start()
	{
		topOrig = top.position;
		
		topEmit = (ParticleEmitter) top.gameObject.GetComponent ("ParticleEmitter");
		
		topCornerOrig = new Vector3[topCorners.Length];
		sideOrig = new Vector3[sides.Length];
		cornerOrig = new Vector3[corners.Length];
		
		// The loop runs to topCorners.Length for all three arrays, so sides and corners need at
		// least as many entries; Update also indexes 0 to 3 of each, so each needs four.
		for (int i = 0; i < topCorners.Length; i++)
		{
			topCornerOrig[i] = topCorners[i].position;
			sideOrig[i] = sides[i].position;
			cornerOrig[i] = corners[i].position;
		}
	}

	void Update()
	{
		if (explode)
		{
			float currTime = Time.time;
			if (!started)
			{
				started = true;
				startTime = currTime;
			}
			float t = (currTime - startTime) / expDuration;
			// This is a parabola that is 0 at t=0 and t=1 and peaks at 1 when t=0.5; for example
			// t=0.25 gives 1 - 0.25 = 0.75.
			float u = 1 - (2*t - 1) * (2*t - 1);
			Vector3 upvec = Vector3.up * (u * expDist);
			Vector3 rightvec = Vector3.right * (t * expDist);
			Vector3 forwardvec = Vector3.forward * (t * expDist);
			// 0.7071 is about 1/√2, so two scaled axes added together give a diagonal whose length
			// matches a single unscaled axis.
			Vector3 upVecDash = upvec * 0.7071f;
			Vector3 rightVecDash = rightvec * 0.7071f;
			Vector3 forwardVecDash = forwardvec * 0.7071f;
			
			top.position = topOrig + upvec;
			if (currTime > startTime + dustDelay)
			{
				topEmit.Emit();
			}
			
			topCorners[0].position = topCornerOrig[0] + forwardVecDash + upVecDash;
			sides[0].position = sideOrig[0] + forwardvec;
			topCorners[1].position = topCornerOrig[1] - rightVecDash + upVecDash;
			sides[1].position = sideOrig[1] - rightvec;
			topCorners[2].position = topCornerOrig[2] - forwardVecDash + upVecDash;
			sides[2].position = sideOrig[2] - forwardvec;
			topCorners[3].position = topCornerOrig[3] + rightVecDash + upVecDash;
			sides[3].position = sideOrig[3] + rightvec;
			corners[0].position = cornerOrig[0] + forwardVecDash + rightVecDash;
			corners[1].position = cornerOrig[1] + forwardVecDash - rightVecDash;
			corners[2].position = cornerOrig[2] - forwardVecDash - rightVecDash;
			corners[3].position = cornerOrig[3] - forwardVecDash + rightVecDash;
			
			// Only `explode` and `started` are cleared; the recorded original positions stay valid
			// for the next run.
			if (t > 1f)
			{
				explode = false;
				started = false;                                                                           
			}
		}
	}
}
