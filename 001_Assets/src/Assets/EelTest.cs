/*
 * This is a viewer for the eel model. Space steps through its animation clips, alt-drag orbits the
 * main camera around it, ctrl-drag bends a neck bone, and a 20-line GUIText overlay shows help and
 * the playing clip. Update reads input and places the camera, and LateUpdate adds the neck twist.
 * The static Debug methods write into a line buffer that Update redraws, and Awake must create
 * that buffer before any of them is called.
 */
using UnityEngine;

public class EelTest : MonoBehaviour
{
	public GameObject eel;
	public Transform aPoint;
	
	protected float phiCamera;
	protected float deltaCamera;
	protected float phiNeck;
	protected float deltaNeck;
	protected float distCamera;
	
	protected int animationIdx;
	/// <summary>
	/// This must equal the length of animationNames, because Update indexes the array up to it.
	/// </summary>
	protected int numAnimations = 17;
	protected string[] animationNames = new string[] {
		"idleBlink", "idle", "turnLeft", "LeftToCenter", "TurnRight", "rightToCenter", "moveLeft", "moveLeftToCenter", "moveRight",
		"moveRightToCenter", "hit", "Wrong", "Menace", "sleep idle", "Born", "Die", "moveIntoCave"
	};
	
	private static GameObject debugTextGameObject;
	private static string[] debugStrings;
    private static int numDebugStrings = 20;
    public static int sdebugIdx;
	
	public void Awake() {
		// The scene needs an object named DebugText with a GUIText; without it, the next line
		// throws.
		debugTextGameObject = GameObject.Find("DebugText");
		debugTextGameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 900.0f);
		
		// The offset is given for a 480-pixel-high screen and then scaled, so at 960 pixels high
		// it becomes (120, 800).
		debugTextGameObject.guiText.pixelOffset = new Vector2(60.0f, 400.0f) * (Screen.height / 480.0f);
		debugTextGameObject.guiText.text = "";
		

		debugStrings = new string[numDebugStrings];
		for(int i = 0; i < debugStrings.Length; i++) {
			debugStrings[i] = "";
		}
        SDebugClear();
		
		animationIdx = 0;
		Shader.SetGlobalFloat("_BrightnessOption", 0.5f);
		Shader.SetGlobalFloat("_BossShadowFactor", 1.0f);
		Shader.SetGlobalFloat("_Radeon7500Factor", 0.0f);
		
		// Slot 0 holds the controls help, and slot 9 shows the name of the playing clip.
		Debug("Camera: alt + Left          Neck: ctrl + Left          Reset Neck: Left          Next Animation: Space", 0);
		
		eel.animation.Play(animationNames[animationIdx]);
		eel.animation.wrapMode = WrapMode.Loop;
		
		phiCamera =  -30.0f;
		deltaCamera = 30.0f;
		phiNeck = 0.0f;
		deltaNeck = 0.0f;
		distCamera = 200.0f;
	}
	
	public void Update() {
		for(int i = 0; i < numAnimations; i++) {
			if(eel.animation.IsPlaying(animationNames[i])) {
				// Every clip still playing writes to slot 9, so the last one in list order is what
				// shows.
				Debug(animationNames[i], 9);
			}
		}
		
		if(Input.GetKeyDown("space")) {
			animationIdx++;
			if(animationIdx >= numAnimations) { animationIdx = 0; }
			eel.animation.Play(animationNames[animationIdx]);
			
			// A name with no matching case keeps the wrap mode of the previous clip.
			switch(animationNames[animationIdx]) {
                case "idleBlink": eel.animation.wrapMode = WrapMode.Loop; break;
				case "idle": eel.animation.wrapMode = WrapMode.Loop; break;
				case "turnLeft": eel.animation.wrapMode = WrapMode.PingPong; break;
				case "LeftToCenter": eel.animation.wrapMode = WrapMode.PingPong; break;
				case "TurnRight": eel.animation.wrapMode = WrapMode.PingPong; break;
				case "rightToCenter": eel.animation.wrapMode = WrapMode.PingPong; break;
				case "moveLeft": eel.animation.wrapMode = WrapMode.PingPong; break;
				case "moveLeftToCenter": eel.animation.wrapMode = WrapMode.PingPong; break;
				case "moveRight": eel.animation.wrapMode = WrapMode.PingPong; break;
				case "moveRightToCenter": eel.animation.wrapMode = WrapMode.PingPong; break;
				case "hit": eel.animation.wrapMode = WrapMode.Loop; break;
				case "Wrong": eel.animation.wrapMode = WrapMode.Loop; break;
				case "Menace": eel.animation.wrapMode = WrapMode.Loop; break;
				case "sleep idle": eel.animation.wrapMode = WrapMode.Loop; break;
				case "Born": eel.animation.wrapMode = WrapMode.PingPong; break;
				case "Die": eel.animation.wrapMode = WrapMode.Loop; break;
				case "moveIntoCave": eel.animation.wrapMode = WrapMode.Loop; break;
			}
		}
		
		distCamera += Input.GetAxis("Mouse ScrollWheel") * 10;
		
		if(Input.GetMouseButton(0)) {
			if(Input.GetKey("left alt") || Input.GetKey("right alt")) {
				phiCamera += Input.GetAxis("Mouse Y") * 2;
				if(phiCamera > 90.0f) { phiCamera = 90.0f; }
				if(phiCamera < -90.0f) { phiCamera = -90.0f; }
				deltaCamera += Input.GetAxis("Mouse X") * 2;
				if(deltaCamera > 360.0f) { deltaCamera -= 360.0f; }
				if(deltaCamera < 0.0f) { deltaCamera += 360.0f; }
			} if(Input.GetKey("left ctrl") || Input.GetKey("right ctrl")) {
				phiNeck -= Input.GetAxis("Mouse Y") * 2;
				if(phiNeck > 90.0f) { phiNeck = 90.0f; }
				if(phiNeck < -90.0f) { phiNeck = -90.0f; }
				deltaNeck -= Input.GetAxis("Mouse X") * 2;
				if(deltaNeck > 360.0f) { deltaNeck -= 360.0f; }
				if(deltaNeck < 0.0f) { deltaNeck += 360.0f; }
			} else {
			    phiNeck = 0.0f;
			    deltaNeck = 0.0f;
			}
		}
		
		Vector3 cameraPos = new Vector3(0, 0, 1);
		// Quaternion products apply right to left: the forward unit vector is first yawed about Y
		// by deltaCamera, then pitched about X by phiCamera, and finally scaled by distCamera.
		cameraPos = Quaternion.AngleAxis(phiCamera, new Vector3(1, 0, 0)) * Quaternion.AngleAxis(deltaCamera, new Vector3(0, 1, 0)) * cameraPos;
		cameraPos *= distCamera;
		Camera.main.transform.position = eel.transform.localPosition + cameraPos;
		Camera.main.transform.rotation = Quaternion.LookRotation(eel.transform.localPosition - Camera.main.transform.position);
		
		// The overlay is rebuilt from all 20 slots every frame, so a line stays on screen until
		// something overwrites it.
		debugTextGameObject.guiText.text = "";
		for(int i = 0; i < debugStrings.Length; i++) {
			debugTextGameObject.guiText.text += debugStrings[i] + "\n";
		}
	}
	
    /// <summary>
    /// This runs after the animation has posed the bone for the frame, so the twist is multiplied
    /// onto that fresh pose.
    /// </summary>
    public void LateUpdate() {
        Quaternion neckRotation = Quaternion.AngleAxis(phiNeck, new Vector3(0, 0, 1))*
			                      Quaternion.AngleAxis(deltaNeck, new Vector3(0, 1, 0));
        aPoint.localRotation *= neckRotation;
    }
	
	public static void Debug(string s) {
		Debug(s, 0);
	}
	
	public static void Debug(string s, int idx) {
		// Out-of-range slots are silently ignored.
		if(idx < 0 || idx >= debugStrings.Length) { return; }
		debugStrings[idx] = s;
	}
	
    public static void SDebugClear() {
        sdebugIdx = 0;
    }

    /// <summary>
    /// This writes successive slots starting at sdebugIdx; past slot 19, lines are dropped until
    /// SDebugClear is called.
    /// </summary>
    public static void SDebug(string s) {
        Debug(s, sdebugIdx++);
    }

    /// <summary>
    /// The idx argument is ignored, and the line goes through the scrolling overload.
    /// </summary>
    public static void SSDebug(string s, int idx) {
        SSDebug(s);
    }

    /// <summary>
    /// Once the buffer is full, slots 1 to 19 shift down to 0 to 18 and the new line goes into slot
    /// 19. This leaves sdebugIdx at 20, so the next call scrolls again.
    /// </summary>
    public static void SSDebug(string s) {
        //-- add to back of buffer and remove first item of buffer
        if(sdebugIdx >= numDebugStrings) {
            for(int idx = 0; idx < numDebugStrings - 1; idx++) {
                debugStrings[idx] = debugStrings[idx + 1];
            }
            sdebugIdx = numDebugStrings - 1;
        }
        Debug(s, sdebugIdx++);
    }
}
