/*
 * Advances the particle system by real elapsed time each frame, so it keeps playing while
 * Time.timeScale is 0.
 */
using UnityEngine;

public class ParticleAnim : MonoBehaviour {
	private float lastTime;
	
	private ParticleSystem particle;
	
	private void Awake() {
		particle = GetComponent<ParticleSystem>();
	}
	
	private void Start() {
		lastTime = Time.realtimeSinceStartup;
	}
	
	private void Update() { 
		var time = Time.realtimeSinceStartup - lastTime;
		particle.Simulate(time, true, false);
		lastTime = Time.realtimeSinceStartup;
	}
}
