/*
 * Drives the main camera as a follow camera behind a player. The TACameraCapsule constructor snaps
 * the camera to a start pose and builds seven feeler vectors. DoFrame, called each frame with the
 * player and an integer state, places a pivot above the player and eases the camera's yaw toward
 * the player's. It then casts the feelers to pull the camera in when geometry is in the way and
 * puts the camera at the end of the rear feeler. StartShortCam and StopShortCam toggle a timed
 * pull-in that DoFrame blends over two seconds, and the layer-mask methods pick which layers the
 * feelers can hit.
 */
using UnityEngine;

public class Play_Camera_Capsule {
}

public class TACameraCapsule {
	
	/// <summary>
	/// Read by DoFrame: fixedCameraLag stops feeler hits from pulling the camera in, and the
	/// interpolate flags choose eased or immediate height and yaw.
	/// </summary>
	public bool fixedCameraLag,
				interpolateHeight,
				interpolateRotation;
	
	/// <summary>
	/// Damping values are rates multiplied by Time.deltaTime in DoFrame; toShortCamDuration is both
	/// the blend time and the minimum gap between short-cam toggles.
	/// </summary>
	protected float inputTiltMin = -45.0f,
	                inputTiltMax = 30.0f,
					rotationHDamping = 8.5f,
					rotationVDamping = 10.0f,
					lagDamping = 7.0f,
					heightDamping = 5.0f,
	                oldLagDistMultiplier = 1.0f,
					minHeightBelowDefault = 2.0f,
	                toShortCamDuration = 2.0f;
	
	protected Camera camera;
	protected Exc_Ctl_CameraControl cameraControl;
	
	protected float currentHeight,
					currentLookAtHeight,
					currentTargetLookAtHeight,
					PreviousVAngle;
	
	/// <summary>
	/// feelersLocal is built once in the constructor and never changed; feelers is rebuilt from it
	/// at the start of each frame.
	/// </summary>
	protected Vector3[] feelers, feelersLocal;
	protected float currentFeelerMultiplier;
	
	protected bool raycastHitLastFrame;

	protected bool doShortCam;
	protected float shortCamStartTime,
					maxLagFactor;
	
	protected int layerMask;
	
	
	public TACameraCapsule( Exc_Ctl_CameraControl _cameraControl ) {
		_TACameraCapsule( _cameraControl );
	}
	
	public Vector3 GetPosition() {
		return camera.transform.localPosition;	
	}
	
	public Quaternion GetRotation() {
		return camera.transform.localRotation;	
	}
	
	public Transform GetTransform() {
		return camera.transform;
	}
	
	public void DoFrame( Scratch player, int scratchState ) {
		_DoFrame( player, scratchState );	
	}
	
	/// <summary>
	/// Ignored while already active or within toShortCamDuration of the last toggle. StopShortCam
	/// shares shortCamStartTime, so toggles are more than two seconds apart.
	/// </summary>
	public void StartShortCam() {
		
		if( !doShortCam ) {
			if( Time.time - shortCamStartTime > toShortCamDuration ) {
				doShortCam = true;
				shortCamStartTime = Time.time;
			}
		}
	}
	
	public void StopShortCam() {

		if( doShortCam ) {
			if( Time.time - shortCamStartTime > toShortCamDuration ) {
				doShortCam = false;
				shortCamStartTime = Time.time;
			}
		}
	}
	
	/// <summary>
	/// -5 is every bit except bit 2 (~4); clearing the reticle layer as well means raycasts skip
	/// both layers.
	/// </summary>
	public void ResetLayerMask() {
		layerMask = -5;
		AddToLayerMask( G.RETICLE_LAYER );
	}
	
	public void SetLayerMask( int _layerMask ) {
		layerMask = _layerMask;	
	}
	
	public void AddToLayerMask( int layer ) {
		// Clears the layer's bit, so feeler raycasts stop hitting that layer.
		layerMask &= ~( 1 << layer );
	}
	
	
	
	protected void _TACameraCapsule( Exc_Ctl_CameraControl _cameraControl ) {
		camera = Camera.mainCamera;
		cameraControl = _cameraControl;
		
		camera.transform.position = Vector3.zero;
		camera.transform.rotation = Quaternion.identity;
		// Translate runs straight after the reset to identity, so the offset is along world axes.
		camera.transform.Translate( -18.1935f, 4.567497f, -3.5f );
		camera.transform.Rotate( cameraControl.CameraTiltOrig, 90, 0 );
		

		currentHeight = camera.transform.position.y;

		currentLookAtHeight = cameraControl.CameraHgtOrig;
		currentTargetLookAtHeight = cameraControl.CameraHgtOrig;
		
		PreviousVAngle = cameraControl.CameraTiltOrig;
		interpolateHeight = true;
		interpolateRotation = true;
		fixedCameraLag = false;
		
		camera.fieldOfView = cameraControl.vFOV;
		currentFeelerMultiplier = 1;
		feelers = new Vector3[7];
		
		raycastHitLastFrame = true;
		PreviousVAngle = 0;

		doShortCam = false;
		shortCamStartTime = 0;
		
		maxLagFactor = 1;
		
		ResetLayerMask();
		
		feelersLocal = new Vector3[7];
		// Feeler i runs from the origin to a point on a unit circle centred one unit behind, at
		// angle 45°·(i+1). For example, i=1 gives (-1,0,-1) and i=3 gives (0,0,-2), straight back
		// with length 2; the camera sits on that rear feeler.
		for( int i = 0; i < 7; ++i ) { 
            float offsetRotation = ( Mathf.PI / 4 ) * (i+1);
            float cosTheta = Mathf.Cos(offsetRotation);
            float sinTheta = Mathf.Sin(offsetRotation);
            feelersLocal[i] = new Vector3( -sinTheta, 0f, cosTheta) - new Vector3( 0, 0, 1 );
		}
		
	}
	
	protected void _DoFrame( Scratch player, int scratchState ) {
		
		Vector3 playerPosition = player.GetPosition();
		Quaternion playerRotation = player.GetRotation();
		
		// The pivot sits currentLookAtHeight above the player and 0.5 ahead along its facing;
		// every feeler starts here.
		Vector3 originalPosition = playerPosition + ( playerRotation * new Vector3( 0, currentLookAtHeight, 0.5f ) );
		camera.transform.position = originalPosition;
		
		float targetHorzAngle = player.GetRotation().eulerAngles.y;
		float horzAngle = camera.transform.eulerAngles.y;
		
		// Yaw eases from the camera's previous-frame yaw toward the player's by 8.5·deltaTime each
		// frame.
		horzAngle = Mathf.LerpAngle( horzAngle, targetHorzAngle, rotationHDamping * Time.deltaTime );
		if( interpolateRotation == false ) {
			horzAngle = targetHorzAngle;
		}
		
		Quaternion rotation = Quaternion.Euler( 0, horzAngle, 0 );
		camera.transform.rotation = rotation;
		
		float vertAngle = 0 ;
		Quaternion rotationV = Quaternion.Euler( cameraControl.CameraTiltOrig + vertAngle, 0, 0 );
		camera.transform.Rotate( cameraControl.CameraTiltOrig + vertAngle, 0, 0 );
		
		for( int i = 0; i < 7; ++i ) {
			feelers[i] = feelersLocal[i];
		}
		
	    // Only the rear feeler is tilted by CameraTiltOrig; the others stay level, and then all of
	    // them are turned to the camera's yaw.
	    feelers[3] = rotationV * feelers[3];
	    for( int i = 0; i < 7; ++i ) {
			feelers[i] = rotation * feelers[i];
		}
		
		// t is the fraction of the current short-cam blend that has elapsed, clamped to 0..1; one
		// second after a toggle, t is 0.5.
		float t = ( Time.time - shortCamStartTime ) / toShortCamDuration;
	    if( t < 0 ) {
			t = 0;
		}
		if( t > 1 ) {
			t = 1;
		}
		
	    // maxLagFactor is 0.25 + 0.75·tP, which lies between 0.25 and 1 for tP in 0..1; once t
	    // reaches 1, it keeps its last value.
	    if( doShortCam == true ) {
			if( t < 1 ) {
		    	float tP = 1 - TAUtils.AcceleratedMotion( t, 0.4f );
		    	maxLagFactor = ( tP * 0.75f ) + 0.25f;
			}
		}
		
	    if( doShortCam == false ) {
			if( t < 1 ) {
		    	float tP = TAUtils.AcceleratedMotion( t, 0.4f );
		    	maxLagFactor = ( tP * 0.75f ) + 0.25f;
			}
		}
		
		// In states 1 and 2 the side feelers ease toward length factor 1, otherwise toward
		// CameraLagOrig; the rear feeler always uses CameraLagOrig.
		if( scratchState == 1 || scratchState == 2 ) {
	    	currentFeelerMultiplier = Mathf.Lerp( currentFeelerMultiplier, 1, Time.deltaTime );
		}
		else {
			currentFeelerMultiplier = Mathf.Lerp( currentFeelerMultiplier, cameraControl.CameraLagOrig, Time.deltaTime);
		}
		
		for( int i = 0; i < 7; ++i ) {
	        if(i == 3) {
	            feelers[i] = feelers[i] * cameraControl.CameraLagOrig;
			}
	        else {
	            feelers[i] = feelers[i] * currentFeelerMultiplier;
			}
		}

		float lagDistanceMultiplier = 1;
	    float lagLimiter = 1;

		raycastHitLastFrame = false;
		for( int i = 0; i < 7; ++i ) {
			RaycastHit theRaycast;
			// Each ray starts 0.5 along its feeler and covers the rest. Hit distance over feeler
			// length gives the fraction the camera may keep: a hit at 1 on a length-4 feeler gives
			// 0.25. The smallest fraction wins, and a rear-feeler hit also caps the final result
			// at 0.99 of its own fraction.
			if( Physics.Raycast( originalPosition + feelers[i].normalized * 0.5f, feelers[i], out theRaycast, feelers[i].magnitude - 0.5f, layerMask ) == true ) {
				if( fixedCameraLag != true ) {
					
	    			float distanceMultiplier = theRaycast.distance / feelers[i].magnitude;
					
					if( distanceMultiplier < lagDistanceMultiplier ) {
						lagDistanceMultiplier = distanceMultiplier;
					}

					if( i == 3 ) {
						lagLimiter = distanceMultiplier * 0.99f;
					}
					raycastHitLastFrame = true;
				}
			}
		}
		
		float lagMultiplier;
		
		// State 3 freezes the lag. Otherwise it eases toward the tightest hit, is replaced by
		// maxLagFactor while a short cam is on or still blending, and is finally capped by the
		// rear feeler's limit.
		if( scratchState == 3 ) {
			lagMultiplier = oldLagDistMultiplier;
		}
		else {
	    	float LDst = lagDamping * Time.deltaTime;
	    	lagMultiplier = Mathf.Lerp( oldLagDistMultiplier, lagDistanceMultiplier, LDst );
		
	    	if(( doShortCam == true ) || ( ( Time.time - shortCamStartTime ) < toShortCamDuration ) ) {
	        	lagMultiplier = maxLagFactor;
			}
			
	        if( lagMultiplier > lagLimiter ) {
	            lagMultiplier = lagLimiter;
			}
		}
		
	    // The look-at height drops by up to 1.6 as the camera pulls in. It falls below
	    // CameraHgtOrig-1 once a lag multiplier under 0.375 has eased in, and then the player goes
	    // transparent.
	    currentTargetLookAtHeight = Mathf.Lerp( cameraControl.CameraHgtOrig - 1.6f, cameraControl.CameraHgtOrig, lagMultiplier );
	    currentLookAtHeight = Mathf.Lerp( currentLookAtHeight, currentTargetLookAtHeight, Time.deltaTime * 20 );
	
	    if( currentLookAtHeight < cameraControl.CameraHgtOrig - 1 ) {
	        player.goTransparent = true;
		}
	    else {
	        player.goTransparent = false;
		}
	
	    for( int i = 0; i < 7; ++i ) {
			feelers[i] = feelers[i] * lagMultiplier;
		}
	
	    Vector3 endOfRay = originalPosition + feelers[3];
	
	    float cameraWantedHeight = endOfRay.y;
	
		// State 3 also holds the camera's height, so only the horizontal position follows the rear
		// feeler.
		if( scratchState != 3 ) {
	    	if( interpolateHeight == true ) {
	        	currentHeight = Mathf.Lerp( currentHeight, cameraWantedHeight, heightDamping * Time.deltaTime );
			}
	    	else {
	        	currentHeight = cameraWantedHeight;
			}
		}
		endOfRay.y = currentHeight;
	    
	    camera.transform.position = endOfRay;
	
		// Saved for the next frame's easing, and reused unchanged in state 3.
		oldLagDistMultiplier = lagMultiplier;

		if(G.debugging)
		{
        	for(int i=0; i < 7; ++i)
        	{
            	Debug.DrawRay(originalPosition, feelers[i], Color.red);
            	// draws feelers on screen
        	}
		}
	}
}
