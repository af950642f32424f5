    using System;
    using UnityEngine;

public class TAUtils
{
    /// <summary>
    /// Matches only "_c_", not "_rc_". The GetComponent check stops a second collider when "_c_"
    /// appears twice in a name.
    /// </summary>
    public static void AddColliders(Transform node)
    {
        GameObject obj;
        int i;
        
        obj = node.gameObject;
        for (i = 0; i < obj.name.Length - 2; i++)
        {
            if (obj.name.Substring(i, 3).Equals("_c_"))
            {
                if (obj.GetComponent(typeof(MeshCollider)) == null)
                    obj.AddComponent(typeof(MeshCollider));
            }
        }
        
        foreach(Transform sub in node)
        {
            AddColliders(sub);
        }
    }
    
    //
    // AcceleratedMotion: Progress per Time Input is parabolic. x in (0, 1.0)
    //
    // parameters x: the value to be modified.  x must be in the range [0, 1.0]
    // output: y in (0, 1.0)
    // shape: this is the shape parameter.  It must be in the range (0, 0.5).  Zero
    //                     indicates the absence of any acceleration.  The greater the value the greater
    //                     the acceleration.
    //
    
    static public float AcceleratedMotion(float x, float shape)
    {
    float shape_adj;
    float y;
    
    if (x < 0.0f) x = 0.0f;
    if (x > 1.0f) x = 1.0f;

    if (shape < 0.0f) shape = 0.0f;
    if (shape > 0.5f) shape = 0.5f;
    
        if (x < shape)                    y = HalfParab(x  / shape) * shape;
        else if (x > 1.0f - shape)    y = HalfParab_Inv((x-(1.0f-shape)) / shape) * shape + (1.0f-shape)-shape/2.0f ;
        else                                        y = x - shape/2.0f;

    return y/(1-shape);
    }
    
    /// <summary>
    /// HalfParab(1) is 0.5, which meets the middle segment at x = shape.
    /// </summary>
    protected static float HalfParab(float x)
    {
    x /= 2.0f;
    return  x * x * 2.0f;
    }
    
    protected static float HalfParab_Inv(float x)
    {
                    x = (1.0f - x)/2.0f;
                return (1.0f - x * x - 0.75f) * 2.0f;
    }

    // x must be 0..1.  The first half rises from 0 and settles at 2, the second half
    // bounces above 2 with a shrinking amplitude, the way a ball bounces.
    public static float BounceMotion(float x)
    {
    float fac, cos;
    
        // The first half peaks near 2.83 at x = 1/3 before coming down to 2 at x = 0.5.
        if(x < 0.5f)
        {    
            cos = Mathf.Sin(3.0f*3.1415926f/4.0f);
            fac = 2.0f/cos;
                    
            return fac*(Mathf.Sin( 3.0f*3.1415926f/4.0f * x*2.0f ));
        }
        
        x -= 0.5f;   // Go from 0 .. 0.5 to 0 .. 1
        x *= 2.0f;
        float startAmp = x;

        x *= 3.0f;
        x *= 3.1415926f;

        Single sin = Mathf.Sin(x);
        sin = Mathf.Abs(sin);
        sin *= 0.5f;
        sin *= 1.0f - startAmp;
        // Squaring bounds the second half to between 2 and 2.25.
        sin *= sin;
        
        return 2.0f + sin;

    }

	/// <summary>
	/// The comparisons are strict, so boxes that only touch count as intersecting.
	/// </summary>
	public static	bool Intersects(Bounds b1, Bounds b2)
	{
		if( b1.max.x < b2.min.x ) {
			return false; }
	
		if( b1.min.x > b2.max.x ) {
			return false; }

		if( b1.max.y < b2.min.y ) {
			return false; }
	
		if( b1.min.y > b2.max.y ) {
			return false; }

		if( b1.max.z < b2.min.z ) {
			return false; }
	
		if( b1.min.z > b2.max.z ) {
			return false; }

		return true;

	}   
}
