/*
 * Shows a full-size window using the solid black texture, with a centred image, and runs a timed
 * sequence from each draw. It waits 0.5 s, fades the image to alpha 0.5 over 0.75 s and holds for
 * 5 s. It then flushes the current game, loads the level named by
 * LevelControl_script.GetBasketName(), fades out over 0.75 s and queues its own lowering. mode
 * selects the stage and timeMarker records when the stage began; a stage that ends falls through
 * into the next one in the same call.
 */
using UnityEngine;

public class RepeatSplashWindow: TextureWindow
{
    protected float startTime;  
    protected TextureWindow child;
    protected int mode;
    protected float timeMarker;
    
    public RepeatSplashWindow(int x, int y, int w, int h, string name): base(x, y, w, h, name)
    {
        startTime = Time.time;
        
        guiTexture.texture = WA.S.solidColorBlackAsset;
        guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);

        // add the centered splash image
        int temp_w = WA.S.scratchTalkingAAsset.width;
        int temp_h = WA.S.scratchTalkingAAsset.height;
        child = new TextureWindow((Screen.width - temp_w) / 2, (Screen.height - temp_h) / 2, temp_w, temp_h, "Splash (Repeat)");
        AddChild(child);
        child.guiTexture.texture = WA.S.scratchTalkingAAsset;
        child.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
        
        // prep for the main thing, with a tiny pause
        mode = 0;
        timeMarker = Time.time;
    }
    
    protected override bool HandleDraw(EventData eventData)
    {
        if (mode == 0)
        {
            child.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);

            if (Time.time - timeMarker > 0.5f)
            {
                timeMarker = Time.time;
                mode++;
            }
        }

        if (mode == 1)
        {
            // fade runs from 0 to 1 across the stage: 0.3 s in gives 0.4, so alpha is 0.2. On the
            // frame that crosses 0.75 s it passes 1, but mode 2 then runs in the same call and
            // sets alpha back to 0.5.
            float fade = (Time.time - timeMarker) / 0.75f;
            child.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f * fade);

            if (Time.time - timeMarker > 0.75f)
            {
                timeMarker = Time.time;
                mode++;
            }            
        }
        
        if (mode == 2)
        {
            child.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            
            // we have n seconds to anything that needs to be done
            if (Time.time - timeMarker > 5.0f)
            {
                timeMarker = Time.time;
                mode++;
            }            
        }
        
        // mode is advanced inside this block, so the flush and level load run only once.
        if (mode == 3)
        {
            GB.noUpdate = true;
            FileIO_script.FlushCurrentGame();
            Application.LoadLevel(LevelControl_script.GetBasketName());
            GB.CurrentGameModeMusic = GB.GameModeMusicEnum.NONE;
            mode++;
            timeMarker = Time.time;
        }
        
        if (mode == 4)
        {
            float fadeDut = (Time.time - timeMarker) / 0.75f;
            child.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f * (1.0f-fadeDut));

            if (Time.time - timeMarker > 0.75f)
            {
                timeMarker = Time.time;
                mode++;
            }
        }            

        if (mode == 5)
        {
            // Each draw in this stage posts another lower. TAWindowBase case 28 checks for null,
            // so the later posts only clear the field and flag again. Once mode reaches 6, no
            // stage matches and draws do nothing.
            TAWindowBase.LowerRepeatSplash();
            
            if (Time.time - timeMarker > 0.25f)
            {
                timeMarker = Time.time;
                mode++;
            }
        }
        
        return true;
    }
}
