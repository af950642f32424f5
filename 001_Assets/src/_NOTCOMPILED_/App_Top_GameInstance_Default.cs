/// <summary>
/// GameInstance_Default overrides the progress getters to return 0 and reports retention as true.
/// It inherits every display and sound default.
/// </summary>
public class App_Top_GameInstance_Default
{
}

class GameInstance_Default : GameInstance
{
    public GameInstance_Default() { }
    public override int GetHighestWorldVisited() { return 0;}
    public override int GetCurrentWorld() { return 0;}
    public override int GetCurrentBasket() { return 0;}
    public override int GetCurrentTimezer() { return 0;}

    public override bool GetInRetention() { return true;}
}
