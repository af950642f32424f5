/*
 * Drives a shell menu button through four mouse event handlers that a hit test calls. Entering
 * swaps to the hover texture and plays the over sound. Leaving restores the normal texture and may
 * stop that sound. Pressing shows the down texture, runs the action for this ButtonID and then
 * plays a click sound. Actions are static calls into ShellControl_script, TAWindowBase,
 * FileIO_script and OptionsSlider_script, which hold the shared dialog, save-slot and
 * class-selection state; most menu actions first lower competing dialogs, then toggle their own.
 * Awake sizes standard buttons, sets the normal texture and makes sure an AudioSource exists
 * before any handler uses audio.
 */
using UnityEngine;

public class GUIButton_script : MonoBehaviour {
    /// <summary>
    /// Declaration order matters: Awake and the save-slot handler in OnMouse2Down compare IDs with
    /// &lt; and range checks, so inserting or reordering members changes which buttons get resized
    /// or treated as save slots.
    /// </summary>
    public enum ButtonIDEnum {PLAY, TUTORIAL, OPTIONS, QUIT, REALLYQUIT, APPLY, RESET, GO, SG1, SG2, SG3, SG4, SG5, PADLOCK,
        ADD, NEWGAME, RENAME, OKAY, YES, NO, NEWGAMEBASE,
        RESTART, HOME2, CLOSE, SELECT, DELETE, REALLYDELETE, CLICKEDTUTORIAL, MAP, UPGRADE};

    /// <summary>
    /// Textures for the idle, hover and pressed states; PADLOCK never swaps to the hover or pressed
    /// texture.
    /// </summary>
    public Texture2D textureNorm;
    public Texture2D textureOver;
    public Texture2D textureDown;
    public Texture2D textureOther;
    /// <summary>
    /// Bottom-left pixel inset, applied only to the button kinds that Awake resizes to GB.buttonW
    /// by GB.buttonH.
    /// </summary>
    public int xMin;
    public int yMin;
    public ButtonIDEnum ButtonID;
    public AudioClip OverSound;
    public AudioClip ClickSound;

    /// <summary>
    /// Static, so every button's Awake resets this one shared flag to false.
    /// </summary>
    public static bool calledRaiseOptions;



    public void Awake () {
		// PLAY through RESET (everything before GO), ADD through RENAME, plus MAP and UPGRADE get
		// a standard-sized rect at xMin, yMin; all other IDs keep whatever inset their GUITexture
		// already has.
		if (ButtonID < ButtonIDEnum.GO ||
			(ButtonID >= ButtonIDEnum.ADD && ButtonID <= ButtonIDEnum.RENAME) ||
			(ButtonID == ButtonIDEnum.MAP || ButtonID == ButtonIDEnum.UPGRADE) ) {

			GB.GUIT (gameObject).pixelInset = new Rect(xMin, yMin, GB.buttonW, GB.buttonH);
		}
		GB.GUIT(gameObject).texture = textureNorm;
		// The handlers below use audio unconditionally, so a source is added here if the object
		// has none.
		if (!audio) {
			gameObject.AddComponent(typeof(AudioSource));
		}

        calledRaiseOptions = false;

    }

    public void OnMouse2Over() {

    }

    public void OnMouse2Enter() {
        // The padlock keeps its current texture on hover and on press.
        if (ButtonID != ButtonIDEnum.PADLOCK) {
            GB.GUIT(gameObject).texture = textureOver;
        }
        audio.clip = OverSound;
        // Main menu buttons force a non-looping hover sound; other buttons keep whatever loop
        // setting the source already has.
        if (ButtonID == ButtonIDEnum.PLAY || ButtonID == ButtonIDEnum.TUTORIAL || ButtonID == ButtonIDEnum.UPGRADE  || ButtonID == ButtonIDEnum.OPTIONS || ButtonID == ButtonIDEnum.QUIT || ButtonID == ButtonIDEnum.MAP) {
            audio.loop = false;
        }
        audio.Play();

    }
    

    public void OnMouse2Exit() {
        if (ButtonID == ButtonIDEnum.PADLOCK) {
        }
        else {
            GB.GUIT(gameObject).texture = textureNorm;
        }
        // The sound is cut only if it is still the hover clip, so a click sound started by
        // OnMouse2Down plays out; main menu buttons always stop it, others only when it loops.
        if (audio.isPlaying && (audio.clip == OverSound)) {
            if (ButtonID == ButtonIDEnum.PLAY || ButtonID == ButtonIDEnum.TUTORIAL || ButtonID == ButtonIDEnum.UPGRADE || ButtonID == ButtonIDEnum.OPTIONS || ButtonID == ButtonIDEnum.QUIT || ButtonID == ButtonIDEnum.MAP) {
                audio.Stop();
            }
            if (audio.loop) {
                audio.Stop();
            }
        }
    }



    public void OnMouse2Down() {
        if (ButtonID != ButtonIDEnum.PADLOCK) {
			GB.GUIT(gameObject).texture = textureDown;
        }

		// Each ID is handled by its own independent if, and all of them fall through to the shared
		// click sound at the end.
		if (ButtonID == ButtonIDEnum.PLAY) {
			TAWindowBase.LowerUpgradeDlg();
			TAWindowBase.LowerOptionsDlg();
            TAWindowBase.LowerMapFrame();
			// With a game running, Play just dismisses the shell. Otherwise it toggles: both
			// branches lower the shell, and only when the play frame was not already up is the
			// class list (school mode) or the saved games list raised.
			if (FileIO_script.GameInPlay()) {
				ShellControl_script.TerminateShell(false);
			} else {
				if (ShellControl_script.IsPlayFrameActive()) {
					ShellControl_script.LowerShell(true, false);
				} else {
					ShellControl_script.LowerShell(true, false);
					if (ShellControl_script.IsSchoolMode()) {
						ShellControl_script.RaiseSchoolClassList();
					} else {
	                    ShellControl_script.RaiseSavedGamesList();
	                    // inputInitiator 0 marks new-game entry as started from Play; ADD, RENAME
	                    // and NEWGAME set 1, 2 and 3.
	                    ShellControl_script.inputInitiator = 0;
	                    ShellControl_script.RaiseNewGame(30, 20, 0);						
					}
				}
				// add weight to GUI control
		            ShellControl_script.ShellBase.active = true;
		            // The origin is shifted back by the centering offset so the shell base covers
		            // the whole screen, for example (-192, -144, 1024, 768) on a 1024x768 screen;
		            // integer division drops an odd pixel.
		            GB.GUIT(ShellControl_script.ShellBase).pixelInset = new Rect((-(Screen.width - 640) / 2), (-(Screen.height - 480) / 2), Screen.width, Screen.height);
			}	
		}
		if (ButtonID == ButtonIDEnum.TUTORIAL) {
			TAWindowBase.LowerUpgradeDlg();
			TAWindowBase.LowerOptionsDlg();
			// When the tutorial frame is already active, the tutorial is raised again after
			// LowerShell(true, true); otherwise the shell and the tutorial are both lowered.
			if (ShellControl_script.IsTutorialFrameActive()) {
				ShellControl_script.LowerShell(true, true);
				ShellControl_script.RaiseTutorial();
			} else {
				ShellControl_script.LowerShell(true, false);
				ShellControl_script.LowerTutorial();
			}
		} 
        if (ButtonID == ButtonIDEnum.MAP)
        {
            TAWindowBase.LowerUpgradeDlg();
            TAWindowBase.LowerOptionsDlg();
            // Read before LowerShell runs, so the toggle decides from the state at the moment of
            // the click.
            bool isActiveMapFrame = TAWindowBase.isActiveMapFrame;
            ShellControl_script.LowerShell(true, false);
            if (!isActiveMapFrame)
            {
                TAWindowBase.RaiseMapFrame();
            }
            else
            {
                TAWindowBase.LowerMapFrame();
            }
        }
        if (ButtonID == ButtonIDEnum.CLICKEDTUTORIAL) {
        }
        if (ButtonID == ButtonIDEnum.OPTIONS) {
			TAWindowBase.LowerUpgradeDlg();
            TAWindowBase.LowerMapFrame();
            // Same toggle pattern as MAP, capturing the flag before the shell is lowered.
            bool isActiveOptionsDlg = TAWindowBase.isActiveOptionsDlg;
            ShellControl_script.LowerShell(true, false);
			if (!isActiveOptionsDlg) {
				TAWindowBase.RaiseOptionsDlg();
			} else {
				TAWindowBase.LowerOptionsDlg();
			}			
		}

        if (ButtonID == ButtonIDEnum.UPGRADE) {
			TAWindowBase.LowerOptionsDlg();
            TAWindowBase.LowerMapFrame();
			// Here the flag is read directly: when closed, the upgrade panel is raised; when open,
			// it is lowered after LowerShell(true, true).
			if (!TAWindowBase.isActiveUpgradeDlg) {
				ShellControl_script.LowerShell(true, false);
                ShellControl_script.RaiseUpgrade();
			} else {
				ShellControl_script.LowerShell(true, true);
				ShellControl_script.LowerUpgrade();
			}			
		}
		
        if (ButtonID == ButtonIDEnum.QUIT) {
			TAWindowBase.LowerUpgradeDlg();
			TAWindowBase.LowerOptionsDlg();
            TAWindowBase.LowerMapFrame();
			// There are three outcomes: an open quit frame is closed, a running game gets the
			// RaiseReallyQuit3 prompt, and otherwise the shell-level quit prompt is raised over a
			// full-screen base.
			if (ShellControl_script.IsQuitFrameActive()) {
				ShellControl_script.LowerShell(true, false);
			} else if (FileIO_script.GameInPlay()) {
                ShellControl_script.LowerShell(true, false);
                ShellControl_script.RaiseReallyQuit3();
            } else {
				ShellControl_script.LowerShell(true, true);
				ShellControl_script.RaiseReallyQuit();
				// add weight to GUI control
	                ShellControl_script.ShellBase.active = true;
	                GB.GUIT(ShellControl_script.ShellBase).pixelInset = new Rect((-(Screen.width - 640) / 2), (-(Screen.height - 480) / 2), Screen.width, Screen.height);
			}
		}
        if (ButtonID == ButtonIDEnum.REALLYQUIT)
        {
			// Teardown runs in this order: close the current game, schedule the exit splash and
			// shell music, stop gameplay scripts, hide the in-game buttons, cover the screen, load
			// the empty level and terminate the shell.
			FileIO_script.CloseGame(FileIO_script.GameInPlay());
            GB.performExitSplash = 1;
            GB.CurrentGameModeMusic = GB.GameModeMusicEnum.SHELL;
            ShellControl_script.EnableGamePlayScripts(false);
            ShellControl_script.Button_Restart.active = false;
            ShellControl_script.Button_Home2.active = false;
            ShellControl_script.Button_ReallyQuit.active = false;

			// add weight to GUI control
	            ShellControl_script.ShellBase.active = true;
	            GB.GUIT(ShellControl_script.ShellBase).pixelInset = new Rect((-(Screen.width - 640) / 2), (-(Screen.height - 480) / 2), Screen.width, Screen.height);
			Application.LoadLevel (LevelControl_script.nameNull);
            ShellControl_script.TerminateShell(false);
        }

        if (ButtonID == ButtonIDEnum.HOME2) {
            // Returns to the home shell only for offline play; online, the click only plays the
            // click sound.
            if (!GB.online) {
                FileIO_script.CopyGameOptionsToPreGameOptions();
                FileIO_script.CloseGame(true);
                ShellControl_script.InitiateShell(true);
                ShellControl_script.RaiseTutorial();
                ShellControl_script.EnableGamePlayScripts(false);
                Application.LoadLevel(LevelControl_script.nameNull);
            }
        }
        if (ButtonID == ButtonIDEnum.RESTART) {
            TAWindowBase.RaiseRestartDied(false, 0.5f);
        }
        if (ButtonID == ButtonIDEnum.GO) {
            ShellControl_script.RaiseShellCover();
        }
        if (ButtonID == ButtonIDEnum.APPLY) {
            // The return value tells whether the resolution or window mode changed; if so, the
            // keep-resolution prompt is raised after the options dialog closes.
            bool isScreenChange = OptionsSlider_script.SaveAndApplyWindowAndResolutionOptions();
            ShellControl_script.LowerShell(true, false);
			TAWindowBase.LowerOptionsDlg();
			if (FileIO_script.GameInPlay()) {
				ShellControl_script.TerminateShell(false);
			}
			if (isScreenChange) {
				TAWindowBase.RaiseKeepRes();
			}
        }
        if (ButtonID == ButtonIDEnum.RESET) {
            OptionsSlider_script.Reset();
        }

        // Relies on SG1..SG5 being consecutive; they map to slots 0..4, which equals ButtonID -
        // SG1.
        if (ButtonID >= ButtonIDEnum.SG1 && ButtonID <= ButtonIDEnum.SG5) {
            ShellControl_script.LowerSelectedGame();
            if (ButtonID == ButtonIDEnum.SG1) {
				ShellControl_script.selectedSlot = 0;
			}
            if (ButtonID == ButtonIDEnum.SG2) {
				ShellControl_script.selectedSlot = 1;
			}
            if (ButtonID == ButtonIDEnum.SG3) {
				ShellControl_script.selectedSlot = 2;
			}
            if (ButtonID == ButtonIDEnum.SG4) {
				ShellControl_script.selectedSlot = 3;
			}
            if (ButtonID == ButtonIDEnum.SG5) {
				ShellControl_script.selectedSlot = 4;
			}
            string saveNameX1 = ShellControl_script.SavedGamesFinalText[ShellControl_script.selectedSlot].guiText.text;
            // An empty name in the slot's text raises red message 3; any other name raises message
            // 1.
            if (saveNameX1 == "") {
                ShellControl_script.RaiseMessageFrameRed(3);
            } else {
                ShellControl_script.RaiseMessageFrameRed(1);
            }
        }
        if (ButtonID == ButtonIDEnum.NEWGAMEBASE) {
            // Returning early here also skips the click sound at the end of the method.
            if (FileIO_script.AllSlotsFull()) {
                ShellControl_script.RaiseMessageFrameRed(4);
                return;
            }

            ShellControl_script.LowerMessageFrameRed();
            ShellControl_script.LowerSelectedGame();
            ShellControl_script.RaiseNewGame(30, 20, 0);
            ShellControl_script.RaiseNewGameInstructions();
            ShellControl_script.NewGameText.active = true;
            ShellControl_script.NewGameFinalText.active = false;
        }
        if (ButtonID == ButtonIDEnum.PADLOCK) {
            ShellControl_script.PadlockClicked();
        }
        if (ButtonID == ButtonIDEnum.ADD) {
            if (FileIO_script.CanStudentsCreateGames()) {
                ShellControl_script.LowerSelectedGame();
                ShellControl_script.inputInitiator = 1;
                ShellControl_script.RaiseNewGame(185, 20, 1);
            } else {
				TAWindowBase.RaiseUseAdmin(0);
			}
        }
        if (ButtonID == ButtonIDEnum.RENAME) {
            if (FileIO_script.CanStudentsCreateGames()) {
                ShellControl_script.LowerSelectedGame();
                ShellControl_script.inputInitiator = 2;
                string className = "";
                // An index of -1 means no class is selected, so the rename field starts blank.
                if (ShellControl_script.currentSelectedClassIdx > -1) {
                    className = ShellControl_script.FindNameFromIdx(ShellControl_script.currentSelectedClassIdx);
                }
                ShellControl_script.RaiseNewGame(185, 20, 2, className);
            } else {
				TAWindowBase.RaiseUseAdmin(1);
			}
        }
        if (ButtonID == ButtonIDEnum.NEWGAME) {
            if (FileIO_script.CanStudentsCreateGames()) {
                ShellControl_script.LowerSelectedGame();
                ShellControl_script.inputInitiator = 3;
                ShellControl_script.RaiseNewGame(185, 20, 3);
			} else {
				TAWindowBase.RaiseUseAdmin(2);
			}
        }
        if (ButtonID == ButtonIDEnum.OKAY) {
            bool raiseTutorial = false;
            // Captured before the frames are lowered, so the decision reflects the frame that was
            // clicked.
            if (ShellControl_script.TutorialMessageIcon.active) {
                raiseTutorial = true;
            }
            ShellControl_script.LowerMessageFrame();
            ShellControl_script.LowerTutorialMessageFrame();
            if (raiseTutorial) {
                ShellControl_script.RaiseTutorial();
                // Window option 0 forces windowed mode and asks about returning to full screen;
                // the YES handler matches this exact prompt text, so both strings must change
                // together.
                if (FileIO_script.GetCurrentOptions().window == 0) {
                    OptionsSlider_script.ForceWindowMode(false);
                    ShellControl_script.RaiseMessageFrame("Return to Full-Screen?", 1);
                }
                // Opens a web page in the system browser after the tutorial is raised.
                Application.OpenURL("http://www.videotour.example/VideoTour.html");
            }
        }
        if (ButtonID == ButtonIDEnum.YES) {
            // YES tells its prompts apart first by text, then by whether the selected-game frame
            // is showing; any other case is treated as deleting the selected class.
            if (ShellControl_script.MessageTextAriel.guiText.text == "Return to Full-Screen?") {
                ShellControl_script.LowerMessageFrame();
                OptionsSlider_script.ForceWindowMode(true);
            } else if (ShellControl_script.SelectedGameFrame.active) {
                ShellControl_script.LowerMessageFrame();
                ShellControl_script.LowerSelectedGame();
                string className = ShellControl_script.FindNameFromIdx(ShellControl_script.currentSelectedClassIdx);
                string saveGameNameToDelete = ShellControl_script.SelectedGameText.guiText.text;
                FileIO_script.DeleteClassGame(className, saveGameNameToDelete);
                ShellControl_script.LowerSchoolGameList();
                ShellControl_script.RaiseSchoolGameList();
                // After the list is rebuilt, the position is clamped to 0..max-1; for example, 7
                // with maxNumClassGameNamesShown 5 becomes 4, and -1 becomes 0.
                int upDownPositon = ShellControl_script.GetClassGamePositionIdx();
                if (upDownPositon < 0) {
                    upDownPositon = 0;
                }
                if (upDownPositon >= ShellControl_script.maxNumClassGameNamesShown) {
                    upDownPositon = ShellControl_script.maxNumClassGameNamesShown - 1;
                }
                ShellControl_script.PositionSchoolClassGameList(upDownPositon);
            } else {
                ShellControl_script.LowerMessageFrame();
                string className = ShellControl_script.FindNameFromIdx(ShellControl_script.currentSelectedClassIdx);
                FileIO_script.DeleteClass(className);
                ShellControl_script.LowerSchoolClassList();
                ShellControl_script.RaiseSchoolClassList();
                int upDownPositon = ShellControl_script.GetClassPositionIdx();
                if (upDownPositon < 0) {
                    upDownPositon = 0;
                }
                if (upDownPositon >= ShellControl_script.maxNumClassNamesShown) {
                    upDownPositon = ShellControl_script.maxNumClassNamesShown - 1;
                }
                ShellControl_script.PositionSchoolClassList(upDownPositon);
                // Unlike the game-deletion branch, the game list is hidden here rather than
                // rebuilt.
                ShellControl_script.LowerSchoolGameList();
            }
        }
        if (ButtonID == ButtonIDEnum.NO) {
            ShellControl_script.LowerMessageFrame();
        }
        if (ButtonID == ButtonIDEnum.CLOSE) {
            ShellControl_script.LowerMessageFrameRed();
        }
        if (ButtonID == ButtonIDEnum.SELECT) {
            ShellControl_script.LowerMessageFrameRed();
            // selectedSlot was set by the last SG button press, so the selected-game frame shows
            // that slot's name.
            string saveNameX1 = ShellControl_script.SavedGamesFinalText[ShellControl_script.selectedSlot].guiText.text;
            ShellControl_script.RaiseSelectedGame(saveNameX1);
        }
        if (ButtonID == ButtonIDEnum.DELETE) {
            ShellControl_script.RaiseMessageFrameRed(2);
        }
        if (ButtonID == ButtonIDEnum.REALLYDELETE) {
            ShellControl_script.LowerMessageFrameRed();
            // Home saves are deleted by slot index; in school mode this button only closes the red
            // frame.
            if (!ShellControl_script.IsSchoolMode()) {
                FileIO_script.DeleteHomeGame(ShellControl_script.selectedSlot);
                ShellControl_script.RaiseSavedGamesList(); 
            }
        }
        // SELECT plays its panel sound with PlayOneShot, leaving the clip and loop untouched;
        // other buttons reaching this point switch the source to a non-looping click.
        if (ButtonID == ButtonIDEnum.SELECT) {
            audio.PlayOneShot(SndC.C.goPanel3);
        } else {
            audio.loop = false;
            audio.clip = ClickSound;
            audio.Play();
        }
    }


    /// <summary>
    /// Restores the idle texture after a press.
    /// </summary>
    public void OnMouse2Up() {
        GB.GUIT(gameObject).texture = textureNorm;
    }

}
