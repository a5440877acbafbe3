// Helpers the scene builders share: objects, components, blank placeholder art and clips, prefabs, resources.
using UnityEngine;

public static class Build
{
	// A new scene object, under parent if given, at pos (local to the parent).
	public static GameObject Obj(string name, Transform parent = null, Vector3 pos = default)
	{
		var go = new GameObject(name);
		if (parent) go.transform.parent = parent;
		go.transform.localPosition = pos;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	// A blank placeholder texture known by its name.
	public static Texture2D Tex(string name, int w = 64, int h = 64) { return new Texture2D(w, h) { name = name }; }

	// A silent placeholder clip known by its name.
	public static AudioClip Clip(string name, float length = 1) { return new AudioClip(name, length); }

	public static AnimationClip AnimClip(string name, float length) { return new AnimationClip(name, length); }

	// Adds the named clips to the object's Animation (added if missing); the first becomes its default clip.
	public static Animation Anims(GameObject go, params AnimationClip[] clips)
	{
		Animation a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (AnimationClip c in clips) a.AddClip(c, c.name);
		if (!a.clip && clips.Length > 0) a.clip = clips[0];
		return a;
	}

	// Adds clips of the given names and lengths: Anims(go, ("Fire", 0.2f), ("Reload", 2f)).
	public static Animation Anims(GameObject go, params (string name, float length)[] clips)
	{
		var list = new AnimationClip[clips.Length];
		for (int i = 0; i < clips.Length; i++) list[i] = AnimClip(clips[i].name, clips[i].length);
		return Anims(go, list);
	}

	// An AudioSource with a clip (not playing on awake unless asked).
	public static AudioSource Audio(GameObject go, AudioClip clip = null, bool playOnAwake = false, bool loop = false)
	{
		AudioSource s = go.GetComponent<AudioSource>() ?? go.AddComponent<AudioSource>();
		s.clip = clip;
		s.playOnAwake = playOnAwake;
		s.loop = loop;
		return s;
	}

	static GUISkin skin;
	// One blank skin for every script's GUI (styles are known by name only).
	public static GUISkin Skin { get { return skin ?? (skin = new GUISkin { name = "Skin" }); } }

	// Keeps the object as a prefab asset (outside the scene, kept across loads).
	public static GameObject Prefab(GameObject go) { return Engine.Asset(go); }

	// Every texture the scripts load by name: the trophies (Achievements/) and the reward icons (Icons/).
	public static readonly string[] Trophies =
	{
		"Prosper", "Relentless", "Legendary", "Mystery", "Moneyman", "Livalink", "Backstage",
		"Lonewolf", "Riltking", "Gardener", "Marathon", "Hothead", "Thenoob"
	};
	public static readonly string[] Icons =
	{
		"MultiKill4", "MultiKill6", "MultiKill8", "MultiKill10", "Reload10", "Reload30", "Headshot10",
		"Headshot25", "Headshot50", "Headshot100", "Melee10", "Melee30", "Massacre"
	};
	public static void RegisterResources()
	{
		foreach (string t in Trophies) Engine.Resource("Achievements/" + t, Tex(t, 300, 150));
		foreach (string i in Icons) Engine.Resource("Icons/" + i, Tex(i, 256, 256));
	}
}
