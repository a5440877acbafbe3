using System;
using UnityEngine;

/// <summary>
/// The shot flash on a gun: Guns calls fadeIn() for each shot, which lights flashLight at once;
/// it then fades out over fadeTime.
/// </summary>
[Serializable]
public class FadeInOut : MonoBehaviour
{
	public Light flashLight;
	public float maxIntensity = 1;
	public float fadeTime = 0.1f;

	public virtual void Start()
	{
		if (flashLight)
		{
			flashLight.intensity = 0;
			flashLight.enabled = false;
		}
	}

	public virtual void fadeIn()
	{
		if (!flashLight) return;
		flashLight.intensity = maxIntensity;
		flashLight.enabled = true;
	}

	public virtual void Update()
	{
		if (!flashLight || !flashLight.enabled) return;
		flashLight.intensity -= maxIntensity / fadeTime * Time.deltaTime;
		if (flashLight.intensity <= 0)
		{
			flashLight.intensity = 0;
			flashLight.enabled = false;
		}
	}
}
