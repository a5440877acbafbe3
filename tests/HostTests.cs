using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

// The jobs a player starts from the host's main menu: its screens, settings and starting a game; the level's info window.
public class HostTests
{
	static float Fade() { return GUI.LastPass.Last(d => d.text == "FadeBlack").color.a; }
	static AudioSource Music() { return GameObject.Find("MenuAudio").GetComponent<AudioSource>(); }

	[Fact]
	public void MainMenuScreensOpenAndBackReturns()
	{
		Host.Load("MainMenu");
		float alpha = Fade();
		Host.Frames(20);
		Assert.Equal(alpha - 20 * 0.3f * 0.05f, Fade(), 3); // the fade in from black
		Assert.True(Host.Shows("Welcome to LIVALINK") && ShowsWith("Version - 1.0"));

		// Each screen opens on the click (the main buttons and the tips board go), BACK returns to the main screen.
		var screens = new[] { ("MISSIONS", "SURVIVAL"), ("ACHIEVEMENTS", "Achievements  0/1000c"), ("HIGHSCORE", "Highscore"),
			("SETTINGS", "APPLY"), ("CONTROLS", "[WASD]"), ("CREDITS", "Created & Designed by") };
		foreach (var (button, shows) in screens)
		{
			Host.Click(button);
			Host.Frames(2); // the tips board goes a pass after its screen
			Assert.True(ShowsWith(shows), button);
			Assert.False(Host.Shows("MISSIONS") || Host.Shows("Welcome to LIVALINK"), button);
			Host.Click("BACK");
			Host.Frames(2);
			Assert.True(Host.Shows("MISSIONS") && Host.Shows("QUIT") && Host.Shows("Welcome to LIVALINK"), button);
		}

		// Missions > Survival > difficulty > levels, and BACK one step at a time.
		Host.Click("MISSIONS"); Host.Click("SURVIVAL"); Host.Frames(1);
		Assert.True(Host.Shows("HARD") && Host.Shows("NOOB"));
		Host.Click("MEDIUM"); Host.Frames(1);
		Assert.True(Host.Shows("Southfrost") && Host.Shows("CrashWoods"));
		Host.Click("BACK"); Host.Frames(1);
		Assert.True(Host.Shows("HARD"));
		Host.Click("BACK"); Host.Frames(1);
		Assert.True(Host.Shows("SURVIVAL"));

		// Mute silences the soundtrack only; the clicks still sound.
		Assert.True(Music().volume > 0.7f);
		AudioSource.Played.Clear();
		Host.Click("Mute");
		Host.Click("BACK");
		Assert.Equal(0f, Music().volume);
		Assert.Equal(new[] { "Click" }, AudioSource.Played);

		Host.Click("QUIT");
		Assert.True(Application.quit);
		Application.quit = false;
	}

	[Fact]
	public void SettingsAreSavedReadBackAndApplied()
	{
		Host.Load("MainMenu");
		Host.Click("SETTINGS");
		Host.Click("Vignetting");
		Host.Click("Invert Mouse");
		Host.Click("Next"); Host.Click("Next"); Host.Click("Next"); // stops at the last resolution
		Host.Frames(1);
		Assert.True(Host.Shows("1920x1080"));
		Assert.Equal(1280, Screen.width);
		Host.Click("APPLY");
		Assert.Equal((1920, 1080, false), (Screen.width, Screen.height, Screen.fullScreen));
		Host.Click("Fullscreen");
		Assert.True(Screen.fullScreen);
		Host.Click("BACK");
		Assert.Equal(new[] { 0f, 1f, 0f, 1f }, new[] { "toggleMotionBlur", "toggleMouseInvert", "toggleRealtimeLighting", "toggleVignetting" }.Select(k => PlayerPrefs.GetFloat(k, -1)));

		// A new menu reads them back.
		Engine.LoadScene("MainMenu");
		Host.Frames(1);
		Host.Click("SETTINGS");
		Host.Frames(1);
		var on = GUI.LastPass.Where(d => d.kind == "toggle" && d.on).Select(d => d.text);
		Assert.Equal(new[] { "Fullscreen", "Vignetting", "Invert Mouse" }, on);
		Screen.SetResolution(1280, 720, false);
	}

	[Fact]
	public void GameStartedFromTheMenuReachesTheLevelAfterLoading()
	{
		Host.Load("MainMenu");
		Host.Click("MISSIONS"); Host.Click("SURVIVAL"); Host.Click("EASY");
		Assert.Equal(2f, PlayerPrefs.GetFloat("CurrentDifficulty"));
		Host.Frames(1);
		float alpha = Fade();
		Host.Click("Southfrost");
		Host.Frames(3);
		Assert.True(Fade() > alpha); // fading out
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Host.Frames(1); // 0.2 s after the click
		Assert.Equal("Loading", Application.loadedLevelName);
		float loaded = Time.time;

		// The Loading scene shows one of its weapons, small, at the spawn; the menu music fades.
		Host.Frames(1);
		Transform spawn = GameObject.Find("WeaponSpawn").transform;
		Transform shown = Assert.Single(Engine.Live(), g => g.transform.parent == spawn).transform;
		Assert.Contains(shown.name, new[] { "PistolModel(Clone)", "RifleModel(Clone)", "ShotgunModel(Clone)", "SMGModel(Clone)" });
		Assert.Equal(0.2f, shown.localScale.x, 4);
		float volume = Music().volume;
		Host.Wait(1);
		Assert.Equal(volume - 0.25f, Music().volume, 2);

		Host.Wait(2.9f);
		Assert.Equal("Loading", Application.loadedLevelName);
		Host.Frames(2);
		Assert.Equal("Survival_Southfrost Station", Application.loadedLevelName);
		Assert.Equal(4f, Time.time - loaded, 1);
		Assert.False(GameObject.Find("_Loader") || GameObject.Find("MenuAudio"));
		Assert.True(GameObject.FindWithTag("Player"));
		Assert.Empty(World.Log);
	}

	[Fact]
	public void InfoWindowTypesSurviveUntilEContinues()
	{
		Host.Level(2);
		Assert.True(Host.Shows("The End") && ShowsWith("Sur") && !Host.Shows("Survive..."));
		Host.Frames(10);
		Assert.True(Host.Shows("Survive...") && Host.Shows("[E] Continue"));
		AudioSource.Played.Clear();
		Host.Press("e");
		Host.Frames(1);
		Assert.False(Host.Shows("The End") || Host.Shows("Survive..."));
		Assert.Contains("Click", AudioSource.Played);

		// Level 2's message opens the window again, its text typed afresh; E closes it.
		AchievementStats stats = One<AchievementStats>();
		for (int level = 1; level <= 2; level++) { stats.Experiance += stats.NextLevelExperiance; Host.Frames(1); }
		Assert.True(Host.Shows("Relentless") && Host.Shows("Y")); // not after "Survive..."
		Host.Frames(140);
		Assert.True(ShowsWith("You've just unlocked an upgrade slot!"));
		Host.Press("e");
		Host.Frames(1);
		Assert.False(Host.Shows("Relentless"));
	}
}
