/*
 * Handles the end of a survival match. Start reads the stored difficulty, then sets the player's
 * hit points and the difficulty label. OnGUI shows the wave counter while the game runs, and it
 * shows the results window from gameOverScreen once GameOver has raised displayGameOverScreen.
 * GameOver reads the kill count, adds it to a lifetime total, and computes the score. It files
 * that score in a ten-slot high-score table through AddScore. Drawing the results also sets Menu's
 * gameOverWindow, which Menu uses to stop time.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class GameManager : MonoBehaviour
{
    public AchievementManagerScript achievementManagerScript;
    public GUISkin Skin;
    public int survivalWaves;
    public float difficulty;
    public GameObject player;
    private float killCount;
    private bool gameOver;
    private bool displayGameOverScreen;
    private string currentDifficulty;
    /// <summary>
    /// Makes sure a score is filed at most once, however often GameOver runs on this component.
    /// </summary>
    private bool scoreAdded;
    public _gameModes gameMode = _gameModes.None;

    public virtual void Start()
    {
        AudioListener.volume = 1;
        this.achievementManagerScript =
            (AchievementManagerScript) GameObject.Find(@"_AchievementManager").GetComponent(typeof (AchievementManagerScript));
        // PlayerPrefs returns 0 for a missing key. In that case no branch below matches, so hit
        // points keep their set values, currentDifficulty stays null and the score is multiplied
        // by 0.
        this.difficulty = PlayerPrefs.GetFloat(@"CurrentDifficulty");
        if (this.difficulty == 1)
        {
            // Maximum and current hit points are set together so the player starts at full health.
            // Lower difficulty numbers give more, from 200 down to 65.
            RuntimeServices.SetProperty(this.player.GetComponent("Player"), "maximumHitPoints", 200);
            RuntimeServices.SetProperty(this.player.GetComponent("Player"), "hitPoints", 200);
            this.currentDifficulty = @"Noob";
        }
        else if (this.difficulty == 2)
        {
            RuntimeServices.SetProperty(this.player.GetComponent("Player"), "maximumHitPoints", 150);
            RuntimeServices.SetProperty(this.player.GetComponent("Player"), "hitPoints", 150);
            this.currentDifficulty = @"Easy";
        }
        else if (this.difficulty == 3)
        {
            RuntimeServices.SetProperty(this.player.GetComponent("Player"), "maximumHitPoints", 100);
            RuntimeServices.SetProperty(this.player.GetComponent("Player"), "hitPoints", 100);
            this.currentDifficulty = @"Medium";
        }
        else if (this.difficulty == 4)
        {
            RuntimeServices.SetProperty(this.player.GetComponent("Player"), "maximumHitPoints", 65);
            RuntimeServices.SetProperty(this.player.GetComponent("Player"), "hitPoints", 65);
            this.currentDifficulty = @"Hard";
        }
    }

    public virtual void OnGUI()
    {
        GUI.skin = this.Skin;
        // Hides the wave label while time is stopped, for example while Menu has paused the game.
        if (!(Time.timeScale <= 0))
        {
            if (Camera.main)
            {
                if ((this.gameMode == _gameModes.Survival || this.gameMode == _gameModes.MultiSurvival))
                    GUI.Label(new Rect(5, 15, 110, 20), @"Wave: " + this.survivalWaves);
            }
        }
        if ((this.displayGameOverScreen && Camera.main.enabled))
            GUI.Window(5, new Rect((Screen.width/2 - 225), (Screen.height/2 - 150), 450, 300),
                       new GUI.WindowFunction(this.gameOverScreen), String.Empty, new GUIStyle(@"GameOverWindow"));
    }

    public virtual void gameOverScreen(int windowID)
    {
        GUI.skin = this.Skin;
        // This is set on every redraw. Menu.Update then keeps Time.timeScale at 0 and ignores the
        // Pause key.
        RuntimeServices.SetProperty(this.GetComponent("Menu"), "gameOverWindow", true);
        GUI.color = Color.black;
        if ((this.gameMode == _gameModes.Survival || this.gameMode == _gameModes.MultiSurvival))
        {
            GUI.Label(new Rect(25, 70, 435, 25), @"Difficulty: " + this.currentDifficulty);
            GUI.Label(new Rect(25, 100, 435, 25), @"Waves: " + this.survivalWaves);
            GUI.Label(new Rect(25, 130, 435, 25), @"Kills: " + this.killCount);
            GUI.Label(new Rect(25, 160, 435, 25), @"Headshots: " + this.achievementManagerScript.HeadshotCount);
            GUI.color = Color.blue;
            // Uses the same formula as GameOver. Example: 40 kills, 5 headshots, wave 3,
            // difficulty 3 gives 40×5/10×27.5=550, plus 300 is 850, divided by 10 is 85, times 3
            // is 255.
            GUI.Label(new Rect(25, 185, 435, 25),
                      @"SCORE: " +
                      Mathf.Round(
                          ((this.killCount*this.achievementManagerScript.HeadshotCount/10*27.5f +
                            this.survivalWaves*100)/10)*this.difficulty));
        }
        GUI.color = Color.white;
        if (GUI.Button(new Rect(6, 215, 437, 30), @"RETRY", new GUIStyle(@"MenuButton")))
            Application.LoadLevel(Application.loadedLevel);
        if (GUI.Button(new Rect(6, 255, 437, 30), @"MENU", new GUIStyle(@"MenuButton")))
        {
            if (GameObject.Find(@"_Difficulty"))
                Destroy(GameObject.Find(@"_Difficulty"));
            Application.LoadLevel(@"MainMenu");
        }
    }

    public virtual IEnumerator GameOver()
    {
        this.killCount =
            (RuntimeServices.UnboxSingle(
                UnityRuntimeServices.GetProperty(
                    GameObject.FindWithTag(@"Player").GetComponent("AchievementStats"), "killCount")));
        // The lifetime kill count builds up across matches in PlayerPrefs.
        float totalKills = PlayerPrefs.GetFloat(@"TotalKills");
        PlayerPrefs.SetFloat(@"TotalKills", totalKills + this.killCount);
        int score =
            ((int)
             Mathf.Round(((this.killCount*this.achievementManagerScript.HeadshotCount/10*27.5f + this.survivalWaves*100)/10)*
                         this.difficulty));
        if (!this.scoreAdded)
        {
            this.scoreAdded = true;
            this.AddScore("RILT Eleven", score);
        }
        // WaitForSeconds counts scaled time, so the results window appears 0.25 s later.
        yield return new WaitForSeconds(0.25f);
        this.displayGameOverScreen = true;
    }

    /// <summary>
    /// Inserts a score into a top-ten table stored as the PlayerPrefs keys "0HScore" to "9HScore",
    /// each with a matching name key. Walking down the slots, a carried score that beats a slot
    /// takes that slot, and the displaced entry is carried on. The first empty slot receives
    /// whatever is being carried. Example: slots hold 500 and 300 and 400 is added; slot 1 becomes
    /// 400 and slot 2 gets 300. Ties don't displace an entry.
    /// </summary>
    public virtual void AddScore(string name, int score)
    {
        int hscore = default(int);
        string hsName = default(string);
        int storedscore = default(int);
        string storedName = default(string);
        hscore = score;
        hsName = name;
        for (int i = 0; i < 10; i++)
        {
            if (PlayerPrefs.HasKey(i + @"HScore"))
            {
                if (PlayerPrefs.GetInt(i + @"HScore") < hscore)
                {
                    storedscore = PlayerPrefs.GetInt(i + @"HScore");
                    storedName = PlayerPrefs.GetString(i + @"HScoreName");
                    PlayerPrefs.SetInt(i + @"HScore", hscore);
                    PlayerPrefs.SetString(i + @"HScoreName", hsName);
                    hscore = storedscore;
                    hsName = storedName;
                }
            }
            else
            {
                PlayerPrefs.SetInt(i + @"HScore", hscore);
                PlayerPrefs.SetString(i + @"HScoreName", hsName);
                // After an empty slot is filled, 0 with an empty name is carried, so every later
                // empty slot gets that placeholder.
                hscore = 0;
                hsName = String.Empty;
            }
        }
    }
}
