/*
 * Casts a dynamic shadow of bossWrapper from this object's position. Start creates a child holding
 * a Camera, a Projector and BossTopShadowHelper_script, which forwards the child camera's
 * OnPreRender and OnPostRender to this script. The camera renders only the boss's layer into a
 * 256x256 texture, which becomes the projector's cookie. Each Update aims the child at the boss,
 * fits both clip ranges around it and reapplies the grey shadow colour. Around each shadow render,
 * the global _BossShadowFactor is set to 0 and then back to 1.
 */
using UnityEngine;
[AddComponentMenu("")]
public class BossTopShadowHelper_script : MonoBehaviour {
   void OnPreRender() {
      BossTopShadow_script p =  (BossTopShadow_script) ( transform.parent.GetComponent(typeof(BossTopShadow_script)) );
      p.OnPreRender();
   }

   void OnPostRender() {
      BossTopShadow_script p =  (BossTopShadow_script) ( transform.parent.GetComponent(typeof(BossTopShadow_script)) );
      p.OnPostRender();
   }   
} // end BossTopShadowHelper_script

public class BossTopShadow_script : MonoBehaviour {

        ///////////   VARS   //////////////////////////////////////////////////////////////////////

   public float castingDistance = 10.0f;
   
   private Material scratchTmpMaterial = null;

   private RenderTexture shadowmap;
   
   private GameObject target;
   private GameObject child;
   
   private Camera shadowCam;
   private Projector shadowProj;
   
   private int savedPixelLightCount;
   private int targetLayer;
   
   private int textureSize = 256;

   public GameObject bossWrapper;

   private Material projectorMaterial = new Material(projectorMatString) ;
      static private string projectorMatString =
      "\tShader \"Hidden/ShadowProjectorMultiply\" { \n" +
      "\tProperties {\n" +
      "\t\t_ShadowTex (\"Cookie\", 2D) = \"white\" { TexGen ObjectLinear }\n" +
      "\t\t_ShadowColor (\"Shadow Color\", Color) = (1, 1, 1, 1)\n" +
      "\t\t_FalloffTex (\"FallOff\", 2D) = \"white\" { TexGen ObjectLinear\t}\n" +
      "\t}\n" +
      "\tSubshader {\n" +
      "\t\tPass {\n" +
      "\t\t\tZWrite off\n" +
      "//\t\t\tOffset -1, -1\n" +
      "\n" +
      "\t\t\tFog { Color (1, 1, 1) } // orig\n" +
      "//\t\t\tFog { Color (0, 0, 0) }\n" +
      "\t\t\tAlphaTest Greater 0 // orig\n" +
      "\t\t\tColorMask RGB\n" +
      "\t\t\tBlend DstColor Zero // orig\n" +
      "//\t\t\tBlend DstColor SrcAlpha\n" +
      "\t\t\tSetTexture [_ShadowTex] {\n" +
      "//\t\t\t\tcombine texture, texture\n" +
      "//\t\t\t\tcombine texture, ONE - texture // orig\n" +
      "//\t\t\t\tconstantColor (.75, .75, .75, 0)\n" +
      "\t\t\t\tconstantColor [_ShadowColor]\n" +
      "\t\t\t\tcombine texture + constant\n" +
      "\t\t\t\tMatrix [_Projector]\n" +
      "\t\t\t}\n" +
      "//\t\t\tSetTexture [_FalloffTex] {\n" +
      "//\t\t\t\tconstantColor (1,1,1,0)\n" +
      "//\t\t\t\tcombine previous lerp (texture) constant\n" +
      "//\t\t\t\tMatrix [_ProjectorClip]\n" +
      "//\t\t\t}\n" +
      "\t\t}\n" +
      "\t}\n" +
      "}";
   
///////////   OVERRIDES   //////////////////////////////////////////////////////////////////////

   void Start() {
      target = bossWrapper;
      
      // camera
      
      targetLayer = target.layer;
       
      child = new GameObject("ChildCamProjector");
      
      shadowCam =  (Camera) (child.AddComponent("Camera")) ;
      shadowProj =  (Projector) (child.AddComponent("Projector")) ;

      child.AddComponent("BossTopShadowHelper_script");
      
      shadowCam.clearFlags = CameraClearFlags.Color;
      shadowCam.backgroundColor = Color.white;
      shadowCam.cullingMask = (1<<targetLayer) ;
      shadowCam.isOrthoGraphic = true;
      
      shadowProj.isOrthoGraphic = true;
      // The boss's own layer and two fixed bit masks are excluded, so the boss does not receive
      // its own shadow.
      shadowProj.ignoreLayers = 1 << targetLayer | 2048 | 4096 ;
      shadowProj.material = projectorMaterial;

      // orient the camera toward the target (we need to rebind its rotation)
      
      child.transform.parent = transform;
      child.transform.localPosition = Vector3.zero;
      child.transform.localRotation = Quaternion.identity;

      // create the shadow map texture
      shadowmap = new RenderTexture(textureSize,textureSize,16);
      shadowmap.isPowerOfTwo=true;
      // Clamp wrapping keeps the cookie from repeating past the edges of the projected area.
      shadowmap.wrapMode = TextureWrapMode.Clamp;
      shadowCam.targetTexture = shadowmap;
      
      projectorMaterial.SetTexture("_ShadowTex", shadowmap);
   }

   void Update() {
      if(GB.noUpdate) {return;}

      OrientToEncloseTarget();
      
      // Alpha 0 here replaces the shader's default alpha of 1. The grey is added to the cookie
      // before the multiply blend, so shadowed texels darken the surface to half its brightness.
      shadowProj.material.SetColor("_ShadowColor", new Color(0.5f,0.5f,0.5f,0.0f));
      shadowProj.material = projectorMaterial;
   }
        

   void OnDisable() { // not used because we want the shadow to still be there
   }
   
   public void OnPreRender() {
      // Because this value is global, it reaches every material that reads _BossShadowFactor, but
      // only while the shadow camera renders.
      Shader.SetGlobalFloat("_BossShadowFactor", 0.0f);
   }

   public void OnPostRender() {
      Shader.SetGlobalFloat("_BossShadowFactor", 1.0f);
   }
   
   void OrientToEncloseTarget() {
      Vector3 center = target.transform.position + new Vector3(0,1.5f,0);
      
      // Ortho size is a half-height: 10 covers a 20-unit square around the boss, and in world 2 it
      // narrows to 3.
      float shadowOrthoSize = 10.0f;
      // special case for the final boss
      if(FileIO_script.GetCurrentWorld() == 2) {
         shadowOrthoSize = 3.0f;
      }
      
      // The distance is measured from the child's position, which LookAt does not move. Example: a
      // boss 12 units away with size 10 gives camera near 2 and far 22, and the projector covers
      // 12 to 22 with the default castingDistance of 10.
      float cameraOff = (center - child.transform.position).magnitude;
      child.transform.LookAt(center);
      
      shadowCam.orthographicSize = shadowOrthoSize;
      shadowCam.nearClipPlane = cameraOff-shadowOrthoSize;
      shadowCam.farClipPlane =  cameraOff+shadowOrthoSize; 
  
      shadowProj.orthoGraphicSize = shadowOrthoSize;
      shadowProj.nearClipPlane = cameraOff;
      shadowProj.farClipPlane = cameraOff + castingDistance;
   }
} // end BossTopShadow_script
