/*
 * Renders a top-down shadow map of a set of target objects and projects it back onto the scene
 * below them. Start creates a child holding a Camera, a Projector and the helper. The camera
 * renders only layer 13 into a white-cleared texture, which Update creates and hands to the
 * projector as its cookie. Each frame, OrientToEncloseTarget fits both camera and projector over
 * the targets. Unity sends OnPreRender and OnPostRender only to scripts on the camera's own
 * GameObject, so the helper forwards them to the parent script, which sets each target's
 * _NewShadowFactor to 0 and back to 1 around the shadow render.
 */
using UnityEngine;
[AddComponentMenu("")]
public class BlockTopShadowHelper_script : MonoBehaviour {
   void OnPreRender() {
      BlockTopShadow_script p =  (BlockTopShadow_script) ( transform.parent.GetComponent(typeof(BlockTopShadow_script)) );
      p.OnPreRender();
   }

   void OnPostRender() {
      BlockTopShadow_script p =  (BlockTopShadow_script) ( transform.parent.GetComponent(typeof(BlockTopShadow_script)) );
      p.OnPostRender();
   }   
} // end BlockTopShadowHelper_script

public class BlockTopShadow_script : MonoBehaviour {

   private RenderTexture shadowmap ;
   
   private GameObject child;
   
   private Camera shadowCam;
   private Projector shadowProj;
   
   private int targetLayer;

   private bool isUpperFloor;
   private bool isUpperFloor2;

   public GameObject[] targets ;

        ///////////   VARS   //////////////////////////////////////////////////////////////////////

   protected    bool isblob;

   private Material projectorMaterial = new Material(projectorMatString) ;
   
      static private string projectorMatString =
      "\tShader \"Hidden/ShadowProjectorMultiply\" { \n" +
      "\tProperties {\n" +
      "\t\t_ShadowTex (\"Cookie\", 2D) = \"white\" { TexGen ObjectLinear }\n" +
      "\t\t_ShadowColor (\"Shadow Color\", Color) = (1, 1, 1, 0)\n" +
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

   
///////////   FUNC   //////////////////////////////////////////////////////////////////////

   public void AddGO(GameObject go){
      // Grows targets by one: the existing entries are copied into an array one longer and go is
      // appended at the end. targets must already be non-null, and a duplicate go is simply added
      // twice.
      GameObject[] oldArray = new GameObject[targets.Length+1];
      for(int i=0;i<targets.Length;i++){
         oldArray[i]= targets[i];
      }
      oldArray[targets.Length]= go;
      targets= oldArray;
   }
   
///////////   OVERRIDES   //////////////////////////////////////////////////////////////////////

   public void Start() {
      // camera
      targetLayer = 13;
       
      child = new GameObject("ChildCamProjector");
      
      shadowCam =  (Camera) (child.AddComponent("Camera")) ;
      shadowProj =  (Projector) (child.AddComponent("Projector")) ;
      child.AddComponent("BlockTopShadowHelper_script");
      
      shadowCam.clearFlags = CameraClearFlags.Color;
      shadowCam.backgroundColor = Color.white;
      // Only layer 13 is drawn into the shadow map, against a white background, so objects on any
      // other layer cast no shadow here.
      shadowCam.cullingMask = (1<<targetLayer) ;
      shadowCam.isOrthoGraphic = true;
      
      shadowProj.isOrthoGraphic = true;
      float pAspect = (float)Screen.width/(float)Screen.height;
      shadowProj.aspectRatio = pAspect;
      // The projector skips the shadow layer itself, two fixed bit masks and layers 8 and 14, so
      // none of those receive the shadow.
      shadowProj.ignoreLayers = 1 << targetLayer | 2048 | 4096 | ( 1<<8)  | ( 1<<14);//halloffame too!
      shadowProj.material = projectorMaterial;

      // orient the camera toward the target (we need to rebind its rotation)
      
      child.transform.parent = transform;
      child.transform.localPosition = Vector3.zero;
      child.transform.localRotation = Quaternion.identity;

      isUpperFloor = false;
      
      // offset for upper lighting
      if(isUpperFloor) {
         child.transform.position = GameObject.Find("TorchLocator7").transform.position + new Vector3(0,1,0);
      }
      
      // rotate the camera to the intended viewing angle
      if(!isUpperFloor) {
         // Rotating 90 degrees about X turns the child's forward axis straight down.
         child.transform.Rotate(new Vector3(90, 0, 0));
      }
      
      // The child is left inactive after Start; Update switches it back on every frame.
      child.active = false;
            
      // blocks on upper floor are too bright, adding ability to control this    
      isUpperFloor2 = false;
      // Only a GameObject with exactly this name gets the darker 0.25 grey shadow colour in
      // Update.
      if(name == "BlocksTopLight_UpperFloor"){ 
         isUpperFloor2  = true;
      }
   }

   public void Update() {
      if(GB.noUpdate) {return;}

      child.active = true;
      if (!shadowmap) {
         // The 512x512 texture with a 16-bit depth buffer is made once, on the first Update, and
         // then serves as both the camera target and the projector cookie.
         shadowmap = new RenderTexture(512,512,16);
         shadowmap.isPowerOfTwo=true;
         shadowCam.targetTexture = shadowmap;         
         projectorMaterial.SetTexture("_ShadowTex", shadowmap);
      }

      OrientToEncloseTarget();
      
      if(isUpperFloor2) {
         shadowProj.material.SetColor("_ShadowColor", new Color(0.25f,0.25f,0.25f,0.0f));
      }
      else {
         // The colour is added to the cookie before the multiply blend. A white texel (nothing
         // above) stays white and leaves the surface alone, while a black one becomes 0.5 grey and
         // halves the brightness, or quarters it with 0.25.
         shadowProj.material.SetColor("_ShadowColor", new Color(0.5f,0.5f,0.5f,0.0f));
      }
   }
        

   public void OnDisable() { // not used because we want the shadow to still be there
   }

   public void OnPreRender() {
      foreach(GameObject target in targets) {
         // Runs only while the child camera renders the shadow map, called through the helper.
         target.renderer.material.SetFloat("_NewShadowFactor", 0.0f);
      }
   }

   public void OnPostRender() {
      foreach(GameObject target in targets) {
         target.renderer.material.SetFloat("_NewShadowFactor", 1.0f);
      }
   }
   
   void OrientToEncloseTarget() {
      if(targets.Length==0){
         return;
      }
      // The box starts from the first target's bounds and then grows only to include each further
      // target's center. To compensate, maxExtents (the largest half-size on any axis among those
      // further targets) is added as padding. Example: first bounds at the origin with extents 1,
      // second center (4,0,0) with extents (2,1,1); b spans x from -1 to 4, center (1.5,0,0),
      // extents.x 2.5, so the size is 2.5+2 = 4.5.
      Bounds b = targets[0].renderer.bounds;
      float maxExtents = 0;
      for(int i=1;i<targets.Length;i++){
         Bounds b2 = targets[i].renderer.bounds;
         b.Encapsulate(b2.center);
         
         if(b2.extents.x > maxExtents){
            maxExtents = b2.extents.x;
         }
         
         if(b2.extents.y > maxExtents){
            maxExtents = b2.extents.y;
         }
                  
         if(b2.extents.z > maxExtents){
            maxExtents = b2.extents.z;
         }                  
      }
      Vector3 center = b.center;
      
      float shadowOrthoSize = b.extents.x;
      if(b.extents.z > shadowOrthoSize) { shadowOrthoSize = b.extents.z; }
      
      shadowOrthoSize += maxExtents;

      if(!isUpperFloor) {
         // The child sits one unit above the top of the box. The camera clip planes therefore span
         // cameraOff minus and plus the ortho size (2 ± 4.5 in the example), and the projector
         // reaches 10 units below its start.
         child.transform.position = (center + new Vector3(0,( b.extents.y)+1,0));              
      }
      // when isUpperFloor we're using the same camera pos but we need to look at it
      float cameraOff = ( b.extents.y)+1;
      if(isUpperFloor) {
         child.transform.LookAt(center);
         cameraOff = (center-child.transform.position).magnitude;
      }

      shadowCam.orthographicSize = shadowOrthoSize;
      shadowCam.nearClipPlane = cameraOff-shadowOrthoSize;
      shadowCam.farClipPlane =  cameraOff+shadowOrthoSize;
  
      shadowProj.orthoGraphicSize = shadowOrthoSize;
      shadowProj.nearClipPlane = cameraOff;
      shadowProj.farClipPlane = cameraOff+10;
   }
} // end BlockTopShadow_script
