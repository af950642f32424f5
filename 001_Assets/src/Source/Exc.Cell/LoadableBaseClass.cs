using UnityEngine;

// A stretch of the game that GameExecutor loads, runs frame by frame and throws away: CellGame, MiddleGame.
// Each is laid on from the end anchor of the stretch before it.
// DoFrame returns 0 while it runs, 1 once the stretch before it can be destroyed, 2 when it is finished.
internal abstract class LoadableBaseClass
{
    public abstract void Load(Transform prevEndAnchor);

    public abstract int DoFrame();

    public abstract void DestroyGameObject();

    public abstract Transform GetStartAnchor();

    public abstract Transform GetEndAnchor();
}
