using System.Linq;
using UnityEngine;

// Drives the host's own scenes (example/) as the program's start does: frames of 0.05 s.
static class Host
{
	const float Dt = 0.05f;
	static bool registered;

	// A clean world with the host's keys and scenes registered (once) and this scene loaded, one frame run.
	public static void Load(string scene) { Open(scene); Frames(1); }

	static void Open(string scene, int difficulty = -1)
	{
		World.Reset();
		Screen.SetResolution(1280, 720, false);
		Application.quit = false;
		if (!registered) { Program.Keys(); MenuScenes.Register(); global::Level.Register(); registered = true; }
		if (difficulty >= 0) PlayerPrefs.SetFloat("CurrentDifficulty", difficulty);
		Engine.LoadScene(scene);
	}

	public static void Frames(int n) { for (; n > 0; n--) Engine.Step(Dt); }

	public static void Wait(float seconds) { Frames((int)System.Math.Ceiling(seconds / Dt - 1e-3)); }

	// Clicks the control with this text, texture name or tooltip on the next pass.
	public static void Click(string text) { GUI.Click(text); Frames(1); }

	// A key or mouse button pressed for one frame, as the host's `press` (keys bound as in Program.Keys).
	public static void Press(string key) { Input.Press(key); Frames(1); }

	public static bool Shows(string text) { return GUI.LastPass.Exists(d => d.text == text); }
	public static bool ShowsWith(string part) { return GUI.LastPass.Exists(d => d.text.Contains(part)); }

	public static T One<T>() where T : Component { return Engine.All<T>().First(); }

	// The host's `at`: the player 1.5 units in front of the object, facing it; a frame run.
	public static void At(string name) { Program.At(name); Frames(1); }

	// The survival level at this difficulty (as the menu saves it), changed before it starts, a few frames in.
	public static void Level(int difficulty, System.Action change = null)
	{
		Open("Survival_Southfrost Station", difficulty);
		change?.Invoke();
		Frames(3);
	}
}
