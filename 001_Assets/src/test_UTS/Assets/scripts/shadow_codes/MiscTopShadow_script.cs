/*
 * Renders the parent object into a small render texture with an orthographic camera and projects
 * that image back onto the scene with a multiply-blended projector, which darkens the surfaces the
 * object covers. Start moves the parent hierarchy to layer 13 and creates a child object that
 * holds the camera, the projector and a helper component. Start also feeds the render texture into
 * the projector material. Each Update re-aims the child at the target's bounds and resizes both
 * the camera and the projector to enclose it.
 */
using UnityEngine;

public class MiscTopShadow_script : MonoBehaviour {

  RenderTexture shadowmap;
  
  public GameObject target;
  GameObject child;
  
  Camera shadowCam;
  Projector shadowProj;
  
  int savedPixelLightCount;
  int targetLayer;
  
  public float castingDistance = 10;
  
  public int textureSize = 64;
  
  public float radiusMultiplier = 1.05f;

  static string projectorMatString = @"	Shader ""Hidden/ShadowProjectorMultiply"" { 
	Properties {
		_ShadowTex (""Cookie"", 2D) = ""white"" { TexGen ObjectLinear }
		_ShadowColor (""Shadow Color"", Color) = (1, 1, 1, 0)
		_FalloffTex (""FallOff"", 2D) = ""white"" { TexGen ObjectLinear	}
	}
	Subshader {
		Pass {
			ZWrite off
//			Offset -1, -1

			Fog { Color (1, 1, 1) } // orig
//			Fog { Color (0, 0, 0) }
			AlphaTest Greater 0 // orig
			ColorMask RGB
			Blend DstColor Zero // orig
//			Blend DstColor SrcAlpha
			SetTexture [_ShadowTex] {
//				combine texture, texture
//				combine texture, ONE - texture // orig
//				constantColor (.75, .75, .75, 0)
				constantColor [_ShadowColor]
				combine texture + constant
				Matrix [_Projector]
			}
//			SetTexture [_FalloffTex] {
//				constantColor (1,1,1,0)
//				combine previous lerp (texture) constant
//				Matrix [_ProjectorClip]
//			}
		}
	}
}";

  /// <summary>
  /// Blend DstColor Zero multiplies the scene colour by the shadow texture plus _ShadowColor, so
  /// white texels leave the scene unchanged.
  /// </summary>
  Material projectorMaterial = new Material(projectorMatString);

	// Use this for initialization
	void Start () {
		
		
		// The target is always replaced by the parent, so Start needs a parent transform.
		target = transform.parent.gameObject;
		
		// Layer 13 isolates the target in the camera's culling mask and also keeps the projector
		// off the target itself.
		SetLayerRecursively(target.transform,13);
		
		targetLayer = 13;

		child = new GameObject("ChildCamProjector");
		shadowCam = child.AddComponent("Camera") as Camera;
		shadowProj = child.AddComponent ("Projector") as Projector;

		MiscTopShadowHelper_script obb = child.AddComponent("MiscTopShadowHelper_script") 
				as MiscTopShadowHelper_script;
		obb.shadow = this;
		

		
		shadowCam.clearFlags = CameraClearFlags.SolidColor;
		shadowCam.backgroundColor = Color.white;
		// With a white clear colour and only the target's layer rendered, the texture is white
		// except where the target covers it.
		shadowCam.cullingMask = 1 << targetLayer;
		
		
		shadowCam.isOrthoGraphic = true;
		shadowProj.isOrthoGraphic = true;
		
		shadowProj.ignoreLayers = 1<<targetLayer
					| 1<<11
					;
		shadowProj.material = projectorMaterial;
		
		
		
		child.transform.parent = transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;

		targetRenderer = target.GetComponentInChildren(typeof(Renderer)) as Renderer;
		
		// The texture has a 16-bit depth buffer and is sized from textureSize only here, so later
		// changes to textureSize have no effect.
		shadowmap = new RenderTexture(textureSize,textureSize,16);
		shadowmap.isPowerOfTwo = true;  // maybe not necessary
		
		shadowCam.targetTexture = shadowmap;
		
		projectorMaterial.SetTexture("_ShadowTex",shadowmap);
	}
	
	void SetLayerRecursively(Transform t, int l) {
		t.gameObject.layer = l;
		foreach (Transform child in t) {
			SetLayerRecursively(child,l);
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		if (GB.noUpdate) return;
		
		
		OrientToEncloseTarget();
		// Texture plus 0.5 grey gives 0.5 where the target was drawn black and clamps to 1 where
		// the texture is white, so the shadow halves the scene brightness.
		shadowProj.material.SetColor("_ShadowColor", 
				new Color(0.5f,0.5f,0.5f,0.0f));
	}
	
	

	
	
	
  void OnDisable() {
	}


  public void OnPreCull() {
  }
  
  Renderer targetRenderer;
  
  public void OnPreRender() {
	if (targetRenderer) {
		targetRenderer.material.SetFloat("_ShadowFac",0);
	}
  }
  
  public void OnPostRender() {
	if (targetRenderer) {
		targetRenderer.material.SetFloat("_ShadowFac",1);
	}
  }
  
  
  void OrientToEncloseTarget () {
	
	Vector3 center = target.transform.position;
	// If the root has no renderer, the radius falls back to 2 and the center stays at the
	// transform position.
	float radius = 2;
	if (target.renderer) {
		Bounds b = target.renderer.bounds;
		center = b.center;
		Vector3 extents = b.extents;
		radius = extents.magnitude;
	}
	
	// For example, extents of (1,1,1) give a magnitude of about 1.732, which times 1.05 is about
	// 1.819.
	radius *= radiusMultiplier;
	
	float distanceToTarget = (center-child.transform.position).magnitude;
	
	
	child.transform.LookAt(center);
	
	shadowCam.orthographicSize = radius;
	// The clip range spans the bounding sphere, so a distance of 10 and a radius of 2 give near 8
	// and far 12.
	shadowCam.nearClipPlane = distanceToTarget-radius;
	shadowCam.farClipPlane = distanceToTarget+radius;
	
	
	shadowProj.orthoGraphicSize = radius;
	// The projector starts at the target's center and reaches castingDistance past it, so the
	// shadow falls only beyond the target as seen from the child.
	shadowProj.nearClipPlane = distanceToTarget;
	shadowProj.farClipPlane = distanceToTarget + castingDistance;
  }
}
