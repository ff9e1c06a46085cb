/*
 * On "ScreenShake", the main camera's parent. ShakeForSeconds jolts its local position at random
 * within the magnitude each frame for that long, then puts it back; ChromAberrForSeconds sets the
 * main camera's chromatic aberration for that long, then clears it. A new call restarts the time.
 */
using UnityEngine;
using UnitySampleAssets.ImageEffects;

public class ShakeScript : MonoBehaviour {

	Vector3 home;
	Vector2 magnitude;
	float shakeTimer;
	float aberrationTimer;

	void Start () {
		home = transform.localPosition;
	}

	public void ShakeForSeconds (float seconds, Vector2 magnitude) {
		shakeTimer = seconds;
		this.magnitude = magnitude;
	}

	public void ChromAberrForSeconds (float seconds, float amount) {
		aberrationTimer = seconds;
		SetAberration(amount);
	}

	void Update () {
		if (shakeTimer > 0) {
			shakeTimer -= Time.deltaTime;
			transform.localPosition = shakeTimer > 0 ? home + new Vector3(Random.Range(-magnitude.x, magnitude.x), Random.Range(-magnitude.y, magnitude.y), 0) : home;
		}
		if (aberrationTimer > 0) {
			aberrationTimer -= Time.deltaTime;
			if (aberrationTimer <= 0)
				SetAberration(0);
		}
	}

	void SetAberration (float amount) {
		VignetteAndChromaticAberration effect = Camera.main.GetComponent<VignetteAndChromaticAberration>();
		if (effect != null)
			effect.chromaticAberration = amount;
	}
}
