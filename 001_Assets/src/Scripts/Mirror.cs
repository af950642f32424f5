using UnityEngine;

/// <summary>
/// Draws a reflection on a plane. Start gives a child object a camera and a projector that exclude
/// the mirror's layer and applies the stored enabled state. LateUpdate creates the render texture
/// the camera fills and the projector casts. PositionMirrorCamera places the camera at the main eye
/// reflected through the plane and sizes both to the plane's bounds. The enabled flag, camera and
/// projector are static, so all instances share the ones made by the last Start.
/// </summary>
public class Mirror_script : MonoBehaviour {
    private RenderTexture mirrorMap;
	private int textureSize = 1024;

	private static string projectorMatString = "	Shader \"Hidden/ShadowProjectorMultiply\" { \n	Properties {\n		_MirrorTex (\"Cookie\", 2D) = \"white\" { TexGen ObjectLinear }\n		_FalloffTex (\"FallOff\", 2D) = \"white\" { TexGen ObjectLinear	}\n	}\n	Subshader {\n		Pass {\n			ZWrite off\n//			Offset -1, -1\n\n			Fog { Color (1, 1, 1) } // orig\n//			AlphaTest Greater 0 // orig\n			ColorMask RGB\n//			Blend DstColor Zero // orig\n			Blend One One\n			SetTexture [_MirrorTex] {\n				combine texture\n				Matrix [_Projector]\n			}\n		}\n	}\n}";
    /// <summary>
    /// The shader blends additively (One One) on top of the surface, so the black clear colour adds
    /// nothing.
    /// </summary>
    private Material projectorMaterial = new Material( projectorMatString );
	
    public GameObject MirrorObject;
    private GameObject target;
    private GameObject child;
    private static Camera mirrorCam;
    private static Projector mirrorProj;
    private int savedPixelLightCount;
    private int targetLayer;

	/// <summary>
	/// Can be set before Start runs; Start applies it once the camera exists.
	/// </summary>
	private static bool mirrorEnabled;
	
	public static bool IsMirrorEnabled()
	{
		return mirrorEnabled;
	}
	public static void EnableMirror()
	{
		mirrorEnabled = true;
		if (mirrorCam != null) {
			mirrorCam.enabled = true;
			mirrorProj.enabled = true;
		}
	}
	public static void DisableMirror()
	{
		mirrorEnabled = false;
		if (mirrorCam != null) {
			mirrorCam.enabled = false;
			mirrorProj.enabled = false;
		}
	}

    void Start() {
        target = MirrorObject;

		if (!target) GB.Err(2, "cannot find mirror GameObject");

        if (!target) return;

        targetLayer = target.layer;
        if( targetLayer == 0 ) Debug.Log("Warning: target object should use a separate layer");

        child = new GameObject( "ChildCamProjector" );

        // Requires Start to have run with a target before PositionMirrorCamera is used.
        mirrorCam = (Camera)child.AddComponent("Camera");
        mirrorProj = (Projector)child.AddComponent("Projector");

        mirrorCam.clearFlags = CameraClearFlags.SolidColor;
		mirrorCam.backgroundColor = Color.black;
        // The camera renders everything except the mirror layer, and the projector uses the same
        // mask, so it lands only on that layer.
        mirrorCam.cullingMask = ~( 1 << targetLayer );
        mirrorCam.fieldOfView = Camera.main.fieldOfView;
        mirrorCam.isOrthoGraphic = false;
        mirrorCam.rect = new Rect( 0, 0, 1, 1 );
        mirrorCam.farClipPlane = 20f; //far clip plane will be set every frame later on

        mirrorProj.isOrthoGraphic = false;
        mirrorProj.aspectRatio = Camera.main.aspect;
        mirrorProj.ignoreLayers = ~( 1 << targetLayer );
        mirrorProj.material = projectorMaterial;

        child.transform.parent = this.transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
		
		if (mirrorEnabled) {
			EnableMirror();
		}
		else {
			DisableMirror();
		}
    }

    void LateUpdate() {
        if( !target ) return;

        //Texture is lazy-initialized so that we can decide size based on inspector
        if( !mirrorMap ) {
            // The texture is 1024x1024 with a 16-bit depth buffer.
            mirrorMap = new RenderTexture( textureSize, textureSize, 16 );
			mirrorMap.isPowerOfTwo = true;
			mirrorCam.targetTexture = mirrorMap;
            mirrorProj.material.SetTexture( "_MirrorTex", mirrorMap );
        }
    }

    void OnDisable() {
    }

    public void OnPreRender() {
    }

    public void OnPostRender() {
    }

    public void PositionMirrorCamera() {
        //Render mirror texture
        if (!mirrorCam.enabled) return;

        Vector3 targetNormal = target.transform.TransformDirection(Vector3.up);
        Vector3 eyeDisplacement = Camera.main.transform.position - target.transform.position;

        Vector3 eyeTMP = Vector3.Cross(eyeDisplacement, targetNormal);
        Vector3 eyeOrtho = eyeTMP.normalized;
        Vector3 groundTangent = Vector3.Cross(targetNormal, eyeOrtho);
        Vector3 normalTangent = groundTangent.normalized;
        // The component of the eye offset along the in-plane tangent is kept and the normal part
        // is negated, which reflects the eye through the plane. If the eye lies straight above,
        // the tangent becomes zero and the result is simply the negated offset, still a correct
        // reflection.
        Vector3 invertedEyeDisplacement = normalTangent * Vector3.Dot(normalTangent, eyeDisplacement) * 2f - eyeDisplacement;

        child.transform.position = target.transform.position + invertedEyeDisplacement;
        Bounds pb = target.renderer.bounds; 
		Vector3 center = pb.center;
        child.transform.LookAt(center);

        // The near plane sits at the nearest plane corner, so geometry between the camera and the
        // mirror is clipped away.
        mirrorCam.nearClipPlane = GetMirrorCornerDistance(child.transform.position);
        mirrorCam.farClipPlane = Camera.main.farClipPlane; 

		float radius = pb.extents.magnitude;
        float mirrorCamDistanceToCenter = (center - child.transform.position).magnitude;
        // The projector range spans the bounds sphere around the center, with near held at 0.1 or
        // more.
        mirrorProj.nearClipPlane = Mathf.Max(mirrorCamDistanceToCenter - radius, 0.1f);
        mirrorProj.farClipPlane = mirrorCamDistanceToCenter + radius;
        mirrorProj.material.SetTexture("_MirrorTex", mirrorMap);

		// The field of view is three times the angle the bounds radius subtends; radius 5 at
		// distance 10 gives 26.57 x 3 ≈ 79.7 degrees. Camera and projector share the same field of
		// view and aspect 1, so the projected image lines up.
		float fov = Mathf.Atan2(radius, mirrorCamDistanceToCenter) * Mathf.Rad2Deg * 3.0f;

      mirrorCam.fieldOfView = fov;
      mirrorCam.aspect = 1;
      mirrorProj.fieldOfView = fov;
		mirrorProj.aspectRatio = 1;
    }
	
	private float GetMirrorCornerDistance(Vector3 mirrorCamPosition)
	{
			// The mesh is taken as an 11x11 vertex grid, so its corners are vertices 0, 10, 110
			// and 120.
			int verticesInCol = 11;
			int verticesInRow = 11;
			int vertexIndex;

		Mesh m = ((MeshFilter)target.GetComponent(typeof(MeshFilter))).mesh;		

		vertexIndex = 0;
		Vector3 topLeft = m.vertices[vertexIndex];

		vertexIndex = verticesInCol - 1;
		Vector3 topRight = m.vertices[vertexIndex];

		vertexIndex = (verticesInRow-1) * verticesInCol;
		Vector3 bottomLeft = m.vertices[vertexIndex];

		vertexIndex = ((verticesInRow - 1) * verticesInCol) + verticesInCol - 1;
		Vector3 bottomRight = m.vertices[vertexIndex];

		topLeft = target.transform.TransformPoint(topLeft);
		topRight = target.transform.TransformPoint(topRight);
		bottomLeft = target.transform.TransformPoint(bottomLeft);
		bottomRight = target.transform.TransformPoint(bottomRight);

		float topLeftDist = (mirrorCamPosition - topLeft).magnitude;
		float topRightDist = (mirrorCamPosition - topRight).magnitude;
		float bottomLeftDist = (mirrorCamPosition - bottomLeft).magnitude;
		float bottomRightDist = (mirrorCamPosition - bottomRight).magnitude;
		float nearestDist = Mathf.Min(Mathf.Min(topLeftDist, topRightDist), Mathf.Min(bottomLeftDist, bottomRightDist));
		
		return nearestDist;
	}
}
