using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One in the scene: fades a material's colour alpha over time for the wave cleared and
/// generator lost banners (WaveSpawner, Generator), through the static Fade.use.
/// </summary>
[Serializable]
public class Fade : MonoBehaviour
{
	public static Fade use;

	public virtual void Awake()
	{
		use = this;
	}

	/// <summary>
	/// Moves the material's alpha from "from" to "to" over the given seconds. A "to" below 0
	/// makes the text vanish before the time is up (1 to -2 over 5 s is clear after about 1.7 s).
	/// </summary>
	public virtual IEnumerator Alpha(object material, float from, float to, float seconds)
	{
		Material mat = (Material)material;
		float t = 0;
		while (t < 1)
		{
			t += Time.deltaTime / seconds;
			Color c = mat.color;
			c.a = Mathf.Lerp(from, to, t);
			mat.color = c;
			yield return null;
		}
	}
}
