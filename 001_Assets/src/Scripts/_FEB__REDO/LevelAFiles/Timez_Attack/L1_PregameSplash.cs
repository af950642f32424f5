using UnityEngine;

/// <summary>
/// When inited, does the presplash splash.
/// </summary>
class L1_PregameSplash 
{
	// state
	protected int						mode;							// first show the presplash
	protected bool						canShortCircuitSplashScreens;

	// screens
	protected AssetRequestMonitor		monitorSplash1;					// presplash
	protected L1_PregameSplashManifest	manifest;						// telling us what to do
	protected PregameSplashTexture		splashIt;						// splash something

	/// <summary>
	/// Init
	/// </summary>
	public L1_PregameSplash()
	{
		_L1_PregameSplash();
	}

	/// <summary>
	/// continue download process
	/// </summary>
	/// <returns> 1 for success, 0 while working, -1 for failure </returns>	
	public int DoFrame()
	{
		return _DoFrame();
	}

	protected void _L1_PregameSplash()
	{
		mode								= 0;

		canShortCircuitSplashScreens		= true;

		monitorSplash1						= null;	
		manifest							= new L1_PregameSplashManifest();
		splashIt							= null;
	}

	/// <summary>
	/// Modes run 0 to 4: fetch the first splash, show it, show splashes 2 and 3, then finish. Mode
	/// -1 makes every later call return -1 at once.
	/// </summary>
	protected int _DoFrame()
	{
		// failed
		if (mode == -1)
		{
			return -1;
		}

		// always do a clear screen
		Color allWhite						= new Color(1.0f, 1.0f, 1.0f);
		// Cleared to white on every frame, including frames that only wait on a download.
		LM_HUDManager.DoSolidScreen(allWhite);

		if (mode == 0)
		{
			// create the retriever
			if (monitorSplash1 == null)
			{
				monitorSplash1				= new AssetRequestMonitor(LM_DownloadManagerAssetList.AssetsEnum.PRESPLASH1);
			}

			// do the monitor
			int status						= monitorSplash1.DoFrame();
			// Monitor status 2 is a failure and 1 is loaded; anything else keeps waiting in mode
			// 0. On 1, mode 1 runs in the same frame because there is no return.
			if (status == 2)
			{
				LM_ErrorManager.FatalError("L1_PregameSplash", "error downloading PRESPLASH1");
				return -1;
			}

			if (status == 1)
			{
				LM_AssetShelf.textureSplash1	= (Texture2D)monitorSplash1.obj;
				mode++;
			}
		}

		if (mode == 1)
		{
			// While the texture is null this mode just waits, and no time is counted.
			if (LM_AssetShelf.textureSplash1 != null)
			{
				if (splashIt == null)
				{
					// A 512x512 texture, of which 480/512 by 360/512 is mapped and drawn 480x360,
					// centred.
					splashIt				= new PregameSplashTexture(512, 512, 480, 360, LM_AssetShelf.textureSplash1);
				}

				// Used once the manifest has been dropped: a one-second hold.
				int hang					= 1;

				// hang around here forever til the manifest tells us to quit
				if (manifest != null)
				{
					int manifestStatus		= manifest.DoFrame();
					if (manifestStatus == -1)
					{
						LM_ErrorManager.FatalError("L1_PregameSplash", "error downloading presplash manifest");
						// Setting -1 makes every later frame fail at the top of _DoFrame.
						mode				= -1;
						return -1;
					}
					else
					{
						// While the manifest is still working, the splash stays fully shown. When
						// it reports 1, the hold falls to one second, and the manifest is dropped
						// so it is not polled again.
						hang				= 1000000;					// hang around forever
						if (manifestStatus == 1)
						{
							hang			= 1;						// shorten the splash to 1 second
							manifest		= null;
						}
					}
				}

				int status					= splashIt.DoFrame(hang);
				if (status == 1)
				{
					splashIt				= null;
					mode++;
				}	
			}
			return 0;
		}

		if (mode == 2)
		{
			// textureSplash2 and textureSplash3a are only read here; until they are set, modes 2
			// and 3 wait.
			if (LM_AssetShelf.textureSplash2 != null)
			{
				if (splashIt == null)
				{
					splashIt				= new PregameSplashTexture(512, 256, 512, 256, LM_AssetShelf.textureSplash2);
				}

				float hang					= 1.0f;
				int status					= splashIt.DoFrame(hang);
				if (status == 1)
				{
					splashIt				= null;
					mode++;
				}	
			}
			return 0;
		}

		if (mode == 3)
		{
			if (LM_AssetShelf.textureSplash3a != null)
			{
				if (splashIt == null)
				{
					splashIt				= new PregameSplashTexture(1024, 512, 640, 480, LM_AssetShelf.textureSplash3a);
				}

				float hang					= 1.0f;
				int status					= splashIt.DoFrame(hang);
				if (status == 1)
				{
					splashIt				= null;
					mode++;
				}	
			}
			return 0;
		}

		if (mode == 4)
		{
			// manifest is only set to null in mode 1, after it reports 1. That is the only path
			// that returns 1.
			if (manifest == null)
			{
				return 1;
			}
		}

		return 0;
	}
}
