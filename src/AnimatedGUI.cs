/*
 * Shows a flip-book animation on this object's GUITexture: it moves the texture to a set height,
 * shows it, plays the optional sound once, steps through the textures at framesPerSecond, then
 * hides it.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class AnimatedGUI : MonoBehaviour
{
	public float framesPerSecond = 10.0f;
	public AudioClip sound;
	public Texture2D[] myTextures;

	public virtual System.Collections.IEnumerator PlayAnim ()
	{
		// Integer half-height minus 95, so a 1080-pixel screen puts the inset's y at 445.
		var centerPixel = Screen.height / 2 - 95;
		var targetPixelInset = guiTexture.pixelInset;
		targetPixelInset.y = centerPixel;
		guiTexture.pixelInset = targetPixelInset;
		var waitTime = 1 / framesPerSecond ;
		guiTexture.enabled = true;
		if (sound) {
			audio.PlayOneShot (sound);
		}
		var i = 0;
		while (i < myTextures.Length) {
			guiTexture.texture = myTextures[i];
			yield return new WaitForSeconds(waitTime);
			i = i + 1;
		}
		guiTexture.enabled = false;
	}
}
