/// <summary>
/// GameInstance gives virtual getters that return fixed defaults and setters that do nothing, for
/// subclasses to override. The defaults are 640x480, full screen, volume 1, brightness 0, highest
/// world 0 and -1 for the current world, basket and timezer. On the base, a setter followed by a
/// getter still returns the default. GameInstanceOld has only an empty constructor.
/// </summary>
public class App_Top_GameInstance
{
}

class GameInstance
{
    public GameInstance()
    {
    }  

    public virtual int GetResX() { return 640;}
    public virtual int GetResY() { return 480;}
    public virtual bool GetIsFullScreen() { return true;}
    public virtual bool GetIsWideMonitor() { return false;}
    public virtual bool GetIsEasyCamera() { return true;}
    public virtual float GetVolume() { return 1.0f;}
    public virtual float GetBrightness() { return 0.0f;}

    public virtual void SetResX(int x) {}
    public virtual void SetResY(int y) {}
    public virtual void SetIsFullScreen(bool fullscreen) {}
    public virtual void SetIsWideMonitor(bool wideMonitor) {}
    public virtual void SetIsEasyCamera(bool easyCamera) {}
    public virtual void SetVolume(float volume) {}
    public virtual void SetBrightness(float brightness) {}

    public virtual int GetHighestWorldVisited() { return 0;}

    public virtual int GetCurrentWorld() { return -1;}
    public virtual int GetCurrentBasket() { return -1;}
    public virtual int GetCurrentTimezer() { return -1;}

    public virtual bool GetInRetention() { return false;}
    public virtual void SetReachedCheckpoint() {}
}

class GameInstanceOld
{
    public GameInstanceOld()
    {
    }  
}
