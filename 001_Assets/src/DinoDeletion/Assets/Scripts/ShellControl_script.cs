/*
 * Drives the game's front-end menu (the shell): it binds named scene GUI objects, then shows,
 * hides and lays out frames, buttons, text entry, message boxes and scrolling class and game
 * lists, and hands off to FileIO_script to load, save or start a game. Almost everything is
 * static, so SynchronousAwake must run first to find the scene objects and reset list state, while
 * the instance Awake copies inspector-assigned audio, fonts and materials into static fields.
 * Layout uses a 640x480 canvas whose origin ResetShellTransform centres on the real screen; each
 * element's z sets draw order and zero scale lets pixelInset alone set its size. Raise and Lower
 * methods come in pairs that activate objects and toggle their MonoBehaviours together, and the
 * per-frame Update closes dialogs on Escape, times out red messages and starts the selected game
 * on Return.
 */
using UnityEngine;
using System.Collections;
using System;

public class ShellControl_script : MonoBehaviour
{
	/// <summary>
	/// Save slot for the home game about to start; EnterPressedFromInput sets it to -1 when a new
	/// name is typed, which tells BeginHomeGame to allocate a fresh slot.
	/// </summary>
	public static int selectedSlot = 0;

	public static bool hintsOn = true;

	/// <summary>
	/// Root of the shell hierarchy; LowerShell deactivates it recursively and
	/// RaiseMouseAndTopButtons re-activates it together with chosen children.
	/// </summary>
	public static GameObject ShellAndMouse;

	public static GameObject MouseCursorArrow;
	public static GameObject Shell;
	public static GameObject Button_Options;
	public static GameObject Button_Play;

	public static GameObject Button_Quit;
	public static GameObject Button_ReallyQuit;

	public static GameObject Button_Tutorial;
	public static GameObject Button_Map;
	public static GameObject Button_Upgrade;

	public static GameObject NewGame;

	public static GameObject Button_Go;
	public static GameObject Button_Apply;
	public static GameObject Button_Reset;
	public static GameObject Button_Restart;
	public static GameObject Button_Home2;

	public static GameObject NewGameFinalText;

	public static GameObject NewGameFrame;
	public static GameObject NewGameInstructions;

	public static GameObject NewGameText;
	public static GameObject NewGameTextBase;

	public static GameObject SavedGamesFrame_Home;
	public static GameObject SavedGamesFrame_SelectClass;
	public static GameObject SavedGamesFrame_SelectClassGame;

	public static GameObject SelectedGameFrame;
	public static GameObject SelectedGameText;

	public static GameObject OptionsFrame;

	public static GameObject ShellBase;
	public static GameObject ShellCover;
	public static GameObject ShellCoverText;
	public static GameObject ShellFrame;
	public static GameObject ShellTop;

	public static GameObject SliderVert_ScreenRes;
	public static GameObject SliderVert_Window;
	public static GameObject SliderVert_Camera;
	public static GameObject SliderVert_Version;
	public static GameObject SliderVert_Sound;
	public static GameObject SliderVert_Brightness;

	public static GameObject SliderHorz_ClassNames;
	public static GameObject SliderHorz_ClassGameNames;

	public static GameObject Padlock;

	public static GameObject ReallyQuitBackground;
	public static GameObject ReallyQuit3Background;

	public static GameObject ClassNameTemplate;
	public static GameObject ClassGameNameTemplate;

	public static GameObject Button_Add;
	public static GameObject Button_Rename;
	public static GameObject Button_NewGame;

	public static GameObject MessageFrame;
	public static GameObject MessageFrameRed;
	public static GameObject MessageText;
	public static GameObject MessageTextAriel;

	public static GameObject Button_Okay;
	public static GameObject Button_Yes;
	public static GameObject Button_No;
	public static GameObject Button_Close;
	public static GameObject Button_Select;
	public static GameObject Button_Delete;
	public static GameObject Button_ReallyDelete;

	public static GameObject Splash;
	public static GameObject SplashBase;
	public static GameObject SplashText1;
	public static GameObject SplashText2;
	public static GameObject ButtonBig_TutorialGraphic;

	public static GameObject ShellHardwareTest;
	public static GameObject ShellHardwareTestText1;
	public static GameObject ShellHardwareTestText2;

	public static GameObject TutorialMessageIcon;

	/// <summary>
	/// The five home saved-game rows, display text and clickable base, indexed 0 for the top row to
	/// 4 for the bottom; filled by SynchronousAwake.
	/// </summary>
	public static GameObject[] SavedGamesFinalText;
	public static GameObject[] SavedGamesTextBase;

	public AudioClip buttonPress2Sound;
	/// <summary>
	/// Static copies let the static methods play sounds; Awake fills them from this component's
	/// AudioSource and inspector clip.
	/// </summary>
	public static AudioClip staticButtonPress2Sound;
	public static AudioSource staticAudio;

	public Font selectedGameFont_Small;
	public Font selectedGameFont_Big;

	public Material selectedGameMaterial_Small;
	public Material selectedGameMaterial_Big;

	/// <summary>
	/// Static mirrors of the inspector fonts and materials, set in Awake; RaiseNewGame and
	/// RaiseSelectedGame pick Small in school mode and Big otherwise.
	/// </summary>
	public static Font s_selectedGameFont_Small;
	public static Font s_selectedGameFont_Big;

	public static Material s_selectedGameMaterial_Small;
	public static Material s_selectedGameMaterial_Big;

	/// <summary>
	/// Copies per-instance inspector values into statics. Until it has run, staticAudio and the
	/// font and material statics are null, and EnterPressedFromInput, RaiseMessageFrameRed mode 4,
	/// RaiseNewGame and RaiseSelectedGame read them.
	/// </summary>
	public void Awake()
    {
		staticAudio = audio;
		staticButtonPress2Sound = buttonPress2Sound;

		s_selectedGameFont_Small = selectedGameFont_Small;
		s_selectedGameFont_Big = selectedGameFont_Big;

		s_selectedGameMaterial_Small = selectedGameMaterial_Small;
		s_selectedGameMaterial_Big = selectedGameMaterial_Big;
	}

    /// <summary>
    /// Resets shell state, binds each static GameObject field by scene name with GameObject.Find,
    /// then sets the initial z order, scale and pixel layout. Every other static method reads these
    /// fields, so this must run before them; an object not found only logs a numbered err code and
    /// leaves its field null.
    /// </summary>
    public static void SynchronousAwake ()
   	{
		hintsOn = true;

		selectedSlot = 0;

		// Fresh lists drop entries from any earlier run; entries are instantiated later by
		// RaiseSchoolClassList and RaiseSchoolGameList.
		classNameList = new ArrayList();
		maxNumClassNamesShown = 10;
		// -1 means no class is selected, for which FindNameFromIdx returns an empty string.
		currentSelectedClassIdx = -1;

		classGameNameList = new ArrayList();
		maxNumClassGameNamesShown = 10;

		// 0 selects the home new-game branch of EnterPressedFromInput.
		inputInitiator = 0;

		// Five rows, matching the five numbered SavedGamesFinalText and SavedGamesTextBase objects
		// found below and the loops that run over index 0 to 4.
		SavedGamesFinalText = new GameObject[5];
		SavedGamesTextBase = new GameObject[5];

        GameObject go;

        // Each line looks up one object by its exact name and logs its own err code when absent,
        // so the log identifies which object the scene lacks.
        go = GameObject.Find("ShellAndMouse"); ShellAndMouse = go; if (!ShellAndMouse) { Debug.Log("err1"); }
        go = GameObject.Find("MouseCursorArrow"); MouseCursorArrow = go; if (!MouseCursorArrow) { Debug.Log("err2"); }
        go = GameObject.Find("Shell"); Shell = go; if (!Shell) { Debug.Log("err3"); }
        go = GameObject.Find("Button_Options"); Button_Options = go; if (!Button_Options) { Debug.Log("err4"); }
        go = GameObject.Find("Button_Play"); Button_Play = go; if (!Button_Play) { Debug.Log("err5"); }
        go = GameObject.Find("Button_Quit"); Button_Quit = go; if (!Button_Quit) { Debug.Log("err6"); }
        go = GameObject.Find("Button_ReallyQuit"); Button_ReallyQuit = go; if (!Button_ReallyQuit) { Debug.Log("err7"); }
        go = GameObject.Find("Button_Tutorial"); Button_Tutorial = go; if (!Button_Tutorial) { Debug.Log("err8"); }
        go = GameObject.Find("NewGame"); NewGame = go; if (!NewGame) { Debug.Log("err9"); }
        go = GameObject.Find("Button_Go"); Button_Go = go; if (!Button_Go) { Debug.Log("err10"); }
        go = GameObject.Find("Button_Apply"); Button_Apply = go; if (!Button_Apply) { Debug.Log("err11"); }
        go = GameObject.Find("Button_Reset"); Button_Reset = go; if (!Button_Reset) { Debug.Log("err12"); }
        go = GameObject.Find("NewGameFinalText"); NewGameFinalText = go; if (!NewGameFinalText) { Debug.Log("err13"); }
        go = GameObject.Find("NewGameFrame"); NewGameFrame = go; if (!NewGameFrame) { Debug.Log("err14"); }
        go = GameObject.Find("NewGameInstructions"); NewGameInstructions = go; if (!NewGameInstructions) { Debug.Log("err15"); }
        go = GameObject.Find("NewGameText"); NewGameText = go; if (!NewGameText) { Debug.Log("err16"); }
        go = GameObject.Find("NewGameTextBase"); NewGameTextBase = go; if (!NewGameTextBase) { Debug.Log("err17"); }
        go = GameObject.Find("SavedGamesFinalText1"); SavedGamesFinalText[0] = go; if (!SavedGamesFinalText[0]) { Debug.Log("err18"); }
        go = GameObject.Find("SavedGamesFinalText2"); SavedGamesFinalText[1] = go; if (!SavedGamesFinalText[1]) { Debug.Log("err19"); }
        go = GameObject.Find("SavedGamesFinalText3"); SavedGamesFinalText[2] = go; if (!SavedGamesFinalText[2]) { Debug.Log("err20"); }
        go = GameObject.Find("SavedGamesFinalText4"); SavedGamesFinalText[3] = go; if (!SavedGamesFinalText[3]) { Debug.Log("err21"); }
        go = GameObject.Find("SavedGamesFinalText5"); SavedGamesFinalText[4] = go; if (!SavedGamesFinalText[4]) { Debug.Log("err22"); }
        go = GameObject.Find("SavedGamesFrame_Home"); SavedGamesFrame_Home = go; if (!SavedGamesFrame_Home) { Debug.Log("err23"); }
        go = GameObject.Find("SavedGamesFrame_SelectClass"); SavedGamesFrame_SelectClass = go; if (!SavedGamesFrame_SelectClass) { Debug.Log("err24"); }
        go = GameObject.Find("SavedGamesFrame_SelectClassGame"); SavedGamesFrame_SelectClassGame = go; if (!SavedGamesFrame_SelectClassGame) { Debug.Log("err25"); }
        go = GameObject.Find("SavedGamesTextBase1"); SavedGamesTextBase[0] = go; if (!SavedGamesTextBase[0]) { Debug.Log("err26"); }
        go = GameObject.Find("SavedGamesTextBase2"); SavedGamesTextBase[1] = go; if (!SavedGamesTextBase[1]) { Debug.Log("err27"); }
        go = GameObject.Find("SavedGamesTextBase3"); SavedGamesTextBase[2] = go; if (!SavedGamesTextBase[2]) { Debug.Log("err28"); }
        go = GameObject.Find("SavedGamesTextBase4"); SavedGamesTextBase[3] = go; if (!SavedGamesTextBase[3]) { Debug.Log("err29"); }
        go = GameObject.Find("SavedGamesTextBase5"); SavedGamesTextBase[4] = go; if (!SavedGamesTextBase[4]) { Debug.Log("err30"); }
        go = GameObject.Find("SelectedGameFrame"); SelectedGameFrame = go; if (!SelectedGameFrame) { Debug.Log("err31"); }
        go = GameObject.Find("SelectedGameText"); SelectedGameText = go; if (!SelectedGameText) { Debug.Log("err32"); }
        go = GameObject.Find("OptionsFrame"); OptionsFrame = go; if (!OptionsFrame) { Debug.Log("err33"); }
        go = GameObject.Find("ShellBase"); ShellBase = go; if (!ShellBase) { Debug.Log("err34"); }
        go = GameObject.Find("ShellCover"); ShellCover = go; if (!ShellCover) { Debug.Log("err35"); }
        go = GameObject.Find("ShellFrame"); ShellFrame = go; if (!ShellFrame) { Debug.Log("err36"); }
        go = GameObject.Find("ShellTop"); ShellTop = go; if (!ShellTop) { Debug.Log("err37"); }
        go = GameObject.Find("SliderVert_ScreenRes"); SliderVert_ScreenRes = go; if (!SliderVert_ScreenRes) { Debug.Log("err38"); }
        go = GameObject.Find("SliderVert_Window"); SliderVert_Window = go; if (!SliderVert_Window) { Debug.Log("err39"); }
        go = GameObject.Find("SliderVert_Version"); SliderVert_Version = go; if (!SliderVert_Version) { Debug.Log("err40"); }
        go = GameObject.Find("SliderVert_Camera"); SliderVert_Camera = go; if (!SliderVert_Camera) { Debug.Log("err41"); }
        go = GameObject.Find("SliderVert_Sound"); SliderVert_Sound = go; if (!SliderVert_Sound) { Debug.Log("err42"); }
        go = GameObject.Find("SliderVert_Brightness"); SliderVert_Brightness = go; if (!SliderVert_Brightness) { Debug.Log("err43"); }
        go = GameObject.Find("SliderHorz_ClassNames"); SliderHorz_ClassNames = go; if (!SliderHorz_ClassNames) { Debug.Log("err44"); }
        go = GameObject.Find("SliderHorz_ClassGameNames"); SliderHorz_ClassGameNames = go; if (!SliderHorz_ClassGameNames) { Debug.Log("err45"); }
        go = GameObject.Find("Padlock"); Padlock = go; if (!Padlock) { Debug.Log("err46"); }
        go = GameObject.Find("ReallyQuitBackground"); ReallyQuitBackground = go; if (!ReallyQuitBackground) { Debug.Log("err47"); }
        go = GameObject.Find("ClassNameTemplate"); ClassNameTemplate = go; if (!ClassNameTemplate) { Debug.Log("err48"); }
        go = GameObject.Find("ClassGameNameTemplate"); ClassGameNameTemplate = go; if (!ClassGameNameTemplate) { Debug.Log("err49"); }
        go = GameObject.Find("Button_Add"); Button_Add = go; if (!Button_Add) { Debug.Log("err50"); }
        go = GameObject.Find("Button_Rename"); Button_Rename = go; if (!Button_Rename) { Debug.Log("err51"); }
        go = GameObject.Find("Button_NewGame"); Button_NewGame = go; if (!Button_NewGame) { Debug.Log("err52"); }
        go = GameObject.Find("MessageFrame"); MessageFrame = go; if (!MessageFrame) { Debug.Log("err53"); }
        go = GameObject.Find("MessageText"); MessageText = go; if (!MessageText) { Debug.Log("err54"); }
        go = GameObject.Find("Button_Okay"); Button_Okay = go; if (!Button_Okay) { Debug.Log("err55"); }
        go = GameObject.Find("Button_Yes"); Button_Yes = go; if (!Button_Yes) { Debug.Log("err56"); }
        go = GameObject.Find("Button_No"); Button_No = go; if (!Button_No) { Debug.Log("err57"); }
        go = GameObject.Find("Splash"); Splash = go; if (!Splash) { Debug.Log("err58"); }
        go = GameObject.Find("SplashBase"); SplashBase = go; if (!SplashBase) { Debug.Log("err59"); }
        go = GameObject.Find("SplashText1"); SplashText1 = go; if (!SplashText1) { Debug.Log("err60"); }
        go = GameObject.Find("SplashText2"); SplashText2 = go; if (!SplashText2) { Debug.Log("err61"); }
        go = GameObject.Find("ReallyQuit3Background"); ReallyQuit3Background = go; if (!ReallyQuit3Background) { Debug.Log("err62"); }
        go = GameObject.Find("Button_Restart"); Button_Restart = go; if (!Button_Restart) { Debug.Log("err63"); }
        go = GameObject.Find("Button_Home?"); Button_Home2 = go; if (!Button_Home2) { Debug.Log("err64"); }
        go = GameObject.Find("Button_Close"); Button_Close = go; if (!Button_Close) { Debug.Log("err65"); }
        go = GameObject.Find("MessageFrameRed"); MessageFrameRed = go; if (!MessageFrameRed) { Debug.Log("err66"); }
        go = GameObject.Find("Button_Select"); Button_Select = go; if (!Button_Select) { Debug.Log("err67"); }
        go = GameObject.Find("Button_Delete"); Button_Delete = go; if (!Button_Delete) { Debug.Log("err68"); }
        go = GameObject.Find("Button_ReallyDelete"); Button_ReallyDelete = go; if (!Button_ReallyDelete) { Debug.Log("err69"); }
        go = GameObject.Find("ButtonBig_TutorialGraphic"); ButtonBig_TutorialGraphic = go; if (!ButtonBig_TutorialGraphic) { Debug.Log("err70"); }
        go = GameObject.Find("ShellCoverText"); ShellCoverText = go; if (!ShellCoverText) { Debug.Log("err71"); }
        go = GameObject.Find("Button_Map"); Button_Map = go; if (!Button_Map) { Debug.Log("err72"); }
        go = GameObject.Find("ShellHardwareTest"); ShellHardwareTest = go; if (!ShellHardwareTest) { Debug.Log("err73"); }
        go = GameObject.Find("ShellHardwareTestText1"); ShellHardwareTestText1 = go; if (!ShellHardwareTestText1) { Debug.Log("err74"); }
        go = GameObject.Find("ShellHardwareTestText2"); ShellHardwareTestText2 = go; if (!ShellHardwareTestText2) { Debug.Log("err75"); }
        go = GameObject.Find("TutorialMessageIcon"); TutorialMessageIcon = go; if (!TutorialMessageIcon) { Debug.Log("err76"); }
        go = GameObject.Find("Button_Upgrade"); Button_Upgrade = go; if (!Button_Upgrade) { Debug.Log("err78"); }
        go = GameObject.Find("MessageTextAriel"); MessageTextAriel = go; if (!MessageTextAriel) { Debug.Log("err79"); }

		// stays around for the entire program
		DontDestroyOnLoad(ShellAndMouse);

		// Centres the canvas on the current screen before the layout below is applied.
		ResetShellTransform();

		// Top buttons sit at z 20, in front of frames and bases placed at z 5 to 15; among GUI
		// elements a higher z is drawn on top.
		Button_Play.transform.localPosition = new Vector3(0, 0, 20);
		Button_Options.transform.localPosition = new Vector3(0, 0, 20);

		Button_Tutorial.transform.localPosition = new Vector3(0, 0, 20);
		Button_Map.transform.localPosition = new Vector3(0, 0, 20);
		Button_Upgrade.transform.localPosition = new Vector3(0, 0, 20);

		Button_Quit.transform.localPosition = new Vector3(0, 0, 20);
		Button_ReallyQuit.transform.localPosition = new Vector3(0, 0, 20);
		ReallyQuitBackground.transform.localPosition = new Vector3(0, 0, 15);
		ReallyQuit3Background.transform.localPosition = new Vector3(0, 0, 15);
		// Two quit backdrops: the short one holds only the quit button, the tall one, 145 high,
		// also holds Restart and the second home button as laid out in RaiseReallyQuit3.
		GB.GUIT(ReallyQuitBackground).pixelInset = new Rect(252, 210, 130, 65);
		GB.GUIT(ReallyQuit3Background).pixelInset = new Rect(252, 150, 130, 145);

		Button_Go.transform.localPosition = new Vector3(0, 0, -15);
		Button_Apply.transform.localPosition = new Vector3(0, 0, 20);
		Button_Reset.transform.localPosition = new Vector3(0, 0, 20);

		Button_Add.transform.localPosition = new Vector3(0, 0, 20);
		Button_Rename.transform.localPosition = new Vector3(0, 0, 20);
		Button_NewGame.transform.localPosition = new Vector3(0, 0, 30);

		Button_Restart.transform.localPosition = new Vector3(0, 0, 20);
		Button_Home2.transform.localPosition = new Vector3(0, 0, 20);

		// Rows are laid out from the home saved-games frame with row 0 at the top: with yMin 100,
		// row 0's base is at y 100 + 20 + 4 * 46.3 = 305 and row 4's at 120, each 35 high and 40
		// narrower than the frame.
		Rect rect = GB.GUIT(SavedGamesFrame_Home).pixelInset;
		for (int i = 0; i < 5; i++)
		{
			GB.GUIT(SavedGamesTextBase[i]).pixelInset = new Rect(
				rect.xMin + 20,
				(int)(rect.yMin + 20 + (4 - i) * 46.3),
				rect.width - 40,
				35);
			SavedGamesTextBase[i].transform.localPosition = new Vector3(0, 0, 5);
			// Zero scale makes a GUI texture's on-screen size come only from pixelInset; the same
			// pattern is used for every frame and base in this class.
			SavedGamesTextBase[i].transform.localScale = new Vector3(0, 0, 0);
			Vector3 mod = SavedGamesFinalText[i].transform.localPosition; mod.z = -10; SavedGamesFinalText[i].transform.localPosition = mod;
			// Row text is centred horizontally on the frame and 20 pixels above its base's bottom
			// edge, e.g. yMin 100 puts row 0's text at 325.2.
			SavedGamesFinalText[i].guiText.pixelOffset = new Vector2(rect.xMin + rect.width/2, rect.yMin + 40 + (4 - i) * 46.3f);
			SavedGamesFinalText[i].transform.localPosition = new Vector3(0, 0, 10);
			SavedGamesFinalText[i].transform.localScale = GB.shellFontScale;
		}

		rect = GB.GUIT(NewGameFrame).pixelInset;
		NewGameTextBase.transform.localPosition = new Vector3(0, 0, 5);
		NewGameTextBase.transform.localScale = new Vector3(0, 0, 0);
		NewGameText.transform.localPosition = new Vector3(0, 0, 20);
		NewGameText.transform.localScale = GB.shellFontScale;
		NewGameInstructions.transform.localPosition = new Vector3(0, 0, 20);
		NewGameInstructions.transform.localScale = GB.shellFontScale;
		NewGameFinalText.transform.localPosition = new Vector3(0, 0, 20);
		NewGameFinalText.transform.localScale = GB.shellFontScale;

		rect = GB.GUIT(SelectedGameFrame).pixelInset;
		// Go is placed relative to the selected-game frame here and placed again with slightly
		// different offsets each time RaiseSelectedGame runs.
		GB.GUIT(Button_Go).pixelInset = new Rect(rect.xMin + 81, rect.yMin + 12, GB.buttonW, GB.buttonH);
		// Starts empty so no name shows before RaiseSelectedGame sets one.
		SelectedGameText.guiText.text = "";
		SelectedGameText.guiText.pixelOffset = new Vector2(rect.xMin + rect.width/2, rect.yMin + 75);
		SelectedGameText.transform.localPosition = new Vector3(0, 0, 20);
		SelectedGameText.transform.localScale = GB.shellFontScale;

		OptionsFrame.transform.localPosition = new Vector3(0, 0, 10);
		// Options frame, sliders and padlock get their z order and zero scale here, so their sizes
		// come only from pixelInset.
		OptionsFrame.transform.localScale = new Vector3(0, 0, 0);

		SliderVert_ScreenRes.transform.localPosition = new Vector3(0, 0, 20);
		SliderVert_ScreenRes.transform.localScale = new Vector3(0, 0, 0);
		SliderVert_Window.transform.localPosition = new Vector3(0, 0, 20);
		SliderVert_Window.transform.localScale = new Vector3(0, 0, 0);
		SliderVert_Version.transform.localPosition = new Vector3(0, 0, 20);
		SliderVert_Version.transform.localScale = new Vector3(0, 0, 0);
		SliderVert_Camera.transform.localPosition = new Vector3(0, 0, 20);
		SliderVert_Camera.transform.localScale = new Vector3(0, 0, 0);
		SliderVert_Sound.transform.localPosition = new Vector3(0, 0, 20);
		SliderVert_Sound.transform.localScale = new Vector3(0, 0, 0);
		SliderVert_Brightness.transform.localPosition = new Vector3(0, 0, 20);
		SliderVert_Brightness.transform.localScale = new Vector3(0, 0, 0);
		Padlock.transform.localPosition = new Vector3(0, 0, 20);
		Padlock.transform.localScale = new Vector3(0, 0, 0);
	}

	/// <summary>
	/// Opens the shell: switches music to the shell theme, hides everything under ShellAndMouse and
	/// destroys list entries through LowerShell, then shows the cursor and top buttons. homeMode is
	/// passed on as expandShell, so true shows ShellFrame and false ShellTop.
	/// </summary>
	public static void InitiateShell (bool homeMode)
	{
		GB.CurrentGameModeMusic = GB.GameModeMusicEnum.SHELL;
		LowerShell(true, homeMode);
		RaiseMouseAndTopButtons(homeMode);

		// During play ShellBase covers only the 640x480 canvas; from the home screen it is
		// activated and stretched over the whole screen, e.g. on 1024x768 the inset is (-192,
		// -144, 1024, 768), reaching back to the screen corner from the centred canvas origin.
		if (FileIO_script.GameInPlay())
		{
			GB.GUIT(ShellBase).pixelInset = new Rect(0, 0, 640, 480);
		}
		else
		{
			ShellBase.active = true;
			GB.GUIT(ShellBase).pixelInset = new Rect(-(Screen.width - 640) / 2, -(Screen.height - 480) / 2, Screen.width, Screen.height);
		}
	}

	/// <summary>
	/// Pauses or resumes the level by toggling every MonoBehaviour under SceneRoot; without a
	/// SceneRoot it does nothing. Animations are stopped when disabling and are not restarted here
	/// when enabling.
	/// </summary>
	public static void EnableGamePlayScripts (bool enable)
	{
		GameObject root = GameObject.Find("SceneRoot");
		if (!root)
			return;

		EnableScripts(root,enable);

		Component[] tachAnims = root.GetComponentsInChildren(typeof(Animation));
		foreach ( Animation tachAnim in tachAnims )
		{
			if (!enable)
				tachAnim.Stop();
		}
	}

	/// <summary>
	/// Sets enabled on every MonoBehaviour that GetComponentsInChildren finds on obj and its
	/// children. That call skips inactive objects, which is why callers such as LowerShell and
	/// LowerMessageFrame disable scripts before deactivating, and Raise methods activate objects
	/// before enabling.
	/// </summary>
	public static void EnableScripts (GameObject obj, bool enable)
	{
		Component[] mbs = obj.GetComponentsInChildren(typeof(MonoBehaviour));
		foreach ( MonoBehaviour mb in mbs )
			mb.enabled = enable;
	}

	/// <summary>
	/// Closes the shell completely, without keeping the cursor and top buttons, and closes the
	/// options and map frames. When a game is in play it also clears GB.noUpdate, the flag
	/// RaiseFrameRateAdjustDlg sets.
	/// </summary>
	public static void TerminateShell (bool homeMode)
	{
		LowerShell(false, true);
		TAWindowBase.LowerOptionsDlg();
		TAWindowBase.LowerMapFrame();

		if (FileIO_script.GameInPlay())
		{
			GB.noUpdate = false;
			if (GB.ND) GB.SSDebug("17");
        }

    }

	/// <summary>
	/// Offsets the Shell in viewport units so the 640x480 canvas is centred on the actual screen:
	/// on a 1024-wide screen x = (1024 - 640) / 2048 = 0.1875, i.e. 192 pixels, half the spare 384.
	/// Screens smaller than 640x480 give negative offsets. TAWindowBase is then told the resolution
	/// changed.
	/// </summary>
	public static void ResetShellTransform ()
    {
		Vector3 vec = Shell.transform.localPosition;

		vec.x = (Screen.width - 640f) / (Screen.width * 2f);
		vec.y = (Screen.height - 480f) / (Screen.height * 2f);

		Shell.transform.localPosition = vec;

		TAWindowBase.ScreenResolutionChanged();
	}

	/// <summary>
	/// Hides the whole shell, disabling scripts before the recursive deactivate so EnableScripts
	/// can still find them. With keepMouseAndTopButtons the top bar is re-shown with expandShell
	/// passed on. Class and game entries are destroyed, not just hidden, so the next Raise rebuilds
	/// them from FileIO_script.
	/// </summary>
	public static void LowerShell (bool keepMouseAndTopButtons, bool expandShell)
	{
		EnableScripts(ShellAndMouse,false);
		ShellAndMouse.SetActiveRecursively(false);

		if (keepMouseAndTopButtons)
			RaiseMouseAndTopButtons(expandShell);

		for ( int i = 0; i < classNameList.Count; i++ )
		{
			// Unity's overloaded truth test skips entries already destroyed.
			if ((GameObject)classNameList[i])
				Destroy((GameObject)classNameList[i]);
		}
		classNameList.Clear();

		for ( int i = 0; i < classGameNameList.Count; i++ )
		{
			if ((GameObject)classGameNameList[i])
				Destroy((GameObject)classGameNameList[i]);
		}
		classGameNameList.Clear();

		// Outside play the full-screen backdrop stays up, sized as in InitiateShell, even after
		// the rest of the shell is hidden.
		if (!FileIO_script.GameInPlay())
		{
			ShellBase.active = true;
			GB.GUIT(ShellBase).pixelInset = new Rect(-(Screen.width - 640) / 2, -(Screen.height - 480) / 2, Screen.width, Screen.height);
		}
	}

	/// <summary>
	/// Shows the shell root, cursor and top-row buttons and enables their scripts. Each object is
	/// activated on its own because LowerShell deactivated the tree recursively and setting active
	/// on a parent leaves its children as they were. Upgrade appears for every version except FREE,
	/// and Map replaces Tutorial while a game is in play.
	/// </summary>
	public static void RaiseMouseAndTopButtons (bool expandShell)
	{
		ShellAndMouse.active = true;
		MouseCursorArrow.active = true;
		Shell.active = true;
		Button_Options.active = true;
		if (GB.gameVersion != GB.GameVersionEnum.FREE)
			Button_Upgrade.active = true;
		Button_Play.active = true;
		Button_Quit.active = true;
		if (expandShell)
			ShellFrame.active = true;
		else
			ShellTop.active = true;

		EnableScripts(MouseCursorArrow,true);
		EnableScripts(Button_Play,true);
		EnableScripts(Button_Options,true);
		if (GB.gameVersion != GB.GameVersionEnum.FREE)
			EnableScripts(Button_Upgrade,true);
		EnableScripts(Button_Quit,true);

		if (FileIO_script.GameInPlay())
		{
			Button_Map.active = true;
			EnableScripts(Button_Map,true);
		}
		else
		{
			Button_Tutorial.active = true;
			EnableScripts(Button_Tutorial,true);
		}
    }

	/// <summary>
	/// Shows the home save frame and its five rows, enabling each row base's scripts, then has
	/// FileIO_script fill in the saved names.
	/// </summary>
	public static void RaiseSavedGamesList ()
	{
		SavedGamesFrame_Home.active = true;
		for ( int i = 0; i < 5; i++ )
		{
			SavedGamesTextBase[i].active = true;
			EnableScripts(SavedGamesTextBase[i],true);
			SavedGamesFinalText[i].active = true;
		}
		FileIO_script.PopulateSavedHomeGamesList();
	}

	/// <summary>
	/// Overload that opens the entry box with no pre-filled text.
	/// </summary>
	public static void RaiseNewGame (int x, int y, int state)
	{
		RaiseNewGame(x, y, state, "");
	}

	/// <summary>
	/// Shows the 270x110 name-entry box at canvas (x, y) and stores state in inputInitiator so
	/// EnterPressedFromInput knows what the name is for: 0 new home game, 1 add class, 2 rename
	/// class, 3 new class game. The TextInput_script on NewGameTextBase is reset with initialText
	/// and holds what is typed.
	/// </summary>
	public static void RaiseNewGame (int x, int y, int state, string initialText)
	{
		int addAmt = 0;
		// School mode uses the small font and lowers the input text by 3 pixels to suit it.
		if (IsSchoolMode())
		{
			addAmt = -3;
			NewGameText.guiText.font = s_selectedGameFont_Small;
			NewGameText.guiText.material = s_selectedGameMaterial_Small;
		}
		else
		{
			NewGameText.guiText.font = s_selectedGameFont_Big;
			NewGameText.guiText.material = s_selectedGameMaterial_Big;
		}

		inputInitiator = state;
		NewGameFrame.active = true;
		NewGameText.active = true;
		NewGameTextBase.active = true;
		EnableScripts(NewGameTextBase,true);
		NewGameText.guiText.text = "";
		TextInput_script ts = (TextInput_script)NewGameTextBase.GetComponent(typeof(TextInput_script));
		ts.Reset(initialText);
		NewGameFinalText.active = false;
		// For state 0 the live input text is hidden and the static placeholder shown instead; it
		// is set to 'Enter Name' only when a slot is free, otherwise it keeps its previous text.
		if (state == 0)
		{
			if (!FileIO_script.AllSlotsFull())
				NewGameFinalText.guiText.text = "Enter Name";
			NewGameText.active = false;
			NewGameFinalText.active = true;
		}

		GB.GUIT(NewGameFrame).pixelInset = new Rect(x, y, 270, 110);
		Rect rect = GB.GUIT(NewGameFrame).pixelInset;

		// Offsets are from the frame corner: at (30, 20) the input base spans (42, 47) sized
		// 250x40, input text starts at (60, 69), or 66 in school mode, the instructions sit at
		// (30, 5) and the placeholder is centred at (165, 69).
		GB.GUIT(NewGameTextBase).pixelInset = new Rect(rect.xMin + 12, rect.yMin + 27, rect.width - 20, rect.height - 70);
		NewGameText.guiText.pixelOffset = new Vector2(rect.xMin + 30, rect.yMin + 49+addAmt);
		NewGameInstructions.guiText.pixelOffset = new Vector2(rect.xMin, rect.yMin - 15);
		NewGameFinalText.guiText.pixelOffset = new Vector2(rect.xMin + rect.width/2, rect.yMin + 49);
	}

	/// <summary>
	/// Hides every part of the entry box; the input base's scripts are disabled while it is still
	/// active so they are found.
	/// </summary>
	public static void LowerNewGame ()
	{
		NewGameFrame.active = false;
		NewGameText.active = false;
		EnableScripts(NewGameTextBase,false);
		NewGameTextBase.active = false;
		NewGameFinalText.active = false;
		NewGameInstructions.active = false;
	}

	public static void RaiseNewGameInstructions ()
	{
		NewGameInstructions.active = true;
		Rect rect = GB.GUIT(NewGameFrame).pixelInset;
		NewGameInstructions.guiText.pixelOffset = new Vector2(rect.xMin, rect.yMin - 15);
	}

	public static void LowerNewGameInstructions ()
	{
		NewGameInstructions.active = false;
	}

	/// <summary>
	/// Shows the confirm panel with name and the Go button. The 270x131 frame sits at (340, 0) in
	/// school mode and (340, 130) otherwise; Go goes 82 right and 10 up from its corner and the
	/// name is centred 70 up, 67 in school mode. Outside school mode the name also replaces the
	/// live input text in the entry box's placeholder.
	/// </summary>
	public static void RaiseSelectedGame (string name)
	{
		SelectedGameFrame.active = true;

		int addAmt = 0;
		if (IsSchoolMode())
		{
			addAmt = -3;
			GB.GUIT(SelectedGameFrame).pixelInset = new Rect(340, 0, 270, 131);
			SelectedGameText.guiText.font = s_selectedGameFont_Small;
			SelectedGameText.guiText.material = s_selectedGameMaterial_Small;
		}
		else
		{
			GB.GUIT(SelectedGameFrame).pixelInset = new Rect(340, 130, 270, 131);
			SelectedGameText.guiText.font = s_selectedGameFont_Big;
			SelectedGameText.guiText.material = s_selectedGameMaterial_Big;
		}

		SelectedGameText.active = true;
		Button_Go.active = true;
		EnableScripts(Button_Go,true);

		Rect rect = GB.GUIT(SelectedGameFrame).pixelInset;
		GB.GUIT(Button_Go).pixelInset = new Rect(rect.xMin + 82, rect.yMin + 10, GB.buttonW, GB.buttonH);
		SelectedGameText.guiText.pixelOffset = new Vector2(rect.xMin + rect.width/2, rect.yMin + 70 + addAmt);
		SelectedGameText.guiText.text = name;

		NewGameText.active = false;
		if (!IsSchoolMode())
		{
			NewGameFinalText.active = true;
			NewGameFinalText.guiText.text = name;
		}
	}

	/// <summary>
	/// Hides the confirm panel and Go; Update checks Button_Go.active before letting Return start a
	/// game, so this also stops that.
	/// </summary>
	public static void LowerSelectedGame ()
	{
		SelectedGameFrame.active = false;
		SelectedGameText.active = false;
		EnableScripts(Button_Go,false);
		Button_Go.active = false;
	}

	/// <summary>
	/// School mode is on when the stored version option is above 0.5; FileIO_script is asked on
	/// every call.
	/// </summary>
	public static bool IsSchoolMode ()
	{
		return (FileIO_script.GetVersionOptionOnFile() > 0.5);
	}

	/// <summary>
	/// Instantiated class entries, each with Text and TextBase children; an entry's list position
	/// equals the idx stored on its HighlightText_script.
	/// </summary>
	public static ArrayList classNameList = new ArrayList();
	/// <summary>
	/// Rows shown at a time; PositionSchoolClassList deactivates the rest.
	/// </summary>
	public static int maxNumClassNamesShown = 10;
	/// <summary>
	/// Index into classNameList of the selected class, or -1 for none.
	/// </summary>
	public static int currentSelectedClassIdx = -1;

	/// <summary>
	/// Destroys all class entries and hides the class frame, its slider and the Add and Rename
	/// buttons.
	/// </summary>
	public static void LowerSchoolClassList ()
	{
		for ( int i = 0; i < classNameList.Count; i++ )
		{
			if ((GameObject)classNameList[i])
				Destroy((GameObject)classNameList[i]);
		}
		classNameList.Clear();

		SavedGamesFrame_SelectClass.active = false;
		Button_Add.active = false;
		Button_Rename.active = false;
		SliderHorz_ClassNames.active = false;

		EnableScripts(SavedGamesFrame_SelectClass,false);
		EnableScripts(SliderHorz_ClassNames,false);
		EnableScripts(Button_Add,false);
		EnableScripts(Button_Rename,false);
	}

	/// <summary>
	/// Returns the class name shown at idx, or an empty string when idx is outside the list, e.g.
	/// -1.
	/// </summary>
	public static string FindNameFromIdx (int idx)
	{
		if (idx < 0)
			return "";
		if (idx >= classNameList.Count)
			return "";

		GameObject go = (GameObject)classNameList[idx];
		GameObject go2 = go.transform.FindChild("Text").gameObject;
		return go2.guiText.text;
	}

	/// <summary>
	/// Returns the stored idx of the first entry showing exactly name; when nothing matches it
	/// reports through GB.Err and returns 0, which is the first class.
	/// </summary>
	public static int FindIdxFromName (string name)
	{
		for ( int i = 0; i < classNameList.Count; i++ )
		{
			GameObject go = (GameObject)classNameList[i];
			GameObject go2 = go.transform.FindChild("Text").gameObject;
			if (go2.guiText.text == name)
			{
				GameObject go3 = go.transform.FindChild("TextBase").gameObject;
				HighlightText_script hls = (HighlightText_script)go3.GetComponent(typeof(HighlightText_script));
				return hls.idx;
			}
		}
		GB.Err(1, "could not find idx for class name [" + name + "]");
		return 0;
	}

	/// <summary>
	/// Shows the class frame at (30, 150), 256x256, places its slider at (240, 349) and Add and
	/// Rename at (62, 162) and (162, 162), then builds one entry from ClassNameTemplate per name
	/// from FileIO_script, in the order given, and shows the first page.
	/// </summary>
	public static void RaiseSchoolClassList ()
	{
		SavedGamesFrame_SelectClass.active = true;
		Button_Add.active = true;
		Button_Rename.active = true;
		SliderHorz_ClassNames.active = true;

		EnableScripts(SavedGamesFrame_SelectClass,true);
		EnableScripts(SliderHorz_ClassNames,true);
		EnableScripts(Button_Add,true);
		EnableScripts(Button_Rename,true);

		SavedGamesFrame_SelectClass.guiTexture.transform.localPosition = new Vector3(0, 0, 10);
		SavedGamesFrame_SelectClass.guiTexture.transform.localScale = new Vector3(0, 0, 0);
		GB.GUIT(SavedGamesFrame_SelectClass).pixelInset = new Rect(30, 150, 256, 256);

		SliderHorz_ClassNames.transform.localPosition = new Vector3(0, 0, 10);
		SliderHorz_ClassNames.transform.localScale = new Vector3(0, 0, 0);

		Rect rect = GB.GUIT(SavedGamesFrame_SelectClass).pixelInset;
		GB.GUIT(SliderHorz_ClassNames).pixelInset = new Rect(rect.xMin + 210, rect.yMin + 199, 32, 16);
		GB.GUIT(Button_Add).pixelInset = new Rect(
			rect.xMin + 32,
			rect.yMin + 12,
			GB.buttonW, GB.buttonH);
		GB.GUIT(Button_Rename).pixelInset = new Rect(
			rect.xMin + 132,
			rect.yMin + 12,
			GB.buttonW, GB.buttonH);

		string[] classNames = FileIO_script.GetClassNames();
		// Replaced rather than cleared; callers such as EnterPressedFromInput run
		// LowerSchoolClassList first to destroy the old entries.
		classNameList = new ArrayList();
		for ( int i = 0; i < classNames.Length; i++ )
		{
			GameObject go = (GameObject)Instantiate(ClassNameTemplate, Vector3.zero, Quaternion.identity);
			classNameList.Add(go);

			GameObject go2 = go.transform.FindChild("Text").gameObject;
			// Entry text takes x and y from Splash's world position and z 20, in front of its base
			// at z 9.
			go2.transform.localPosition = new Vector3(Splash.transform.position.x, Splash.transform.position.y, 20);
			go2.transform.localScale = GB.shellFontScale;
			go2.guiText.text = classNames[i];
			GameObject go3 = go.transform.FindChild("TextBase").gameObject;
			go3.transform.localPosition = new Vector3(Shell.transform.localPosition.x, Shell.transform.localPosition.y, 9);
			go3.transform.localScale = new Vector3(0, 0, 0);
			// Provisional place only, since PositionSchoolClassList sets each visible row's inset;
			// alpha 0 makes the base invisible.
			GB.GUIT(go3).pixelInset = new Rect(rect.xMin + 7, rect.yMin + rect.height/2, rect.width - 65, 15);
			GB.GUIT(go3).color = new Color(1, 1, 1, 0);
			HighlightText_script hls = (HighlightText_script)go3.GetComponent(typeof(HighlightText_script));
			// idx is the entry's list position, read back by FindIdxFromName.
			hls.idx = i;
			hls.isClassEntry = true;
		}

		PositionSchoolClassList(0);
	}

	/// <summary>
	/// Shows rows startIdx to startIdx + 9, hides the others, and stacks visible rows 15 pixels
	/// apart downwards from 45 below the frame top. With the frame spanning y 150 to 406, the first
	/// visible row's base is at y 350 and text at 356, the tenth's at 215 and 221. The first
	/// visible row is what GetClassPositionIdx later reports.
	/// </summary>
	public static void PositionSchoolClassList (int startIdx)
	{
		int ySize = 15;
		Rect rect = GB.GUIT(SavedGamesFrame_SelectClass).pixelInset;
		int yPos = (int)(rect.yMax - 45);
		for ( int i = 0; i < classNameList.Count; i++ )
		{
			GameObject go = ((GameObject)classNameList[i]).transform.FindChild("Text").gameObject;
			GameObject goBase = ((GameObject)classNameList[i]).transform.FindChild("TextBase").gameObject;

			if (i < startIdx || i >= startIdx + maxNumClassNamesShown)
			{
				go.active = false;
				goBase.active = false;
				EnableScripts(goBase,false);
			}
			else
			{
				go.active = true;
				goBase.active = true;
				EnableScripts(goBase,true);
				go.guiText.pixelOffset = new Vector2(rect.xMin + rect.width/2 - 30 + 5, yPos - 5);
				GB.GUIT(goBase).pixelInset = new Rect(rect.xMin + 7 + 5, yPos-11, rect.width - 65, ySize);
				yPos -= ySize;
			}
		}
	}

	/// <summary>
	/// Recovers the scroll start as the first entry with visible text; 0 when the list is empty or
	/// nothing is shown.
	/// </summary>
	public static int GetClassPositionIdx ()
	{
		for ( int i = 0; i < classNameList.Count; i++ )
		{
			GameObject go = ((GameObject)classNameList[i]).transform.FindChild("Text").gameObject;
			if (go.active)
				return i;
		}
		return 0;
	}

	/// <summary>
	/// Exact, case-sensitive match against the shown class names, used to reject duplicates.
	/// </summary>
	public static bool InClassNameList (string name)
	{
		for ( int i = 0; i < classNameList.Count; i++ )
		{
			GameObject go = (GameObject)classNameList[i];
			GameObject go2 = go.transform.FindChild("Text").gameObject;
			if (go2.guiText.text == name)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Same structure as classNameList, holding the games of the selected class.
	/// </summary>
	public static ArrayList classGameNameList = new ArrayList();
	public static int maxNumClassGameNamesShown = 10;

	/// <summary>
	/// Destroys all game entries and hides the game frame, slider and New Game button, disabling
	/// scripts before deactivating.
	/// </summary>
	public static void LowerSchoolGameList ()
	{
		for ( int i = 0; i < classGameNameList.Count; i++ )
		{
			if ((GameObject)classGameNameList[i])
				Destroy((GameObject)classGameNameList[i]);
		}
		classGameNameList.Clear();

		EnableScripts(SavedGamesFrame_SelectClassGame,false);
		EnableScripts(SliderHorz_ClassGameNames,false);
		EnableScripts(Button_NewGame,false);

		SavedGamesFrame_SelectClassGame.active = false;
		Button_NewGame.active = false;
		SliderHorz_ClassGameNames.active = false;
	}

	/// <summary>
	/// Same bounds rules as FindNameFromIdx, over the game list.
	/// </summary>
	public static string FindGameNameFromIdx (int idx)
	{
		if (idx < 0)
			return "";
		if (idx >= classGameNameList.Count)
			return "";

		GameObject go = (GameObject)classGameNameList[idx];
		GameObject go2 = go.transform.FindChild("Text").gameObject;
		return go2.guiText.text;
	}

	/// <summary>
	/// Same as FindIdxFromName over game entries: 0 with a GB.Err report when no entry matches.
	/// </summary>
	public static int FindIdxFromGameName (string name)
	{
		for ( int i = 0; i < classGameNameList.Count; i++ )
		{
			GameObject go = (GameObject)classGameNameList[i];
			GameObject go2 = go.transform.FindChild("Text").gameObject;
			if (go2.guiText.text == name)
			{
				GameObject go3 = go.transform.FindChild("TextBase").gameObject;
				HighlightText_script hls = (HighlightText_script)go3.GetComponent(typeof(HighlightText_script));
				return hls.idx;
			}
		}
		GB.Err(1, "could not find idx for class game name [" + name + "]");
		return 0;
	}

	/// <summary>
	/// Shows the selected class's games in a 256x256 frame at (330, 150). It returns at once if the
	/// frame is already up, so repeated calls don't build a second set of entries; to refresh, call
	/// LowerSchoolGameList first as EnterPressedFromInput does. With no class selected, the empty
	/// name from FindNameFromIdx is passed to FileIO_script.
	/// </summary>
	public static void RaiseSchoolGameList ()
	{
		if (SavedGamesFrame_SelectClassGame.active)
			return;

		SavedGamesFrame_SelectClassGame.active = true;
		Button_NewGame.active = true;
		SliderHorz_ClassGameNames.active = true;

		EnableScripts(SavedGamesFrame_SelectClassGame,true);
		EnableScripts(SliderHorz_ClassGameNames,true);
		EnableScripts(Button_NewGame,true);

		// Game frame at z 20 and slider at z 30 draw in front of the class frame at z 10.
		SavedGamesFrame_SelectClassGame.transform.localPosition = new Vector3(0, 0, 20);
		SavedGamesFrame_SelectClassGame.transform.localScale = new Vector3(0, 0, 0);
		GB.GUIT(SavedGamesFrame_SelectClassGame).pixelInset = new Rect(330, 150, 256, 256);

		SliderHorz_ClassGameNames.transform.localPosition = new Vector3(0, 0, 30);
		SliderHorz_ClassGameNames.transform.localScale = new Vector3(0, 0, 0);

		Rect rect = GB.GUIT(SavedGamesFrame_SelectClassGame).pixelInset;
		GB.GUIT(SliderHorz_ClassGameNames).pixelInset = new Rect(rect.xMin + 205, rect.yMin + 200, 32, 16);
		GB.GUIT(Button_NewGame).pixelInset = new Rect(
			rect.xMin + 70,
			rect.yMin + 6,
			GB.buttonW, GB.buttonH);

		classGameNameList = new ArrayList();
		string[] classNames = FileIO_script.GetClassGameNames(FindNameFromIdx(currentSelectedClassIdx));
		for ( int i = 0; i < classNames.Length; i++ )
		{
			GameObject go = (GameObject)Instantiate(ClassGameNameTemplate, Vector3.zero, Quaternion.identity);
			classGameNameList.Add(go);

			GameObject go2 = go.transform.FindChild("Text").gameObject;
			go2.transform.localPosition = new Vector3(Splash.transform.position.x, Splash.transform.position.y, 20);
			go2.transform.localScale = GB.shellFontScale;
			// Provisional text offset and base inset; PositionSchoolClassGameList sets the place
			// of each visible row.
			go2.guiText.pixelOffset = new Vector2(rect.xMin + rect.width/2, rect.yMin + rect.height/2);
			go2.guiText.text = classNames[i];
			GameObject go3 = go.transform.FindChild("TextBase").gameObject;
			go3.transform.localPosition = new Vector3(Shell.transform.localPosition.x, Shell.transform.localPosition.y, 10);
			go3.transform.localScale = new Vector3(0, 0, 0);
			GB.GUIT(go3).pixelInset = new Rect(rect.xMin + 7, rect.yMin + rect.height/2, rect.width - 65, 15);
			GB.GUIT(go3).color = new Color(1, 1, 1, 0);
			HighlightText_script hls = (HighlightText_script)go3.GetComponent(typeof(HighlightText_script));
			hls.idx = i;
			hls.isClassEntry = false;
		}

		PositionSchoolClassGameList(0);
	}

	/// <summary>
	/// Same paging as PositionSchoolClassList over game entries, without the extra 5-pixel shift to
	/// the right; with the frame at y 150 the first row's base is at y 350.
	/// </summary>
	public static void PositionSchoolClassGameList (int startIdx)
	{
		int ySize = 15;
		Rect rect = GB.GUIT(SavedGamesFrame_SelectClassGame).pixelInset;
		int yPos = (int)(rect.yMax - 45);
		for ( int i = 0; i < classGameNameList.Count; i++ )
		{
			GameObject go = ((GameObject)classGameNameList[i]).transform.FindChild("Text").gameObject;
			GameObject goBase = ((GameObject)classGameNameList[i]).transform.FindChild("TextBase").gameObject;

			if (i < startIdx || i >= startIdx + maxNumClassGameNamesShown)
			{
				go.active = false;
				goBase.active = false;
				EnableScripts(goBase,false);
			}
			else
			{
				go.active = true;
				goBase.active = true;
				EnableScripts(goBase,true);
				go.guiText.pixelOffset = new Vector2(rect.xMin + rect.width/2 - 30, yPos - 5);
				GB.GUIT(goBase).pixelInset = new Rect(rect.xMin + 7, yPos-11, rect.width - 65, ySize);
				yPos -= ySize;
			}
		}
	}

	/// <summary>
	/// First game entry with visible text, i.e. the current scroll start; 0 when none.
	/// </summary>
	public static int GetClassGamePositionIdx ()
	{
		for ( int i = 0; i < classGameNameList.Count; i++ )
		{
			GameObject go = ((GameObject)classGameNameList[i]).transform.FindChild("Text").gameObject;
			if (go.active)
				return i;
		}
		return 0;
	}

	/// <summary>
	/// Exact match on shown game names, used to reject duplicate new games.
	/// </summary>
	public static bool InClassGameNameList (string name)
	{
		for ( int i = 0; i < classGameNameList.Count; i++ )
		{
			GameObject go = (GameObject)classGameNameList[i];
			GameObject go2 = go.transform.FindChild("Text").gameObject;
			if (go2.guiText.text == name)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Update reads TAWindowBase.isActiveOptionsDlg to let Escape close this dialog.
	/// </summary>
	public static void RaiseOptions ()
	{
		TAWindowBase.RaiseOptionsDlg();
	}

	/// <summary>
	/// Toggles the padlock image: showing the down texture it returns to normal, showing anything
	/// else it becomes down. Without a GUIButton_script on Padlock nothing happens.
	/// </summary>
	public static void PadlockClicked ()
	{
		GUIButton_script bs = (GUIButton_script)Padlock.GetComponent(typeof(GUIButton_script));
		if (bs)
		{
			if (GB.GUIT(Padlock).texture == bs.textureDown)
				GB.GUIT(Padlock).texture = bs.textureNorm;
			else
				GB.GUIT(Padlock).texture = bs.textureDown;
		}
	}

	public AudioClip TestSound;

	/// <summary>
	/// Shows the big tutorial graphic sized like the splash image: 380 high and as wide as the
	/// splash asset's aspect ratio allows, centred on the canvas and raised 25 pixels. For a
	/// 1024x768 asset w = 506 and the inset is (67, 25, 506, 380). Any open message frame is then
	/// closed.
	/// </summary>
	public static void RaiseTutorial ()
	{
		ButtonBig_TutorialGraphic.active = true;
		EnableScripts(ButtonBig_TutorialGraphic,true);

		ButtonBig_TutorialGraphic.transform.localPosition = new Vector3(0, 0, 20);
		ButtonBig_TutorialGraphic.transform.localScale = new Vector3(0, 0, 0);

		// make same size as splash

		int h = 380;
		int fx = WA.S.splashTimezAttackAsset.width;
		int fy = WA.S.splashTimezAttackAsset.height;
		float xratio = (float)fx/(float)fy;
		int w = (int)(h * xratio);

		GB.GUIT(ButtonBig_TutorialGraphic).pixelInset = new Rect((640 - w) / 2 , (480 - h) / 2 - 25, w, h);

		// FREE builds, and PILOT builds that GB.ExpiredVersion reports as expired, show the free
		// splash asset.
		if ((GB.gameVersion == GB.GameVersionEnum.FREE) || ((GB.gameVersion == GB.GameVersionEnum.PILOT) && GB.ExpiredVersion()))
		{
			ButtonBig_TutorialGraphic.guiTexture.texture = WA.S.splashFreeAsset;
			// required so when we move cursor the image stays the same
			GUIButton_script bs = (GUIButton_script)ButtonBig_TutorialGraphic.GetComponent(typeof(GUIButton_script)); ;
			if (bs != null) { bs.textureNorm = WA.S.splashFreeAsset; bs.textureOver = WA.S.splashFreeAsset; bs.textureDown = WA.S.splashFreeAsset; }
		}

		LowerMessageFrame();
	}

	/// <summary>
	/// Hides the graphic and opens the 520x370 tutorial message box with its icon.
	/// </summary>
	public static void LowerTutorial ()
	{
		ButtonBig_TutorialGraphic.active = false;
		EnableScripts(ButtonBig_TutorialGraphic,false);
		RaiseTutorialMessageFrame("The Tutorial Video is online.\nClick 'OK' to launch it in a browser.", 520, 370);
	}

	/// <summary>
	/// Hides the tutorial graphic while the upgrade dialog is up; LowerUpgrade shows it again.
	/// </summary>
	public static void RaiseUpgrade ()
	{
		ButtonBig_TutorialGraphic.active = false;
		EnableScripts(ButtonBig_TutorialGraphic,false);

		TAWindowBase.RaiseUpgradeDlg();
	}

	/// <summary>
	/// Shows the tutorial graphic again with the same sizing as RaiseTutorial, then closes the
	/// upgrade dialog.
	/// </summary>
	public static void LowerUpgrade ()
	{
		ButtonBig_TutorialGraphic.active = true;
		EnableScripts(ButtonBig_TutorialGraphic,true);

		ButtonBig_TutorialGraphic.transform.localPosition = new Vector3(0, 0, 20);
		ButtonBig_TutorialGraphic.transform.localScale = new Vector3(0, 0, 0);

		// make same size as splash

		int h = 380;
		int fx = WA.S.splashTimezAttackAsset.width;
		int fy = WA.S.splashTimezAttackAsset.height;
		float xratio = (float)fx/(float)fy;
		int w = (int)(h * xratio);

		GB.GUIT(ButtonBig_TutorialGraphic).pixelInset = new Rect((640 - w) / 2 , (480 - h) / 2 - 25, w, h);

		TAWindowBase.LowerUpgradeDlg();
	}
	
	/// <summary>
	/// True while the home saved-games frame or the school class frame is showing; Update uses it
	/// for Escape and Delete.
	/// </summary>
	public static bool IsPlayFrameActive ()
	{
		if (SavedGamesFrame_Home.active || SavedGamesFrame_SelectClass.active)
			return true;
		return false;
	}

	/// <summary>
	/// Checks only MessageFrame; RaiseTutorialMessageFrame keeps that frame inactive and shows
	/// TutorialMessageIcon, which IsTutorialFrameActive checks.
	/// </summary>
	public static bool IsTutMsgFrameActive ()
	{
		if (MessageFrame.active)
			return true;

		return false;
	}

	public static bool IsTutorialFrameActive ()
	{
		if (TutorialMessageIcon.active)
			return true;

		return false;
	}

	/// <summary>
	/// True while either quit backdrop is showing.
	/// </summary>
	public static bool IsQuitFrameActive ()
	{
		if (ReallyQuitBackground.active || ReallyQuit3Background.active)
			return true;

		return false;
	}

	/// <summary>
	/// Shows the one-button quit prompt; with the backdrop at y 210 the button goes to (265, 225).
	/// </summary>
	public static void RaiseReallyQuit ()
	{
		Button_ReallyQuit.active = true;
		EnableScripts(Button_ReallyQuit,true);
		ReallyQuitBackground.active = true;

		Rect rect = GB.GUIT(ReallyQuitBackground).pixelInset;
		GB.GUIT(Button_ReallyQuit).pixelInset = new Rect(265, rect.yMin + 15, GB.buttonW, GB.buttonH);
	}

	public static void LowerReallyQuit ()
	{
		EnableScripts(Button_ReallyQuit,false);
		Button_ReallyQuit.active = false;
		ReallyQuitBackground.active = false;
	}

	/// <summary>
	/// Shows the three-button quit prompt over the tall backdrop, y 150 to 295. yMod is the top and
	/// bottom margin and yMod2 centres Home in the gap left: (145 - 40 - 90) / 2 = 7, so ReallyQuit
	/// sits at y 170, Home at 207 and Restart at 245.
	/// </summary>
	public static void RaiseReallyQuit3 ()
	{
		Button_Restart.active = true;
		Button_Home2.active = true;
		Button_ReallyQuit.active = true;
		EnableScripts(Button_Restart,true);
		EnableScripts(Button_Home2,true);
		EnableScripts(Button_ReallyQuit,true);
		ReallyQuit3Background.active = true;

		Rect rect = GB.GUIT(ReallyQuit3Background).pixelInset;
		int yMod = 20;
		int yMod2 = (int)((rect.height - yMod*2 - 90)/2);
		GB.GUIT(Button_Restart).pixelInset = new Rect(265, rect.yMax - yMod - 30, GB.buttonW, GB.buttonH);
		GB.GUIT(Button_Home2).pixelInset = new Rect(265, rect.yMin + yMod + 30 + yMod2, GB.buttonW, GB.buttonH);
		GB.GUIT(Button_ReallyQuit).pixelInset = new Rect(265, rect.yMin + yMod, GB.buttonW, GB.buttonH);
	}

	public static void LowerReallyQuit3 ()
	{
		EnableScripts(Button_Restart,false);
		EnableScripts(Button_Home2,false);
		EnableScripts(Button_ReallyQuit,false);
		Button_Restart.active = false;
		Button_Home2.active = false;
		Button_ReallyQuit.active = false;
		ReallyQuit3Background.active = false;
	}

	/// <summary>
	/// Purpose the entry box was raised for, set from RaiseNewGame's state and read by
	/// EnterPressedFromInput.
	/// </summary>
	public static int inputInitiator = 0;

	/// <summary>
	/// Handles Enter in the entry box by inputInitiator after playing a confirm sound, reading the
	/// name from the TextInput_script on NewGameTextBase. A duplicate class or game name raises an
	/// Okay message and leaves the entry box open for another try.
	/// </summary>
	public static void EnterPressedFromInput ()
	{
		staticAudio.clip = SndC.C.goPanel3;
		staticAudio.Play();
		if (inputInitiator == 0)
		{
			// The timestamp lets Update ignore Return for 0.25 seconds, so the press that confirms
			// the name does not also press Go.
			raisedSelectedTime = Time.time;
			LowerNewGameInstructions();
			string s = ((TextInput_script)NewGameTextBase.GetComponent(typeof(TextInput_script))).S;
			// A non-empty name opens the confirm panel and marks selectedSlot -1 so BeginHomeGame
			// saves to a new slot; an empty name reopens the entry box at (30, 20) with its
			// placeholder.
			if (s != "")
			{
				RaiseSelectedGame(s);
				selectedSlot = -1;
				NewGameTextBase.active = false;
            }
			else
			{
				RaiseNewGame(30, 20, 0);
			}
		}
		else if (inputInitiator == 1)
		{
			string s = ((TextInput_script)NewGameTextBase.GetComponent(typeof(TextInput_script))).S;
			if (InClassNameList(s))
			{
				RaiseMessageFrame(s + " is already a class name");
			}
			else
			{
				LowerNewGame();
				// After saving, the class list is destroyed and rebuilt so the new class appears,
				// then it is selected and scrolled to.
				FileIO_script.AddNewClass(s);
				LowerSchoolClassList();
				RaiseSchoolClassList();
				currentSelectedClassIdx = FindIdxFromName(s);
				// Scroll so the new class sits mid-page: idx 12 gives startIdx 7, idx 3 gives -2
				// which is raised to 0, and idx 15 or more gives 9.
				int startIdx = currentSelectedClassIdx - maxNumClassNamesShown/2;
				if (startIdx < 0) startIdx = 0;
				if (startIdx >= maxNumClassNamesShown) startIdx = maxNumClassNamesShown - 1;
				PositionSchoolClassList(startIdx);
			}
		}
		else if (inputInitiator == 2)
		{
			string s = ((TextInput_script)NewGameTextBase.GetComponent(typeof(TextInput_script))).S;
			if (InClassNameList(s))
			{
				RaiseMessageFrame(s + " is already a class name");
			}
			else
			{
				LowerNewGame();
				// Renames the selected class, found by its shown name, rebuilds the list and
				// reselects it under the new name; the list shows its first page.
				FileIO_script.RenameClass(FindNameFromIdx(currentSelectedClassIdx), s);
				LowerSchoolClassList();
				RaiseSchoolClassList();
				currentSelectedClassIdx = FindIdxFromName(s);
			}
		}
		else if (inputInitiator == 3)
		{
			string s = ((TextInput_script)NewGameTextBase.GetComponent(typeof(TextInput_script))).S;
			if (InClassGameNameList(s))
			{
				RaiseMessageFrame(s + " is already a game name");
			}
			else
			{
				LowerNewGame();
				// Creates the game under the selected class, rebuilds the game list and scrolls to
				// the new entry by the same mid-page rule as adding a class.
				FileIO_script.CreateAndSaveNewClassGame(FindNameFromIdx(currentSelectedClassIdx), s);
				LowerSchoolGameList();
				RaiseSchoolGameList();
				int selectedClassGameIdx2 = FindIdxFromGameName(s);
				int startIdx = selectedClassGameIdx2 - maxNumClassGameNamesShown/2;
				if (startIdx < 0) startIdx = 0;
				if (startIdx >= maxNumClassGameNamesShown) startIdx = maxNumClassGameNamesShown - 1;
				PositionSchoolClassGameList(startIdx);
			}
		}
	}

	/// <summary>
	/// Defaults to a single Okay button and a width taken from the message length.
	/// </summary>
	public static void RaiseMessageFrame (string message)
	{
		RaiseMessageFrame(message, 0);
	}

	public static void RaiseMessageFrame (string message, int buttonCombo)
	{
		RaiseMessageFrame(message, buttonCombo, -1, -1);
	}

	/// <summary>
	/// Shows a centred message box at z 150, in front of the shell. Width defaults to 15 pixels per
	/// character plus 70 and height to 131; -1 for w or h keeps the default. buttonCombo 0 shows
	/// Okay, 1 shows Yes and No, other values no button. A 20-character message gives mw 370 and a
	/// frame at (135, 174), with Okay at x 265, Yes at 180 and No at 350.
	/// </summary>
	public static void RaiseMessageFrame (string message, int buttonCombo, int w, int h)
	{
		float zMod = 150;

		MessageFrame.active = true;
		MessageFrame.transform.localPosition = new Vector3(0, 0, zMod);
		MessageFrame.transform.localScale = new Vector3(0, 0, 0);

		int mw = message.Length * 15 + 70;
		int mh = 131;

		if (w > -1)
			mw = w;

		if (h > -1)
			mh = h;

		GB.GUIT(MessageFrame).pixelInset = new Rect((640-mw)/2, (480-mh)/2, mw, mh);

		MessageTextAriel.active = true;
		// Text sits one z step in front of the frame, centred at x 320 and 80 above the frame's
		// bottom.
		MessageTextAriel.transform.localPosition = MessageFrame.transform.localPosition + new Vector3(0, 0, 1);
		MessageTextAriel.transform.localScale = new Vector3(1, 1, 1);
		MessageTextAriel.guiText.pixelOffset = new Vector2(320, GB.GUIT(MessageFrame).pixelInset.yMin + 80);
		MessageTextAriel.guiText.text = message;

		if (buttonCombo == 0)
		{
			Button_Okay.active = true;
			EnableScripts(Button_Okay,true);
			Rect rect = GB.GUIT(MessageFrame).pixelInset;
			GB.GUIT(Button_Okay).pixelInset = new Rect(rect.xMin + mw/2 - 55, rect.yMin + 20, GB.buttonW, GB.buttonH);
			Button_Okay.transform.localPosition = new Vector3(0, 0, zMod + 1);
			Button_Okay.transform.localScale = new Vector3(0, 0, 0);
		}
		else if (buttonCombo == 1)
		{
			Button_Yes.active = true;
			Button_No.active = true;
			EnableScripts(Button_Yes,true);
			EnableScripts(Button_No,true);
			Rect rect = GB.GUIT(MessageFrame).pixelInset;
			GB.GUIT(Button_Yes).pixelInset = new Rect(rect.xMin + mw/2 - 110 - 30, rect.yMin + 20, GB.buttonW, GB.buttonH);
			GB.GUIT(Button_No).pixelInset = new Rect(rect.xMin + mw/2 + 30, rect.yMin + 20, GB.buttonW, GB.buttonH);
			Button_Yes.transform.localPosition = new Vector3(0, 0, zMod + 1);
			Button_No.transform.localPosition = new Vector3(0, 0, zMod + 1);
			Button_Yes.transform.localScale = new Vector3(0, 0, 0);
			Button_No.transform.localScale = new Vector3(0, 0, 0);
		}
	}

	/// <summary>
	/// Hides the box and all three possible buttons, whichever were shown.
	/// </summary>
	public static void LowerMessageFrame ()
	{
		MessageFrame.active = false;
		MessageTextAriel.active = false;

		EnableScripts(Button_Okay,false);
		EnableScripts(Button_Yes,false);
		EnableScripts(Button_No,false);

		Button_Okay.active = false;
		Button_Yes.active = false;
		Button_No.active = false;
	}

	/// <summary>
	/// Lays out a box like RaiseMessageFrame but keeps MessageFrame itself inactive, showing the
	/// 256x192 tutorial icon in the top part with the text and a single Okay below. For
	/// LowerTutorial's 520x370 box the rect starts at (60, 55), the icon at (192, 213), the text at
	/// y 170 and Okay at (265, 95).
	/// </summary>
	public static void RaiseTutorialMessageFrame (string message, int w, int h)
	{
		float zMod = 150;

		MessageFrame.active = false;
		MessageFrame.transform.localPosition = new Vector3(0, 0, zMod);
		MessageFrame.transform.localScale = new Vector3(0, 0, 0);

		int mw = message.Length * 15 + 70;
		int mh = 131;

		if (w > -1)
			mw = w;

		if (h > -1)
			mh = h;

		GB.GUIT(MessageFrame).pixelInset = new Rect((640-mw)/2, (480-mh)/2, mw, mh);

		Rect rect = GB.GUIT(MessageFrame).pixelInset;

		int iconw = 256;
		int iconh = 192;
		TutorialMessageIcon.active = true;
		TutorialMessageIcon.transform.localPosition = new Vector3(0, 0, zMod + 1);
		TutorialMessageIcon.transform.localScale = new Vector3(0, 0, 0);
		GB.GUIT(TutorialMessageIcon).pixelInset = new Rect(320 - iconw/2, rect.yMax - iconh - 20, iconw, iconh);

		MessageTextAriel.active = true;
		MessageTextAriel.transform.localPosition = MessageFrame.transform.localPosition + new Vector3(0, 0, 1);
		MessageTextAriel.transform.localScale = new Vector3(1, 1, 1);
		MessageTextAriel.guiText.pixelOffset = new Vector2(320, GB.GUIT(MessageFrame).pixelInset.yMin + 115);
		MessageTextAriel.guiText.text = message;

		Button_Okay.active = true;
		EnableScripts(Button_Okay,true);
		GB.GUIT(Button_Okay).pixelInset = new Rect(rect.xMin + mw/2 - 55, rect.yMin + 40, GB.buttonW, GB.buttonH);
		Button_Okay.transform.localPosition = new Vector3(0, 0, zMod + 1);
		Button_Okay.transform.localScale = new Vector3(0, 0, 0);
	}

	/// <summary>
	/// Same as LowerMessageFrame plus hiding the tutorial icon.
	/// </summary>
	public static void LowerTutorialMessageFrame ()
	{
		MessageFrame.active = false;
		MessageTextAriel.active = false;
		TutorialMessageIcon.active = false;

		EnableScripts(Button_Okay,false);
		EnableScripts(Button_Yes,false);
		EnableScripts(Button_No,false);

		Button_Okay.active = false;
		Button_Yes.active = false;
		Button_No.active = false;
	}

	/// <summary>
	/// Time a self-closing red message appeared, or -1 for panels that stay until closed; Update
	/// closes the panel 2 seconds after a positive time.
	/// </summary>
	protected static float messageFrameRedStartTime;

	/// <summary>
	/// Shows the red panel right of centre at (335, 202), 270x75, with a 16x16 Close button at
	/// (582, 256). Mode 1 adds Select and Delete, mode 2 Really Delete, and modes 3 and 4 a fixed
	/// message that closes after 2 seconds, mode 4 also playing an error sound.
	/// </summary>
	public static void RaiseMessageFrameRed (int mode) // 1 = select, 2 = really delete
	{
		// Cleared before anything else so modes 1 and 2 never time out; modes 3 and 4 set it again
		// below.
		messageFrameRedStartTime = -1;

		// Lowering first removes buttons left from a previous mode.
		LowerMessageFrameRed();

		MessageFrameRed.active = true;
		MessageFrameRed.transform.localPosition = new Vector3(0, 0, 100);
		MessageFrameRed.transform.localScale = new Vector3(0, 0, 0);

		int w = 270;
		int h = 75;
		GB.GUIT(MessageFrameRed).pixelInset = new Rect((640-w)/2 + 150,(480-h)/2,w,h);

		Button_Close.active = true;
		EnableScripts(Button_Close,true);
		Rect rect = GB.GUIT(MessageFrameRed).pixelInset;
		GB.GUIT(Button_Close).pixelInset = new Rect(rect.xMin + 247, rect.yMin + 54, 16, 16);
		Button_Close.transform.localPosition = new Vector3(0, 0, 110);
		Button_Close.transform.localScale = new Vector3(0, 0, 0);
		if (mode == 1)
		{
			Button_Select.active = true;
			Button_Delete.active = true;
			EnableScripts(Button_Select,true);
			EnableScripts(Button_Delete,true);
			GB.GUIT(Button_Select).pixelInset = new Rect(rect.xMin + 35, rect.yMin + 22, GB.buttonW, GB.buttonH);
			GB.GUIT(Button_Delete).pixelInset = new Rect(rect.xMin + 145, rect.yMin + 22, GB.buttonW, GB.buttonH);
			Button_Select.transform.localPosition = new Vector3(0, 0, 110);
			Button_Delete.transform.localPosition = new Vector3(0, 0, 110);
			Button_Select.transform.localScale = new Vector3(0, 0, 0);
			Button_Delete.transform.localScale = new Vector3(0, 0, 0);
		}
		if (mode == 2)
		{
			Button_ReallyDelete.active = true;
			EnableScripts(Button_ReallyDelete,true);
			GB.GUIT(Button_ReallyDelete).pixelInset = new Rect(rect.xMin + 90, rect.yMin + 22, GB.buttonW, GB.buttonH);
			Button_ReallyDelete.transform.localPosition = new Vector3(0, 0, 110);
			Button_ReallyDelete.transform.localScale = new Vector3(0, 0, 0);
		}
		if (mode == 3)
		{
			messageFrameRedStartTime = Time.time;
			MessageText.active = true;
			MessageText.transform.localPosition = MessageFrameRed.transform.localPosition + new Vector3(0, 0, 1);
			MessageText.transform.localScale = GB.shellFontScale * 1.0f;
			MessageText.guiText.pixelOffset = new Vector2(rect.xMin + 135, rect.yMin + 38);
			MessageText.guiText.text = "Memory slot empty";
		}
		if (mode == 4)
		{
			staticAudio.PlayOneShot(SndC.C.wrong2);
			messageFrameRedStartTime = Time.time;
			MessageText.active = true;
			MessageText.transform.localPosition = MessageFrameRed.transform.localPosition + new Vector3(0, 0, 1);
			MessageText.transform.localScale = GB.shellFontScale * 1.0f;
			MessageText.guiText.pixelOffset = new Vector2(rect.xMin + 135, rect.yMin + 38);
			MessageText.guiText.text = "Memory slots full";
		}
	}

	/// <summary>
	/// Hides the red panel and every button any mode can show.
	/// </summary>
	public static void LowerMessageFrameRed ()
	{
		MessageFrameRed.active = false;
		MessageText.active = false;
		EnableScripts(Button_Close,false);
		EnableScripts(Button_Select,false);
		EnableScripts(Button_Delete,false);
		EnableScripts(Button_ReallyDelete,false);
		Button_Close.active = false;
		Button_Select.active = false;
		Button_Delete.active = false;
		Button_ReallyDelete.active = false;
	}

	/// <summary>
	/// Per-frame shell input: Escape closes frames, red panel, confirm panel and quit prompts; red
	/// messages time out; Return starts the selected game through the shell cover; y and n answer
	/// the full-screen prompt; Delete in school mode asks to delete.
	/// </summary>
	public void Update()
   	{
		// Outside play, Escape with a play, tutorial, options or quit frame open collapses the
		// shell to its top bar through LowerShell(true, false).
		if (GB.escPressedThisFrame && !FileIO_script.GameInPlay())
		{
			if (IsPlayFrameActive() || IsTutorialFrameActive() || TAWindowBase.isActiveOptionsDlg || IsQuitFrameActive())
			{
				LowerShell(true, false);
			}
		}

		if (GB.escPressedThisFrame && MessageFrameRed.active)
		{
			LowerMessageFrameRed();
			GB.escPressedThisFrame = true; // to prevent hitting esc menu
		}

		if (GB.escPressedThisFrame && SelectedGameFrame.active)
		{
			LowerSelectedGame();
			GB.escPressedThisFrame = true; // to prevent hitting esc menu
		}

		if (GB.escPressedThisFrame && ReallyQuitBackground.active)
		{
			LowerReallyQuit();
			GB.escPressedThisFrame = true; // to prevent hitting esc menu
		}

		if (GB.escPressedThisFrame && ReallyQuit3Background.active)
		{
			LowerReallyQuit3();
			GB.escPressedThisFrame = true; // to prevent hitting esc menu
		}

		// Only modes 3 and 4 set a positive start time, so only their panels close on their own.
		if (MessageFrameRed.active && messageFrameRedStartTime > 0 && messageFrameRedStartTime + 2.0f < Time.time)
		{
			LowerMessageFrameRed();
		}

		// Return starts the game only while Go is shown and at least 0.25 seconds after
		// EnterPressedFromInput stamped the time; a panel raised any other way leaves the stamp at
		// -1, and the stamp is cleared once Go is hidden and Return released.
		if (Button_Go.active && GB.returnPressedThisFrame && (raisedSelectedTime > -1) && ((Time.time - raisedSelectedTime) > 0.25f))
		{
			RaiseShellCover();
		}
		if (!Button_Go.active && !GB.returnPressedThisFrame)
		{
			raisedSelectedTime = -1;
		}

		// Keyboard answers to the 'Return to Full-Screen?' prompt, identified by its exact text: y
		// lowers it and calls ForceWindowMode(true), n only lowers it.
		if (MessageFrame.active && Button_Yes.active && MessageTextAriel.guiText.text == "Return to Full-Screen?" && Input.GetKeyDown("y"))
		{
			LowerMessageFrame();
			OptionsSlider_script.ForceWindowMode(true);
		}

		if (MessageFrame.active && Button_No.active && MessageTextAriel.guiText.text == "Return to Full-Screen?" && Input.GetKeyDown("n"))
		{
			LowerMessageFrame();
		}

		// school mode: Delete asks about the selected class game, else the selected class (GUIButton_script's Yes deletes it)
		if (GB.deletePressedThisFrame && IsSchoolMode() && IsPlayFrameActive() && currentSelectedClassIdx > -1)
		{
			string name = SelectedGameFrame.active ? SelectedGameText.guiText.text : FindNameFromIdx(currentSelectedClassIdx);
			RaiseMessageFrame("Delete " + name + "?", 1);
		}
	}

	/// <summary>
	/// Open frame-rate dialog, or null when none is open.
	/// </summary>
	protected static FrameRateAdjustDlg frameRateAdjustDlg;

	/// <summary>
	/// Builds the 540x300 frame-rate dialog, x -1 meaning centred, so x = 320 - 270 = 50, then
	/// turns canvas coordinates into screen ones by adding the centring margin, e.g. (242, 244) on
	/// 1024x768. Sets GB.noUpdate, which LowerFrameRateAdjustDlg clears.
	/// </summary>
	public static void RaiseFrameRateAdjustDlg ()
	{
		int x = -1;
		int y = 100;
		int w = 540;
		int h = 300;

		if (x == -1)
			x = 320 - w / 2;

		int absX = (Screen.width - 640) / 2 + x;
		int absY = (Screen.height - 480) / 2 + y;
		frameRateAdjustDlg = new FrameRateAdjustDlg(absX, absY, w, h, "FrameRateAdjustDlg");

		GB.noUpdate = true;

	}

	/// <summary>
	/// With no dialog open, only GB.noUpdate is cleared and the debug step logged.
	/// </summary>
	public static void LowerFrameRateAdjustDlg ()
	{
		if (frameRateAdjustDlg != null)
			frameRateAdjustDlg.Disable(true);

		frameRateAdjustDlg = null;
		GB.noUpdate = false;

      if (GB.ND) GB.SSDebug("18");
   }

	/// <summary>
	/// Starts a home game. selectedSlot -1 marks a newly named game: the next open slot is found
	/// and a new save made there, or with no slot free GB.Err reports and it returns without
	/// loading. The slot is then loaded; if everything in it is completed the winner frame shows
	/// instead of a level. ScoreControl_script is re-initialised in both cases.
	/// </summary>
	public static void BeginHomeGame (string name)
	{
		if (selectedSlot == -1)
		{
			selectedSlot = FileIO_script.FindNextOpenSlot();

			if (selectedSlot == -1)
			{
				GB.Err(3, "cannot save game [" + name + "]");
				return;
			}

			FileIO_script.SaveNewHomeGame(selectedSlot, name);
		}

		FileIO_script.LoadHomeGame(selectedSlot);

		if (FileIO_script.AreAllTimesersCompleted())
		{
			TAWindowBase.RaiseWinnerFrame();
        }
		else
		{
			string basketName = LevelControl_script.GetBasketName();
			Application.LoadLevel(basketName);
			OptionsSlider_script.ApplyCurrentOptionsImmediately();
		}
        
		ScoreControl_script.SynchronousAwake();
	}

	/// <summary>
	/// School counterpart of BeginHomeGame: loads the named class game with no slot handling, then
	/// makes the same winner-or-level choice.
	/// </summary>
	public static void BeginSchoolGame (string className, string gameName)
	{
		FileIO_script.LoadClassGame(className, gameName);

		if (FileIO_script.AreAllTimesersCompleted())
		{
			TAWindowBase.RaiseWinnerFrame();
		}
		else
		{
			string basketName = LevelControl_script.GetBasketName();
			Application.LoadLevel(basketName);
			OptionsSlider_script.ApplyCurrentOptionsImmediately();
		}
		
		ScoreControl_script.SynchronousAwake();
	}

	/// <summary>
	/// Shows the shell cover starting fully transparent, sets ShellCover_script.doLoadGame to 1 and
	/// disables the cursor's scripts.
	/// </summary>
	public static void RaiseShellCover ()
	{
		ShellCover.active = true;
		EnableScripts(ShellCover,true);

		GB.GUIT(ShellCover).color = new Color(0, 0, 0, 0);	// alpha
		ShellCover_script.doLoadGame = 1;

		EnableScripts(MouseCursorArrow,false);
	}

	/// <summary>
	/// Time Enter confirmed a home name, or -1; read by Update's Return check.
	/// </summary>
	public static float raisedSelectedTime = -1;
}
