/*
 * Wraps one spawned goober prefab and runs its animation-driven mode machine. The constructor
 * places the prefab at a locator's pose. DoBorn, DoSpitDie, DoWhack and DoDie set a mode and start
 * a clip, and DoFrame advances the mode whenever the current clip finishes. DoFrame returns 1 when
 * the die clip ends, 2 once a whack passes 0.2 seconds, and 0 otherwise. PlayAllAnimations starts
 * a separate run through every clip in turn, logging each name.
 */
using UnityEngine;

class Goober
{
	protected int idx;

	/// <summary>
	/// Mode 10 has no exit in DoFrame; only the Do calls move the goober out of it.
	/// </summary>
	protected int mode;
	/* modes:
	 * 0 = hiding (deactivated)
	 * 1 = prespawn
	 * 2 = idle
	 * 3 = shoot
	 * 4 = die
	 * 5 = hit
	 * 6 = hit special
	 * 7 = hitspecial animin
	 * 8 = hitspecial animloop
	 * 9 = hitspecial animout
	 * 10 = hitspecial to ready animout transition
	 */

	protected GameObject root;

	protected float startTime;
	protected float startWhackTime;

	protected Animation animation;
	/// <summary>
	/// Guards the whack bonus so it is added only once per whack.
	/// </summary>
	protected bool playingPrize;
	
	/// <summary>
	/// -1 means the clip catalogue is idle; 0 to 14 are its steps, and it stops at 15.
	/// </summary>
	protected int animationIdx;
	
	public Goober(GameObject locator, int _idx)
	{
		_Goober(locator, _idx);
	}

	public void Activate()
	{
		root.SetActiveRecursively(true);
	}

	public void Deactivate()
	{
		root.SetActiveRecursively(false);
	}

	public bool IsActive()
	{
		return root.active;
	}

	public int DoFrame()
	{
		return _DoFrame();
	}

	public void DoBorn()
	{
		_DoBorn();
	}

	public void DoSpitDie()
	{
		_DoSpitDie();
	}

	public void DoWhack()
	{
		_DoWhack();
	}

	public void DoDie()
	{
		_DoDie();
	}

	public void PlayAllAnimations()
	{
		animationIdx = 0;
	}
	
	protected void _Goober(GameObject locator, int _idx)
	{
		idx = _idx;

		root = (GameObject) GameObject.Instantiate(Resources.Load("Prefabs/Items/Goober"));
		if (root == null)
			Debug.Log("goober root null");

		animation = (Animation) root.GetComponent(typeof(Animation));
		if (animation == null)
			Debug.Log("goober animation component null");

		// The new object has no parent, so this local pose matches the locator's world pose.
		root.transform.localPosition = locator.transform.position;
		root.transform.localRotation = locator.transform.rotation;

		mode = 0;
		animationIdx = -1;
	}

	protected void _DoBorn()
	{
	    mode = 1;
	    startTime = Time.time;

      animation.Play("quickborn");
	}

	protected void _DoSpitDie()
	{
		mode = 3;
		animation.CrossFade("shoot");
	}

	protected void _DoDie()
	{
		mode = 4;
		animation.Play("die");
	}

	protected void _DoWhack()
	{
		mode = 5;
		animation.Play("hit");
		startWhackTime = Time.time;
		playingPrize = false;
	}

	protected int _DoFrame()
	{
		int res = 0;
	
	  	// Born ends in idle2, and idle2 is replayed whenever it finishes, so mode 2 idles until
	  	// another Do call.
	  	if (!animation.isPlaying && (mode == 1 || mode == 2))		
	    {
	    	mode = 2;
	        animation.Play("idle2");
	    }

		if (mode == 3 && !animation.isPlaying)
		{
			mode = 4;
			animation.Play("die");
		}
		
		// The die clip ending hides the goober logically (mode 0) and reports 1; the object itself
		// stays active.
		if (mode == 4 && !animation.isPlaying)
		{
			mode = 0;
			res = 1;
		}
		
		// 0.1 seconds after a whack, the bonus adds 10 with no letters, floating its text 4 units
		// above the goober and its letter 2 units above the player.
		if (mode == 5 && !playingPrize && Time.time - startWhackTime > 0.1f)
		{
			playingPrize = true;

			int prizeLettersRemaining = 0;
			int prize = 10;
			Vector3 float_text_position = root.transform.localPosition + new Vector3(0,4,0);
			Vector3 letter_pos	= G.player.GetPosition() + new Vector3(0, 2.0f, 0);

			TABonus.AddBonus(prizeLettersRemaining, prize, float_text_position, letter_pos);
    }

		// Both checks can pass on one frame; a frame arriving 0.25 seconds after the whack adds
		// the bonus and returns 2 together.
		if (mode == 5 && playingPrize && Time.time - startWhackTime > 0.2f)
		{
			res = 2;
			mode = 6; // special hit
		}

		// hit special animation
		if (mode == 6 && !animation.isPlaying)
		{
			mode = 7;
			animation.Play("idlehit1in");
		}
		if (mode == 7 && !animation.isPlaying)
		{
			mode = 8;
			animation.Play("idlehit1loop");
		}
		if (mode == 8 && !animation.isPlaying)
		{
			mode = 9;
			animation.Play("idlehit1out");
		}
		
		if (mode == 9 && !animation.isPlaying)
		{
			animation.CrossFade("idle");
			mode = 10;
		}

		string ext;
		// The catalogue runs regardless of mode; since Play starts the clip, at most one step
		// fires per frame, each logging its clip name with idx.
		if (animationIdx == 0 && !animation.isPlaying)
		{
			ext = "born";
			animation.Play(ext);
			TAError.Log(ext, idx);
			animationIdx++;
		}
		
		if (animationIdx == 1 && !animation.isPlaying)
		{
			ext = "quickborn";
			animation.Play(ext);
			TAError.Log(ext, idx);
			animationIdx++;
		}

		if (animationIdx == 2 && !animation.isPlaying)
		{
			ext = "idle";
			animation.Play(ext);
			TAError.Log(ext, idx);
			animationIdx++;
		}

		if (animationIdx == 3 && !animation.isPlaying)
		{
			ext = "idle2";
			animation.Play(ext);
			TAError.Log(ext, idx);
			animationIdx++;
		}
		
		if (animationIdx == 4 && !animation.isPlaying)
		{
			ext = "idlehit1in";
			animation.Play(ext);
			TAError.Log(ext, idx);
			animationIdx++;
		}

		if (animationIdx == 5 && !animation.isPlaying)
		{
			ext = "idlehit1loop";
			animation.Play(ext);
			TAError.Log(ext, idx);
			animationIdx++;
		}

		if (animationIdx == 6 && !animation.isPlaying)
		{
			ext = "idlehit1out";
			animation.Play(ext);
			TAError.Log(ext, idx);
			animationIdx++;
		}

		if (animationIdx == 7 && !animation.isPlaying)
		{
			ext = "hit";
			animation.Play(ext);
			TAError.Log(ext, idx);
			animationIdx++;
		}
		
		if (animationIdx == 8 && !animation.isPlaying)
		{
			ext = "wrong";
			animation.Play(ext);
			TAError.Log(ext, idx);
			animationIdx++;
		}

		if (animationIdx == 9 && !animation.isPlaying)
		{
			ext = "shoot";
			animation.Play(ext);
			TAError.Log(ext, idx);
			animationIdx++;
		}

		if (animationIdx == 10 && !animation.isPlaying)
		{
			ext = "laugh";
			animation.Play(ext);
			TAError.Log(ext, idx);
			animationIdx++;
		}

		if (animationIdx == 11 && !animation.isPlaying)
		{
			ext = "bite";
			animation.Play(ext);
			TAError.Log(ext, idx);
			animationIdx++;
		}

		if (animationIdx == 12 && !animation.isPlaying)
		{
			ext = "die";
			animation.Play(ext);
			TAError.Log(ext, idx);
			animationIdx++;
		}

		if (animationIdx == 13 && !animation.isPlaying)
		{
			ext = "die2";
			animation.Play(ext);
			TAError.Log(ext, idx);
			animationIdx++;
		}
		
		if (animationIdx == 14 && !animation.isPlaying)
		{
			// The last step plays nothing and moves the index past every step, which ends the run.
			ext = "";
			TAError.Log(ext, idx);
			animationIdx++;
		}
		
		return res;
	}
}
