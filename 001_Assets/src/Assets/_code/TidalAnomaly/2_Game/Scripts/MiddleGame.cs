using UnityEngine;

// The stretch between the Cell and the end: the dungeon. Its scene carries an Exc_Ctl_DungeonControl on "Control",
// whose torches light Scratch and cast his shadow. Scratch comes in where he left the stretch before.
internal class MiddleGame: LoadableBaseClass
{
    public override void Load(Transform prevEndAnchor)
    {
        _Load(prevEndAnchor);
    }

    public override int DoFrame()
    {
        return _DoFrame();
    }

    public override void DestroyGameObject()
    {
        _DestroyGameObject();
    }

    public override Transform GetStartAnchor()
    {
        return _GetStartAnchor();
    }

    public override Transform GetEndAnchor()
    {
        return _GetEndAnchor();
    }

    public MiddleGame(GameInstance _gameInstance, TACamera _camera, Scratch _scratch)
    {
        _MiddleGame(_gameInstance, _camera, _scratch);
    }

    protected void _MiddleGame(GameInstance _gameInstance, TACamera _camera, Scratch _scratch)
    {
        gameInstance = _gameInstance;
        camera = _camera;
        scratch = _scratch;

        control = null;
        torches = null;
        dungeonGameObject = null;
    }

    protected void _Load(Transform prevEndAnchor)
    {
        startAnchor = prevEndAnchor;
        startPosition = prevEndAnchor.position;     // the anchor goes with its level
        startRotation = prevEndAnchor.rotation;

        TALevel.LoadLevel(G.GameWorldsEnum.DUNGEON);

        firstFrame = true;
    }

    protected void _DestroyGameObject()
    {
        if (dungeonGameObject != null)
        {
            UnityEngine.Object.Destroy(dungeonGameObject);
        }
    }

    protected Transform _GetStartAnchor()
    {
        return startAnchor;
    }

    // The dungeon's control marks no end
    protected Transform _GetEndAnchor()
    {
        return new GameObject().transform;
    }

    protected int _DoFrame()
    {
        if (firstFrame)
        {
            // The level is in now
            firstFrame = false;

            GameObject controlGameObject = GameObject.Find("Control");
            control = (Exc_Ctl_DungeonControl)controlGameObject.GetComponent(typeof(Exc_Ctl_DungeonControl));
            dungeonGameObject = controlGameObject.transform.root.gameObject;

            torches = new DungeonTorches(control, scratch.GetWrapper());

            scratch.SetPosition(startPosition);
            scratch.SetRotation(startRotation);
            scratch.Enable();

            // Scratch is in the dungeon: the stretch behind him can go
            return 1;
        }

        torches.DoFrame();

        return 0;
    }

    protected bool firstFrame;
    protected Exc_Ctl_DungeonControl control;
    protected DungeonTorches torches;

    protected GameInstance gameInstance;
    protected Scratch scratch;
    protected TACamera camera;

    protected Transform startAnchor;
    protected Vector3 startPosition;
    protected Quaternion startRotation;
    protected GameObject dungeonGameObject;
}
