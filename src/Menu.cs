/*
 * Handles the pause and settings screens for a level. Start loads saved settings through LoadData
 * and sizes the achievement window from the screen. OnGUI draws whichever of the pause,
 * achievements, controls or options panels is flagged, and it saves options through SaveData.
 * Update pushes the current values each frame into camera, player, lighting and audio components,
 * using property names looked up at run time. It also turns the panel flags into the time scale,
 * audio pause, blur and cursor lock. The flags gameOverWindow, set by GameManager, and
 * MerchantWindow, read from an upgrade machine, also count as open panels.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Menu : MonoBehaviour
{
    public GUISkin Skin;
    private float musicAudioValue;
    private float SoundFxVolume;

    /// <summary>
    /// While any panel flag is true, Update stops time. Each sub-panel clears MenuWindow while it
    /// is open, so only one panel is drawn at a time.
    /// </summary>
    private bool MenuWindow;
    private bool ControlsWindow;
   	private bool OptionsWindow;
	/// <summary>
	/// Update overwrites this every frame from the UpgradeMachine's doWindow.
	/// </summary>
	public bool MerchantWindow;
	public bool gameOverWindow;
	private bool AchievementsWindow;
	
	
	public GameObject[] musicSource;
    private GameObject player;
    private GameObject playerWeapons;
	public GameObject realtimeLights;
	
	/// <summary>
	/// These defaults stay until both saved sensitivities are above 0.1. The options scrollbars
	/// keep X within 3 to 20 and Y within 1 to 5.
	/// </summary>
	private float SensitivityX = 10;
	private float SensitivityY = 2;
	
	private bool toggleMotionBlur = true;
    private bool toggleVignetting;
    private bool toggleRealtimeLighting = true;
    private bool toggleMouseInvert;

    
    private float achievementCredits;
    public bool LockCursor = true;

    /// <summary>
    /// windowX and windowY are the achievement window's width and height, and Start resizes them.
    /// </summary>
    private Vector2 scrollViewVector;
    private float windowX;
    private float windowY;

    private string[] achievements;

    public Menu()
    {
        this.musicAudioValue = 0.1f;
        this.SoundFxVolume = 0.4f;
        this.windowX = 500;
        this.windowY = 700;
        this.scrollViewVector = Vector2.zero;
        // Each name is a PlayerPrefs key whose nonzero value marks the achievement unlocked. It is
        // also a texture path under Resources/Achievements.
        this.achievements = new string[]
                           {
                               @"Prosper", @"Relentless", @"Legendary", @"Mystery", @"Moneyman", @"Livalink", @"Backstage", @"Lonewolf", @"Riltking", @"Gardener", @"Marathon", @"Hothead", @"Thenoob"
                           };
    }

    public virtual void Start()
    {
        int i = 0;
        GameObject[] list = this.musicSource;
        int length = list.Length;
        while(i < length)
        {
            // Each source overwrites the music slider value, so it ends at the last source's
            // volume. Music ignores AudioListener.volume, which the master slider sets.
            this.musicAudioValue = ((AudioSource) list[i].GetComponent(typeof (AudioSource))).volume;
            list[i].audio.ignoreListenerVolume = true;
            i++;
        }
        this.player = GameObject.FindWithTag(@"Player");
        if (this.player)
        {
            this.playerWeapons = GameObject.FindWithTag(@"playerWeapons");
        }
        // LoadData below replaces this quality-based value with the saved flag. A flag that was
        // never saved reads as 0, which means off.
        if ((QualitySettings.currentLevel == QualityLevel.Good) || (QualitySettings.currentLevel == QualityLevel.Beautiful))
            this.toggleRealtimeLighting = true;
        else
            this.toggleRealtimeLighting = false;
        this.windowX = 400;
        // On tall screens the window leaves a 100-pixel margin, and it is never shorter than 400
        // pixels. Example: a screen 1080 pixels high gives 980.
        if (Screen.height > 400)
            this.windowY = Screen.height - 100;
        else
            this.windowY = 400;
        LoadData();
        this.achievementCredits = PlayerPrefs.GetFloat(@"achievementCredits");
    }


    public virtual void Update()
    {
        // In scenes without a main camera, no settings, pause or cursor changes are applied.
        if (!Camera.main)
            return;
        // Values are reapplied every frame, so changes made in the options panel take effect at
        // once.
        this.realtimeLights.SetActive(this.toggleRealtimeLighting);
        RuntimeServices.SetProperty(Camera.main.GetComponent("MouseLook"), "toggleMouseInvert", this.toggleMouseInvert);
        RuntimeServices.SetProperty(Camera.main.GetComponent("CameraMBlurScript"), "enabled", this.toggleMotionBlur);
        RuntimeServices.SetProperty(Camera.main.GetComponent("Vignetting"), "enabled", this.toggleVignetting);
        // SensitivityY goes to the camera's MouseLook (pitch) and SensitivityX to the player's (yaw).
        RuntimeServices.SetProperty(Camera.main.GetComponent("MouseLook"), "sensitivityYMax", this.SensitivityY);
        if (this.player)
            RuntimeServices.SetProperty(this.player.GetComponent("MouseLook"), "sensitivityXMax", this.SensitivityX);
        if (this.musicSource != null)
        {
            int i = 0;
            GameObject[] list = this.musicSource;
            int length = list.Length;
            while(i < length)
            {
                ((AudioSource) list[i].GetComponent(typeof (AudioSource))).volume = this.musicAudioValue;
                i++;
            }
        }
        AudioListener.volume = this.SoundFxVolume;
        // The menu toggles before time is recomputed below, so the pause takes effect in this same
        // frame. The key is ignored once the results window is up.
        if (Input.GetButtonDown(@"Pause") && !this.gameOverWindow)
            this.MenuWindow = !this.MenuWindow;
        this.MerchantWindow =
            (RuntimeServices.UnboxBoolean(
                UnityRuntimeServices.GetProperty(
                    GameObject.FindWithTag(@"UpgradeMachine").GetComponent("UpgradeMachine"), "doWindow")));
        // Any open panel, including the results and the merchant, stops game time. Audio keeps
        // playing only for the merchant.
        if (((((this.MenuWindow || this.ControlsWindow) || this.OptionsWindow) || this.gameOverWindow) ||
             this.MerchantWindow) || this.AchievementsWindow)
        {
            Time.timeScale = 0;
            if (!this.MerchantWindow)
                AudioListener.pause = true;
        }
        else
        {
            Time.timeScale = 1;
            AudioListener.pause = false;
        }
        // While time runs, blur is off and the cursor locks if LockCursor allows it. While time is
        // stopped, blur is on and the cursor is freed for the GUI.
        if (!(Time.timeScale <= 0))
        {
            if (!this.MerchantWindow)
            {
                RuntimeServices.SetProperty(Camera.main.GetComponent("BlurEffect"), "enabled", false);
                if (this.LockCursor)
                    Screen.lockCursor = true;
            }
            else
            {
                RuntimeServices.SetProperty(Camera.main.GetComponent("BlurEffect"), "enabled", true);
                Screen.lockCursor = false;
            }
        }
        else
        {
            RuntimeServices.SetProperty(Camera.main.GetComponent("BlurEffect"), "enabled", true);
            Screen.lockCursor = false;
        }
    }

    public virtual void AchievementWindow(int windowID)
    {
        GUI.skin = this.Skin;
        // The Back button sits in the window's bottom 26 pixels, below the scroll view. The scroll
        // view starts at y 25 and ends 50 pixels short of the window's height.
        if (GUI.Button(new Rect((windowX / 2 - 150), windowY - 26, 297, 25), "BACK", new GUIStyle(@"MenuButton")))
        {
            this.AchievementsWindow = false;
            this.MenuWindow = true;
        }
        // The content is 2250 pixels tall. Each entry takes 170 pixels starting at y 15, so the
        // 13th entry ends at 15 + 170×12 + 150 = 2205.
        this.scrollViewVector = GUI.BeginScrollView(new Rect(0, 25, this.windowX, this.windowY - 50),
                                                    this.scrollViewVector, new Rect(0, 0, 0, 2250));
        int i = 0;
        while (i < this.achievements.Length)
        {
            bool unlocked;
            // An achievement that was never stored reads as 0 and is shown greyed out.
            if (PlayerPrefs.GetFloat(this.achievements[i]) != 0)
            {
                unlocked = true;
            }
            else
            {
                unlocked = false;
            }
            if (!(unlocked))
                GUI.color = Color.grey;
            else
                GUI.color = Color.white;
            if (
                GUI.Button(new Rect(50, 15 + 170 * i, 300, 150),
                           ((Texture) Resources.Load(@"Achievements/" + this.achievements[i]))))
            {
                ;
            }
            i++;
        }
        GUI.EndScrollView();
    }


    public virtual void OnGUI()
    {
        GUI.skin = this.Skin;
        if (this.MenuWindow)
        {
            GUI.Box(new Rect((Screen.width / 2 - 150), (Screen.height / 2 - 200), 300, 400), @"PAUSED");
            if (GUI.Button(new Rect((Screen.width / 2 - 146), (Screen.height / 2 - 140), 291, 30), @"Resume", new GUIStyle(@"MenuButton")))
                this.MenuWindow = false;
            if (GUI.Button(new Rect((Screen.width / 2 - 146), (Screen.height / 2 - 100), 291, 30), @"Achievements", new GUIStyle(@"MenuButton")))
            {
                // Credits are reread when the panel opens, so the window title shows credits
                // earned since Start.
                this.achievementCredits = PlayerPrefs.GetFloat(@"achievementCredits");
                this.AchievementsWindow = true;
            }
            if (GUI.Button(new Rect((Screen.width / 2 - 146), (Screen.height / 2 - 60), 291, 30), @"Controls", new GUIStyle(@"MenuButton")))
                this.ControlsWindow = true;
            if (GUI.Button(new Rect((Screen.width / 2 - 146), (Screen.height / 2 - 20), 291, 30), @"Settings", new GUIStyle(@"MenuButton")))
                this.OptionsWindow = true;
            if (GUI.Button(new Rect((Screen.width / 2 - 146), (Screen.height / 2 + 140), 291, 30), @"Quit", new GUIStyle(@"MenuButton")))
            {
                // If an object named _Difficulty exists, it is destroyed before the main menu
                // loads. GameManager's MENU button does the same.
                if (GameObject.Find(@"_Difficulty"))
                    Destroy(GameObject.Find(@"_Difficulty"));
                Application.LoadLevel(@"MainMenu");
            }
        }
        if (this.AchievementsWindow)
        {
            // This is cleared on every frame the sub-panel is open, so the pause panel stays
            // hidden until Back sets it again.
            this.MenuWindow = false;
            // The window is centred from windowX and placed 50 pixels from the top. Its title
            // shows credits out of 1000.
            GUI.Window(7, new Rect((Screen.width/2 - this.windowX/2), 50, this.windowX, this.windowY),
                       new GUI.WindowFunction(this.AchievementWindow),
                       (@"Achievements  " + this.achievementCredits.ToString()) + @"/1000c");
        }
        if (this.ControlsWindow)
        {
            this.MenuWindow = false;
            GUI.Box(new Rect((Screen.width / 2 - 150), (Screen.height / 2 - 200), 300, 400), @"Controls");
            if (
                GUI.Button(new Rect((Screen.width / 2 - 146), (Screen.height / 2 - 140), 291, 30), @"Back",
                         new GUIStyle(@"MenuButton")))
            {
                this.ControlsWindow = false;
                this.MenuWindow = true;
            }
            GUI.Label(new Rect((Screen.width / 2 - 130), (Screen.height / 2 - 100), 270, 300),
                       " Movement \n Sprint \n Jump \n Shoot \n Aim \n Reload \n Grenade \n Melee \n Interact \n Toggle Weapon", new GUIStyle(@"LabelArial"));
            GUI.Label(new Rect((Screen.width / 2 + 50), (Screen.height / 2 - 100), 100, 300), 
                       " [WASD] \n [LShift] \n [Space] \n [LMB] \n [RMB] \n [R] \n [F] \n [Q] \n [E] \n [Tab, Scroll]", new GUIStyle(@"LabelArial"));
        }
        if (this.OptionsWindow)
        {
            this.MenuWindow = false;
            GUI.Box(new Rect((Screen.width / 2 - 150), (Screen.height / 2 - 200), 300, 400), @"Options");
            if (
                GUI.Button(new Rect((Screen.width / 2 - 146), (Screen.height / 2 - 140), 291, 30), 
                         @"Back", new GUIStyle(@"MenuButton")))
            {
                this.OptionsWindow = false;
                this.MenuWindow = true;
            }
            GUI.Label(new Rect((Screen.width / 2 - 65), (Screen.height / 2 - 100), 150, 30), @"Sensitivity");
            // HorizontalScrollbar takes the value, then the thumb size, then the low and high
            // ends. X spans 3 to 20, Y spans 1 to 5, and both volumes span 0 to 1.
            this.SensitivityX = GUI.HorizontalScrollbar(new Rect((Screen.width / 2 - 65), (Screen.height / 2 - 80), 130, 30),
                                                      this.SensitivityX, 0, 3, 20);
            this.SensitivityY = GUI.HorizontalScrollbar(new Rect((Screen.width / 2 - 65), (Screen.height / 2 - 45), 130, 30),
                                                      this.SensitivityY, 0, 1, 5);
            GUI.Label(new Rect((Screen.width / 2 - 65), (Screen.height / 2 - 10), 150, 30), @"Master Volume");
            GUI.Label(new Rect((Screen.width / 2 - 65), (Screen.height / 2 + 30), 130, 30), @"Music Volume");
            this.SoundFxVolume = GUI.HorizontalScrollbar(new Rect((Screen.width / 2 - 65), (Screen.height / 2 + 10), 130, 30),
                                                       this.SoundFxVolume, 0, 0, 1f);
            this.musicAudioValue = GUI.HorizontalScrollbar(new Rect((Screen.width / 2 - 65), (Screen.height / 2 + 50), 130, 30), this.musicAudioValue, 0, 0, 1f);
            this.toggleMotionBlur =
                GUI.Toggle(new Rect((Screen.width / 2 - 100), (Screen.height / 2 + 70), 140, 30), this.toggleMotionBlur, @"MotionBlur");
            this.toggleVignetting = GUI.Toggle(new Rect((Screen.width / 2 - 100), (Screen.height / 2 + 100), 140, 30),
                                               this.toggleVignetting, @"Vignetting");
            this.toggleRealtimeLighting = GUI.Toggle(new Rect((Screen.width / 2 - 100), (Screen.height / 2 + 130), 140, 30), this.toggleRealtimeLighting, @"Realtime Lighting");
            this.toggleMouseInvert = GUI.Toggle(new Rect((Screen.width / 2 - 100), (Screen.height / 2 + 160), 235, 30),
                                                this.toggleMouseInvert, @"Invert Mouse");
            // Settings are written on every GUI event while this panel is open, not only when a
            // value changes.
            SaveData();
        }
    }
    
    /// <summary>
    /// Flags are stored as the floats 1 or 0 because LoadData reads them with GetFloat and checks
    /// for exactly 1. Volumes are not saved.
    /// </summary>
    public virtual void SaveData()
    {
        PlayerPrefs.SetFloat(@"SensitivityX", this.SensitivityX);
        PlayerPrefs.SetFloat(@"SensitivityY", this.SensitivityY);
        if (this.toggleRealtimeLighting)
            PlayerPrefs.SetFloat(@"toggleRealtimeLighting", 1);
        else
            PlayerPrefs.SetFloat(@"toggleRealtimeLighting", 0);
        if (this.toggleMouseInvert)
            PlayerPrefs.SetFloat(@"toggleMouseInvert", 1);
        else
            PlayerPrefs.SetFloat(@"toggleMouseInvert", 0);
        if (this.toggleMotionBlur)
            PlayerPrefs.SetFloat(@"toggleMotionBlur", 1);
        else
            PlayerPrefs.SetFloat(@"toggleMotionBlur", 0);
        if (this.toggleVignetting)
            PlayerPrefs.SetFloat(@"toggleVignetting", 1);
        else
            PlayerPrefs.SetFloat(@"toggleVignetting", 0);
    }


    public virtual void LoadData()
    {
        // A missing key reads as 0, so on a first run the defaults of 10 and 2 are kept.
        if (!(PlayerPrefs.GetFloat(@"SensitivityX") <= 0.1f) &&
            !(PlayerPrefs.GetFloat(@"SensitivityY") <= 0.1f))
        {
            this.SensitivityX = PlayerPrefs.GetFloat(@"SensitivityX");
            this.SensitivityY = PlayerPrefs.GetFloat(@"SensitivityY");
        }
        // A flag is true only for a stored 1. An absent key gives false, which also replaces
        // motion blur's default of true.
        if (PlayerPrefs.GetFloat(@"toggleRealtimeLighting") == 1)
            this.toggleRealtimeLighting = true;
        else
            this.toggleRealtimeLighting = false;
        if (PlayerPrefs.GetFloat(@"toggleMouseInvert") == 1)
            this.toggleMouseInvert = true;
        else
            this.toggleMouseInvert = false;
        if (PlayerPrefs.GetFloat(@"toggleMotionBlur") == 1)
            this.toggleMotionBlur = true;
        else
            this.toggleMotionBlur = false;
        if (PlayerPrefs.GetFloat(@"toggleVignetting") == 1)
            this.toggleVignetting = true;
        else
            this.toggleVignetting = false;
    }
}
