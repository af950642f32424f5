// What GameExecutor and its LoadingScreen tell each other: the screen covers the game (readyToLoad), the game has
// loaded behind it (doneLoading), the screen has gone (doneWithScreen).
class LoadingScreenComm
{
    public bool readyToLoad;
    public bool doneLoading;
    public bool doneWithScreen;

    public LoadingScreenComm()
    {
        readyToLoad = false;
        doneLoading = false;
        doneWithScreen = false;
    }
}
