using UnityEngine;

/// <summary>
/// A MonoBehaviour class that jump-starts the framework and the game itself.
/// </summary>
class L0_Kernel : MonoBehaviour
{
	protected L1_TimezAttack				timezAttack;
	protected bool							firstFrame;					// if true, we haven't had our first update() yet

	/// <summary> 
	/// Another magical method, called when the object becomes enabled and active
	/// </summary>
	public void Start()
	{
		firstFrame				= true;
	}

	/// <summary> 
	/// This method is called by the Unity3D engine once per frame.
	/// </summary>
	public void Update()
	{
		// timezAttack is built on the first Update, not in Start, and is only ticked from the
		// second Update on.
		if (firstFrame)
		{
			timezAttack			= new L1_TimezAttack();
			firstFrame			= false;
		}
		else
		{
			timezAttack.DoFrame();
		}
	}

	/// <summary>
	/// Called after scene renders
	/// </summary>
	public void OnPostRender() 
	{
		// Skipped until the first Update has created timezAttack.
		if (!firstFrame)
		{
			timezAttack.DoPostRenderFrame();
		}
	}
}
