/*
 * Runs one card-and-pickup sequence per instance as a frame-by-frame state machine on mode.
 * SetUpIndices places a card and starts mode 1; Update then shrinks the card, launches a physics
 * ball from it, and grows a pickup where the ball is three seconds later. When the pickup is
 * taken, the model fades and a number billboard floats up, is voiced and fades. When mode is 14
 * the ball is thrown from GB.scratchWrapper instead, and mode 16 freezes it into an animated
 * explosion that shows the thrown count. Counters live in GameHUD_Pickups, two statics are shared
 * by all instances, and the Physics settings changed here are global.
 */
using UnityEngine;

public class PickupBundle_Parent_script : MonoBehaviour {

	// For fanning out cards
	public float[] cardOffsetsX1;
	public float[] cardOffsetsX2;
	public float[] cardOffsetsX3;
	public float[] cardOffsetsX4;
	public float[] cardOffsetsX5;
	public float[] cardOffsetsX6;
	public float[] cardOffsetsX7;
	public float[] cardOffsetsX8;
	public float[] cardOffsetsX9;
	public float[] cardOffsetsX10;
	public float[] cardOffsetsX11;
	public float[] cardOffsetsX12;
	/// <summary>
	/// The Y tables, like the X tables above, are read in SetUpIndices from the array whose suffix
	/// equals total, at index idx; Y values are negated and applied along the card's local Z.
	/// </summary>
	public float[] cardOffsetsY1;
	public float[] cardOffsetsY2;
	public float[] cardOffsetsY3;
	public float[] cardOffsetsY4;
	public float[] cardOffsetsY5;
	public float[] cardOffsetsY6;
	public float[] cardOffsetsY7;
	public float[] cardOffsetsY8;
	public float[] cardOffsetsY9;
	public float[] cardOffsetsY10;
	public float[] cardOffsetsY11;
	public float[] cardOffsetsY12;
	/// <summary>
	/// Card scale per total, read at total-1, so a total of n needs at least n entries; mode 4
	/// restores the card to this size.
	/// </summary>
	public float[] cardScales;
	
	// Model references
	public GameObject pickupMeshObject;
	
	
	// Ball references
	protected GameObject ball;
	protected GameObject explosion;
	protected GameObject digit1;
	protected GameObject digit2;
	protected GameObject digit3;
	/// <summary>
	/// Time of the last ThrowEnergyBall; mode 15 gives up on the throw 3 s after it.
	/// </summary>
	public float energyBallThrownTime;
	/// <summary>
	/// Set in mode 16; drives both the explosion growth and the digit fade in mode 17.
	/// </summary>
	public float startExplosionTime;
	
	// Pickup references
	protected float pickupOriginalScale;
	/// <summary>
	/// Holds the time of the last mode 10 frame; the local of the same name in mode 17 leaves this
	/// field untouched.
	/// </summary>
	protected float tmpFloat;

	protected GameObject ballWrapper;
	protected GameObject topLight;
	
	// Misc
	public GameObject pickupWrapper;
	protected GameObject numberBillboard;
	public GameObject card;
	/// <summary>
	/// Current step of the Update state machine; 0 does nothing and SetUpIndices sets 1.
	/// </summary>
	public int mode;
	/// <summary>
	/// Reused as the start of the mode 1 delay and of the mode 5 wait.
	/// </summary>
	public float startTime;
	protected GameObject answer3;
	/// <summary>
	/// Position of this card among total; picks its offsets and staggers its launch by 0.5 s per
	/// step.
	/// </summary>
	public int idx;
	public int total;
	/// <summary>
	/// Multiplier for the voiced and shown numbers, and 1-based index into cardTextures.
	/// </summary>
	public int localTimesee;
	public Texture[] cardTextures = new Texture[12];
	/// <summary>
	/// Set in mode 8 when the pickup falls too low; sends it to mode 9.
	/// </summary>
	public bool relaunchPickup;
	public bool pickedUp;
	public int numBounces;
	public AudioUtils_script audioUtilsScript;
	protected BlobTopShadow_script blobTopShadow_script;
	/// <summary>
	/// Static, so one position serves every instance; modes 16 and 17 pin the explosion to it.
	/// </summary>
	public static Vector3 explosionLocation;
	/// <summary>
	/// Static, so mode 11 spaces the number fades of all instances at least 1.25 s apart.
	/// </summary>
	protected static float timePickupNumberFaded;
	protected int numberToVoice;
	protected float alphaForPickups;



	public void Update () {
		if (GB.noUpdate) return;
		if (mode == 0) return;
		// The audio helper is fetched on the first active frame; if it is missing only a debug
		// message is logged.
		if (audioUtilsScript==null) {
			audioUtilsScript = (AudioUtils_script) GetComponent(typeof(AudioUtils_script));
			if (audioUtilsScript==null) GB.SSDebug("audioUtilsScript == null");
		}
		// The mode blocks are separate ifs in order, so a mode change lets later blocks run in the
		// same frame. With idx 2 the card leaves mode 1 after 1.0 + 2*0.5 = 2.0 s.
		if ((mode==1) && (Time.time - startTime > 1.0f+idx*0.5f)) mode = 2;
		if (mode==2) {
			// Shrinks at 2 per second, so from a scale of 1.0 it reaches the 0.01 floor in about
			// half a second.
			float tmpScale = card.transform.localScale.x;
			tmpScale -= Time.deltaTime * 2;
			if (tmpScale < 0.01f) {
				tmpScale = 0.01f;
				mode = 3;
			}
			card.transform.localScale = new Vector3(tmpScale, tmpScale, tmpScale);
		}
		if (mode==3) {
			// Launch ball
			LaunchEnergyBall();
			audio.volume = 1.0f;
			audio.PlayOneShot(SndC.C.pop1);
			mode = 4;
		}
		if (mode==4) {
			// The card is at 0.01 after mode 2, so any positive frame time passes 0.01 and it
			// snaps straight back to its cardScales size in this frame; startTime then starts the
			// mode 5 wait.
			float tmpScale = card.transform.localScale.x;
			tmpScale += Time.deltaTime * 5;
			if (tmpScale > 0.01f) {
				tmpScale = cardScales[total-1];
				mode = 5;
			}
			card.transform.localScale = new Vector3(tmpScale, tmpScale, tmpScale);
			startTime = Time.time;
		}
		// Three seconds after launch a birth sound is picked by world; other worlds play nothing
		// here.
		if ((mode==5) && (Time.time - startTime > 3.0f)) {
			if (FileIO_script.GetCurrentWorld()==0) audio.PlayOneShot(SndD.D.snailBirth);
			if (FileIO_script.GetCurrentWorld()==1) audio.PlayOneShot(SndD.D.snailBirth);
			if (FileIO_script.GetCurrentWorld()==2) audio.PlayOneShot(SndL.L.dragonflyBirth);
			mode = 6;
		}
		if (mode==6) {
			// The ball is swapped for the pickup at the ball's current position.
			ballWrapper.SetActiveRecursively(false);
			pickupWrapper.transform.position = ballWrapper.transform.position;
			pickupWrapper.SetActiveRecursively(true);
			
			

			// A shadow script on a TopLight child, if present, stays off while the pickup grows
			// and is turned back on in mode 7.
			var topLightTransform = pickupWrapper.transform.FindChild("TopLight");
			if (topLightTransform!=null) {
				blobTopShadow_script = (BlobTopShadow_script) topLightTransform.gameObject.GetComponent(typeof(BlobTopShadow_script));
				if (blobTopShadow_script!=null) blobTopShadow_script.enabled = false;
			}

			pickupWrapper.transform.localRotation = Quaternion.AngleAxis(Random.Range(0,360), Vector3.up);
			// Starts at one eighth of full size.
			float tmpScale = pickupOriginalScale*1f/8f;
			pickupWrapper.transform.localScale = new Vector3(tmpScale, tmpScale, tmpScale); 
			
			Component[] renderers;
			// Resets _AlphaFac to 1 on every renderer, because an earlier mode 10 fade leaves it
			// at 0.
			renderers = pickupMeshObject.GetComponentsInChildren(typeof(Renderer));
			foreach(Renderer r in renderers) r.material.SetFloat("_AlphaFac",1.0f);
			
			mode = 7;
		}
		if (mode==7) {
			float tmpScale = pickupWrapper.transform.localScale.x;
			// At 0.125 per second, a full scale of 1.0 is reached from 0.125 in 7 s.
			tmpScale += Time.deltaTime * 0.125f;
			if (tmpScale > pickupOriginalScale) {
				tmpScale = pickupOriginalScale;
				relaunchPickup = false;
				if (blobTopShadow_script!=null) blobTopShadow_script.enabled = true;
				mode = 8;
			}
			pickupWrapper.transform.localScale = new Vector3(tmpScale, tmpScale, tmpScale);
		}
		if (mode==8) {
			Vector3 tmpPos = pickupWrapper.transform.position;
			// Falling more than 4 units below GB.scratchWrapper counts as missed.
			if (tmpPos.y < GB.scratchWrapper.transform.position.y-4.0f) {
				relaunchPickup = true;
			}
		}
		if ((mode==8) && (relaunchPickup)) { // No pickup was caught, if y < certain amount
			mode = 9;
			relaunchPickup = false;
		}
		// The relaunch check runs first, so if the pickup has also fallen in this frame, mode is
		// already 9 and this block is skipped.
		if ((mode==8) && (pickedUp)) {
			audio.PlayOneShot(SndC.C.pickup2);
			GameHUD_Pickups.numPickedUp++;
			// For example, localTimesee 3 and the third pickup give 9 to voice once the fade ends.
			numberToVoice = localTimesee*GameHUD_Pickups.numPickedUp;
			if (GameHUD_Pickups.AllPickupUp()) audio.PlayOneShot(SndC.C.enoughPickups);
				
			// The wrapper is hidden and the mesh object is shown on its own for the mode 10 fade.
			pickupWrapper.SetActiveRecursively(false);
			pickupMeshObject.SetActiveRecursively(true);
			alphaForPickups = 1.0f;
			mode = 10;
		}
		if (mode==9) { // Scale model down; once small enough, remove it;
			float tmpScale = pickupWrapper.transform.localScale.x;
			tmpScale -= Time.deltaTime * 0.25f;
			if (tmpScale < 0.001f) {
				pickupWrapper.SetActiveRecursively(false);
				mode = 2;
			}
			pickupWrapper.transform.localScale = new Vector3(tmpScale, tmpScale, tmpScale);
		}
		if (mode==10) { // Fade out pickup and then start looking at numbers again
			Renderer tmpRen = (Renderer) pickupMeshObject.GetComponentInChildren(typeof(Renderer));
			// In world 0 each frame's fade starts from the material's current _AlphaFac; elsewhere
			// it runs on the field. At 4 per second, a fade from 1 takes 0.25 s.
			if (FileIO_script.GetCurrentWorld()==0) alphaForPickups = tmpRen.material.GetFloat("_AlphaFac");
			alphaForPickups -= Time.deltaTime * 4.0f;
			if (alphaForPickups <= 0.0f) {
				alphaForPickups = 0.0f;
				pickupMeshObject.SetActiveRecursively(false);
				// Play number
				audioUtilsScript.PlayNumber(numberToVoice);
				mode = 11;
			}
			Component[] renderers;
			renderers = pickupMeshObject.GetComponentsInChildren(typeof(Renderer));
			foreach(Renderer r in renderers) r.material.SetFloat("_AlphaFac",alphaForPickups);
						
			// The billboard is built only on the first frame; its active flag stops later frames
			// from rebuilding it.
			if (!numberBillboard.active) SetupNumberBillboards();
			// Stamped on every frame of this mode, so it ends up holding the last mode 10 frame.
			tmpFloat = Time.time;
			
			Vector3 tmpPos = numberBillboard.transform.position;
			tmpPos.y = tmpPos.y + Time.deltaTime * 3.0f;
			numberBillboard.transform.position = tmpPos;
											
			OrientNumberBillboards();
		}
		if (mode==11) { // a pause for mode 10 to avoid audio clipping
			Vector3 tmpPos = numberBillboard.transform.position;
			tmpPos.y = tmpPos.y + Time.deltaTime * 3.0f;
			numberBillboard.transform.position = tmpPos;
			OrientNumberBillboards();
			// Both waits must pass: 0.25 s since mode 10 ended, and 1.25 s since any instance
			// began its number fade, so several pickups fade one after another.
			if ((Time.time - tmpFloat > 0.25f) && (Time.time - timePickupNumberFaded > 1.25f)) {
				mode = 12;
				timePickupNumberFaded = Time.time;
			}
		}
		if (mode==12) {
			Vector3 tmpPos = numberBillboard.transform.position;
			tmpPos.y = tmpPos.y + Time.deltaTime * 3.0f;
			numberBillboard.transform.position = tmpPos;
			// The fade is driven by digit1's _Darkening alpha, and the same colour is copied to
			// all three digits; at 4 per second, full alpha is gone in 0.25 s.
			Color tmpColor = digit1.renderer.material.GetColor("_Darkening");
			tmpColor.a = tmpColor.a - Time.deltaTime * 4.0f;
			if (tmpColor.a <= 0.0f) {
				tmpColor.a = 0.0f;
				numberBillboard.active = false;
				digit1.active = false;
				digit2.active = false;
				digit3.active = false;
				mode = 13;
			} // if (tmpColor.a <= 0)
			digit1.renderer.material.SetColor("_Darkening", tmpColor);
			digit2.renderer.material.SetColor("_Darkening", tmpColor);
			digit3.renderer.material.SetColor("_Darkening", tmpColor);
			OrientNumberBillboards();
		}// end mode 12
	
	
		if (mode==13) {
			// do nothing
		}
	
		// Fires 0.2957 s after WalkScratch_script.startThrowTime.
		if ((mode==14) && ((Time.time - WalkScratch_script.startThrowTime)>0.2957f)) {
			audio.PlayOneShot(SndC.C.ballSwoosh);
			ThrowEnergyBall();
			energyBallThrownTime = Time.time;
			numBounces=0;
			mode = 15;
		}
		// If mode is still 15 three seconds after the throw, the pickup count goes back down and
		// mode 9 shrinks the pickup, after which mode 2 launches a new ball from the card.
		if (mode==15 && (Time.time - energyBallThrownTime > 3)) {
			mode = 9;
			GameHUD_Pickups.numPickedUp--;
			startTime = Time.time;
			pickedUp = false;
		}
		// Runs once: voices and shows localTimesee times GameHUD_Pickups.numThrown, holds the ball
		// still without gravity, and shows the explosion at explosionLocation facing the same way
		// as the card.
		if (mode==16) {
			audioUtilsScript.PlayNumber(localTimesee*GameHUD_Pickups.numThrown);
			SetupNumberBillboardsPostThrow();
			startExplosionTime = Time.time;
			ballWrapper.rigidbody.velocity = Vector3.zero;
			ballWrapper.rigidbody.angularVelocity = Vector3.zero;
			ballWrapper.rigidbody.useGravity = false;
			ball.SetActiveRecursively(false);
			topLight.SetActiveRecursively(false);
			explosion.active = true;
			explosion.transform.position = explosionLocation;
			explosion.transform.rotation = card.transform.rotation;
			explosion.transform.localScale = new Vector3(1,1,1);
			// The texture holds five frames side by side, each 0.2 wide; mode 17 steps through
			// them.
			explosion.renderer.material.mainTextureScale = new Vector2(0.2f, 1.0f);
			explosion.renderer.material.mainTextureOffset = new Vector2(0.0f, 0.0f);
			mode = 17;
		}
		if (mode==17) {
			// Velocity is zeroed on every frame so the ball stays in place.
			ballWrapper.rigidbody.velocity = Vector3.zero;
			ballWrapper.rigidbody.angularVelocity = Vector3.zero;
			explosion.transform.position = explosionLocation;
			explosion.transform.rotation = card.transform.rotation;
			if (explosion.active) {

				// Time times 20, mod 5, cycles the frames at 20 per second; at t = 1.37 s, 27 mod
				// 5 = 2 gives offset 0.4.
				int tmpInt = (int) (Time.time*20.0);
				tmpInt %= 5;
				float tmpFloat = tmpInt * 0.2f;
				explosion.renderer.material.mainTextureOffset = new Vector2(tmpFloat, 0.0f);

				tmpFloat = Time.time - startExplosionTime;
				tmpFloat *= 10f;

				// Scale is 1 + (10t)^3, which passes 3 at about t = 0.126 s, when the explosion is
				// hidden.
				float tmpScale = 1.0f + tmpFloat * tmpFloat * tmpFloat;
				explosion.transform.localScale = new Vector3(tmpScale,tmpScale,tmpScale);
				if (tmpScale > 3.0f) {
					explosion.SetActiveRecursively(false);
				}
			}
			// From 0.25 s after the explosion starts, the digits fade at 2 per second, taking 0.5
			// s from full alpha; then everything is hidden and mode 18 holds.
			if (Time.time - startExplosionTime > 0.25f) {
				Color tmpColor = digit1.renderer.material.GetColor("_Darkening");
				tmpColor.a = tmpColor.a - Time.deltaTime * 2.0f;
				if (tmpColor.a <= 0.0f) {
					tmpColor.a = 0.0f;
					numberBillboard.active = false;
					digit1.active = false;
					digit2.active = false;
					digit3.active = false;
					explosion.SetActiveRecursively(false);
					topLight.SetActiveRecursively(false);
					mode = 18;
				} // if (tmpColor.a <= 0)
				digit1.renderer.material.SetColor("_Darkening", tmpColor);
				digit2.renderer.material.SetColor("_Darkening", tmpColor);
				digit3.renderer.material.SetColor("_Darkening", tmpColor);
			}
		}
		if (mode==18) {
		}
	}
	
	/// <summary>
	/// Places the card for index _idx of timeser cards, shows texture timesee, hides the ball,
	/// pickup and billboard, and restarts at mode 1. timesee-1 indexes cardTextures, which starts
	/// with 12 slots, and timeser-1 indexes cardScales. The answer3 parameter, not the field of
	/// that name, anchors the card.
	/// </summary>
	public void SetUpIndices(int _idx, int timeser, int timesee, GameObject answer3) {
		idx = _idx;
		total = timeser;
		localTimesee = timesee;
		pickupWrapper.SetActiveRecursively(false);
		ballWrapper.SetActiveRecursively(false);
		numberBillboard.SetActiveRecursively(false);
		card.SetActiveRecursively(true);
		card.renderer.material.mainTexture = cardTextures[timesee-1];
		card.transform.position = Vector3.zero;
		// World position and rotation are zeroed first; then the anchor's world position and
		// rotation are written as local values.
		card.transform.localPosition = answer3.transform.position;
		card.transform.rotation = Quaternion.identity;
		card.transform.localRotation = answer3.transform.rotation;
		card.transform.localScale = new Vector3(cardScales[timeser-1],cardScales[timeser-1],cardScales[timeser-1]);
		// A fixed shift along the card's own axes; TransformDirection ignores scale, so the shift
		// does not shrink with cardScales.
		card.transform.localPosition += card.transform.TransformDirection(new Vector3(-7.4f,0f,-2.5f));
		// Totals outside 1 to 12 use the single-card tables, so idx must then fit cardOffsetsX1
		// and cardOffsetsY1.
		switch (timeser) {
			case 1: card.transform.localPosition += card.transform.TransformDirection(new Vector3(cardOffsetsX1[idx],0f,-cardOffsetsY1[idx]));
			break;
			case 2: card.transform.localPosition += card.transform.TransformDirection(new Vector3(cardOffsetsX2[idx],0f,-cardOffsetsY2[idx]));
			break;
			case 3: card.transform.localPosition += card.transform.TransformDirection(new Vector3(cardOffsetsX3[idx],0f,-cardOffsetsY3[idx]));
			break;
			case 4: card.transform.localPosition += card.transform.TransformDirection(new Vector3(cardOffsetsX4[idx],0f,-cardOffsetsY4[idx]));
			break;
			case 5: card.transform.localPosition += card.transform.TransformDirection(new Vector3(cardOffsetsX5[idx],0f,-cardOffsetsY5[idx]));
			break;
			case 6: card.transform.localPosition += card.transform.TransformDirection(new Vector3(cardOffsetsX6[idx],0f,-cardOffsetsY6[idx]));
			break;
			case 7: card.transform.localPosition += card.transform.TransformDirection(new Vector3(cardOffsetsX7[idx],0f,-cardOffsetsY7[idx]));
			break;
			case 8: card.transform.localPosition += card.transform.TransformDirection(new Vector3(cardOffsetsX8[idx],0f,-cardOffsetsY8[idx]));
			break;
			case 9: card.transform.localPosition += card.transform.TransformDirection(new Vector3(cardOffsetsX9[idx],0f,-cardOffsetsY9[idx]));
			break;
			case 10: card.transform.localPosition += card.transform.TransformDirection(new Vector3(cardOffsetsX10[idx],0f,-cardOffsetsY10[idx]));
			break;
			case 11: card.transform.localPosition += card.transform.TransformDirection(new Vector3(cardOffsetsX11[idx],0f,-cardOffsetsY11[idx]));
			break;
			case 12: card.transform.localPosition += card.transform.TransformDirection(new Vector3(cardOffsetsX12[idx],0f,-cardOffsetsY12[idx]));
			break;
			default: card.transform.localPosition += card.transform.TransformDirection(new Vector3(cardOffsetsX1[idx],0f,-cardOffsetsY1[idx]));
			break;
		}
		
		startTime = Time.time;
		mode = 1;
	}

	/// <summary>
	/// Sets gravity to twice 9.81 downward, along with the other global physics values, and fires
	/// the ball from the card's position and facing. Velocity in the card's frame is x 0 to 5, y 5
	/// to 10 and z -10 to -15, or z 0 to -5 in world 2. The ball is made opaque black and the
	/// explosion fully transparent.
	/// </summary>
	protected void LaunchEnergyBall() {
		Physics.gravity = new Vector3(0,-19.62f,0);
		Physics.solverIterationCount = 7;
		Physics.bounceThreshold = 0.5f; // if 0, might get clipping
		ballWrapper.SetActiveRecursively(true);
		explosion.active = false;
		
		ballWrapper.transform.position = Vector3.zero;

		// The same zero-then-local pattern as in SetUpIndices.
		ballWrapper.transform.localPosition = card.transform.position;
		
		ballWrapper.transform.rotation = Quaternion.identity;

		ballWrapper.transform.localRotation = card.transform.rotation;
		ballWrapper.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
		
		if (FileIO_script.GetCurrentWorld()==2) {
			ballWrapper.rigidbody.velocity = ballWrapper.transform.TransformDirection(new Vector3(Random.value*5,5+Random.value*5,-Random.value*5));
		} else {
			ballWrapper.rigidbody.velocity = ballWrapper.transform.TransformDirection(new Vector3(Random.value*5,5+Random.value*5,-10-Random.value*5));
		}
		ballWrapper.rigidbody.useGravity = true;

		ball.transform.localScale = new Vector3(0.25f,0.25f,0.25f);
		ball.renderer.material.SetColor("_Color", new Color(0,0,0,1));
		
		explosion.renderer.material.SetColor("_Color", new Color(0,0,0,0));
	}
	
	
	/// <summary>
	/// Sets the same global physics, then throws the ball from 1.5, 1.75 and -1 along
	/// GB.scratchWrapper's axes, with velocity 20 along its x and 10 up.
	/// </summary>
	protected void ThrowEnergyBall() {
		Physics.gravity = new Vector3(0,-19.62f,0);
		Physics.solverIterationCount = 7;
		Physics.bounceThreshold = 0.5f; // if 0, might get clipping
		ballWrapper.SetActiveRecursively(true);
		explosion.active = false;
		
		ballWrapper.transform.position = GB.scratchWrapper.transform.position + GB.scratchWrapper.transform.TransformDirection(new Vector3(1.5f,1.75f,-1f));

		ballWrapper.transform.rotation = GB.scratchWrapper.transform.rotation;
		
		ballWrapper.transform.localScale = new Vector3(0.75f,0.75f,0.75f);
		
		ballWrapper.rigidbody.velocity = GB.scratchWrapper.transform.TransformDirection(new Vector3(20,10,0));
		ballWrapper.rigidbody.useGravity = true;
		
	}
	
	

	/// <summary>
	/// Shows the billboard 1 unit above the pickup mesh at 0.75 scale and lays the three digits 0.9
	/// apart. Their _Darkening is reset to opaque white for mode 12 to fade.
	/// </summary>
	protected void SetupNumberBillboards() {
		numberBillboard.SetActiveRecursively(true);

		numberBillboard.transform.position = pickupMeshObject.transform.position + new Vector3(0,1,0);
		numberBillboard.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		OrientNumberBillboards();
		digit1.transform.localPosition = Vector3.zero;
		digit2.transform.localPosition = Vector3.zero + new Vector3(0.9f, 0.01f, 0.0f);
		digit3.transform.localPosition = Vector3.zero + new Vector3(1.8f, 0.02f, 0.0f);
		digit1.transform.localRotation = Quaternion.identity;
		digit2.transform.localRotation = Quaternion.identity;
		digit3.transform.localRotation = Quaternion.identity;
		digit1.transform.localScale = new Vector3(1f, 1f, 1f);
		digit2.transform.localScale = new Vector3(1f, 1f, 1f);
		digit3.transform.localScale = new Vector3(1f, 1f, 1f);
		digit1.renderer.material.SetColor("_Darkening", new Color(1, 1, 1, 1));
		digit2.renderer.material.SetColor("_Darkening", new Color(1, 1, 1, 1));
		digit3.renderer.material.SetColor("_Darkening", new Color(1, 1, 1, 1));
		// This matches numberToVoice from mode 8 while numPickedUp is unchanged.
		int tmpInt = localTimesee*GameHUD_Pickups.numPickedUp;
		AnswerInput_script.PlaceDigits(tmpInt, digit1, digit2, digit3);
	}

	
	
	/// <summary>
	/// Shows localTimesee times numThrown on a 1.3-scale billboard anchored to the answer3 field's
	/// world position and rotation.
	/// </summary>
	protected void SetupNumberBillboardsPostThrow() {
		int tmpInt = localTimesee*GameHUD_Pickups.numThrown;
		AnswerInput_script.PlaceDigits(tmpInt, digit1, digit2, digit3);
		float sizeOffset = 0.25f;
		// Longer numbers shift further along negative local X: 7 gives -7.25, 24 gives -7.75 and
		// 120 gives -8.25.
		if (tmpInt>=10) sizeOffset = 0.75f;
		if (tmpInt>=100) sizeOffset = 1.25f;
		numberBillboard.SetActiveRecursively(true);
		numberBillboard.transform.localPosition = answer3.transform.position;
		numberBillboard.transform.localRotation = answer3.transform.rotation;
		numberBillboard.transform.localPosition += numberBillboard.transform.TransformDirection(new Vector3(-7f-sizeOffset,1f,-2.5f));
		numberBillboard.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
		digit1.transform.localPosition = Vector3.zero;
		digit2.transform.localPosition = Vector3.zero + new Vector3(0.9f, 0.01f, 0.0f);
		digit3.transform.localPosition = Vector3.zero + new Vector3(1.8f, 0.02f, 0.0f);
		digit1.transform.localRotation = Quaternion.identity;
		digit2.transform.localRotation = Quaternion.identity;
		digit3.transform.localRotation = Quaternion.identity;
		digit1.transform.localScale = new Vector3(1f, 1f, 1f);
		digit2.transform.localScale = new Vector3(1f, 1f, 1f);
		digit3.transform.localScale = new Vector3(1f, 1f, 1f);
		digit1.renderer.material.SetColor("_Darkening", new Color(1, 1, 1, 1));
		digit2.renderer.material.SetColor("_Darkening", new Color(1, 1, 1, 1));
		digit3.renderer.material.SetColor("_Darkening", new Color(1, 1, 1, 1));
}

	

	
	
	
	
	// oriented towards the camera, then tipped across its XZ plane
	protected void OrientNumberBillboards() {
		// Only the vertical gap to the camera is kept, so the look target is the camera's x and z
		// at the billboard's own height. The billboard therefore turns about the vertical axis
		// only, and the 90 degree tip follows.
		Vector3 tmpVector31 = Camera.mainCamera.transform.position - numberBillboard.transform.position;
		tmpVector31.x = 0;
		tmpVector31.z = 0;
		// orient set Z of billboard towards camera
		numberBillboard.transform.LookAt(Camera.mainCamera.transform.position - tmpVector31);	
		// across the billboard's XZ plane
		numberBillboard.transform.Rotate(90,0,0);
	}

	/// <summary>
	/// Only the vertical gap is kept, so the forward axis points straight up or down toward the
	/// camera's height; the billboard is then turned half a turn about local X.
	/// </summary>
	protected void OrientNumberBillboardsPostThrow() {
		Vector3 tmpVector31 = Camera.mainCamera.transform.position - numberBillboard.transform.position;
		tmpVector31.x = 0;
		tmpVector31.z = 0;
		numberBillboard.transform.localRotation = Quaternion.LookRotation(tmpVector31, Vector3.up);
		numberBillboard.transform.Rotate(180,0,0);
	}
}
