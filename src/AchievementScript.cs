using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Added to a trophy badge by AchievementManagerScript.unlockAchievement, which places the badge
/// off the left edge: slides it in to edgeMargin, holds it, slides it back out and removes it.
/// </summary>
[Serializable]
public class AchievementScript : MonoBehaviour
{
	public float edgeMargin;
	// Pixels per second.
	public float slideSpeed = 1000;
	public float holdTime = 4;

	public virtual IEnumerator Start()
	{
		float outside = guiTexture.pixelInset.x;
		yield return StartCoroutine(Slide(edgeMargin));
		yield return new WaitForSeconds(holdTime);
		yield return StartCoroutine(Slide(outside));
		Destroy(gameObject);
	}

	public virtual IEnumerator Slide(float x)
	{
		while (guiTexture.pixelInset.x != x)
		{
			Rect inset = guiTexture.pixelInset;
			inset.x = Mathf.MoveTowards(inset.x, x, slideSpeed * Time.deltaTime);
			guiTexture.pixelInset = inset;
			yield return null;
		}
	}
}
