// The program's start: registers the scenes, loads the main menu, then runs typed commands (one a line) until the input ends.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Every stepping command advances the engine by this fixed 0.05 s, so "frames 20" is one
	/// second of game time.
	/// </summary>
	const float Dt = 0.05f;
	/// <summary>
	/// Numbers are parsed and printed in the invariant culture, so "0.5" means the same on any
	/// machine locale.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	// The input manager: keys and mouse buttons to the buttons the scripts read.
	public static void Keys()
	{
		Input.Bind("e", "Interact");
		Input.Bind("r", "Reload");
		Input.Bind("space", "Jump");
		Input.Bind("left shift", "Sprint");
		Input.Bind("left ctrl", "Crouch");
		// One button can have several keys: both left ctrl and c give Crouch, and both escape and
		// p give Pause.
		Input.Bind("c", "Crouch");
		Input.Bind("escape", "Pause");
		Input.Bind("p", "Pause");
		Input.Bind("mouse 0", "Fire1");
		Input.Bind("q", "Melee");
		Input.Bind("f", "Grenade");
		Input.Bind("tab", "Toggle Weapon");
	}

	public static void Main()
	{
		Keys();
		MenuScenes.Register();
		// MainMenu is one of the names MenuScenes.Register gives to Engine.RegisterScene, so
		// registering comes before the load.
		Level.Register();
		Engine.LoadScene("MainMenu");

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "") continue;
			// Lines starting with # are echoed unchanged and not run. Every other line is echoed
			// after "> " and then run.
			if (line.StartsWith("#")) { Console.WriteLine(line); continue; }
			Console.WriteLine("> " + line);
			// A failing command only prints its exception message, so a bad line such as "frames
			// x" does not end the session.
			try { Run(line); }
			catch (Exception ex) { Console.WriteLine("host: " + ex.Message); }
			// This is checked after every command, so no input is read once the game has quit.
			if (Application.quit) { Console.WriteLine("(the game quit)"); return; }
		}
	}

	static float F(string s) { return float.Parse(s, Inv); }
	/// <summary>
	/// N prints at most two decimals: 2 prints "2", 1.5 prints "1.5" and 1.456 prints "1.46".
	/// </summary>
	static string N(float v) { return v.ToString("0.##", Inv); }

	static void Run(string line)
	{
		// The line is split at the first space only, so arg keeps its inner spaces for axis and
		// scroll to take apart.
		string[] w = line.Split(' ', 2);
		string cmd = w[0], arg = w.Length > 1 ? w[1].Trim() : "";
		switch (cmd)
		{
			// The loop stops early if the game quits, and a count of zero or less steps nothing.
			case "frames": for (int i = int.Parse(arg); i > 0 && !Application.quit; i--) Engine.Step(Dt); break;
			case "wait": // unscaled time: a paused game (time scale 0) still waits
				// The steps cover the seconds: "wait 1" is 20 steps and "wait 0.12" is ceil(2.4) =
				// 3. The 1e-3 keeps float error such as 20.0001 from becoming 21 steps.
				for (int i = (int)Math.Ceiling(F(arg) / Dt - 1e-3); i > 0 && !Application.quit; i--) Engine.Step(Dt);
				break;
			case "hold": Input.Hold(arg); break;
			case "release": Input.Release(arg); break;
			// press, click, scroll and at each run one Dt step right after acting.
			case "press": Input.Press(arg); Engine.Step(Dt); break;
			case "axis":
				// The value follows the last space because axis names may hold spaces: "axis Mouse
				// X 0.5" sets "Mouse X" to 0.5.
				int cut = arg.LastIndexOf(' ');
				Input.SetAxis(arg.Substring(0, cut), F(arg.Substring(cut + 1)));
				break;
			case "click": GUI.Click(arg); Engine.Step(Dt); break;
			case "scroll":
				string[] s = arg.Split(' ');
				// "scroll 0 0.3" sets scrollbar index 0 to 0.3.
				GUI.SetScrollbar(int.Parse(s[0]), F(s[1]));
				Engine.Step(Dt);
				break;
			case "at": At(arg); Engine.Step(Dt); break;
			case "screen": Screen_(); break;
			case "sounds": Sounds(); break;
			case "prefs":
				// Keys are sorted ordinally so that the listing order is fixed, and float values
				// print through N.
				foreach (var p in PlayerPrefs.values.OrderBy(p => p.Key, StringComparer.Ordinal))
					Console.WriteLine("  " + p.Key + " = " + (p.Value is float f ? N(f) : p.Value));
				break;
			default: Console.WriteLine("unknown command: " + cmd); break;
		}
	}

	// The walk there: the player stands 1.5 units from the object (on its own ground level), facing it.
	public static void At(string name)
	{
		GameObject target = GameObject.Find(name);
		if (!target) Console.WriteLine("no object " + name); else At(target);
	}

	public static void At(GameObject target)
	{
		GameObject player = GameObject.FindWithTag("Player");
		if (!player) { Console.WriteLine("no player"); return; }
		Vector3 t = target.transform.position, p = player.transform.position;
		Vector3 away = new Vector3(p.x - t.x, 0, p.z - t.z);
		// If the player stands on the target, the target's forward is used instead, then -z if
		// that forward is vertical.
		if (away.magnitude < 0.01f) away = new Vector3(target.transform.forward.x, 0, target.transform.forward.z);
		if (away.magnitude < 0.01f) away = new Vector3(0, 0, -1);
		away = away.normalized;
		// The player keeps its own height. Example: target (0,0,0) and player (3,y,4) give away
		// (0.6,0,0.8) and a new position (0.9,y,1.2).
		player.transform.position = new Vector3(t.x + away.x * 1.5f, p.y, t.z + away.z * 1.5f);
		// The yaw faces along -away, toward the target. Away (0,0,-1) gives yaw 0, facing +z.
		float yaw = Mathf.Atan2(-away.x, -away.z) * Mathf.Rad2Deg;
		player.transform.rotation = Quaternion.AngleAxis(yaw, Vector3.up);
		foreach (MouseLook look in Engine.All<MouseLook>().Where(l => l.transform.root == player.transform))
		{
			// The player's MouseLook angles are set too: the X look takes the new yaw, and the Y
			// look is levelled to 0 with its local rotation reset.
			if (look.Axis == Axes.MouseX) look.rotationX = yaw;
			if (look.Axis == Axes.MouseY) { look.rotationY = 0; look.transform.localRotation = Quaternion.identity; }
		}
		Console.WriteLine("  at " + target.name + ": player (" + N(player.transform.position.x) + ", " + N(player.transform.position.y) + ", " + N(player.transform.position.z) + ")");
	}

	static string Colour(Color c)
	{
		string name =
			Near(c, Color.white) ? "white" : Near(c, Color.grey) ? "grey" : Near(c, Color.black) ? "black" :
			Near(c, Color.red) ? "red" : Near(c, Color.green) ? "green" : Near(c, Color.blue) ? "blue" :
			Near(c, Color.yellow) ? "yellow" : Near(c, Color.cyan) ? "cyan" : Near(c, Color.magenta) ? "magenta" :
			"rgb(" + N(c.r) + "," + N(c.g) + "," + N(c.b) + ")";
		// Alpha is printed only below 0.995.
		return c.a < 0.995f ? name + " a=" + N(c.a) : name;
	}
	/// <summary>
	/// Near sums the absolute r, g and b differences and ignores alpha, so (0.99,1,1) counts as
	/// white.
	/// </summary>
	static bool Near(Color a, Color b) { return Mathf.Abs(a.r - b.r) + Mathf.Abs(a.g - b.g) + Mathf.Abs(a.b - b.b) < 0.02f; }

	// What the last GUI pass drew, then the screen images and texts on live objects.
	static void Screen_()
	{
		// Each visible renderer's name is listed once, at most 20 of them, followed by "..." if
		// there are more.
		var seen = Engine.All<Renderer>().Where(r => r.isVisible).Select(r => r.name).Distinct().ToList();
		Console.WriteLine("  scene " + Application.loadedLevelName + ", in view: " + (seen.Count == 0 ? "(nothing)" : string.Join(", ", seen.Take(20)) + (seen.Count > 20 ? ", ..." : "")));
		foreach (GUI.Drawn d in GUI.LastPass)
		{
			string on = d.kind == "toggle" ? (d.on ? " [x]" : " [ ]") : "";
			// The style name is shown only for drawn items that have no text.
			string style = d.text == "" && !string.IsNullOrEmpty(d.style) ? " (style " + d.style + ")" : "";
			Console.WriteLine("  " + d.kind + on + " \"" + d.text.Replace("\n", "\\n") + "\"" + style + " " + Colour(d.color)
				+ " @" + N(d.rect.x) + "," + N(d.rect.y) + " " + N(d.rect.width) + "x" + N(d.rect.height));
		}
		foreach (GUITexture g in Engine.All<GUITexture>()) // placed at its viewport position plus its pixel inset
			if (g.enabled)
			{
				Rect r = g.pixelInset;
				// y is flipped to a top-left origin. With screen height 600, position y 0.5 and
				// inset y 0 and height 100, y = 600 - (300+0+100) = 200.
				float x = g.transform.position.x * Screen.width + r.x, y = Screen.height - (g.transform.position.y * Screen.height + r.y + r.height);
				Console.WriteLine("  guitexture " + g.name + " \"" + (g.texture ? g.texture.name : "") + "\" " + Colour(g.color) + " @" + N(x) + "," + N(y) + " " + N(r.width) + "x" + N(r.height));
			}
		foreach (GUIText g in Engine.All<GUIText>())
			if (g.enabled && g.text != "") Console.WriteLine("  guitext " + g.name + " \"" + g.text.Replace("\n", "\\n") + "\" " + Colour(g.material.color) + " size " + g.fontSize);
		foreach (TextMesh m in Engine.All<TextMesh>())
			if (m.text != "") Console.WriteLine("  textmesh " + m.name + " \"" + m.text.Replace("\n", "\\n") + "\"");
	}

	// Clips played since last asked, then what keeps playing (looping music) and at what volume.
	static void Sounds()
	{
		Console.WriteLine("  played: " + (AudioSource.Played.Count == 0 ? "(none)" : string.Join(", ", AudioSource.Played)));
		AudioSource.Played.Clear();
		// Only looping sources that are playing and have a clip are listed; one-shot sounds appear
		// only in the played list above.
		foreach (AudioSource a in Engine.All<AudioSource>())
			if (a.loop && a.isPlaying && a.clip)
				Console.WriteLine("  playing: " + a.clip.name + " on " + a.name + " volume " + N(a.volume));
	}
}
