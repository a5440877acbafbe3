/*
 * On each GUI pass, draws four corner HUD textures as labels, but only while the game is not
 * paused and a main camera exists.
 */
using System;
using UnityEngine;

[Serializable]
public class HUD : MonoBehaviour
{
	public Texture2D BottomLeft;
	public Texture2D BottomRight;
	public Texture2D TopLeft;
	public Texture2D TopRight;

	public virtual void OnGUI ()
	{
		if (!(Time.timeScale <= 0) && Camera.main) {
			GUI.Label (new Rect(0, Screen.height - 115, 172, 117), BottomLeft);
			GUI.Label (new Rect(Screen.width - 163, Screen.height - 115, 172, 117), BottomRight);
			GUI.Label (new Rect(0, 10, 234, 56), TopLeft);
			GUI.Label (new Rect(Screen.width - 210, 10, 234, 56), TopRight);
		}
	}
}
