using UnityEngine;

// The screen that covers the game while GameExecutor loads the next stretch: once it has been drawn, the game may
// load; once the game has loaded, it goes. DoFrame returns true when it has gone.
class LoadingScreen : InGameGUIBase
{
    protected LoadingScreenComm comm;

    public LoadingScreen(LoadingScreenComm _comm)
    {
        _LoadingScreen(_comm);
    }

    public override bool DoFrame()
    {
        return _DoFrame();
    }

    protected void _LoadingScreen(LoadingScreenComm _comm)
    {
        comm = _comm;
    }

    protected bool _DoFrame()
    {
        if (comm.readyToLoad && comm.doneLoading)
        {
            comm.doneWithScreen = true;
            return true;
        }

        TAG.OnSolidScreen(Color.black);
        FontManager.DrawText("Loading...", Screen.width/2, Screen.height/2, 24, 0, Color.white, 1.0f);

        // The screen is up: the game may load behind it
        comm.readyToLoad = true;

        return false;
    }
}
