/*
 * Cinematic cameras: the base class creates a new Camera that copies the main camera's settings,
 * with a depth one higher so it draws over it. Callers set the public fields, call Start to stamp
 * the start time, then call DoFrame each frame until Finished, and finally Destroy. The Circular
 * subclass orbits a center point and the Hermite subclass follows a path through the locators.
 * Both clamp progress to 0..1, ease it with AcceleratedMotion and then aim at lookAt.
 */
using UnityEngine;

public class Exc_Utils_CinematicCamera
{
    public Exc_Utils_CinematicCamera() { }
}

class TACinematicCamera_Base
{
    public float duration;

    protected Camera camera;
    protected GameObject cameraGameObject;
    protected bool destroyed;
    /// <summary>
    /// Set to -1 until Start runs; Finished and the DoFrame progress are measured from this value.
    /// </summary>
    protected float startTime;

    public TACinematicCamera_Base() { _TACinematicCamera_Base(); }

    public virtual void Start() { _Start(); }
    public virtual void DoFrame() { }

    public bool Finished() { return Time.time - startTime >= duration; }

    public void Destroy() { _Destroy(); }

    public Vector3 GetPosition() { return camera.transform.localPosition; }
    public Quaternion GetRotation() { return camera.transform.localRotation; }

    public void SetPosition(Vector3 pos) { camera.transform.localPosition = pos; }
    public void SetRotation(Quaternion rot) { camera.transform.localRotation = rot; }

    protected void _TACinematicCamera_Base()
    {
        destroyed = false;

        cameraGameObject = new GameObject();
        camera = (Camera)cameraGameObject.AddComponent(typeof(Camera));
        CopyMainCamera();
        // Depth is copied from the main camera, then raised by one.
        camera.depth += 1f;
        startTime = -1;
    }
    protected void _Start()
    {
        startTime = Time.time;
    }

	protected void CopyMainCamera()
	{
        camera.fieldOfView = Camera.main.fieldOfView;
        camera.nearClipPlane = Camera.main.nearClipPlane;
        camera.farClipPlane = Camera.main.farClipPlane;
        camera.orthographicSize = Camera.main.orthographicSize;
        camera.orthographic = Camera.main.orthographic;
        camera.depth = Camera.main.depth;
        camera.aspect = Camera.main.aspect;

        camera.cullingMask = Camera.main.cullingMask;
        camera.backgroundColor = Camera.main.backgroundColor;

        camera.rect = new Rect(Camera.main.rect);
        camera.pixelRect = new Rect(Camera.main.pixelRect);
        camera.targetTexture = null;

        // Forced to Skybox whatever the main camera uses.
        camera.clearFlags = CameraClearFlags.Skybox;
	}

    protected void _Destroy()
    {
        UnityEngine.Object.Destroy(cameraGameObject);
        // Once this is set, the subclasses' DoFrame returns early.
        destroyed = true;
    }
}

class TACinematicCamera_Circular : TACinematicCamera_Base
{
    public Vector3 center;
    public Vector3 lookAt;
    public float radius;
    public float startAngle;
    public float totalAngle;
    public float dY;

    public TACinematicCamera_Circular() { }

    public override void DoFrame() { _DoFrame(); }

    protected void _DoFrame()
    {
        if (destroyed) { return; }

        // Progress is the fraction of duration elapsed, clamped to 0..1.
        float perc = (Time.time - startTime) / duration;
        if (perc < 0) { perc = 0; }
        if (perc > 1) { perc = 1; }

        float a = TAUtils.AcceleratedMotion(perc, 0.25f);

        // Example: startAngle 0, totalAngle 90 and eased a of 0.5 give 45 degrees and half of dY.
        float angle = startAngle + totalAngle * a;
        float yOffset = dY * a;

        Quaternion q1 = Quaternion.AngleAxis(angle, Vector3.up);

        Transform cameraTransform = camera.transform;
        // Vector3.right turned by angle about the up axis, scaled by radius, then lifted by
        // yOffset.
        cameraTransform.position = center + (q1 * Vector3.right).normalized * radius 
            + new Vector3(0, yOffset, 0);
        camera.transform.LookAt(lookAt);
    }
}

class TACinematicCamera_Hermite : TACinematicCamera_Base
{
    public GameObject[] locators;
    public Vector3 lookAt;

    /// <summary>
    /// The locator positions padded with the first and last repeated, so each segment has a
    /// neighbour on both sides for its tangents.
    /// </summary>
    protected Vector3[] locatorsPosition;

    public TACinematicCamera_Hermite() { }

    public override void Start() { _StartHermite(); }
    public override void DoFrame() { _DoFrame(); }

    protected void _StartHermite()
    {
        base.Start();

        // Example: locators A, B, C give [A, A, B, C, C], which has length 5 and 2 segments. Start
        // throws if locators is empty.
        locatorsPosition = new Vector3[locators.Length + 2];
        locatorsPosition[0] = locators[0].transform.position;
        for (int i = 0; i < locators.Length; i++)
        {
            locatorsPosition[i + 1] = locators[i].transform.position;
        }
        locatorsPosition[locators.Length+1] = locators[locators.Length-1].transform.position;
    }
    protected void _DoFrame()
    {
        if (destroyed) { return; }
        // With fewer than two locators there is no segment, so the camera stays where it is.
        if (locators.Length < 2) { return; }

        float perc = (Time.time - startTime) / duration;
        if (perc < 0) { perc = 0; }
        if (perc > 1) { perc = 1; }

        float a = TAUtils.AcceleratedMotion(perc, 0.25f);

        // Keeps a below 1 so the index never passes the last segment.
        if (a + 0.001f >= 1f) { a = 0.999f; }

        // Segment count is the locator count minus 1. Example: with 3 locators segment is 0.5; a =
        // 0.6 gives index 1 and mu = 0.2, so the camera moves between B and C.
        float segment = 1f / (locatorsPosition.Length-3);
        float segmentFloat = a / segment;
        int index = (int)segmentFloat;
        if (index >= locatorsPosition.Length - 3) { index = locatorsPosition.Length-4; }

        float mu = (a - index*segment) / segment;

        if (mu < 0) { mu = 0; }
        if (mu > 1) { mu = 1; }

        camera.transform.position = HermiteInterpolate(
            locatorsPosition[index], locatorsPosition[index+1],
            locatorsPosition[index + 2], locatorsPosition[index + 3], mu);
        camera.transform.LookAt(lookAt);
    }

    protected Vector3 HermiteInterpolate(Vector3 y0, Vector3 y1,
        Vector3 y2, Vector3 y3,
        float mu)
    {
        return HermiteInterpolate(y0, y1, y2, y3, mu, 0, 0);
    }
    /// <summary>
    /// Hermite curve between y1 (mu=0) and y2 (mu=1). The tangents m0 and m1 come from the
    /// neighbouring points.
    /// </summary>
    protected Vector3 HermiteInterpolate(Vector3 y0, Vector3 y1,
        Vector3 y2, Vector3 y3,
        float mu, float tension, float bias)
    {
        float mu2 = mu * mu;
        float mu3 = mu2 * mu;

        // With tension and bias both 0, m0 works out to (y2 - y0)/2, the Catmull-Rom tangent.
        Vector3 m0 = (y1 - y0) * (1 + bias) * (1 - tension) / 2;
        m0 += (y2 - y1) * (1 - bias) * (1 - tension) / 2;

        Vector3 m1 = (y2 - y1) * (1 + bias) * (1 - tension) / 2;
        m1 += (y3 - y2) * (1 - bias) * (1 - tension) / 2;

        float a0 = 2 * mu3 - 3 * mu2 + 1;
        float a1 = mu3 - 2 * mu2 + mu;
        float a2 = mu3 - mu2;
        float a3 = -2 * mu3 + 3 * mu2;

        return (a0 * y1) + (a1 * m0) + (a2 * m1) + (a3 * y2);
    }
}
