/*
 * Applies an explosion once when the object starts. It picks a camera shake strength from the
 * player's distance, sends damage that falls off with distance and adds physics force to colliders
 * in the radius. It then emits particles briefly and destroys itself after explosionTimeout.
 * Grenade explosions take power, damage and radius from a PlayerSpecials component on the
 * playerWeapons object. CameraShake runs as its own coroutine and reads startingShakeDistance, so
 * that value is set before it starts.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Explosions : MonoBehaviour
{
	public float explosionRadius = 5f;

	public float explosionPower = 10f;

	public float explosionDamage = 100f;

	public float explosionTimeout = 2f;

	public bool grenadeExplosion;

	public float startingShakeDistance = 0.8f;

	public float decreasePercentage = 0.5f;

	public float shakeSpeed = 55;

	public int numberOfShakes = 3;

	public virtual IEnumerator Start()
	{
		GameObject player = GameObject.FindWithTag("Player");
		Vector3 explosionPosition = transform.position;
		GameObject playerWeapons = GameObject.FindWithTag("playerWeapons");
		float explosionDistance = Vector3.Distance(player.transform.position, transform.position);

		if (grenadeExplosion && playerWeapons)
		{
			explosionPower = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(playerWeapons.GetComponent("PlayerSpecials"), "grenadePower"));
			explosionDamage = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(playerWeapons.GetComponent("PlayerSpecials"), "grenadeDamage"));
			explosionRadius = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(playerWeapons.GetComponent("PlayerSpecials"), "grenadeRadius"));
		}
		// Nearer blasts shake harder; at 200 or more the inspector value is kept.
		if (explosionDistance < 10)
		{
			startingShakeDistance = 0.8f;
		}
		else
		{
			if (explosionDistance < 30)
			{
				startingShakeDistance = 0.4f;
			}
			else
			{
				if (explosionDistance < 200)
				{
					startingShakeDistance = 0.1f;
				}
			}
		}
		StartCoroutine(CameraShake());
		Collider[] colliders = Physics.OverlapSphere(explosionPosition, explosionRadius);
		foreach (Collider hit in colliders)
		{
			Vector3 closestPoint = hit.ClosestPointOnBounds(explosionPosition);
			float distance = Vector3.Distance(closestPoint, explosionPosition);
			// Damage falls linearly from full at the centre to zero at the radius edge, measured
			// to the collider's bounds; e.g. radius 5 and 2 units away gives 0.6 of
			// explosionDamage.
			float hitPoints = 1.0f - Mathf.Clamp01(distance / explosionRadius);
			hitPoints *= explosionDamage;
			hit.SendMessageUpwards("ApplyDamage2", hitPoints, SendMessageOptions.DontRequireReceiver);
		}
		colliders = Physics.OverlapSphere(explosionPosition, explosionRadius);
		foreach (Collider hit in colliders)
		{
			if (hit.rigidbody)
			{
				hit.rigidbody.AddExplosionForce(explosionPower, explosionPosition, explosionRadius, 3.0f);
			}
		}
		if (particleEmitter)
		{
			particleEmitter.emit = true;
			yield return new WaitForSeconds(0.5f);
			particleEmitter.emit = false;
		}
		Destroy(gameObject, explosionTimeout);
	}

	public virtual IEnumerator CameraShake()
	{
		if (!Camera.main)
		{
			yield break;
		}
		Camera cam = Camera.main;
		float hitTime = Time.time;
		float originalPosition = 0;
		int shake = numberOfShakes;
		float shakeDistance = startingShakeDistance;
		// Each full sine cycle (timer past two pi) restarts the cycle, scales the amplitude by
		// decreasePercentage and counts down one shake; with the defaults, 0.8 drops to 0.4 and
		// then 0.2.
		while (shake != 0)
		{
			float timer = (Time.time - hitTime) * shakeSpeed;
			Vector3 camPosition = cam.transform.localPosition;
			camPosition.x = originalPosition + Mathf.Sin(timer) * shakeDistance;
			cam.transform.localPosition = camPosition;
			if (timer > Mathf.PI * 2)
			{
				hitTime = Time.time;
				shakeDistance *= decreasePercentage;
				shake--;
			}
			yield return null;
		}
		Vector3 restoredPosition = Camera.main.transform.localPosition;
		// Sets x back to zero, not to the camera's x before the shake.
		restoredPosition.x = originalPosition;
		Camera.main.transform.localPosition = restoredPosition;
	}
}
