/*
 * After a delay, fades this object's light intensity linearly to zero over fadeTime seconds, and
 * removes the script if no light is attached.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeLight : MonoBehaviour
{
	public float delay;
	public float fadeTime;
	private float fadeSpeed;
	private float intensity;
	private Color color;

	public virtual void Start ()
	{
		if (light == null) {
			UnityEngine.Object.Destroy (this);
		}
		else {
			{
				intensity = light.intensity;
				fadeTime = Mathf.Abs(fadeTime);
				if (fadeTime > 0) {
					fadeSpeed = intensity / fadeTime;
				}
				else {
					// A zero fadeTime makes the light drop to zero in about one second.
					fadeSpeed = intensity;
				}
			}
		}
	}

	public virtual void Update ()
	{
		if (delay > 0) {
			delay -= Time.deltaTime;
		}
		else {
			if (intensity > 0) {
				intensity -= fadeSpeed * Time.deltaTime;
				light.intensity = intensity;
			}
		}
	}
}
