/*
 * Flashcard stores the dungeon control passed to its constructor; its DoFrame forwards to an empty
 * per-frame method.
 */
using UnityEngine;

public class Play_Comp_Flashcard
{
}

internal class Flashcard
{
    protected Exc_Ctl_DungeonControl control;
    
    public Flashcard( Exc_Ctl_DungeonControl control )
	{
		_Flashcard( control );
	}
	
	public void DoFrame()
	{
		_DoFrame();
	}
	
	protected void _Flashcard( Exc_Ctl_DungeonControl _control )
	{
		control = _control;
	}
	
    protected void _DoFrame()
    {
    }
}
