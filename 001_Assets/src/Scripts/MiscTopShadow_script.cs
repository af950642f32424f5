using UnityEngine;

/// <summary>
/// Hidden from the Add Component menu. It forwards this camera's render callbacks to shadow, which
/// must be assigned.
/// </summary>
[AddComponentMenu("")]
public class MiscTopShadowHelper_script : MonoBehaviour
{
    public MiscTopShadow_script shadow;
	
    public void OnPreCull ()
	{
        shadow.OnPreCull ();
    }

    void OnPreRender ()
	{
        shadow.OnPreRender ();
    }

    void OnPostRender () 
	{		
        shadow.OnPostRender ();
    }
}
