/*
 * Shows a growing info window with a typewriter message until the player presses Interact. AddText
 * resets the state and types letters into currentWord. While the window is shown, LateUpdate grows
 * it toward 200 by 300 pixels, and on Interact it closes the window with a click sound. OnGUI
 * draws the window through screenWindow. In Survive mode, Start sets the title and the first
 * message.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class InfoGui : MonoBehaviour
{
	public gameModes gameMode = gameModes.Survive;
	public GUISkin Skin;
	public AudioClip clickSound;
	private float windowXMax = 200;
	private float windowYMax = 300;
	private float windowX;
	private float windowY;
	public string Name;
	private string currentWord = string.Empty;
	private object AchievementStats;
	private bool displayInfoWindow;
	private GameObject player;
	private bool accepted;
	private float letterPause = 0.01f;

	public virtual void Start ()
	{
		player = GameObject.FindWithTag ("Player");
		AchievementStats = player.GetComponent ("AchievementStats");
		if (gameMode == gameModes.Survive) {
			Name = "The End";
			StartCoroutine_Auto (AddText ("Survive..."));
		}
	}

	/// <summary>
	/// Starts a new message: clears the acceptance and the text shown before, then types one letter
	/// per wait. Each wait lasts at least a frame, so typing is frame-rate bound.
	/// </summary>
	public virtual System.Collections.IEnumerator AddText (string newText)
	{
		accepted = false;
		currentWord = string.Empty;
		displayInfoWindow = true;
		var index = 0;
		var letters = newText.ToCharArray ();
		var letterCount = letters.Length;
		while (index < letterCount) {
			currentWord = currentWord + letters[index];
			yield return new WaitForSeconds(letterPause);
			index++;
		}
	}

	public virtual void OnGUI ()
	{
		GUI.skin = Skin;
		if (displayInfoWindow && !accepted && !(Time.timeScale <= 0) && Camera.main && gameMode != gameModes.None) {
			// The window is drawn only while a message is open, not yet accepted, not paused, with
			// a main camera, and with a mode other than None; window id 6 identifies it to the
			// immediate-mode GUI.
			GUI.Window (6, new Rect(15, Screen.height / 2 - 150, windowX, windowY), new GUI.WindowFunction(screenWindow), Name, new GUIStyle("Window"));
		}
	}

	public virtual void LateUpdate ()
	{
		if (displayInfoWindow) {
			if (!(windowX >= windowXMax)) {
				// The window grows 450 pixels per second in width and 600 in height, so it reaches
				// 200 by 300 in about half a second and can overshoot by one frame's step.
				windowX += (300 * Time.deltaTime) * 1.5f;
			}
			if (!(windowY >= windowYMax)) {
				windowY += (400 * Time.deltaTime) * 1.5f;
			}
		}
		else {
			// Resetting the size means the next message grows again from zero.
			windowY = 0;
			windowX = 0;
		}
		// Acceptance lasts until the next message.
		if (displayInfoWindow && Input.GetButtonDown ("Interact")) {
			audio.PlayOneShot (clickSound);
			displayInfoWindow = false;
			accepted = true;
		}
	}

	public virtual void screenWindow (int windowID)
	{
		GUI.skin = Skin;
		GUI.Label (new Rect(5, 30, 190, 240), currentWord, new GUIStyle("LabelArial"));
		GUI.Label (new Rect(windowX/2 - 60, windowY - 23, 120, 25), "[E] Continue");
	}
}
