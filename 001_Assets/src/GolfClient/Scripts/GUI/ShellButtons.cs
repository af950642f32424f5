/*
 * Four main-menu buttons for the shell frame. Each one takes its normal, hover and pressed
 * textures and its hover and press sounds from WA.S, and starts on the normal texture. The play
 * button switches the shell frame between its tall and short look, then lays out the frame's
 * subtree again. The quit button asks the frame to toggle its quit dialog, either on a click or on
 * the escape key. The tutorial and options buttons only pass their clicks on to the shared button
 * behaviour.
 */
using UnityEngine;

public class PlayButton : ButtonWindow
{
    public PlayButton(int x, int y, ShellFrame _parent) :
        base(x, y, GB.buttonW, GB.buttonH, "Play Button")
    {
        normalTex = WA.S.button_PlayAsset;
		overTex = WA.S.button_PlayOverAsset;
		downTex = WA.S.button_PlayDownAsset;
		soundOver = WA.S.overMainMenuLoop1Asset;
		soundDown = WA.S.buttonPress1Asset;
        guiTexture.texture = normalTex;
    }

    /// <summary>
    /// The parent field is filled in when ShellFrame.AddChild adopts the button, so this cast only
    /// works once the button has been added to a ShellFrame.
    /// </summary>
    protected override bool HandleMouseDown(EventData eventData)
    {
        if(((ShellFrame)parent).IsShellFrameShrunk())
        {
            ((ShellFrame)parent).ExpandShellFrame();
        }
        else
        {
            ((ShellFrame)parent).ShrinkShellFrame();
        }
        // A resize pass started at the frame recomputes the screen positions of the frame and
        // every button under it after the look has been switched.
        parent.PropogateResize();
        
        return base.HandleMouseDown(eventData);
    }
}

public class TutorialButton : ButtonWindow
{
    public TutorialButton(int x, int y, ShellFrame _parent) :
        base(x, y, GB.buttonW, GB.buttonH, "Tutorial Button")
    {
        normalTex = WA.S.button_TutorialAsset;
		overTex = WA.S.button_TutorialOverAsset;
		downTex = WA.S.button_TutorialDownAsset;
		soundOver = WA.S.overMainMenuLoop2Asset;
		soundDown = WA.S.buttonPress1Asset;
        guiTexture.texture = normalTex;
    }

    protected override bool HandleMouseDown(EventData eventData)
    {
        return base.HandleMouseDown(eventData);
    }
}

public class OptionsButton : ButtonWindow
{
    private ShellFrame shellFrameParent;

    public OptionsButton(int x, int y, ShellFrame _parent) :
        base(x, y, GB.buttonW, GB.buttonH, "Options Button")
    {
        normalTex = WA.S.button_OptionsAsset;
		overTex = WA.S.button_OptionsOverAsset;
		downTex = WA.S.button_OptionsDownAsset;
		soundOver = WA.S.overMainMenuLoop1Asset;
		soundDown = WA.S.buttonPress1Asset;
        guiTexture.texture = normalTex;
    }

    protected override bool HandleMouseDown(EventData eventData)
    {
        return base.HandleMouseDown(eventData);
    }
}

public class QuitButton : ButtonWindow
{
    private ShellFrame shellFrameParent;

    public QuitButton(int x, int y, ShellFrame _parent) :
        base(x, y, GB.buttonW, GB.buttonH, "Quit Button")
    {
        // Stored so the handlers below can reach the frame directly, instead of casting the
        // inherited parent field that AddChild fills in later.
        shellFrameParent = _parent;
        normalTex = WA.S.button_QuitAsset;
		overTex = WA.S.button_QuitOverAsset;
		downTex = WA.S.button_QuitDownAsset;
		soundOver = WA.S.overMainMenuLoop2Asset;
		soundDown = WA.S.buttonPress1Asset;
        guiTexture.texture = normalTex;
    }

    protected override bool HandleMouseDown(EventData eventData)
    {
        // Child 3 makes the frame close whatever dialog is open, or open the quit dialog if none
        // is, so repeated clicks toggle it. This handler returns true whatever the base handler
        // reports.
        shellFrameParent.ChildCallback(3, 1);
        base.HandleMouseDown(eventData);
        return true;
    }

    protected override bool HandleKeyControl(EventData eventData)
    {
        // Escape goes through the same toggle as a click and is consumed here.
        if (eventData.key == "escape")
        {
            shellFrameParent.ChildCallback(3, 0);
            return true;
        }
        return base.HandleMouseDown(eventData);
    }
}
