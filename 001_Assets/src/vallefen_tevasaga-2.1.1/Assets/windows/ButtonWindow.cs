/*
 * Swaps the button's texture and plays its clip when the pointer enters or presses it, and
 * restores the normal texture and stops audio when the pointer leaves. Subclasses such as the
 * number pad dialog's OK button assign the three textures and two clips and handle mouse-up
 * themselves.
 */
using UnityEngine;

public class ButtonWindow : TextureWindow
{
    public Texture2D normalTex;
    public Texture2D overTex;
    public Texture2D downTex;
    public AudioClip soundOver;
    public AudioClip soundDown;
    
    public ButtonWindow(int x, int y, int w, int h): base(x, y, w, h)
    {   
    
    }
    
    public ButtonWindow(int x, int y, int w, int h, string name): base(x, y, w, h, name)
    {
    }

    protected override bool HandleMouseEnter(EventData eventData)
    {       
        guiTexture.texture = overTex;
        audio.loop = false;
        audio.clip = soundOver;
        audio.Play();
        
        return true;
    }
    
    protected override bool HandleMouseExit(EventData eventData)
    {
        guiTexture.texture = normalTex;
        // Stopping also cuts off an over or down clip that is still playing.
        audio.Stop();
        
        return true;
    }

    protected override bool HandleMouseDown(EventData eventData)
    {
        guiTexture.texture = downTex;
        audio.loop = false;
        audio.clip = soundDown;
        audio.Play();
        
        return true; // put handler in registered set
    }
}
