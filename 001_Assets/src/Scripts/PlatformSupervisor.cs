using System;
using UnityEngine;

/// <summary>
/// Floats both platforms and fades the lights in. It stays in the starting state until turnLightsOn
/// is ticked, and then lights once.
/// </summary>
public class PlatformSupervisor : MonoBehaviour
{
	public Transform scratchPlatform;
	public Transform enemyPlatform;
	public float platformRadius = 5f;

	public Light[] lights;
	public Texture2D platformOnTexture;
	public Texture2D platformOffTexture;

	public float floatRange;
	public float floatFrequency;

	public float enemyFloatDetune;

	public float minLightsOnDelay = 2f;
	public float maxLightsOnDelay = 2.1f;

	public float minLightRampTime = 0.5f;
	public float maxLightRampTime = 0.6f;

	public bool turnLightsOn;

	// platform rest positions
	Vector3 scratchPlatformOrigin;
	Vector3 enemyPlatformOrigin;

	float scratchFloatFreq;
	float enemyFloatFreq;

	// predetermined light values
	float[] lightIntensity;

	// randomised effects
	float[] lightStartTime;
	float[] lightEndTime;

	// get scratch's position for distance reasons
	Transform scratch;

	// state-based behaviour
	enum PlatState
	{
		starting, // start the lights and other things on
		lighting, // wait for them to come on
		playing // run random stuff forever until the scene ends
	}

	enum StatePhase
	{
		entering,
		action
	}

	/// <summary>
	/// Setting a state resets the phase, so that state's entry work runs on its first frame.
	/// </summary>
	PlatState state
	{
		get
		{
			return stateVar;
		}

		set
		{
			phase = StatePhase.entering;
			stateVar = value;
		}
	}

	PlatState stateVar;
	StatePhase phase;

	// state vars
	bool lightsOn;
	float startTime;

	// Initialise the supervisor
	void Start()
	{
		// a bit of extra maths to not make this expensive in the loop
		scratchPlatformOrigin = scratchPlatform.position;
		enemyPlatformOrigin = enemyPlatform.position;

		scratchFloatFreq = floatFrequency;
		// The detune is a fraction of the base frequency. For example, 0.5 Hz with a detune of 0.1
		// gives 0.55 Hz.
		enemyFloatFreq = floatFrequency * (1f + enemyFloatDetune);
		// store light state
		lightIntensity = new float[lights.Length];
		for (int i = 0; i < lightIntensity.Length; i++) {
			lightIntensity[i] = lights [i].intensity;
			// Target intensities are saved before zeroing, so the fade has something to ramp to.
			lights [i].intensity = 0f;
		}
	}

	// called once at the beginning
	void InitLights()
	{
		// set up randomised effects
		lightStartTime = new float[lights.Length];
		lightEndTime = new float[lights.Length];
		float n = Time.time;
		for (int i = 0; i < lightIntensity.Length; i++) {
			// Each light gets its own random delay and ramp length, so they come on slightly
			// staggered.
			lightStartTime[i] = n + UnityEngine.Random.Range(minLightsOnDelay, maxLightsOnDelay);
			lightEndTime[i] = lightStartTime[i] + UnityEngine.Random.Range(minLightRampTime, maxLightRampTime);

			// ensure lights start off
			lights[i].intensity = 0f;
		}

		lightsOn = false;
	}

	// platforms float freely forever, but at different rates
	void PlatformFloat()
	{
		// positions cyclic on individual periods
		scratchPlatform.position = scratchPlatformOrigin + Vector3.up * (Mathf.Sin(Time.time*Mathf.PI*2* scratchFloatFreq) * floatRange/2);
		// Amplitude is floatRange/2, so the full peak-to-peak travel equals floatRange.
		enemyPlatform.position = enemyPlatformOrigin + Vector3.up * (Mathf.Sin(Time.time*Mathf.PI*2* enemyFloatFreq) * floatRange/2);
	}

	void SetLightBrightness()
	{
		if (!lightsOn) {
			float n = Time.time;
			// condition for whether any lights are still off
			bool r = false;
			for (int i = 0; i < lights.Length; i++) {
				// InverseLerp clamps to 0-1, so lights hold at zero before their start time and at
				// full after their end time.
				float a = Mathf.InverseLerp (lightStartTime [i], lightEndTime [i], n);
				lights [i].intensity = lightIntensity [i] * a;
				r = r || a < 1f;
			}
			// This is true only once every light has reached full. With no lights it is true at
			// once.
			lightsOn = !r;
		}
	}

	// run per frame
	void Update()
	{
		// setup
		if (scratch == null) {
			// The tagged object may appear later, so the lookup repeats each frame until it is
			// found.
			GameObject g = GameObject.FindWithTag("ScratchCharacterController");
			if (g != null)
			{
				scratch = g.transform;
			}
		}

		// temporal walkthrough
		PlatformFloat();

		switch (state) {
		case PlatState.starting:
			// this is for debugging with the inspector
			if (turnLightsOn) {
				turnLightsOn = false;
				state = PlatState.lighting;
			}
			break;

		case PlatState.lighting:
			// initial lighting process
			if (phase == StatePhase.entering) {
				InitLights();
				phase = StatePhase.action;
			}

			if (!lightsOn) {
				SetLightBrightness();
			} else {
				state = PlatState.playing;
			}
			break;

		case PlatState.playing:
			break;
		}
	}
}
