/*
 * Drives a legacy particle emitter as an engine flame: Ignite and TurnOff toggle emission, and
 * LateUpdate rewrites every particle's velocity, size and color each frame from the level given to
 * SetPowerLevel.
 */
using UnityEngine;

public class EngineEffect : MonoBehaviour {
	public float ignDelay;
	public Color flameRed;
	public Color flameYellow;
	public Color powerColor;
	
	private ParticleEmitter emitter;
	
	public float powerLevel;
	public float idlePower = 3f;
	public float maxPower = 40f;
	
	void Start () {
		emitter = (ParticleEmitter)GetComponent("ParticleEmitter");
		emitter.emit = false;
		powerLevel = 0f;
	}
	
	public void Ignite(){
		emitter.emit = true;
	}
	
	public void SetPowerLevel(float power){
		powerLevel = power;
	}
	
	public void TurnOff(){
		emitter.emit = false;
	}
	
	void Update () {
		
	}
	
	void LateUpdate () {
		Particle[] particles = emitter.particles;
		// Mathf.Lerp clamps the level to 0..1; with the defaults, a level of 0.5 gives 21.5.
		float power = Mathf.Lerp(idlePower, maxPower, powerLevel);
		
		for(int i = 0; i < particles.Length; i++){
			Vector3 offset = particles[i].position - transform.position;
			// Below power 10 particles spread away from the emitter, and above it they are pulled
			// back in.
			Vector3 velocity = new Vector3(-offset.x * 0.5f * (power - 10f),
			                               emitter.localVelocity.y * (2f + 0.1f * power),
			                               -offset.z * 0.5f * (power - 10f));
			particles[i].velocity = transform.TransformDirection(velocity);
			particles[i].size = particles[i].energy * 20f;
			particles[i].color = Color.Lerp(Color.Lerp(flameYellow, flameRed, particles[i].energy / 0.3f), powerColor, power / 40f);
		}
		
		emitter.particles = particles;
	}
}
