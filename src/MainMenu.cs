/*
 * Draws a Unity immediate-mode GUI main menu as a state machine keyed on selectedMenu. Each OnGUI
 * pass draws only the controls for the current state, and button clicks switch state and play a
 * click sound. Update grows offsetY so stacked buttons spread out after each reset, sizes the
 * achievements window, and applies mute or volume to the soundtrack. Settings, difficulty,
 * achievement flags and high scores go through PlayerPrefs. Choosing a level fades the screen out
 * with a full-screen texture and passes the scene name to the "Loading" component found in Start.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// RequireComponent adds an AudioSource to this object if it has none; every click sound plays
/// through it via this.audio.PlayOneShot.
/// </summary>
[Serializable]
[RequireComponent(typeof(AudioSource))]
public class MainMenu : MonoBehaviour
{
	public GUISkin guiSkin;

	/// <summary>
	/// Name of the style looked up in the current skin for most buttons and toggles; a new GUIStyle
	/// is built from it on every draw call.
	/// </summary>
	public string guiStyle;

	/// <summary>
	/// Final gap in pixels between stacked menu items; offsetY grows toward it in Update.
	/// </summary>
	public float offsetYMax;

	public AudioClip clickAudio;

	/// <summary>
	/// Update sets this object's AudioSource volume every frame, so it must be assigned and must
	/// carry an AudioSource.
	/// </summary>
	public GameObject audioSoundtrack;

	public bool Demo;

	public Texture levelSouthfrost;

	public Texture levelSpaceStation;

	public Texture levelJungle;

	/// <summary>
	/// Index into Screen.resolutions for the Settings screen; the Back and Next buttons keep it
	/// from going below 0 or above the last index.
	/// </summary>
	private int selectedRes;

	/// <summary>
	/// Current gap between stacked items; every BACK sets it to 0, so the next screen's items start
	/// on top of each other and slide apart.
	/// </summary>
	private float offsetY;

	private bool menuAudioMuted;

	/// <summary>
	/// Soundtrack volume when not muted; nothing in this class changes it after the constructor.
	/// </summary>
	private float audioVolume;

	/// <summary>
	/// Holds the "Loading" component from the "_Loader" object as a plain object; loadLevel calls
	/// its "loadLevel" method by name.
	/// </summary>
	private object Loader;

	private bool toggleMotionBlur;

	private bool toggleVignetting;

	private bool toggleRealtimeLighting;

	private bool toggleMouseInvert;

	/// <summary>
	/// Read once in Start and shown in the achievements window title as "Achievements  N/1000c".
	/// </summary>
	private float achievementCredits;

	public MenuTips TipWindow;

	/// <summary>
	/// OnGUI draws each block whose condition matches this value.
	/// </summary>
	private menuWindows selectedMenu;

	private bool fullscreen;

	private Vector2 scrollViewVector;

	/// <summary>
	/// Achievements window size; Update recomputes both windowX and windowY each frame, replacing
	/// the constructor values.
	/// </summary>
	private float windowX;

	private float windowY;

	/// <summary>
	/// Each entry is both a PlayerPrefs key, whose non-zero float marks it unlocked, and an image
	/// name under Resources "Achievements/".
	/// </summary>
	private string[] achievements;

	/// <summary>
	/// Stretched over the whole screen with alpha as its opacity, and drawn last in OnGUI.
	/// </summary>
	public Texture2D fadeOutTexture;

	public float fadeSpeed;

	public int drawDepth;

	/// <summary>
	/// Opacity of the fade texture, where 1 is fully covered; starting at 1 makes the menu fade in
	/// from a covered screen.
	/// </summary>
	private float alpha;

	/// <summary>
	/// -1 fades toward clear and +1 fades toward covered; set by fadeIn and fadeOut.
	/// </summary>
	private int fadeDir;

	/// <summary>
	/// Score1..Score10 and Name1..Name10 hold ranks 1 to 10, copied from PlayerPrefs keys
	/// "0HScore".."9HScore" and "0HScoreName".."9HScoreName".
	/// </summary>
	private int Score1;

	private string Name1;

	private int Score2;

	private string Name2;

	private int Score3;

	private string Name3;

	private int Score4;

	private string Name4;

	private int Score5;

	private string Name5;

	private int Score6;

	private string Name6;

	private int Score7;

	private string Name7;

	private int Score8;

	private string Name8;

	private int Score9;

	private string Name9;

	private int Score10;

	private string Name10;

	/// <summary>
	/// Sets defaults. Inspector values for public fields may replace them after construction, and
	/// LoadData in Start overwrites all four toggle defaults.
	/// </summary>
	public MainMenu()
	{
		this.guiStyle = "LabelCenter";
		this.offsetYMax = 50f;
		this.audioVolume = 0.75f;
		this.toggleMotionBlur = true;
		this.toggleRealtimeLighting = true;
		this.selectedMenu = menuWindows.Main;
		this.scrollViewVector = Vector2.zero;
		this.windowX = 500f;
		this.windowY = 700f;
		this.achievements = new string[]
		{
			"Prosper",
			"Relentless",
			"Legendary",
			"Mystery",
			"Moneyman",
			"Livalink",
			"Backstage",
			"Lonewolf",
			"Riltking",
			"Gardener",
			"Marathon",
			"Hothead",
			"Thenoob"
		};
		this.fadeSpeed = 0.3f;
		this.drawDepth = -1000;
		this.alpha = 1f;
		this.fadeDir = -1;
	}

	public virtual void Start()
	{
		// Copies the current screen mode so the Fullscreen toggle starts in the right position.
		this.fullscreen = Screen.fullScreen;
		// Needs an object named "_Loader"; if Find returns null, GetComponent throws and the
		// remaining steps of Start do not run.
		this.Loader = GameObject.Find("_Loader").GetComponent("Loading");
		this.fadeIn();
		this.LoadData();
		// GetFloat gives 0 when the key is absent, so a new profile shows 0 credits.
		this.achievementCredits = PlayerPrefs.GetFloat("achievementCredits");
	}

	public virtual void Update()
	{
		// Runs every frame, so global volume stays at full and unpaused whatever other code sets.
		AudioListener.volume = 1f;
		AudioListener.pause = false;
		// offsetY grows by 100 px per second, reaching the default 50 in about 0.5 s. It can pass
		// the maximum by one frame's step: at 49.5 with a 0.02 s frame it ends at 51.5.
		if (this.offsetY < this.offsetYMax)
		{
			this.offsetY += 1f * Time.deltaTime * 100f;
		}
		// Width is fixed at 400. Height is the screen height minus 100 when the screen is taller
		// than 400, else 400; for example, 1080 gives 980 and 300 gives 400.
		this.windowX = 400f;
		if (Screen.height > 400f)
		{
			this.windowY = Screen.height - 100;
		}
		else
		{
			this.windowY = 400f;
		}
		// Muting takes priority over audioVolume.
		if (this.menuAudioMuted)
		{
			((AudioSource)this.audioSoundtrack.GetComponent(typeof(AudioSource))).volume = 0f;
		}
		else
		{
			((AudioSource)this.audioSoundtrack.GetComponent(typeof(AudioSource))).volume = this.audioVolume;
		}
	}

	/// <summary>
	/// Called several times per frame for layout, input and repaint. Blocks are separate ifs, so a
	/// state set by an earlier block can be drawn later in the same pass; for example, SURVIVAL
	/// under Missions leads straight into the Difficulty block.
	/// </summary>
	public virtual void OnGUI()
	{
		GUI.skin = this.guiSkin;
		GUI.color = Color.white;
		if (this.selectedMenu == menuWindows.Main)
		{
			// Buttons are centred horizontally; button n sits n gaps below mid-height, so with
			// offsetY 50 they run from h/2 to h/2+300.
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), (float)(Screen.height / 2), 200f, 25f), "MISSIONS", new GUIStyle(this.guiStyle)))
			{
				this.selectedMenu = menuWindows.Missions;
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + this.offsetY, 200f, 25f), "ACHIEVEMENTS", new GUIStyle(this.guiStyle)))
			{
				this.selectedMenu = menuWindows.Achievements;
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + this.offsetY * 2f, 200f, 25f), "HIGHSCORE", new GUIStyle(this.guiStyle)))
			{
				this.selectedMenu = menuWindows.Highscore;
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + this.offsetY * 3f, 200f, 25f), "SETTINGS", new GUIStyle(this.guiStyle)))
			{
				this.selectedMenu = menuWindows.Settings;
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + this.offsetY * 4f, 200f, 25f), "CONTROLS", new GUIStyle(this.guiStyle)))
			{
				this.selectedMenu = menuWindows.Controls;
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + this.offsetY * 5f, 200f, 25f), "CREDITS", new GUIStyle(this.guiStyle)))
			{
				this.selectedMenu = menuWindows.Credits;
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + this.offsetY * 6f, 200f, 25f), "QUIT", new GUIStyle(this.guiStyle)))
			{
				this.selectedMenu = menuWindows.Quit;
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
			// The tip window is shown only while the Main screen is up, so TipWindow must be
			// assigned.
			this.TipWindow.tips = true;
		}
		else
		{
			this.TipWindow.tips = false;
		}
		if (this.selectedMenu == menuWindows.Missions)
		{
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), (float)(Screen.height / 2), 200f, 25f), "BACK", new GUIStyle(this.guiStyle)))
			{
				this.selectedMenu = menuWindows.Main;
				this.audio.PlayOneShot(this.clickAudio, 1f);
				// Resetting the gap makes the Main buttons slide apart again on return.
				this.offsetY = 0f;
			}
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + this.offsetY, 200f, 25f), "SURVIVAL", new GUIStyle(this.guiStyle)))
			{
				this.selectedMenu = menuWindows.Difficulty;
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
		}
		if (this.selectedMenu == menuWindows.Highscore)
		{
			// Rereads all twenty PlayerPrefs values on every pass while the window is open.
			this.UpdateHScore();
			// Both windows use ID 7; they never show together because each needs its own
			// selectedMenu value.
			GUI.Window(7, new Rect((float)(Screen.width / 2 - 150), (float)(Screen.height / 2), 300f, 210f), this.HighscoreWindow, "Highscore");
		}
		if (this.selectedMenu == menuWindows.Achievements)
		{
			// Centred horizontally, with its top 50 px from the top of the screen.
			GUI.Window(7, new Rect(Screen.width / 2 - this.windowX / 2f, 50f, this.windowX, this.windowY), this.AchievementsWindow, RuntimeServices.op_Addition(RuntimeServices.op_Addition("Achievements  ", this.achievementCredits.ToString()), "/1000c"));
		}
		if (this.selectedMenu == menuWindows.Controls)
		{
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), (float)(Screen.height / 2), 200f, 25f), "BACK", new GUIStyle(this.guiStyle)))
			{
				this.selectedMenu = menuWindows.Main;
				this.audio.PlayOneShot(this.clickAudio, 1f);
				this.offsetY = 0f;
			}
			GUI.Label(new Rect((float)(Screen.width / 2 - 120), Screen.height / 2 + this.offsetY, 270f, 300f), " Movement \n Sprint \n Jump \n Shoot \n Aim \n Reload \n Grenade \n Melee \n Interact \n Toggle Weapon", new GUIStyle("LabelArial"));
			GUI.Label(new Rect((float)(Screen.width / 2 + 55), Screen.height / 2 + this.offsetY, 100f, 300f), " [WASD] \n [LShift] \n [Space] \n [LMB] \n [RMB] \n [R] \n [F] \n [Q] \n [E] \n [Tab, Scroll]", new GUIStyle("LabelArial"));
		}
		if (this.selectedMenu == menuWindows.Settings)
		{
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), (float)(Screen.height / 2), 200f, 25f), "BACK", new GUIStyle(this.guiStyle)))
			{
				this.selectedMenu = menuWindows.Main;
				this.audio.PlayOneShot(this.clickAudio, 1f);
				this.offsetY = 0f;
				this.SaveData();
			}
			// Fetched on every pass, so selectedRes indexes a fresh list each time; an empty list
			// would make the label indexing below throw.
			Resolution[] resolutions = Screen.resolutions;
			this.fullscreen = GUI.Toggle(new Rect((float)(Screen.width / 2 - 70), Screen.height / 2 + this.offsetY, 140f, 25f), this.fullscreen, "Fullscreen", new GUIStyle(this.guiStyle));
			// Assigning every pass applies the toggle at once, without waiting for APPLY.
			Screen.fullScreen = this.fullscreen;
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 125), Screen.height / 2 + this.offsetY * 2f, 25f, 25f), string.Empty, new GUIStyle("Back")))
			{
				if (this.selectedRes > 0)
				{
					this.selectedRes--;
				}
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
			if (GUI.Button(new Rect((float)(Screen.width / 2 + 100), Screen.height / 2 + this.offsetY * 2f, 25f, 25f), string.Empty, new GUIStyle("Next")))
			{
				// Extensions.get_length gives the array length, so Next stops at the last index.
				if (this.selectedRes < Extensions.get_length(resolutions) - 1)
				{
					this.selectedRes++;
				}
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
			// A button used as a label showing "WIDTHxHEIGHT" for the selected entry; its click
			// result is ignored.
			GUI.Button(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + this.offsetY * 2f, 200f, 25f), RuntimeServices.op_Addition(RuntimeServices.op_Addition((object)resolutions[this.selectedRes].width, "x"), (object)resolutions[this.selectedRes].height), new GUIStyle(this.guiStyle));
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + (this.offsetY * 2f + 25f), 200f, 25f), "APPLY", new GUIStyle(this.guiStyle)))
			{
				// Applies the chosen size along with the current fullscreen toggle.
				Screen.SetResolution(resolutions[this.selectedRes].width, resolutions[this.selectedRes].height, this.fullscreen);
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
			// These four toggles use the skin's default toggle style and sit 75 to 150 px below
			// the resolution row.
			this.toggleMotionBlur = GUI.Toggle(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + (this.offsetY * 2f + 75f), 140f, 30f), this.toggleMotionBlur, "MotionBlur");
			this.toggleVignetting = GUI.Toggle(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + (this.offsetY * 2f + 100f), 140f, 30f), this.toggleVignetting, "Vignetting");
			this.toggleRealtimeLighting = GUI.Toggle(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + (this.offsetY * 2f + 125f), 140f, 30f), this.toggleRealtimeLighting, "Realtime Lighting");
			this.toggleMouseInvert = GUI.Toggle(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + (this.offsetY * 2f + 150f), 140f, 30f), this.toggleMouseInvert, "Invert Mouse");
			// Writes all four toggles on every pass while Settings is open, not only on BACK.
			this.SaveData();
		}
		if (this.selectedMenu == menuWindows.Credits)
		{
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), (float)(Screen.height / 2), 200f, 25f), "BACK", new GUIStyle(this.guiStyle)))
			{
				this.selectedMenu = menuWindows.Main;
				this.audio.PlayOneShot(this.clickAudio, 1f);
				this.offsetY = 0f;
			}
			GUI.Label(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + this.offsetY * 2.5f, 200f, 25f), "LIVALINK\n\n\n- Created & Designed by -\nSam Rowan\n\n\n- Music Composition by -\nKit Ashby", new GUIStyle("LabelCenter"));
		}
		if (this.selectedMenu == menuWindows.Quit)
		{
			// Calls Quit on every pass while in this state. In the editor, Quit does nothing, so
			// this screen stays with no buttons.
			Application.Quit();
		}
		if (this.selectedMenu == menuWindows.Survival)
		{
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), (float)(Screen.height / 2), 200f, 25f), "BACK", new GUIStyle(this.guiStyle)))
			{
				this.selectedMenu = menuWindows.Difficulty;
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
			// 896 fits three 256-px thumbnails at x 0, 320 and 640. On narrower screens the view
			// shrinks to width-100 and the content becomes 900, so it scrolls; for example, an
			// 800-px screen gives a 700 view.
			float viewHeight = Screen.height / 2 - 50;
			float viewWidth = 896f;
			float contentWidth = 896f;
			if (Screen.width < viewWidth)
			{
				viewWidth = Screen.width - 100;
			}
			if (Screen.width < 900f)
			{
				contentWidth = 900f;
			}
			this.scrollViewVector = GUI.BeginScrollView(new Rect(Screen.width / 2 - viewWidth / 2f, Screen.height / 2 + this.offsetY, viewWidth, viewHeight), this.scrollViewVector, new Rect(0f, 0f, contentWidth, 0f));
			// Captions sit at offsetY+128, right under each 128-px-tall thumbnail.
			GUI.Label(new Rect(0f, this.offsetY + 128f, 256f, 25f), "SouthFrost Station", new GUIStyle("LabelCenter"));
			GUI.Label(new Rect(320f, this.offsetY + 128f, 256f, 25f), "Space Station", new GUIStyle("LabelCenter"));
			GUI.Label(new Rect(640f, this.offsetY + 128f, 256f, 25f), "CrashWoods", new GUIStyle("LabelCenter"));
			if (GUI.Button(new Rect(0f, this.offsetY, 256f, 128f), this.levelSouthfrost))
			{
				// Each click starts a coroutine that passes this scene name to the loader.
				this.StartCoroutine_Auto(this.loadLevel("Survival_Southfrost Station"));
			}
			if (GUI.Button(new Rect(320f, this.offsetY, 256f, 128f), this.levelSpaceStation))
			{
				this.StartCoroutine_Auto(this.loadLevel("Survival_SpaceStation"));
			}
			if (GUI.Button(new Rect(640f, this.offsetY, 256f, 128f), this.levelJungle))
			{
				this.StartCoroutine_Auto(this.loadLevel("Jungle"));
			}
			GUI.EndScrollView();
		}
		// Stores 4 for HARD down to 1 for NOOB under "CurrentDifficulty", then opens Survival.
		// BACK from Survival returns here, and BACK from here returns to Missions.
		if (this.selectedMenu == menuWindows.Difficulty)
		{
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), (float)(Screen.height / 2), 200f, 25f), "BACK", new GUIStyle(this.guiStyle)))
			{
				this.selectedMenu = menuWindows.Missions;
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + this.offsetY, 200f, 25f), "HARD", new GUIStyle(this.guiStyle)))
			{
				PlayerPrefs.SetFloat("CurrentDifficulty", 4f);
				this.selectedMenu = menuWindows.Survival;
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + this.offsetY * 2f, 200f, 25f), "MEDIUM", new GUIStyle(this.guiStyle)))
			{
				PlayerPrefs.SetFloat("CurrentDifficulty", 3f);
				this.selectedMenu = menuWindows.Survival;
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + this.offsetY * 3f, 200f, 25f), "EASY", new GUIStyle(this.guiStyle)))
			{
				PlayerPrefs.SetFloat("CurrentDifficulty", 2f);
				this.selectedMenu = menuWindows.Survival;
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
			if (GUI.Button(new Rect((float)(Screen.width / 2 - 100), Screen.height / 2 + this.offsetY * 4f, 200f, 25f), "NOOB", new GUIStyle(this.guiStyle)))
			{
				PlayerPrefs.SetFloat("CurrentDifficulty", 1f);
				this.selectedMenu = menuWindows.Survival;
				this.audio.PlayOneShot(this.clickAudio, 1f);
			}
		}
		// The grey tint also carries into the fade texture below, since only its alpha is changed.
		GUI.color = Color.grey;
		this.menuAudioMuted = GUI.Toggle(new Rect(10f, 35f, 200f, 25f), this.menuAudioMuted, "Mute");
		// Fade step, on the repaint pass only (once a frame): alpha moves by fadeSpeed per second
		// in the fadeDir direction and is clamped to 0..1. At the default 0.3, a full fade takes
		// about 3.3 s, and after 1 s of fading in alpha is 0.7.
		if (Event.current.type == EventType.Repaint)
			this.alpha += this.fadeDir * this.fadeSpeed * Time.deltaTime;
		// Clamping every pass keeps alpha between 0 and 1 while fadeDir keeps pushing.
		this.alpha = Mathf.Clamp01(this.alpha);
		Color color = GUI.color;
		color.a = this.alpha;
		GUI.color = color;
		// A lower depth draws on top, so -1000 puts the fade over other OnGUI scripts.
		GUI.depth = this.drawDepth;
		GUI.DrawTexture(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), this.fadeOutTexture);
	}

	/// <summary>
	/// Window callback; coordinates are relative to the window. For the 400-wide window, BACK sits
	/// at x 50 and 26 px above the bottom edge.
	/// </summary>
	public virtual void AchievementsWindow(int windowID)
	{
		GUI.skin = this.guiSkin;
		if (GUI.Button(new Rect(this.windowX / 2f - 150f, this.windowY - 26f, 297f, 25f), "BACK", new GUIStyle(this.guiStyle)))
		{
			this.selectedMenu = menuWindows.Main;
			this.audio.PlayOneShot(this.clickAudio, 1f);
			this.offsetY = 0f;
		}
		// Scrolls 2250 px of content below the 25-px title; 13 entries at 170 px spacing end at
		// 2205.
		this.scrollViewVector = GUI.BeginScrollView(new Rect(0f, 25f, this.windowX, this.windowY - 50f), this.scrollViewVector, new Rect(0f, 0f, 0f, 2250f));
		for (int i = 0; i < Extensions.get_length(this.achievements); i++)
		{
			bool unlocked;
			// A missing key reads as 0, so an achievement never set shows as locked and grey.
			if (PlayerPrefs.GetFloat(this.achievements[i]) != 0f)
			{
				unlocked = true;
			}
			else
			{
				unlocked = false;
			}
			if (!unlocked)
			{
				GUI.color = Color.grey;
			}
			else
			{
				GUI.color = Color.white;
			}
			// Resources.Load returns null when no asset exists at that path, and the button then
			// shows no image; clicks do nothing.
			if (GUI.Button(new Rect(50f, (float)(15 + 170 * i), 300f, 150f), (Texture)Resources.Load(RuntimeServices.op_Addition("Achievements/", this.achievements[i]))))
			{
			}
		}
		GUI.EndScrollView();
	}

	/// <summary>
	/// Plays the click, starts the fade-out, and after 0.2 s asks the loader to load the scene. At
	/// fadeSpeed 0.3, alpha rises only about 0.06 in that time.
	/// </summary>
	public virtual IEnumerator loadLevel(string level)
	{
		this.audio.PlayOneShot(this.clickAudio, 1f);
		this.fadeOut();
		yield return new WaitForSeconds(0.2f);
		UnityRuntimeServices.Invoke(this.Loader, "loadLevel", new object[]
		{
			level
		}, typeof(MonoBehaviour));
		yield break;
	}

	/// <summary>
	/// Only sets the direction; the repaint step in OnGUI moves alpha.
	/// </summary>
	public virtual void fadeIn()
	{
		this.fadeDir = -1;
	}

	public virtual void fadeOut()
	{
		this.fadeDir = 1;
	}

	/// <summary>
	/// Key i holds rank i+1. Missing keys give 0 and an empty name.
	/// </summary>
	public virtual void UpdateHScore()
	{
		this.Score1 = PlayerPrefs.GetInt("0HScore");
		this.Name1 = PlayerPrefs.GetString("0HScoreName");
		this.Score2 = PlayerPrefs.GetInt("1HScore");
		this.Name2 = PlayerPrefs.GetString("1HScoreName");
		this.Score3 = PlayerPrefs.GetInt("2HScore");
		this.Name3 = PlayerPrefs.GetString("2HScoreName");
		this.Score4 = PlayerPrefs.GetInt("3HScore");
		this.Name4 = PlayerPrefs.GetString("3HScoreName");
		this.Score5 = PlayerPrefs.GetInt("4HScore");
		this.Name5 = PlayerPrefs.GetString("4HScoreName");
		this.Score6 = PlayerPrefs.GetInt("5HScore");
		this.Name6 = PlayerPrefs.GetString("5HScoreName");
		this.Score7 = PlayerPrefs.GetInt("6HScore");
		this.Name7 = PlayerPrefs.GetString("6HScoreName");
		this.Score8 = PlayerPrefs.GetInt("7HScore");
		this.Name8 = PlayerPrefs.GetString("7HScoreName");
		this.Score9 = PlayerPrefs.GetInt("8HScore");
		this.Name9 = PlayerPrefs.GetString("8HScoreName");
		this.Score10 = PlayerPrefs.GetInt("9HScore");
		this.Name10 = PlayerPrefs.GetString("9HScoreName");
	}

	public virtual void SetResolution(object WindowResX, object WindowResY)
	{
		// Unboxes both arguments to int and keeps the current fullscreen flag.
		Screen.SetResolution(RuntimeServices.UnboxInt32(WindowResX), RuntimeServices.UnboxInt32(WindowResY), this.fullscreen);
	}

	/// <summary>
	/// Three labels form the ranks, names and scores columns; each joins ten values with "\n", so
	/// the rows line up.
	/// </summary>
	public virtual void HighscoreWindow(int windowID)
	{
		GUI.skin = this.guiSkin;
		// BACK sits along the bottom of the 210-px-tall window.
		if (GUI.Button(new Rect(1f, 185f, 297f, 25f), "BACK", new GUIStyle(this.guiStyle)))
		{
			this.selectedMenu = menuWindows.Main;
			this.audio.PlayOneShot(this.clickAudio, 1f);
			this.offsetY = 0f;
		}
		GUI.Label(new Rect(10f, 40f, 300f, 20f), "1:\n2:\n3:\n4:\n5:\n6:\n7:\n8:\n9:\n10");
		GUI.Label(new Rect(30f, 40f, 300f, 20f), RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.Name1, "\n"), this.Name2), "\n"), this.Name3), "\n"), this.Name4), "\n"), this.Name5), "\n"), this.Name6), "\n"), this.Name7), "\n"), this.Name8), "\n"), this.Name9), "\n"), this.Name10));
		GUI.Label(new Rect(200f, 40f, 100f, 20f), RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.Score1.ToString(), "\n"), this.Score2.ToString()), "\n"), this.Score3.ToString()), "\n"), this.Score4.ToString()), "\n"), this.Score5.ToString()), "\n"), this.Score6.ToString()), "\n"), this.Score7.ToString()), "\n"), this.Score8.ToString()), "\n"), this.Score9.ToString()), "\n"), this.Score10.ToString()));
	}

	/// <summary>
	/// Stores each bool as the float 1 or 0, the form LoadData reads back.
	/// </summary>
	public virtual void SaveData()
	{
		if (this.toggleRealtimeLighting)
		{
			PlayerPrefs.SetFloat("toggleRealtimeLighting", 1f);
		}
		else
		{
			PlayerPrefs.SetFloat("toggleRealtimeLighting", 0f);
		}
		if (this.toggleMouseInvert)
		{
			PlayerPrefs.SetFloat("toggleMouseInvert", 1f);
		}
		else
		{
			PlayerPrefs.SetFloat("toggleMouseInvert", 0f);
		}
		if (this.toggleMotionBlur)
		{
			PlayerPrefs.SetFloat("toggleMotionBlur", 1f);
		}
		else
		{
			PlayerPrefs.SetFloat("toggleMotionBlur", 0f);
		}
		if (this.toggleVignetting)
		{
			PlayerPrefs.SetFloat("toggleVignetting", 1f);
		}
		else
		{
			PlayerPrefs.SetFloat("toggleVignetting", 0f);
		}
	}

	/// <summary>
	/// Only exactly 1 reads as true. A missing key gives 0, so on a first run all four toggles
	/// start off, including the two the constructor set on.
	/// </summary>
	public virtual void LoadData()
	{
		if (PlayerPrefs.GetFloat("toggleRealtimeLighting") == 1f)
		{
			this.toggleRealtimeLighting = true;
		}
		else
		{
			this.toggleRealtimeLighting = false;
		}
		if (PlayerPrefs.GetFloat("toggleMouseInvert") == 1f)
		{
			this.toggleMouseInvert = true;
		}
		else
		{
			this.toggleMouseInvert = false;
		}
		if (PlayerPrefs.GetFloat("toggleMotionBlur") == 1f)
		{
			this.toggleMotionBlur = true;
		}
		else
		{
			this.toggleMotionBlur = false;
		}
		if (PlayerPrefs.GetFloat("toggleVignetting") == 1f)
		{
			this.toggleVignetting = true;
		}
		else
		{
			this.toggleVignetting = false;
		}
	}

	public virtual void Main()
	{
	}
}
