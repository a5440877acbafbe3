using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Added to a reward icon by AchievementManagerScript.unlockIcon: shows the 256x256 icon in the
/// middle of the screen for showTime seconds, then removes it.
/// </summary>
[Serializable]
public class RewardScript : MonoBehaviour
{
	public float showTime = 3;

	public virtual IEnumerator Start()
	{
		Rect inset = guiTexture.pixelInset;
		inset.x = Screen.width / 2 - inset.width / 2;
		inset.y = Screen.height / 2 - inset.height / 2;
		guiTexture.pixelInset = inset;
		yield return new WaitForSeconds(showTime);
		Destroy(gameObject);
	}
}
