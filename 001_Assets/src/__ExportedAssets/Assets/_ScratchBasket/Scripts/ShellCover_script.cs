/*
 * Runs the loading cover as a step machine on the static doLoadGame. Step 1 stretches the cover
 * over the screen. Step 2 fades it in and cycles a "Loading" dot animation three times. Step 2
 * then goes to 4 when offline, which starts a school or home game, or to 5 when online, which
 * decodes the downloaded game and loads its level. Both branches end the shell and move to 3,
 * which fades the cover out and returns to 0. Setting doLoadGame to 1 starts the sequence.
 */
using UnityEngine;

public class ShellCover_script : MonoBehaviour {
	/// <summary>
	/// 0 is idle, 1 is setup, 2 is fade-in with dots, 4 is the offline start, 5 is the online
	/// start, and 3 is fade-out.
	/// </summary>
	public static int doLoadGame;
	public static int trailIdx;
	public static float startTrailTime;

	void Awake() {
		doLoadGame = 0;
	}

	void Update() {
		Vector3 p;
		float a;

		if( ShellCover_script.doLoadGame==0 ) {
			return;
		}

		if( ShellCover_script.doLoadGame==1 ) {
			p = ShellControl_script.ShellCover.transform.localPosition;
			// The cover's local x and y are set to the negative of the Shell's world position.
			p.x = -ShellControl_script.Shell.transform.position.x;
			p.y = -ShellControl_script.Shell.transform.position.y;
			ShellControl_script.ShellCover.transform.localPosition = p;

			ShellControl_script.ShellCoverText.guiText.pixelOffset = new Vector2( 200, 240 );

			GB.GUIT( ShellControl_script.ShellCover ).pixelInset = new Rect( 0, 0, Screen.width, Screen.height );

			ShellCover_script.trailIdx = 0;
			ShellCover_script.startTrailTime = Time.time;
			ShellCover_script.doLoadGame = 2;
		}

		if( ShellCover_script.doLoadGame==2 ) {
			a = GB.GUIT( ShellControl_script.ShellCover ).color.a;
			// Fades in at 2 per second, so it reaches full alpha in about 0.5 s, and the text
			// appears once alpha passes 0.15.
			a += Time.deltaTime * 2.0f;
			if( a>0.15f ) {
				ShellControl_script.ShellCoverText.active = true;
			}
			if( a>1.0f ) {
				a = 1.0f;
			}
			GB.GUIT( ShellControl_script.ShellCover ).color = new Color( 0.5f, 0.5f, 0.5f, a );

			// One dot is added every 0.1 s up to six. At 0.7 s the cycle restarts, and after three
			// cycles, about 2.1 s, the load branch is chosen.
			if( Time.time-ShellCover_script.startTrailTime>=0.0f ) {
			        ShellControl_script.ShellCoverText.guiText.text = "Loading";
			}
			if( Time.time-ShellCover_script.startTrailTime>0.1f ) {
			        ShellControl_script.ShellCoverText.guiText.text = "Loading .";
			}
			if( Time.time-ShellCover_script.startTrailTime>0.2f ) {
			        ShellControl_script.ShellCoverText.guiText.text = "Loading . .";
			}
			if( Time.time-ShellCover_script.startTrailTime>0.3f ) {
			        ShellControl_script.ShellCoverText.guiText.text = "Loading . . .";
			}
			if( Time.time-ShellCover_script.startTrailTime>0.4f ) {
			        ShellControl_script.ShellCoverText.guiText.text = "Loading . . . .";
			}
			if( Time.time-ShellCover_script.startTrailTime>0.5f ) {
			        ShellControl_script.ShellCoverText.guiText.text = "Loading . . . . .";
			}
			if( Time.time-ShellCover_script.startTrailTime>0.6f ) {
			        ShellControl_script.ShellCoverText.guiText.text = "Loading . . . . . .";
			}
			if( Time.time-ShellCover_script.startTrailTime>0.7f ) {
				ShellCover_script.trailIdx++;
				ShellCover_script.startTrailTime = Time.time;

				if( ShellCover_script.trailIdx>=3 ) {
					if( !GB.online ) {
						ShellCover_script.doLoadGame = 4;
					} else {
						ShellCover_script.doLoadGame = 5;
					}
				}
			}
		} else if( ShellCover_script.doLoadGame==4 ) {
			if( ShellControl_script.IsSchoolMode() ) {
				// School mode also passes the name of the selected class.
				ShellControl_script.BeginSchoolGame( ShellControl_script.FindNameFromIdx( ShellControl_script.currentSelectedClassIdx ), ShellControl_script.SelectedGameText.guiText.text );
			} else {
				ShellControl_script.BeginHomeGame( ShellControl_script.SelectedGameText.guiText.text );
			}
			ShellControl_script.TerminateShell( true );
			ShellControl_script.ShellCover.active = true;
			ShellControl_script.ShellCoverText.active = true;
			ShellControl_script.ShellCoverText.guiText.text = "";
			ShellControl_script.EnableScripts( ShellControl_script.ShellCover, true );
			GB.CurrentGameModeMusic = GB.GameModeMusicEnum.WALKING;
			ShellCover_script.doLoadGame = 3;
		} else if( ShellCover_script.doLoadGame==3 ) {
			a = GB.GUIT( ShellControl_script.ShellCover ).color.a;
			// Fades out at 1 per second, hiding the text below alpha 0.5, and returns to idle at
			// 0.
			a -= Time.deltaTime * 1.0f;
			if( a<0f ) {
				a = 0.0f;
			}
			GB.GUIT( ShellControl_script.ShellCover ).color = new Color( 0.5f, 0.5f, 0.5f, a );

			if( a==0f ) {
				// we're now done displaying the cover
				ShellCover_script.doLoadGame = 0;

				ShellControl_script.TerminateShell( true );
			}

			if( a<0.5f ) {
				ShellControl_script.ShellCoverText.active = false;
			}
		} else if( ShellCover_script.doLoadGame==5 ) {
			FileIO_script.currentGame = new GameFileContents( "" );
			FileIO_script.currentGame.DecodeFromString( FileIO_script.encodedOnlineGameString );
			int spot_count = 0;
			// Any of the 12 repeatTimesee entries that is neither 0 nor 1 is reset to 0. The ones
			// are counted, and repeat markers are computed only if repeat is positive and at least
			// one entry is 1.
			for( int i=0; i<12; i++ ) {
				if( FileIO_script.currentGame.repeatTimesee[i] != 0 &&
				    FileIO_script.currentGame.repeatTimesee[i] != 1 ) {
					FileIO_script.currentGame.repeatTimesee[i] = 0;
				}
				if( FileIO_script.currentGame.repeatTimesee[i] > 0 ) {
					spot_count++;
				}
			}
			
			if( FileIO_script.currentGame.repeat > 0 && spot_count > 0 ) {
				FileIO_script.ComputeRepeatMarkers();
			}
			FileIO_script.startGameTime = Time.time;
			if( GB.gameVersion == GB.GameVersionEnum.FREE ) {
				// The free version always starts in world 0.
				FileIO_script.currentGame.currentWorld = 0;
			}

			FileIO_script.startGameTime = Time.time;
            if (GB.pingHome)
            {
                FileIO_script.s_fileIO_script.StartCoroutine("UploadWhenLoaded");
            }

			// A game with everything completed goes straight to the winner frame; otherwise the
			// basket level is loaded.
			if( FileIO_script.AreAllTimesersCompleted()==true ) {
				TAWindowBase.RaiseWinnerFrame();
			} else {
				Application.LoadLevel( LevelControl_script.GetBasketName() );
				OptionsSlider_script.ApplyCurrentOptionsImmediately();
			}
			ScoreControl_script.SynchronousAwake();

			ShellControl_script.TerminateShell( true );
			ShellControl_script.ShellCover.active = true;
			ShellControl_script.ShellCoverText.active = true;
			ShellControl_script.ShellCoverText.guiText.text = "";
			ShellControl_script.EnableScripts( ShellControl_script.ShellCover, true );
			GB.CurrentGameModeMusic = GB.GameModeMusicEnum.WALKING;
			ShellCover_script.doLoadGame = 3;

		}
	}
}
