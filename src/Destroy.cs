/*
 * Removes spawned objects after a randomized delay. Awake picks an expiry time. After that time,
 * Update destroys plain objects, fades blood decals until their alpha reaches zero, or shrinks
 * ragdolls before spawning an optional particle effect and destroying their parent.
 */
using System;
using UnityEngine;

[Serializable]
public class Destroy : MonoBehaviour
{
	public objectTypes objectType = objectTypes.@object;
	public float destroyTime = 3.0f;
	public GameObject destroyParticle;

	public virtual void Awake ()
	{
		Physics.IgnoreLayerCollision(2, 11, true);
		Physics.IgnoreLayerCollision(10, 11, true);
		Physics.IgnoreLayerCollision(12, 11, true);
		// With the default 3 seconds and Awake at time 10, expiry falls between 13 and 16, so
		// destroyTime now holds an absolute time, not a duration.
		destroyTime = UnityEngine.Random.Range(Time.time + destroyTime, Time.time + (destroyTime * 2));
	}

	public virtual void Update ()
	{
		if (Time.time >= destroyTime) {
			if (objectType == objectTypes.@object) {
				if (gameObject.name == "Decal_Blood(Clone)") {
					var color = this.renderer.material.color;
					var fadedAlpha = renderer.material.color.a - 1 * Time.deltaTime;
					color.a = fadedAlpha;
					renderer.material.color = color;
				}
				else {
					UnityEngine.Object.Destroy (gameObject);
				}
			}
			if (objectType == objectTypes.ragdoll) {
				if (transform.parent) {
					if (transform.localScale.y > 0.3f) {
						// Shrinks one unit per second on each axis until the y scale is at most
						// 0.3.
						transform.localScale = transform.localScale - new Vector3(1, 1, 1) * Time.deltaTime;
					}
					else {
						if (destroyParticle) {
							UnityEngine.Object.Instantiate (destroyParticle, transform.position, transform.rotation);
						}
						UnityEngine.Object.Destroy (transform.parent.gameObject);
					}
				}
				else {
					UnityEngine.Object.Destroy (gameObject);
				}
			}
		}
		if (gameObject.name == "Decal_Blood(Clone)") {
			if (renderer.material.color.a <= 0) {
				UnityEngine.Object.Destroy (gameObject);
			}
		}
	}
}
