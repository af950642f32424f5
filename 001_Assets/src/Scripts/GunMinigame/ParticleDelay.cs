/*
 * Waits delay seconds after Start, then emits one burst from this object's ParticleEmitter.
 */
using UnityEngine;
using System.Collections;

public class ParticleDelay : MonoBehaviour {
	public float delay = 0.25f;
	
	IEnumerator HandleDelay() {
		yield return new WaitForSeconds(delay);
		ParticleEmitter pe = GetComponent("ParticleEmitter") as ParticleEmitter;
		pe.Emit();
	}
	
	void Start() {
		StartCoroutine(HandleDelay());
	}
}
