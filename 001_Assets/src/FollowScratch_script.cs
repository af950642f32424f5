/*
 * A follow camera that, each LateUpdate unless GB.noUpdate is set, sits CameraHgt above the object
 * named "Scratch", turns toward that object's heading, and casts seven feeler rays in a fan behind
 * it so it can pull in when geometry blocks the view. The final position is feeler 3 scaled by a
 * smoothed lag multiplier. Height and pitch are damped across frames through currentHeight,
 * oldLagDistMultiplier and PreviousVAngle. Awake must run first, because it finds Scratch and the
 * Mirror_script and seeds the static settings.
 */
using UnityEngine;
public class FollowScratch_script : MonoBehaviour {
  static public float InputTiltCurrent;
  static public float InputTiltMin = -45.0f;
  static public float InputTiltMax = 30.0f;
  static public float CameraTilt;
  static public float vFOV = 68f;

  static public float CameraTiltOrig = 10f;
  static public float CameraLagOrig = 7;
  static public float CameraHgtOrig = 4.4f;
  static public float DebugCameraTilt;
  static public float CameraLag, CameraHgt;
  private float rotationHDamping = 8.5f;
  private float rotationVDamping = 10f;
  private float lagDamping = 7f;
  private float heightDamping = 5f;
  private float PreviousVAngle;
  private float oldLagDistMultiplier = 1f;

  static public bool interpolateHeight;
  static public bool fixedCamera;

  public Vector3[] feelers = new Vector3[7];
  private GameObject ScratchObj;
  private float currentHeight = 3f;
  private float currentFeelerLength = 1f;

  private bool raycastHitLastFrame = true;
  
  private Mirror_script mirrorScript;
  static public bool facingPositiveZ;
  
  static public FollowScratch_script followScratch_script;

  protected int portraitMode;
  static public bool updateMirrorCamera;

  public void PositionCamera () {
    PositionCameraArg (true);
  }

  /// <summary>
  /// When interpolate is false, heading, height and height interpolation snap for this call only,
  /// because interpolateHeight is saved in IH and restored at the end.
  /// </summary>
  public void PositionCameraArg(bool interpolate) {
    bool IH = interpolateHeight;
    if (!interpolate) {
      interpolateHeight = false;
    }
    
    Vector3 c;
    var lh = new Vector3(0,CameraHgt,0);
    c = ScratchObj.transform.position + lh;
    if (GB.debugBuild) {
      if (Input.GetKey("page up")) {
        DebugCameraTilt -= 30 * Time.deltaTime;
      }
      if (Input.GetKey("page down")) {
        DebugCameraTilt += 30 * Time.deltaTime;
      }
      if (Input.GetKey("home")) { DebugCameraTilt = CameraTilt; }
    }
    transform.position = c;
    
    float scHV, scH, hAngle;
    scHV = ScratchObj.transform.eulerAngles.y;
    // Heading plus 90 is wrapped into 0 to 360, so 300 becomes 390 and then 30.
    scH = ScratchObj.transform.eulerAngles.y + 90;
    if (scH >= 360) { scH -= 360; }
    hAngle = transform.eulerAngles.y;
    
    if (facingPositiveZ) {
      hAngle = Mathf.LerpAngle (hAngle, scHV, rotationHDamping * Time.deltaTime);
    } else {
      hAngle = Mathf.LerpAngle (hAngle, scH, rotationHDamping * Time.deltaTime);
    }
    // Without interpolation the heading snaps to scH whatever facingPositiveZ says.
    if (!interpolate) { hAngle = scH; }
    
    Quaternion rotation = Quaternion.Euler(0, hAngle, 0);
    transform.rotation = rotation;

    if (FileIO_script.IsCurrentCameraEasy()) {
      FollowScratch_script.InputTiltCurrent = 0f;
    }

    // The input tilt is applied only while the feelers are transformed, and it is undone further
    // down.
    transform.Rotate (new Vector3 (FollowScratch_script.InputTiltCurrent, 0f, 0f)); 
    
    int i;
    for (i = 0; i < 7; i++) {
      // a steps through 45, 90 and on to 315 degrees. The feeler is (-sin a, 0, cos a - 1). For
      // i=3, a is 180 degrees, which gives (0,0,-2), straight back at length 2. For i=0 it gives
      // about (-0.707, 0, -0.293).
      float a = (.7853982f * (i + 1));
      float ca = Mathf.Cos(a);
      float sa = Mathf.Sin(a);
      feelers[i] = new Vector3(-sa, 0, ca)-new Vector3(0, 0, 1);
    
      if (i != 3) {
        feelers[i] = transform.TransformDirection(feelers[i]);
      }
    }
    
    // Feeler 3 alone also gets DebugCameraTilt. Both rotations are then removed, which leaves pure
    // heading.
    transform.Rotate (new Vector3 (DebugCameraTilt, 0, 0));
    feelers[3] = transform.TransformDirection(feelers[3]);
    transform.Rotate (new Vector3 (-DebugCameraTilt, 0, 0));
    transform.Rotate (new Vector3 (-FollowScratch_script.InputTiltCurrent, 0, 0)); 

    // Mathf.Lerp clamps t to 1, so once Time.time exceeds one second this assigns the target
    // directly.
    if (raycastHitLastFrame == false) {
      if (GB.GetGameMode() == GB.GameModeEnum.GM_RUNNING_FWD || GB.GetGameMode() == GB.GameModeEnum.GM_RUNNING_BCK) {
        currentFeelerLength = Mathf.Lerp(currentFeelerLength, 1f, Time.time);
      } else {
        currentFeelerLength = Mathf.Lerp(currentFeelerLength, CameraLag * .5f, Time.time);
      }
    } else {
      currentFeelerLength = Mathf.Lerp (currentFeelerLength, CameraLag * .5f, Time.time);
    }
    
   
    // Feeler 3 always spans CameraLag/2 times its base length of 2. The default CameraLag of 7
    // makes it 7 units long.
    for (i = 0; i < 7; i++) {
      if (i == 3) {
        feelers[i] = feelers[i] * CameraLag * .5f;
      } else if (raycastHitLastFrame == false) {
        feelers[i] = feelers[i] * currentFeelerLength;
      } else {
        feelers[i] = feelers[i] * CameraLag * .5f;
      }
    }
    
    float fl;
    var lag = 1f;
    var maxLag = 1f;
    float newLag;
    RaycastHit hit;
    raycastHitLastFrame = false;
      for (i = 0; i < 7; i++) {
      // Each ray starts 0.5 along its feeler and runs the remaining length. With fixedCamera set,
      // no hit counts. fl is the hit distance over the full length, so a hit at 3 on a 7-unit
      // feeler gives about 0.43.
      if (Physics.Raycast (c + feelers[i].normalized * 0.5f, feelers[i], out hit, feelers[i].magnitude - 0.5f) && fixedCamera == false) {
        fl = hit.distance / feelers[i].magnitude;
        if (fl < lag) {
          lag = fl;
        }
        if (i == 3) { maxLag = fl * .99f; }
        raycastHitLastFrame = true;
      }
    }
    
    // While jumping, the multiplier holds. Otherwise it is damped toward the smallest hit fraction
    // and capped at 99% of feeler 3's hit. The cap stays 1 if feeler 3 missed.
    if (GB.GetGameMode() == GB.GameModeEnum.GM_JUMPING) {
      newLag = oldLagDistMultiplier;
    } else {
      newLag = Mathf.Lerp(oldLagDistMultiplier, lag, lagDamping * Time.deltaTime);
      
      if (newLag > maxLag) { newLag = maxLag; }
    }
    
    for (i = 0; i < 7; i++) {
      feelers[i] = feelers[i] * newLag;
    }
    var pos = c + feelers[3];
    var desiredHeight = pos.y;
    
    // While jumping, the height is held unless interpolation is off.
    if (GB.GetGameMode() != GB.GameModeEnum.GM_JUMPING) {
      var h = Mathf.Lerp (currentHeight, desiredHeight, heightDamping * Time.deltaTime);
      if (interpolateHeight == false) { h = desiredHeight; }
      currentHeight = h;
    }
    if (!interpolate) {
      currentHeight = desiredHeight;
    }

    pos.y = currentHeight;
    transform.position = pos;
    
    oldLagDistMultiplier = newLag;
    
    
    if (GB.debugBuild) {
      for (i = 0; i < 7; i++) {
        Debug.DrawRay(c, feelers[i], Color.red);
      }
    }
    
    float deltaY, deltaX, deltaZ;
    float hLength, angle;
    // This gives the pitch in degrees of the line from the pivot c to the new camera position.
    deltaY = currentHeight - c.y;
    deltaX = pos.x - c.x;
    deltaZ = pos.z- c.z;
    hLength = Mathf.Sqrt (deltaX * deltaX + deltaZ * deltaZ);
    angle = Mathf.Atan2(deltaY, hLength) * Mathf.Rad2Deg;

    // While jumping, angles below CameraTilt keep the previous pitch. Below CameraTilt, the pitch
    // moves at most 1 degree per frame.
    if (GB.GetGameMode() == GB.GameModeEnum.GM_JUMPING && angle < CameraTilt) { angle = PreviousVAngle; }
    float IA = Mathf.LerpAngle (PreviousVAngle, angle, rotationVDamping * Time.deltaTime);
    if (Mathf.Abs (IA - PreviousVAngle) > 1f && IA < CameraTilt) {
      if (IA > PreviousVAngle) {
        IA = PreviousVAngle + 1f;
      }
      if (IA < PreviousVAngle) {
        IA = PreviousVAngle - 1f;
      }
    }


    // Holding both shift keys and pressing period or comma steps portraitMode, which is wrapped
    // into the range 0 to 3.
    if (Input.GetKey("left shift")) {
      if (Input.GetKey("right shift")) {
        
        if (Input.GetKeyDown(".")) {
          portraitMode = portraitMode + 1;
        }
        if (Input.GetKeyDown(",")) {
          portraitMode = portraitMode - 1;
        }
      }
    }

    if (portraitMode < 0) { portraitMode = portraitMode + 4; }
    if (portraitMode > 3) { portraitMode = portraitMode - 4; }

    var hV = 0f;
    // The damped pitch is applied on top of the heading and remembered for the next frame.
    transform.Rotate (new Vector3 (IA, 0, hV));
    PreviousVAngle = IA;
    interpolateHeight = IH;
  }

  public void Awake () {
    // This exposes the instance through a static field.
    followScratch_script = (FollowScratch_script)GetComponent(typeof(FollowScratch_script));

    CameraTilt = CameraTiltOrig;
    CameraLag = CameraLagOrig;
    CameraHgt = CameraHgtOrig;
    ScratchObj = GameObject.Find ("Scratch");
    mirrorScript = (Mirror_script)gameObject.GetComponent(typeof(Mirror_script));

    DebugCameraTilt = CameraTilt;
    transform.position = Vector3.zero;
    transform.rotation = Quaternion.identity;
    // This sets a fixed starting pose. Height and pitch damping start from it through
    // currentHeight and PreviousVAngle.
    transform.Translate(-18.1935f, 4.567497f, -3.5f);
    transform.Rotate (CameraTilt, 90, 0);
    currentHeight = transform.position.y;
    PreviousVAngle = CameraTilt;
    updateMirrorCamera = true;
    interpolateHeight = true;
    fixedCamera = false;
    
    Camera.main.fieldOfView = vFOV;

    portraitMode = 0;
  }

  public void LateUpdate() {
    if (GB.noUpdate) { return; }
    PositionCamera ();

    // The mirror camera is positioned only after the main camera, and it is disabled when
    // updateMirrorCamera is cleared.
    if (updateMirrorCamera) {
      mirrorScript.enabled = true;
      mirrorScript.PositionMirrorCamera ();
    } else {
      mirrorScript.enabled = false;
    }
  }
}
