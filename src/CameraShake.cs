/*
 * Shakes the camera by jittering TP_Camera's TargetLookAt and snapping it back to the local
 * position cached in Awake, so TP_Camera.Instance must exist before this Awake runs.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour 
{
	public static CameraShake Instance;
	
	public float BaseShakeAmount = 40f;
	public float MinShake = 0.2f;
	public float MaxShake = 2.5f;
	public float MaxDistance = 35f;
	public float AttenuationModifier = 0.3f;
	
	Transform myTransform;
	Vector3 startPosition;
	
	void Awake()
	{
		Instance = this;
		myTransform = transform;
		startPosition = TP_Camera.Instance.TargetLookAt.localPosition;
	}

	public void StartShake (Vector3 ExplosionPosition)
	{
		float dist = Vector3.Distance (ExplosionPosition, myTransform.position);
		// Shake falls off with distance: at 20 units 40/20 gives 2; at 10 units it gives 4, which
		// is capped to MaxShake 2.5.
		float shakeAmount = BaseShakeAmount / dist;

		if (shakeAmount > MaxShake) 
				shakeAmount = MaxShake;
		if (shakeAmount > MinShake && dist < MaxDistance)
				StartCoroutine (Shake (shakeAmount, .5f));
	}
	
	public void SimpleShake (float amount)
	{
		StartCoroutine (Shake (amount, AttenuationModifier));
	}
	
	private IEnumerator Shake (float startShakeAmount,float attenuation)
	{
		float shakeAmount = startShakeAmount;
		while (shakeAmount > MinShake) {
			TP_Camera.Instance.TargetLookAt.position += new Vector3 (Random.Range (-shakeAmount, shakeAmount), Random.Range (-shakeAmount, shakeAmount) * 0.8f, 0);
			// Each 0.05 s step lowers the amount by a random part of attenuation, so the loop ends
			// after a random number of steps once it drops to MinShake.
			shakeAmount -= Random.value * attenuation;
			yield return new WaitForSeconds (.05f);
			TP_Camera.Instance.TargetLookAt.localPosition = startPosition;
		}
		TP_Camera.Instance.TargetLookAt.localPosition = startPosition;
	}
}
