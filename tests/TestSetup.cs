using System;
using System.Collections.Generic;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A clean world for each test: the engine state is static.
static class World
{
	public static List<string> Log = new List<string>();

	public static void Reset()
	{
		Engine.Clear();
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Time.time = 0;
		AudioSource.Played.Clear();
		Log.Clear();
		Engine.Log = Log.Add;
	}

	// Builds a scene in one go (no Awake until it is built), as a level load does.
	public static void Build(Action build)
	{
		Engine.RegisterScene("test", build);
		Engine.LoadScene("test");
	}

	// Steps frames of dt seconds (dt a power of two keeps Time.time exact).
	public static void Run(float seconds, float dt = 0.25f)
	{
		for (int i = 0, n = (int)Math.Round(seconds / dt); i < n; i++) Engine.Step(dt);
	}

	public static T Add<T>(string name, Transform parent = null, string tag = "Untagged") where T : Component
	{
		var go = new GameObject(name) { tag = tag };
		if (parent) go.transform.parent = parent;
		return go.AddComponent<T>();
	}
}
