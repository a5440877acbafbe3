/*
 * Draws a footer and a version label. On screens wider than 1000 pixels, and while tips is set, it
 * also draws a board whose heading and six tips scroll slowly upward in a loop. Update moves
 * offsetY, and TipWindow lays out each line relative to it.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class MenuTips : MonoBehaviour
{
    public GUISkin Skin;
    public string version;
    public float offsetX;
    public float offsetY;
    public float scrollSpeed;
    public string tip1;
    public string tip2;
	public string tip3;
	public string tip4;
	public string tip5;
	public string tip6;
	public bool tips;

    public MenuTips()
    {
        this.offsetX = 10f;
        this.offsetY = 10f;
        this.scrollSpeed = 0.1f;
        this.tips = true;
    }

    public virtual void Start()
    {
        // Time.timeScale carries over between scene loads, so this undoes a stop left by Menu's
        // pause.
        Time.timeScale = 1;
    }

    public virtual void OnGUI()
    {
        GUI.color = Color.grey;
        GUI.Label(new Rect(15, (Screen.height - 25), 600, 25), @"All Rights Reserved - Jordan Reyes (JReyesGames) - 2013");
        GUI.Label(new Rect(10, 10, 150, 25), @"Version - " + this.version);
        GUI.skin = this.Skin;
        if ((Screen.width > 1000 && this.tips))
            GUI.Window(0, new Rect((Screen.width - 405), (Screen.height - 205), 400, 200),
                       new GUI.WindowFunction(this.TipWindow), String.Empty, new GUIStyle(@"TipBoard"));
    }

    public virtual void Update()
    {
        // The text rises until offsetY drops below -300, then jumps back to 300 to restart the
        // loop.
        if (!(this.offsetY >= -300))
            this.offsetY = 300;
        // With the default scrollSpeed of 0.1, the text moves 0.01 pixels per second.
        this.offsetY -= 0.1f*Time.deltaTime*this.scrollSpeed;
    }

    public virtual void TipWindow(int windowID)
    {
        GUI.color = Color.white;
        // The heading sits 50 pixels above offsetY and each tip sits 50 pixels below the one
        // before. The block spans offsetY-50 to offsetY+300.
        GUI.Label(new Rect(this.offsetX, (this.offsetY - 50), 380, 50), @"Welcome to LIVALINK");
        GUI.Label(new Rect(this.offsetX, this.offsetY, 380, 50), this.tip1);
        GUI.Label(new Rect(this.offsetX, (this.offsetY + 50), 380, 50), this.tip2);
        GUI.Label(new Rect(this.offsetX, (this.offsetY + 100), 380, 50), this.tip3);
        GUI.Label(new Rect(this.offsetX, (this.offsetY + 150), 380, 50), this.tip4);
        GUI.Label(new Rect(this.offsetX, (this.offsetY + 200), 380, 50), this.tip5);
		GUI.Label(new Rect(this.offsetX, (this.offsetY + 250), 380, 50), this.tip6);
    }

}
