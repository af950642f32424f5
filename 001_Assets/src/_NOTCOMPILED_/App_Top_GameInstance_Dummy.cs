/// <summary>
/// GameInstance_Dummy returns world 1, basket 0 and timezer 2, with retention true. It keeps the
/// base display and sound defaults.
/// </summary>
public class App_Top_GameInstance_Dummy
{
}

class GameInstance_Dummy : GameInstance
{
    public GameInstance_Dummy() { }
    public override int GetHighestWorldVisited() { return 1;}
    public override int GetCurrentWorld() { return 1;}
    public override int GetCurrentBasket() { return 0;}
    public override int GetCurrentTimezer() { return 2;}

    public override bool GetInRetention() { return true;}
}
