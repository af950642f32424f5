/*
 * Serves as a scene-wide hub. On Awake it publishes itself, its sound component and a no-op
 * post-render callback through static fields. On its first Update it builds the shared TACamera
 * and Scratch player, so other code can reach them as G.cam and G.player. Inspector-assigned
 * textures and font width tables hang off the instance and are reached through G.A. OnPostRender
 * forwards to whatever delegate is stored, and the upload coroutines fetch or post to a URL and
 * hand the response text to an OnlineGameIO.
 */
using System;
using System.Collections;
using UnityEngine;

public class G : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the G component on this GameObject; it is static so any script can reach the
	/// instance's assets without a reference of its own.
	/// </summary>
	static public G A;
	static public SoundAssets_Common_script Snd;
	static public Scratch player;
	static public TACamera cam;
	/// <summary>
	/// Starts as the no-op DummyOnPostRender, so OnPostRender can invoke it without a null check;
	/// being public and static, any code can assign a different callback.
	/// </summary>
	static public OnPostRenderDelegate onPostRenderDelegate;

	public Texture2D splashDorveRix;
	public Texture2D splashTimezAttack;
	public Texture2D splashTimezAttackFree;
	public Texture2D splashScratchSeeYouSoon;
	public Texture2D optionsFrame;
	public Texture2D mousePointer;
	public Texture2D shellFrame;
	public Texture2D shellFrameTopOnly;
	public Texture2D singleButtonRedBackground;
	public Texture2D robot256x192;
	public Texture2D redMessageFrame;
	public Texture2D savedGamesFrame;
	public Texture2D newGameNameFrame;
	public Texture2D selectedGameFrame;
	public Texture2D answerBlue;
	public Texture2D answerGreen;
	public Texture2D answerRed;
	public Texture2D button_Play;
	public Texture2D button_PlayDown;
	public Texture2D button_PlayOver;
	public Texture2D button_Tutorial;
	public Texture2D button_TutorialDown;
	public Texture2D button_TutorialOver;
	public Texture2D button_Options;
	public Texture2D button_OptionsDown;
	public Texture2D button_OptionsOver;
	public Texture2D button_Upgrade;
	public Texture2D button_UpgradeDown;
	public Texture2D button_UpgradeOver;
	public Texture2D button_Quit;
	public Texture2D button_QuitDown;
	public Texture2D button_QuitOver;
	public Texture2D button_ReallyQuit;
	public Texture2D button_ReallyQuitDown;
	public Texture2D button_ReallyQuitOver;
	public Texture2D button_Okay;
	public Texture2D button_OkayDown;
	public Texture2D button_OkayOver;
	public Texture2D button_GO;
	public Texture2D button_GODown;
	public Texture2D button_GOOver;
	public Texture2D button_X;
	public Texture2D button_XDown;
	public Texture2D button_XOver;
	public Texture2D button_Select;
	public Texture2D button_SelectDown;
	public Texture2D button_SelectOver;
	public Texture2D button_Delete;
	public Texture2D button_DeleteDown;
	public Texture2D button_DeleteOver;
	public Texture2D button_Delete2;
	public Texture2D button_Delete2Down;
	public Texture2D button_Delete2Over;
	public Texture2D arialNarrowBold48;
	public TextAsset arialNarrowBold48Widths;
	public Texture2D arialNarrowBold32;
	public TextAsset arialNarrowBold32Widths;
	public Texture2D arialNarrowBold24;
	public TextAsset arialNarrowBold24Widths;
	public Texture2D arialNarrowBold16;
	public TextAsset arialNarrowBold16Widths;
	public Texture2D comicSansMSBold12;
	public TextAsset comicSansMSBold12Widths;
	public Texture2D taFontFullSize;
	public TextAsset taFontFullSizeWidths;
	public Texture2D taFontHalfSize;
	public TextAsset taFontHalfSizeWidths;

    // -- DEBUGGING -- //

    public static bool debugging = true;
    public static bool trimTheFat = true;
    public static bool online = true;

    public enum GameVersionEnum2 { FULL, PILOT, FREE }
    public static GameVersionEnum2 gameVersion = GameVersionEnum2.FREE;

    public enum GameWorldsEnum
    {
		RELEASE_BUILD,

        CELL,
        DUNGEON,
        MACHINE,
        LAVA,
        RUINS,
        DESERT,
        ATLANTIS,
        SWAMP,
        TECH,
        SKEET,
        ARENA,
        LOBBY,
        WHACKAMOLE,
        DIGDUG,
        STOMACH,
        DODGEBALL,
        TRON,
        LAB,
        RECYCLER,
        ENDGAME,
		
		EDITOR_VIEW
    };

    
	public static GameWorldsEnum startWorld = GameWorldsEnum.CELL;
	public static int highestTimeserPassedOffWithFinalBoss = 2;
    
    /// <summary>
    /// Layer indices used as bit positions in raycast masks; TACamera's ResetLayerMask clears bit
    /// 16 so its feeler raycasts pass through the reticle layer.
    /// </summary>
    public static int RETICLE_LAYER = 16;
    public static int COCKROACH_LAYER = 21;
    public static int DODGEBALL_ROOM_LAYER = 21;

    public delegate void OnPostRenderDelegate();
	
	
	protected static void DummyOnPostRender() {
	}

    /// <summary>
    /// Unity runs Awake before any Start, so the statics set here are ready for other components'
    /// Start methods.
    /// </summary>
    public void Awake()
    {
        A = (G)this.GetComponent(typeof(G));

        Snd = (SoundAssets_Common_script)this.GetComponent(typeof(SoundAssets_Common_script));

        onPostRenderDelegate = new OnPostRenderDelegate( DummyOnPostRender );
	}

    public void Start()
    {
		// Black ambient light and starting values for global shader properties, which every shader
		// declaring those names will read.
		RenderSettings.ambientLight = new Color(0.00f,0.00f,0.00f,1.00f);
		
	    Shader.SetGlobalFloat("_BrightnessOption", 0.25f);
	    Shader.SetGlobalFloat("_NewShadowFactor", 1.00f);
	    Shader.SetGlobalFloat("_ScratchAlphaFac", 1.00f);
	    Shader.SetGlobalFloat("_BossShadowFactor", 1.00f);
	    Shader.SetGlobalFloat("_AlphaForCameraSeeThru", 1.00f);
	    
	    // Camera and player creation is deferred to the first Update.
	    firstFrame = true;
    }
	
	protected bool firstFrame;

    public void Update()
    {
		// Runs once, on the first Update, after Unity has called Awake and Start for the objects
		// loaded with the scene. An Exc_Ctl_CameraControl must sit on this GameObject, because
		// TACamera reads its settings in its constructor.
		if( firstFrame != false )
		{
			Exc_Ctl_CameraControl cameraControl = (Exc_Ctl_CameraControl) this.GetComponent(typeof(Exc_Ctl_CameraControl));
			
			cam = new TACamera( cameraControl );
			player = new Scratch();
			
			// Keeps the player's wrapper object from being destroyed when a new scene loads.
			UnityEngine.Object.DontDestroyOnLoad( (UnityEngine.Object) player.GetWrapper() );

			firstFrame = false;
		}
    }

    /// <summary>
    /// Unity calls this only when the component sits on a GameObject with a Camera; it simply
    /// invokes the current delegate.
    /// </summary>
    public void OnPostRender()
    {
		onPostRenderDelegate();
    }

	/// <summary>
	/// Sends a plain GET: the new empty form is ignored because useForm is false. The returned
	/// enumerator must be run with StartCoroutine.
	/// </summary>
	public IEnumerator UploadOnlineRequest( string url, OnlineGameIO onlineGameIO ) {
		return _UploadOR( url, onlineGameIO, new WWWForm(), false );
	}

    /// <summary>
    /// Posts the given form, since the WWW constructor that takes a form sends a POST.
    /// </summary>
    public IEnumerator UploadOnlineRequest(string url, WWWForm form, OnlineGameIO onlineGameIO )
	{
		return _UploadOR( url, onlineGameIO, form, true );
	}
	
	protected IEnumerator _UploadOR(string url, OnlineGameIO onlineGameIO, WWWForm form, bool useForm )
    {
		WWW www;
		
		if( useForm == true )
		{
        	www = new WWW(url, form);
		}
		else {
        	www = new WWW(url);
		}
		
        // Yielding a WWW makes Unity resume the coroutine when the request finishes, so the loop
        // body normally runs once.
        while (!www.isDone)
		{
            yield return www;
		}
		
		// The response text reaches the OnlineGameIO only after the request is done; the coroutine
		// then yields once more and ends.
		onlineGameIO.RawDataFromServer( www.data );
		yield return www;
	}
}
