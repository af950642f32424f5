/*
 * PowerUpSupervisorParams is the inspector setup. PowerUpSupervisor turns a picked-up power-up
 * into a timed sequence driven by a state machine. The constructor places a magnet and a power-up
 * at each locator and starts in down. PowerUpTriggered starts raising when a roach is hit or
 * available. Update then raises the pillars while movement is locked, zooms the camera above the
 * player, aims at and hits random roaches through CockroachSupervisor until time runs out or none
 * are left, zooms back, and lowers the pillars.
 */
using UnityEngine;

[System.Serializable]
public class PowerUpSupervisorParams
{
	public Transform[] pillars;
	public Transform[] magnetLocators;

	public float powerUpDuration		= 5;
	public float pillarRaiseHeight		= 8;
	public float maxPillarSpeed			= 1;
	public float maxPillarAccel			= 0.5f;
	public float minPillarAccel			= 0.4f;
	public float cameraZoomTime			= 1;
	public float cameraZoomEase			= -1;
	public float cameraFloatHeight		= 4;
	public float cameraWideFOV			= 90;
}

public class PowerUpSupervisor
{
	public float powerUpDuration;
	/// <summary>
	/// Scaling by this vector zeroes y, so the player only turns about the vertical.
	/// </summary>
	Vector3 xz = Vector3.right + Vector3.forward;

	public float cameraZoomTime;
	public float cameraZoomEase;
	public float cameraFloatHeight;
	public float cameraWideFOV;
	public Transform[] pillars;
	public Transform[] magnetLocators;
	Vector3[]	pillarOrigins;
	public float pillarRaiseHeight = 8;
	public float maxPillarSpeed = 1;
	public float maxPillarAccel = .5f;
	public float minPillarAccel = .4f;
	float[] pillarProgress;
	float[] pillarVelocity;
	float[] pillarAccel;

	GameObject[]		powerUps;
	MagnetRotate[]		magnets;

	Transform 			scratch;

	enum PillarState		{ up, raising, lowering, beginPowerUp, doPowerUp, endPowerUp, down }
	PillarState 			stateVar;
	PillarState		state
	{
		// Every assignment, even to the current state, resets phase to entering. That is how each
		// state runs its setup block once.
		set { stateVar = value; phase = StatePhase.entering; }
		get { return stateVar; }
	}

	enum StatePhase			{ entering, action }
	StatePhase			phase;

	float timeRaised;
	CockroachSupervisor cSuper;

	public PowerUpSupervisor(PowerUpSupervisorParams p, CockroachSupervisor c)
	{
		cSuper = c;
		powerUpDuration = p.powerUpDuration;
		pillarRaiseHeight = p.pillarRaiseHeight;
		maxPillarSpeed = p.maxPillarSpeed;
		maxPillarAccel = p.maxPillarAccel;
		minPillarAccel = p.minPillarAccel;
		cameraZoomTime = p.cameraZoomTime;
		cameraFloatHeight = p.cameraFloatHeight;
		cameraZoomEase = p.cameraZoomEase;
		cameraWideFOV = p.cameraWideFOV;
		

		pillars = new Transform[p.pillars.Length];
		pillarOrigins = new Vector3[pillars.Length];
		pillarProgress = new float[pillars.Length];
		pillarVelocity = new float[pillars.Length];
		pillarAccel = new float[pillars.Length];
		for (int i=0; i<pillars.Length; i++)
		{
			pillars[i] = p.pillars[i];
			pillarOrigins[i] = pillars[i].position;
			// A random acceleration in [minPillarAccel, maxPillarAccel] makes the pillars move at
			// slightly different rates.
			pillarAccel[i] = minPillarAccel + (maxPillarAccel-minPillarAccel)*Random.value;
		}


		magnets = new MagnetRotate[p.magnetLocators.Length];
		magnetLocators = new Transform[p.magnetLocators.Length];
		for (int i=0; i<magnetLocators.Length; i++)
		{
			magnetLocators[i] = p.magnetLocators[i];
			GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Items/Magnet"), magnetLocators[i].position, Quaternion.identity);
			magnets[i] = (MagnetRotate)obj.GetComponent("MagnetRotate");

		}

		powerUps = new GameObject[magnetLocators.Length];
		for (int i=0; i<powerUps.Length; i++)
		{
			// The power-up and magnet share index i, and PowerUpTriggered uses the stored id to
			// destroy the one and fade the other.
			powerUps[i] = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Items/PowerUpObject"), magnetLocators[i].position, Quaternion.identity);
			PowerUp powerUp = (PowerUp)powerUps[i].GetComponent("PowerUp");
			powerUp.id = i;
			powerUp.supervisor = this;
		}

		state = PillarState.down;
	}
	
	public void PowerUpTriggered(int id)
	{
		GameObject.Destroy(powerUps[id]);
		magnets[id].BeginFade();

		// The pillars rise only if there is a roach to hit or one is already being quizzed.
		// Otherwise the pickup is consumed with no effect.
		if (cSuper.CockroachDeBalled() || (cSuper.Count() > 0))
		{
			state = PillarState.raising;
		}
	}


	/// <summary>
	/// This is a cubic Bezier from 0 to 1 whose inner control points depend on ease. With ease -1
	/// they are 0 and 0.99, and t=0.5 gives about 0.496.
	/// </summary>
	float Easing(float ease, float t)
	{
		float inv = 1 - t;
		float s = 3f * t * inv * inv * (.33f + .33f/ease) + 3f * t * t * inv * (.66f-.33f/ease) + t * t * t;
		return s;
	}

	float zoomStartTime;
	Vector3 puCamPos;
	Vector3 startCamPos;
	float camDistance;
	float cameraStartFOV;

	public void Update()
	{
		Transform camTransform = G.cam.GetTransform();
		switch (state)
		{
			case PillarState.raising:
				bool finished = true;
				int i;
				for (i=0; i<pillars.Length; i++)
				{
					// The position uses last frame's progress before it advances. Velocity ramps
					// up to maxPillarSpeed, and the state moves on only once every pillar reaches
					// 1.
					pillars[i].transform.position = Vector3.Lerp(pillarOrigins[i], pillarOrigins[i] + Vector3.up*pillarRaiseHeight, pillarProgress[i]);
					pillarVelocity[i] = Mathf.Min(pillarVelocity[i] + pillarAccel[i]*Time.deltaTime, maxPillarSpeed);
					pillarProgress[i] += pillarVelocity[i] * Time.deltaTime;
					
					finished = finished && (pillarProgress[i] >= 1);
				}
				if (finished)
				{
					state = PillarState.up;
				}
				// Movement and jumping stay off while the pillars rise. The lowering state turns
				// them back on.
				G.player.mouseTranslationEnabled = false;
				G.player.jumpingEnabled = false;
				break;
			case PillarState.up:
				// ** When we've come back, this is just where to stop messing with the pillars.
				if (phase == StatePhase.entering)
				{
					// Progress may overshoot 1, so the pillars are snapped to their exact raised
					// height and their accelerations are rerolled for the trip down.
					for (i=0; i<pillarVelocity.Length; i++)
					{
						pillarVelocity[i] = 0;
						pillars[i].transform.position = pillarOrigins[i] + Vector3.up*pillarRaiseHeight;
						pillarAccel[i] = minPillarAccel + (maxPillarAccel-minPillarAccel)*Random.value;
					}
					// timeRaised starts the powerUpDuration clock, so the zoom-in time counts
					// against the duration.
					timeRaised = Time.time;
					state = PillarState.beginPowerUp;
				}
				break;
			case PillarState.beginPowerUp:
				if (phase == StatePhase.entering)
				{
					// The starting camera pose and field of view are captured once, and both zoom
					// stages ease between them and the spot cameraFloatHeight above the player.
					zoomStartTime = Time.time;
					startCamPos = camTransform.position;
					puCamPos = G.player.GetTransform().position + Vector3.up*cameraFloatHeight;
					camDistance = (puCamPos - startCamPos).magnitude;
					cameraStartFOV = G.cam.GetFOV();
					
					phase = StatePhase.action;
				}
					
				// This passes 1 on the last zoom frame, but Lerp and Mathf.Lerp clamp, so the
				// camera ends exactly on target.
				float lerpBegin = (Time.time-zoomStartTime)/cameraZoomTime;
				camTransform.position = Vector3.Lerp(startCamPos, puCamPos, Easing(cameraZoomEase, lerpBegin));
				G.cam.SetFOV(Mathf.Lerp(cameraStartFOV, cameraWideFOV, Easing(cameraZoomEase, lerpBegin)));

				if (lerpBegin >= 1)
				{
					state = PillarState.doPowerUp;
				}
				break;
			case PillarState.doPowerUp:
				camTransform.position = puCamPos;
		
				// While no roach is being quizzed, the player turns to a random roach and hits it.
				// Once RegisterHit latches it, this block waits until CockroachSupervisor resolves
				// the quiz.
				if (!cSuper.CockroachDeBalled() && cSuper.Count() > 0)
				{
					Transform rndCoc = cSuper.Item(Random.Range(0, cSuper.Count()));
					Transform rndCocTransform = rndCoc.transform;
					Transform scratch = G.player.GetTransform();
					scratch.rotation = Quaternion.LookRotation(Vector3.Scale(rndCocTransform.position-scratch.position, xz));
					
					cSuper.RegisterHit(rndCoc.transform);
				}
				// The power-up ends when powerUpDuration has passed since timeRaised, or when no
				// roaches remain and none is being quizzed.
				if ((Time.time > timeRaised + powerUpDuration) || ((cSuper.Count() == 0) && (!cSuper.CockroachDeBalled())))
				{
					state = PillarState.endPowerUp;
				}
				break;
			case PillarState.endPowerUp:
				if (phase == StatePhase.entering)
				{
					// The return point is camDistance behind the camera's current facing, not the
					// captured startCamPos.
					startCamPos = camTransform.TransformPoint(Vector3.forward*-camDistance);
					
					zoomStartTime = Time.time;
					phase = StatePhase.action;
				}
				float lerpEnd = (Time.time-zoomStartTime)/cameraZoomTime;
				camTransform.position = Vector3.Lerp(puCamPos, startCamPos, Easing(cameraZoomEase, lerpEnd));
				G.cam.SetFOV(Mathf.Lerp(cameraWideFOV, cameraStartFOV, Easing(cameraZoomEase, lerpEnd)));
				if (lerpEnd >= 1)
				{
					state = PillarState.lowering;
				}
				break;
			case PillarState.lowering:
				// Player input is restored here, including mouse rotation, on every lowering
				// frame.
				G.player.mouseTranslationEnabled = true;
				G.player.mouseRotationEnabled = true;
				G.player.jumpingEnabled = true;
				
				finished = true;
				for (i=0; i<pillars.Length; i++)
				{
					pillars[i].transform.position = Vector3.Lerp(pillarOrigins[i], pillarOrigins[i] + Vector3.up*pillarRaiseHeight, pillarProgress[i]);
					// Velocity grows negative down to -maxPillarSpeed, and lowering ends once
					// every pillar's progress reaches 0.
					pillarVelocity[i] = Mathf.Max(pillarVelocity[i] - pillarAccel[i]*Time.deltaTime, -maxPillarSpeed);
					pillarProgress[i] += pillarVelocity[i] * Time.deltaTime;
					
					finished = finished && (pillarProgress[i] <= 0);
				}
				if (finished)
				{
					state = PillarState.down;
				}
				break;
			case PillarState.down:
				if (phase == StatePhase.entering)
				{
					// The pillars snap back to their origins. Setting phase to action then leaves
					// this state idle until PowerUpTriggered.
					for (i=0; i<pillarVelocity.Length; i++)
					{
						pillarVelocity[i] = 0;
						pillars[i].transform.position = pillarOrigins[i];
						pillarAccel[i] = minPillarAccel + (maxPillarAccel-minPillarAccel)*Random.value;
					}
					phase = StatePhase.action;
				}
				break;
			default:
				break;
		}
	}

};
