/*
 * Plays the checkpoint sound and fades in a black overlay with a CHECKPOINT REACHED caption, then
 * runs a per-draw state machine held in the static mode field. After 1.5 seconds it adds a
 * Congratulations caption. It then either loads the null level and raises the recycle frame, or
 * loads the basket level, switches the music to walking, and fades everything out before lowering
 * itself through TAWindowBase. The captions and mode are static, so every instance shares them.
 */
using UnityEngine;

public class TACheckpointText {}

public class CheckpointText : TextureWindow {

  protected float         startTime;
  protected bool          showText;
  public static TextWindow    childCheckpoint;
  public static TextWindow    childCongratulations;
  /// <summary>
  /// Stage of the sequence in HandleDraw: 0 is the fade-in, 1 chooses the branch, 2 waits before
  /// the recycle load, 3 is set once that load starts, 4 loads the basket, and 5 fades out.
  /// </summary>
  public static int       mode;

// -----------------------------

  public CheckpointText(int x, int y, int w, int h, string name, bool _showText) : base(x, y, w, h, name) {

    showText = _showText;

    audio.clip = WA.S.checkpointAsset;
    audio.Play();

    startTime = Time.time;
    mode = 0;

    guiTexture.texture = WA.S.solidColorBlackAsset;
    // Starts fully transparent; HandleDraw raises the alpha over the first half second.
    guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, 0f );

    childCheckpoint = new TextWindow("Checkpoint child");
    AddChild( childCheckpoint );
    childCheckpoint.SetPos( -1, (Screen.height - 480) / 2 + 300, TextWindow.TAWindowAnchorPoint.CENTER );
    var s = "";
    if (showText) {
      s = "CHECKPOINT REACHED";
    }
    childCheckpoint.SetText( 
            s, 
            TextWindow.TAWindowFontType.TA_FULLSIZE );
    childCheckpoint.guiText.material.color = new Color(0.5f, 0.5f, 0.5f, 0f);

    childCongratulations = null;

    WalkScratch_script.scratchBreathingAudio.audio.volume = 0f;
    
    FileIO_script.FlushCurrentGame();
  }

  protected void AddCongrats() {
    // This guard keeps repeated calls from adding a second caption.
    if (childCongratulations != null) {
      return;
    }
    childCongratulations = new TextWindow("Congratulations child");
    AddChild( childCongratulations );
    childCongratulations.SetPos( -1, (Screen.height - 480) / 2 + 200, TextWindow.TAWindowAnchorPoint.CENTER );
    var s = "";
    if (showText) {
      s = "Congratulations!";
    }
    childCongratulations.SetText( 
            s, 
            TextWindow.TAWindowFontType.TA_FULLSIZE );
    childCongratulations.guiText.material.color = new Color(0.5f, 0.5f, 0.5f, 1f);
  }

  protected override bool HandleDraw(EventData eventData) {
    // Seconds since startTime was last reset; modes 1 and 4 restart it, so later stages are timed
    // from their own start.
    float       dif = Time.time - startTime;
    float       visLev;
    bool        recycle;

    if (mode == 0) {
      if (dif < 0.5f) {
        // Linear fade-in: at dif = 0.25, the overlay and caption are at alpha 0.5.
        visLev = dif / 0.5f;
        guiTexture.color = new Color( 0f, 0f, 0f, visLev );
        childCheckpoint.guiText.material.color = new Color( 0.5f, 0.5f, 0.5f, visLev );
      } else if ((dif >= 0.5f) && (dif < 1.5f)) {
        guiTexture.color = new Color( 0f, 0f, 0f, 1f );
      } else {
        AddCongrats();
        mode = 1;
      }
    } else if (mode == 1) {
      // Reads and clears the recycle request in one step, so it is acted on only once.
      recycle = ScoreControl_script.recycleWorld;
      ScoreControl_script.recycleWorld = false;
      startTime = Time.time;
      if (recycle) {
        mode = 2;
      } else {
        mode = 4;
      }
    } else if (mode == 2) {
      if (dif > 3f) {
        mode = 3;
        GB.noUpdate = true;
        ScoreControl_script.EndAllBattles();
        BattleControl_script.mode = 0;
        Application.LoadLevel( LevelControl_script.nameNull );
        GB.noUpdate = true;
        TAWindowBase.RaiseRecycleFrame();
        GB.noUpdate = true;
      }
    } else if (mode == 4) {
      ScoreControl_script.EndAllBattles();
      BattleControl_script.mode = 0;
      Application.LoadLevel( LevelControl_script.GetBasketName() );
      GB.CurrentGameModeMusic = GB.GameModeMusicEnum.WALKING;
      startTime = Time.time;
      mode = 5;
    } else if (mode == 5) {
      if (dif >= 1f) {
        if (dif < 1.5f) {
          // The fade-out runs from one to one and a half seconds after the basket load: at dif =
          // 1.25, visLev = 1 - 0.25 / 0.5 = 0.5.
          visLev = 1f - (dif - 1f) / 0.5f;
          guiTexture.color = new Color( 0.5f, 0.5f, 0.5f, visLev );
          if ((childCheckpoint != null) && (childCheckpoint.guiText.material != null)) {
            childCheckpoint.guiText.material.color = new Color( 0.5f, 0.5f, 0.5f, visLev );
          }
          if ((childCongratulations != null) && (childCongratulations.guiText.material != null)) {
            childCongratulations.guiText.material.color = new Color( 0.5f, 0.5f, 0.5f, visLev );
          }
        } else {
          if (childCheckpoint != null) {
            childCheckpoint.Disable(true);
            childCongratulations.Disable(true);
            childCheckpoint = null;
            childCongratulations = null;
          }
          TAWindowBase.LowerCheckpoint();
        }
      }
    }
    
    return true;
  }

}
