/*
 * Keeps a GUITexture placed for the current screen size. It shows the texture while time runs and
 * a main camera exists, and hides it otherwise. Each frame it rewrites the pixel inset by guiType:
 * the Hud type is stretched over the full screen, and each bar sits at its own fixed offset from
 * screen center.
 */
using System;
using UnityEngine;

[Serializable]
public class HUDbehaviour : MonoBehaviour
{
	public GUItype guiType;

	public virtual void Start ()
	{
		((GUITexture)GetComponent (typeof(GUITexture))).enabled = true;
	}

	public virtual void Update ()
	{
		if (!(Time.timeScale <= 0) && Camera.main) {
			((GUITexture)GetComponent (typeof(GUITexture))).enabled = true; 
			if (guiType == GUItype.Hud) {
				var screenWidth = Screen.width;
				// Rect is a value type, so each field edit is made on a copy and written back.
				var widthInset = ((GUITexture)GetComponent (typeof(GUITexture))).pixelInset;
				widthInset.width = screenWidth;
				((GUITexture)GetComponent (typeof(GUITexture))).pixelInset = widthInset;
				var screenHeight = Screen.height;
				var heightInset = ((GUITexture)GetComponent (typeof(GUITexture))).pixelInset;
				heightInset.height = screenHeight;
				((GUITexture)GetComponent (typeof(GUITexture))).pixelInset = heightInset;
				// Inset x and y are offsets from the texture's screen position, so a 1920-by-1080
				// screen gives x -960 here and y -543 below.
				var leftEdge = -(Screen.width/2);
				var xInset = ((GUITexture)GetComponent (typeof(GUITexture))).pixelInset;
				xInset.x = leftEdge;
				((GUITexture)GetComponent (typeof(GUITexture))).pixelInset = xInset;
				var bottomEdge = -(Screen.height/2) - 3;
				var yInset = ((GUITexture)GetComponent (typeof(GUITexture))).pixelInset;
				yInset.y = bottomEdge;
				((GUITexture)GetComponent (typeof(GUITexture))).pixelInset = yInset;
			} 
			if (guiType == GUItype.EXPbar) {
				// The bars differ only in offset: on a 1080-pixel screen the EXP bar sits at y
				// 512, the progress bar at 510, energy at 503 and HP at 498.
				var expBarY = Screen.height/2 - 28;
				var inset = ((GUITexture)GetComponent (typeof(GUITexture))).pixelInset;
				inset.y = expBarY;
				((GUITexture)GetComponent (typeof(GUITexture))).pixelInset = inset;
			}
			if (guiType == GUItype.progressBar) {
				var progressBarY = Screen.height/2 - 30;
				var inset = ((GUITexture)GetComponent (typeof(GUITexture))).pixelInset;
				inset.y = progressBarY;
				((GUITexture)GetComponent (typeof(GUITexture))).pixelInset = inset;
			}
			if (guiType == GUItype.energyBar) {
				var energyBarY = Screen.height/2 - 37;
				var inset = ((GUITexture)GetComponent (typeof(GUITexture))).pixelInset;
				inset.y = energyBarY;
				((GUITexture)GetComponent (typeof(GUITexture))).pixelInset = inset;
			} 
			if (guiType == GUItype.HPbar) {
				var hpBarY = Screen.height/2 - 42;
				var inset = ((GUITexture)GetComponent (typeof(GUITexture))).pixelInset;
				inset.y = hpBarY;
				((GUITexture)GetComponent (typeof(GUITexture))).pixelInset = inset;
			}
		}
		else {
			((GUITexture)GetComponent (typeof(GUITexture))).enabled = false;
		}
	}
}
