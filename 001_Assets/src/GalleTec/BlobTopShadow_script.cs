/*
 * Projects a soft blob shadow onto whatever lies below a target object. Start builds a child
 * GameObject that carries an orthographic Projector, using a material compiled from
 * projectorMatBlobString with blobShadow as its cookie. Each Update moves this object hoverHeight
 * above the target and copies the target's rotation. It then turns the child projector toward the
 * target's renderer bounds center, or toward a point 1.5 units above the target when it has no
 * renderer.
 */
using UnityEngine;

public class BlobTopShadow_script : MonoBehaviour {
   
   public GameObject target;
   public Texture2D blobShadow;

   // tweaking vars
   public float castingDistance = 10.0f;
   public float hoverHeight     =  3.0f;
   public float shadowSize      =  1.0f;
   public int   textureSize     = 32;

   private GameObject child;
   
   private Projector shadowProj;
   
   /// <summary>
   /// Each instance compiles its own material from the shader text below, so texture and colour
   /// changes touch only this shadow.
   /// </summary>
   private Material projectorBlobMaterial = new Material(projectorMatBlobString) ;
   
      /// <summary>
      /// The pass multiplies the colour already drawn by the cookie plus _ShadowColor (Blend
      /// DstColor Zero, combine texture + constant). With the 0.5 grey set in Start, a black cookie
      /// texel halves the surface brightness and a white one leaves it unchanged.
      /// </summary>
      static private string projectorMatBlobString =
      "\tShader \"Hidden/ShadowBlob\" { \n" +
      "\tProperties {\n" +
      "\t\t_ShadowTex (\"Cookie\", 2D) = \"white\" { TexGen ObjectLinear }\n" +
      "\t\t_ShadowColor (\"Shadow Color\", Color) = (1, 1, 1, 0)\n" +
      "\t\t_FalloffTex (\"FallOff\", 2D) = \"white\" { TexGen ObjectLinear\t}\n" +
      "\t}\n" +
      "\tSubshader {\n" +
      "\t\tPass {\n" +
      "\t\t\tZWrite off\n" +
      "\n" +
      "\t\t\tFog { Color (1, 1, 1) } // orig\n" +
      "\t\t\tAlphaTest Greater 0 // orig\n" +
      "\t\t\tColorMask RGB\n" +
      "\t\t\tBlend DstColor Zero // orig\n" +
      "\t\t\tSetTexture [_ShadowTex] {\n" +
      "\t\t\t\tconstantColor [_ShadowColor]\n" +
      "\t\t\t\tcombine texture + constant\n" +
      "\t\t\t\tMatrix [_Projector]\n" +
      "\t\t\t}\n" +
      "\t\t}\n" +
      "\t}\n" +
      "}";
   
///////////   OVERRIDES   //////////////////////////////////////////////////////////////////////

   void Start() {
      if(target == null) {
         GB.Err(1, "no target set for blob shadow");
      }

      // create the projector
      child = new GameObject("ChildProjector");

      shadowProj =  (Projector) (child.AddComponent("Projector")) ;
      shadowProj.isOrthoGraphic = true;
      // The target's own layer is excluded, together with two fixed bit masks, so the shadow is
      // never projected back onto the target itself.
      shadowProj.ignoreLayers = 1 << target.layer | 2048 | 4096;
      shadowProj.material = projectorBlobMaterial;

      projectorBlobMaterial.SetTexture("_ShadowTex", blobShadow);

      child.transform.parent        = transform;
      child.transform.localPosition = Vector3.zero;
      child.transform.localRotation = Quaternion.identity;
      
      shadowProj.material.SetColor("_ShadowColor", new Color(0.5f,0.5f,0.5f,0.0f));
      
      shadowProj.material = projectorBlobMaterial;
      // orthoGraphicSize is a half-height, so the default shadowSize of 1 gives a projection 1
      // unit across.
      shadowProj.orthoGraphicSize = shadowSize / 2;     
   }


   void Update() {
      if(GB.noUpdate) {return;}

      // keep focus on the target
      transform.position  = target.transform.position + new Vector3(0,hoverHeight,0);
      transform.rotation  = target.transform.rotation;

      OrientToEncloseTarget();            
   }
   
   // find the source bounding box, and enclose it in view with a box a little bigger than said box

   void OrientToEncloseTarget() {
      Vector3 center = target.transform.position + new Vector3(0,1.5f,0);
      float extents = 2;
     
      if(target.renderer) {
         Bounds b = target.renderer.bounds;
         center = b.center;
         extents = b.extents.magnitude / 2;  
      }         
     
      extents *= 1.05f;
      
      child.transform.LookAt(center);
   }
}
