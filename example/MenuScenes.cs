// The menu's scenes, built in code from the game's classes: MainMenu (the start) and Loading (between menu and level).
using UnityEngine;
using static Build;

public static class MenuScenes
{
	public static void Register()
	{
		RegisterResources();
		Engine.RegisterScene("MainMenu", MainMenuScene);
		Engine.RegisterScene("Loading", LoadingScene);
	}

	static void Camera(Vector3 pos)
	{
		GameObject cam = Obj("Main Camera", null, pos);
		cam.tag = "MainCamera";
		Add<Camera>(cam);
		Add<AudioListener>(cam);
	}

	static void MainMenuScene()
	{
		Camera(new Vector3(0, 1, -10));

		// The loader outlives the menu to run the Loading scene; the soundtrack under it goes along and fades.
		GameObject loaderObj = Obj("_Loader");
		Loading loader = Add<Loading>(loaderObj);
		GameObject music = Obj("MenuAudio", loaderObj.transform);
		Audio(music, Clip("MenuSoundtrack", 180), playOnAwake: true, loop: true);
		loader.MenuAudio = music;

		GameObject tipsObj = Obj("MenuTips");
		MenuTips tips = Add<MenuTips>(tipsObj);
		tips.Skin = Skin;
		tips.version = "1.0";
		tips.tip1 = "Headshots deal extra damage and count towards trophies.";
		tips.tip2 = "Spend credits at the Augmentor to upgrade yourself.";
		tips.tip3 = "The mystery box may hold a better weapon.";
		tips.tip4 = "Buy a turret to cover your back.";
		tips.tip5 = "Sprinting uses energy: watch the bar.";
		tips.tip6 = "Open locked doors to find new ground.";

		GameObject menuObj = Obj("MainMenu");
		MainMenu menu = Add<MainMenu>(menuObj);
		Audio(menuObj);
		menu.guiSkin = Skin;
		menu.clickAudio = Clip("Click", 0.2f);
		menu.audioSoundtrack = music;
		menu.levelSouthfrost = Tex("Southfrost", 256, 128);
		menu.levelSpaceStation = Tex("SpaceStation", 256, 128);
		menu.levelJungle = Tex("Jungle", 256, 128);
		menu.fadeOutTexture = Tex("FadeBlack", 2, 2);
		menu.TipWindow = tips;
	}

	static GameObject[] weapons;
	// Display models of the weapons, made once and kept as prefabs.
	static GameObject[] Weapons()
	{
		if (weapons != null) return weapons;
		string[] names = { "Pistol", "Rifle", "Shotgun", "SMG" };
		weapons = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			GameObject w = Obj(names[i] + "Model");
			Add<MeshFilter>(w).mesh = new Mesh { name = names[i] };
			Add<MeshRenderer>(w);
			weapons[i] = Prefab(w);
		}
		return weapons;
	}

	static void LoadingScene()
	{
		Camera(new Vector3(0, 1, -3));
		GameObject page = Obj("LoadingPage");
		LoadingPage lp = Add<LoadingPage>(page);
		lp.weaponArray = Weapons();
		lp.weaponSpawn = Obj("WeaponSpawn", page.transform, new Vector3(0, 1, 0)).transform;
	}
}
