/*
 * Turns named scene objects into invisible trigger volumes and reports through static flags
 * whether the ScratchWrapper collider is inside each one. SynchronousAwake resets every flag, then
 * gives each object it finds this script and a trigger BoxCollider. Each instance's OnTriggerEnter
 * and OnTriggerExit set or clear the flag that matches its own object's name. Update turns the ten
 * fire-blast flags into one index, and LateUpdate clears the door entry flags. The flags are
 * shared by all instances and are read by other code.
 */
using UnityEngine;

//-------------------------------------------------------------------------------------

public class TriggerTest_Lava_script : MonoBehaviour
{
	/// <summary>
	/// Each inTrigger flag is true between ScratchWrapper entering and leaving the trigger object
	/// with the matching name.
	/// </summary>
	public	static	bool				inTrigger_Door0 = false;
	public	static	bool				inTrigger_Door1 = false;
	public	static	bool				inTrigger_Door2 = false;
	public	static	bool				inTrigger_Door3 = false;
	public	static	bool				inTrigger_DoorBoss = false;
	
	public	static	bool				inTrigger_BattleA = false;
	public	static	bool				inTrigger_BattleB = false;
	public	static	bool				inTrigger_BattleC = false;
	
	public	static	bool				inTrigger_MiniBossA = false;
	public	static	bool				inTrigger_MiniBossB = false;
	public	static	bool				inTrigger_MiniBossC = false;
	
	public	static	bool				inTrigger_Checkpoint = false;
	
	public	static	bool				inTrigger_Jen = false;
	
	public	static	bool				inTrigger_ShortcutToTop = false;
	
	public	static	bool				inTrigger_Pit = false;
	
	public	static	bool				inTrigger_FireBlast = false;
	/// <summary>
	/// Index of the highest-numbered fire-blast trigger occupied, or -1 when none is.
	/// </summary>
	public	static	int					whichTrigger_FireBlast = -1;
	public	static	bool				inTrigger_FireBlast0 = false;
	public	static	bool				inTrigger_FireBlast1 = false;
	public	static	bool				inTrigger_FireBlast2 = false;
	public	static	bool				inTrigger_FireBlast3 = false;
	public	static	bool				inTrigger_FireBlast4 = false;
	public	static	bool				inTrigger_FireBlast5 = false;
	public	static	bool				inTrigger_FireBlast6 = false;
	public	static	bool				inTrigger_FireBlast7 = false;
	public	static	bool				inTrigger_FireBlast8 = false;
	public	static	bool				inTrigger_FireBlast9 = false;
	
	public	static	bool				inTrigger_MiniBossBox0 = false;
	public	static	bool				inTrigger_MiniBossBox1 = false;
	public	static	bool				inTrigger_MiniBossBox2 = false;
	
	/// <summary>
	/// One-frame pulses: set on entry, kept through the frame's Update calls, and cleared in
	/// LateUpdate, so readers see each entry once.
	/// </summary>
	public	static	bool			enterTrigger_Door0 = false;
	public	static	bool			enterTrigger_Door1 = false;
	public	static	bool			enterTrigger_Door2 = false;
	public	static	bool			enterTrigger_Door3 = false;
	public	static	bool			enterTrigger_DoorBoss = false;
	
	
	
	/// <summary>
	/// Static flags keep their values across scene loads, so all are reset before the triggers are
	/// built; names missing from the scene are skipped by SetupTrigger.
	/// </summary>
	public	static	void	SynchronousAwake()
	{
		inTrigger_Door0 = false;
		inTrigger_Door1 = false;
		inTrigger_Door2 = false;
		inTrigger_Door3 = false;
		inTrigger_DoorBoss = false;
		
		inTrigger_BattleA = false;
		inTrigger_BattleB = false;
		inTrigger_BattleC = false;
		
		inTrigger_MiniBossA = false;
		inTrigger_MiniBossB = false;
		inTrigger_MiniBossC = false;
		
		inTrigger_Checkpoint = false;
		
		inTrigger_Jen = false;
		
		inTrigger_ShortcutToTop = false;
		
		inTrigger_Pit = false;
		
		inTrigger_MiniBossBox0 = false;
		inTrigger_MiniBossBox1 = false;
		inTrigger_MiniBossBox2 = false;
		
		inTrigger_FireBlast = false;
		whichTrigger_FireBlast = -1;
		inTrigger_FireBlast0 = false;
		inTrigger_FireBlast1 = false;
		inTrigger_FireBlast2 = false;
		inTrigger_FireBlast3 = false;
		inTrigger_FireBlast4 = false;
		inTrigger_FireBlast5 = false;
		inTrigger_FireBlast6 = false;
		inTrigger_FireBlast7 = false;
		inTrigger_FireBlast8 = false;
		inTrigger_FireBlast9 = false;
		
		enterTrigger_Door0 = false;
		enterTrigger_Door1 = false;
		enterTrigger_Door2 = false;
		enterTrigger_Door3 = false;
		enterTrigger_DoorBoss = false;
		

		SetupTrigger( GameObject.Find( "Trigger_Checkpoint" ) );
		
		SetupTrigger( GameObject.Find( "Trigger_Door0" ) );
		SetupTrigger( GameObject.Find( "Trigger_Door1" ) );
		SetupTrigger( GameObject.Find( "Trigger_Door2" ) );
		SetupTrigger( GameObject.Find( "Trigger_Door3" ) );
		SetupTrigger( GameObject.Find( "Trigger_DoorBoss" ) );
	
		SetupTrigger( GameObject.Find( "Trigger_BattleA" ) );
		SetupTrigger( GameObject.Find( "Trigger_BattleB" ) );
		SetupTrigger( GameObject.Find( "Trigger_BattleC" ) );
	
		SetupTrigger( GameObject.Find( "Trigger_MiniBossA" ) );
		SetupTrigger( GameObject.Find( "Trigger_MiniBossB" ) );
		SetupTrigger( GameObject.Find( "Trigger_MiniBossC" ) );
	
		SetupTrigger( GameObject.Find( "Trigger_Jen" ) );
	
		SetupTrigger( GameObject.Find( "Trigger_ShortcutToTop" ) );
	
		SetupTrigger( GameObject.Find( "Trigger_Pit" ) );

		
		SetupTrigger( GameObject.Find( "Trigger_FireBlast0" ) );
		SetupTrigger( GameObject.Find( "Trigger_FireBlast1" ) );
		SetupTrigger( GameObject.Find( "Trigger_FireBlast2" ) );
		SetupTrigger( GameObject.Find( "Trigger_FireBlast3" ) );
		SetupTrigger( GameObject.Find( "Trigger_FireBlast4" ) );
		SetupTrigger( GameObject.Find( "Trigger_FireBlast5" ) );
		SetupTrigger( GameObject.Find( "Trigger_FireBlast6" ) );
		SetupTrigger( GameObject.Find( "Trigger_FireBlast7" ) );
		SetupTrigger( GameObject.Find( "Trigger_FireBlast8" ) );
		SetupTrigger( GameObject.Find( "Trigger_FireBlast9" ) );
		
		SetupTrigger( GameObject.Find( "MiniBossBox0" ) );
		SetupTrigger( GameObject.Find( "MiniBossBox1" ) );
		SetupTrigger( GameObject.Find( "MiniBossBox2" ) );
	}

	/// <summary>
	/// A null object is ignored, so a level without some of these names still sets up the rest.
	/// </summary>
	protected static void SetupTrigger( GameObject obj )
	{
		if (obj==null)
			return;
		
		// The added copy of this script gives the object the OnTriggerEnter and OnTriggerExit
		// handlers that set the flags.
		obj.AddComponent(typeof(TriggerTest_Lava_script));
		// The collider is added while the mesh still exists, so Unity fits the box to the mesh
		// bounds before the renderer and mesh filter go.
		BoxCollider col = (BoxCollider)obj.AddComponent(typeof(BoxCollider));
		col.isTrigger = true;
		Renderer ren = (Renderer)obj.GetComponent(typeof(Renderer));
		MeshFilter mes = (MeshFilter)obj.GetComponent(typeof(MeshFilter));
		// Removing the renderer and mesh filter makes the volume invisible while its collider
		// keeps working.
		Object.Destroy(ren);
		Object.Destroy(mes);
		
		// Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts pass through the volume.
		obj.layer = 2;
	}
	
	/// <summary>
	/// Every trigger object runs this each frame; the result depends only on the static flags, so
	/// the repeated runs agree.
	/// </summary>
	public void Update()
	{
		whichTrigger_FireBlast = -1;
		// Later checks overwrite earlier ones, so the highest index wins: inside triggers 2 and 5,
		// the result is 5.
		if (inTrigger_FireBlast0) whichTrigger_FireBlast = 0;
		if (inTrigger_FireBlast1) whichTrigger_FireBlast = 1;
		if (inTrigger_FireBlast2) whichTrigger_FireBlast = 2;
		if (inTrigger_FireBlast3) whichTrigger_FireBlast = 3;
		if (inTrigger_FireBlast4) whichTrigger_FireBlast = 4;
		if (inTrigger_FireBlast5) whichTrigger_FireBlast = 5;
		if (inTrigger_FireBlast6) whichTrigger_FireBlast = 6;
		if (inTrigger_FireBlast7) whichTrigger_FireBlast = 7;
		if (inTrigger_FireBlast8) whichTrigger_FireBlast = 8;
		if (inTrigger_FireBlast9) whichTrigger_FireBlast = 9;
		
		inTrigger_FireBlast = false;
		if (whichTrigger_FireBlast>=0)
			inTrigger_FireBlast = true;
	}
	
	/// <summary>
	/// LateUpdate runs after every Update in the frame, so a door entry flag set in OnTriggerEnter
	/// is visible to all of that frame's Update code before it is cleared.
	/// </summary>
	public void LateUpdate()
	{
		enterTrigger_Door0 = false;
		enterTrigger_Door1 = false;
		enterTrigger_Door2 = false;
		enterTrigger_Door3 = false;
		enterTrigger_DoorBoss = false;
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// Only the collider named ScratchWrapper counts; any other object entering is ignored.
		if (other.name != "ScratchWrapper")
			return;
		
		// Dispatches on this trigger object's own name; an object whose name matches none of these
		// changes nothing.
		if (name == "Trigger_Checkpoint") 
		{
			inTrigger_Checkpoint = true;
		}
		else if (name == "Trigger_Door0") 
		{
			// Door triggers set both the one-frame entry pulse and the lasting inside flag.
			enterTrigger_Door0 = true;
			inTrigger_Door0 = true;
		}
		else if (name == "Trigger_Door1") 
		{
			enterTrigger_Door1 = true;
			inTrigger_Door1 = true;
		}
		else if (name == "Trigger_Door2") 
		{
			enterTrigger_Door2 = true;
			inTrigger_Door2 = true;
		}
		else if (name == "Trigger_Door3") 
		{
			enterTrigger_Door3 = true;
			inTrigger_Door3 = true;
		}
		else if (name == "Trigger_DoorBoss") 
		{
			enterTrigger_DoorBoss = true;
			inTrigger_DoorBoss = true;
		}
		else if (name == "Trigger_BattleA") 
		{
			inTrigger_BattleA = true;
		}
		else if (name == "Trigger_BattleB") 
		{
			inTrigger_BattleB = true;
		}
		else if (name == "Trigger_BattleC") 
		{
			inTrigger_BattleC = true;
		}
		else if (name == "Trigger_MiniBossA") 
		{
			inTrigger_MiniBossA = true;
		}
		else if (name == "Trigger_MiniBossB") 
		{
			inTrigger_MiniBossB = true;
		}
		else if (name == "Trigger_MiniBossC") 
		{
			inTrigger_MiniBossC = true;
		}
		else if (name == "Trigger_Jen") 
		{
			inTrigger_Jen = true;
		}
		else if (name == "Trigger_ShortcutToTop") 
		{
			inTrigger_ShortcutToTop = true;
		}
		else if (name == "Trigger_Pit") 
		{
			inTrigger_Pit = true;
		}
		else if (name == "Trigger_FireBlast0") 
		{
			inTrigger_FireBlast0 = true;
		}
		else if (name == "Trigger_FireBlast1") 
		{
			inTrigger_FireBlast1 = true;
		}
		else if (name == "Trigger_FireBlast2") 
		{
			inTrigger_FireBlast2 = true;
		}
		else if (name == "Trigger_FireBlast3") 
		{
			inTrigger_FireBlast3 = true;;
		}
		else if (name == "Trigger_FireBlast4") 
		{
			inTrigger_FireBlast4 = true;;
		}
		else if (name == "Trigger_FireBlast5") 
		{
			inTrigger_FireBlast5 = true;
		}
		else if (name == "Trigger_FireBlast6") 
		{
			inTrigger_FireBlast6 = true;
		}
		else if (name == "Trigger_FireBlast7") 
		{
			inTrigger_FireBlast7 = true;
		}
		else if (name == "Trigger_FireBlast8") 
		{
			inTrigger_FireBlast8 = true;;
		}
		else if (name == "Trigger_FireBlast9") 
		{
			inTrigger_FireBlast9 = true;;
		}
		else if (name == "MiniBossBox0") 
		{
			inTrigger_MiniBossBox0 = true;
		}
		else if (name == "MiniBossBox1") 
		{
			inTrigger_MiniBossBox1 = true;
		}
		else if (name == "MiniBossBox2") 
		{
			inTrigger_MiniBossBox2 = true;
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		// The same filter as entry, so only ScratchWrapper leaving clears a flag.
		if (other.name != "ScratchWrapper")
			return;
		
		// Exit clears only the inTrigger flags; the door entry pulses are left for LateUpdate to
		// clear.
		if (name == "Trigger_Checkpoint") 
		{
			inTrigger_Checkpoint = false;
		}
		else if (name == "Trigger_Door0") 
		{
			inTrigger_Door0 = false;
		}
		else if (name == "Trigger_Door1") 
		{
			inTrigger_Door1 = false;
		}
		else if (name == "Trigger_Door2") 
		{
			inTrigger_Door2 = false;
		}
		else if (name == "Trigger_Door3") 
		{
			inTrigger_Door3 = false;
		}
		else if (name == "Trigger_DoorBoss") 
		{
			inTrigger_DoorBoss = false;
		}
		else if (name == "Trigger_BattleA") 
		{
			inTrigger_BattleA = false;
		}
		else if (name == "Trigger_BattleB") 
		{
			inTrigger_BattleB = false;
		}
		else if (name == "Trigger_BattleC") 
		{
			inTrigger_BattleC = false;
		}
		else if (name == "Trigger_MiniBossA") 
		{
			inTrigger_MiniBossA = false;
		}
		else if (name == "Trigger_MiniBossB") 
		{
			inTrigger_MiniBossB = false;
		}
		else if (name == "Trigger_MiniBossC") 
		{
			inTrigger_MiniBossC = false;
		}
		else if (name == "Trigger_Jen") 
		{
			inTrigger_Jen = false;
		}
		else if (name == "Trigger_ShortcutToTop") 
		{
			inTrigger_ShortcutToTop = false;
		}
		else if (name == "Trigger_Pit") 
		{
			inTrigger_Pit = false;
		}
		else if (name == "Trigger_FireBlast0") 
		{
			inTrigger_FireBlast0 = false;
		}
		else if (name == "Trigger_FireBlast1") 
		{
			inTrigger_FireBlast1 = false;
		}
		else if (name == "Trigger_FireBlast2") 
		{
			inTrigger_FireBlast2 = false;
		}
		else if (name == "Trigger_FireBlast3") 
		{
			inTrigger_FireBlast3 = false;
		}
		else if (name == "Trigger_FireBlast4") 
		{
			inTrigger_FireBlast4 = false;
		}
		else if (name == "Trigger_FireBlast5") 
		{
			inTrigger_FireBlast5 = false;
		}
		else if (name == "Trigger_FireBlast6") 
		{
			inTrigger_FireBlast6 = false;
		}
		else if (name == "Trigger_FireBlast7") 
		{
			inTrigger_FireBlast7 = false;
		}
		else if (name == "Trigger_FireBlast8") 
		{
			inTrigger_FireBlast8 = false;
		}
		else if (name == "Trigger_FireBlast9") 
		{
			inTrigger_FireBlast9 = false;
		}
		else if (name == "MiniBossBox0") 
		{
			inTrigger_MiniBossBox0 = false;
		}
		else if (name == "MiniBossBox1") 
		{
			inTrigger_MiniBossBox1 = false;
		}
		else if (name == "MiniBossBox2") 
		{
			inTrigger_MiniBossBox2 = false;
		}
	}	
}
