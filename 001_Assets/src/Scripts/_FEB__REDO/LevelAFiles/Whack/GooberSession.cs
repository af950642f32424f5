using UnityEngine;

/// <summary>
/// This class handles full sessions of asking the player a question, and then polling for the correct input.
/// </summary>
class GooberSession
{
	protected Goober		goober;		// a reference to the goober the player is whacking
	protected FactSplitCard	fact;		// a reference to the fact
	protected int			factID;		// so we know which fact did what

	protected GameObject	gooberStartLocation;

	/// <summary>
	/// Called at the start of a new session
	/// </summary>
	/// <param name="_goober"> the goober being whacked this session </param>	
	/// <param name="_gooberStartLocation"> the location where the goober pop ups/disappear </param>	
	public GooberSession(Goober _goober, GameObject _gooberStartLocation)
	{
		_GooberSession(_goober, _gooberStartLocation);
	}

	/// <summary>
	/// Update each frame
	/// </summary>
	/// <returns> -1 if still going, >= 0 if done </returns>	
	public int DoFrame()
	{
		return _DoFrame();
	}

	/// <summary>
	/// Called at the end of a session
	/// </summary>
	public void Destroy()
	{
		_Destroy();
	}

	/// <summary>
	/// The whack starts at once. The fact card is made hidden and is only shown when the goober
	/// reports 2.
	/// </summary>
	protected void _GooberSession(Goober _goober, GameObject _gooberStartLocation)
	{
		goober					= _goober;
		gooberStartLocation		= _gooberStartLocation;

		goober.DoWhack();

		int x, y;
		// RFC picks the next fact and returns its x and y. factID is handed back with the result.
		factID	= RFC.GetNextFact(out x, out y);

		fact		= new FactSplitCard(x, y);
		fact.SetIsActive(false);
	}

	/// <summary>
	/// Placed on every frame: the card 7 units above the start location, the answer 3.6 above the
	/// player. Both take the player's rotation turned 180 degrees about y.
	/// </summary>
	protected int _DoFrame()
	{
		// position the fact and answer
		fact.GetFactTransform().localPosition		= gooberStartLocation.transform.position + new Vector3(0.0f, 7.0f, 0.0f);
		fact.GetFactTransform().localRotation		= G.player.GetRotation() * Quaternion.Euler(0.0f, 180.0f, 0.0f);
		fact.GetFactTransform().localScale			= new Vector3(1.0f, 1.0f, 1.0f);

		fact.GetAnswerTransform().localPosition		= G.player.GetPosition() + new Vector3(0.0f, 3.6f, 0.0f);
		fact.GetAnswerTransform().localRotation		= G.player.GetRotation() * Quaternion.Euler(0.0f, 180.0f, 0.0f);
		fact.GetAnswerTransform().localScale		= new Vector3(0.5f, 0.5f, 0.5f);

		//
		// time to make the down side
		int returnVal	= 0;
		// Goober status 2 shows and resets the card. It must run before fact.DoFrame below.
		int whackStatus = goober.DoFrame();
		if (whackStatus == 2)
		{
			// down
			fact.SetIsActive(true);
			fact.Reset();
			G.player.StartThinking();
		}

		// 1 and 4 show green and 2 shows red. 5 records a miss and returns 2, 6 records a pass and
		// returns 1, and 3 returns 1 without recording.
		int factStatus = fact.DoFrame();
		if (factStatus == 1)
		{
			fact.DisplayCorrectAnswerGreen(0.0f);
		}
		if (factStatus == 2)
		{
			fact.DisplayWrongAnswerRed(1.0f);
		}
		if (factStatus == 3)
		{
			returnVal	= 1;
		}
		if (factStatus == 4)
		{
			fact.DisplayCorrectAnswerGreen(1.0f, true);
		}
		if (factStatus == 5)
		{
			returnVal	= 2;
			RFC.SetFactResult(factID, false);
		}
		if (factStatus == 6)
		{
			returnVal	= 1;
			RFC.SetFactResult(factID, true);
		}

		// playerAnim calls
		if (factStatus == 1)
			G.player.StopThinkingYeah();
		if (factStatus == 2)
			G.player.StartSad();
		if (factStatus == 5)
			G.player.StopThinking();

		// 0 while still going. Whack treats both 1 and 2 as done.
		return returnVal;
	}

	/// <summary>
	/// Only the card is torn down; the goober stays with the caller.
	/// </summary>
	protected void _Destroy()
	{
		fact.Destroy();
		fact = null;
	}
}
