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

	public static bool Shows(string text) { return GUI.LastPass.Exists(d => d.text == text); }

	public static T Add<T>(string name, Transform parent = null, string tag = "Untagged") where T : Component
	{
		var go = new GameObject(name) { tag = tag };
		if (parent) go.transform.parent = parent;
		return go.AddComponent<T>();
	}
}

// The player rig: floor, managers, player, main camera, the weapons holder and one pistol
// (clip 10, reserve 30, one shot per 0.5 s, reload 0.5 s).
class Rig
{
	public Player player;
	public PlayerWeapons weapons;
	public Guns gun;
	public AchievementManagerScript trophies;

	public Rig()
	{
		World.Build(() =>
		{
			BoxCollider floor = World.Add<BoxCollider>("Floor");
			floor.size = new Vector3(50, 1, 50);
			floor.transform.position = new Vector3(0, -0.5f, 0);
			World.Add<GameManager>("_GameManager");
			trophies = World.Add<AudioSource>("_AchievementManager").gameObject.AddComponent<AchievementManagerScript>();

			player = World.Add<Player>("Player", null, "Player");
			GameObject p = player.gameObject;
			p.layer = 8;
			p.transform.position = new Vector3(0, 1, 0);
			player.healthGUI = World.Add<GUITexture>("Health");
			player.energyGUI = World.Add<GUITexture>("Energy");
			player.healthGUI.pixelInset = new Rect(0, 0, 244, 10);
			p.AddComponent<PlayerAttributes>();
			p.AddComponent<InventorySystem>();
			p.AddComponent<AchievementStats>().experianceGUI = World.Add<GUITexture>("Exp");

			Camera cam = World.Add<Camera>("Main Camera", p.transform, "MainCamera");
			cam.transform.localPosition = new Vector3(0, 0.8f, 0);
			cam.gameObject.AddComponent<MouseLook>();

			weapons = World.Add<PlayerWeapons>("Weapons", cam.transform, "playerWeapons");
			weapons.gameObject.AddComponent<AudioSource>();
			weapons.crossHairGUI = World.Add<GUITexture>("Crosshair");
			player.PlayerWeapons = weapons.gameObject;

			gun = World.Add<Guns>("Pistol", weapons.transform);
			gun.gameObject.AddComponent<FadeInOut>();
			gun.audio.playOnAwake = false;
			gun.bulletsPerClip = 10; gun.ammo = 30; gun.maxAmmo = 60; gun.fireRate = 0.5f;
			gun.soundShoot = new AudioClip("shoot", 0.2f);
			gun.soundReload = new AudioClip("reload", 0.5f);
			gun.muzzleFlash = World.Add<Renderer>("Flash", gun.transform);
			gun.BulletSpawn = new GameObject("Spawn").transform;
			gun.BulletSpawn.parent = gun.transform;
			Animation anim = World.Add<Animation>("Model", gun.transform);
			gun.weaponChild = anim.gameObject;
			foreach (string a in new[] { "Shoot", "Melee", "Reload", "Equip", "Walk", "Sprint", "Idle" })
				anim.AddClip(new AnimationClip("Pistol_" + a, 0.5f), "Pistol_" + a);
			anim.AddClip(new AnimationClip("ThrowGrenade", 0.5f), "ThrowGrenade");
		});
	}

	public void SetClip(int bullets)
	{
		typeof(Guns).GetField("bulletsLeft", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(gun, bullets);
	}
}
