// The survival level (one builder under the three names the main menu loads), built in code from the game's
// classes with blank placeholder art and clips; its player, managers and HUD are shared with the mission (Mission.cs).
using UnityEngine;
using static Build;

/// <summary>
/// Static scene builder. Register binds scene names to builder methods. Survival calls Core(true)
/// first, which fills the gameManager and player fields and, through Make, the shared prefab holder
/// P. The rest of Survival and Effects then read those fields.
/// </summary>
public static class Level
{
	/// <summary>
	/// Binds all three survival names to the same Survival method, so loading any of them builds an
	/// identical scene; the mission's name goes to Mission.BuildScene.
	/// </summary>
	public static void Register()
	{
		foreach (string name in new[] { "Survival_Southfrost Station", "Survival_SpaceStation", "Jungle" })
			Engine.RegisterScene(name, Survival);
		Engine.RegisterScene(Mission.Name, Mission.BuildScene);
	}

	// The scene's _GameManager and Player, set by Core for the builders that follow it.
	static GameObject gameManager, player;

	static void Survival()
	{
		// Must run first: the box reads gameManager and most parts below read P's prefabs, and
		// both are set only inside Core.
		Core(true);

		// The spawner: its spawn points are its first children (totalSpawns); spawned enemies become the rest.
		GameObject spawnerObj = Obj("WaveSpawner", null, V(0, 0, 30));
		WaveSpawner spawner = Add<WaveSpawner>(spawnerObj);
		Audio(spawnerObj);
		spawner.Skin = Skin;
		spawner.spawnLocations = new[]
		{
			Obj("SpawnPoint1", spawnerObj.transform, V(-15, 1, -5)), Obj("SpawnPoint2", spawnerObj.transform, V(15, 1, -5)),
			Obj("SpawnPoint3", spawnerObj.transform, V(0, 1, 8))
		};
		// Taken from the array's length (3 here), so adding or removing a spawn point in the array
		// keeps the count in step.
		spawner.totalSpawns = spawner.spawnLocations.Length;
		spawner.enemyToSpawn = new[] { P.slicer, P.dasher };
		// Each wave field takes one prefab built in Make: the zapper here, then the three elites,
		// which have 1.5 times the attack damage and faster speeds.
		spawner.enemyWave5 = P.zapper;
		spawner.enemyWave8 = P.slicerElite;
		spawner.enemyWave12 = P.dasherElite;
		spawner.enemyWave15 = P.zapperElite;
		// Takes the transform of the bannerText prefab asset held in P, not a scene instance.
		spawner.guitext = P.bannerText.transform;
		spawner.spawnSound = Clip("EnemySpawn", 1);
		spawner.waveClearSound = Clip("WaveCleared", 2);

		// The wall weapon.
		GameObject wall = Box("PickupWeapon", null, V(8, 1, 8), V(1, 1, 0.2f));
		PickupWeapon pickup = Add<PickupWeapon>(wall);
		pickup.Skin = Skin;
		// The same shotgun prefab the mystery box lists in weaponPrefabs.
		pickup.gunPlayerPrefab = P.shotgun;
		pickup.pickupAudio = Clip("WeaponPickup", 0.5f);
		pickup.itemName = "Shotgun";

		// The mystery box, with its two places.
		GameObject[] boxSpots = { Obj("RandomiserSpot1", null, V(0, 1, 12)), Obj("RandomiserSpot2", null, V(14, 1, -12)) };
		// The box starts at V(0, 1, 12), the same place as RandomiserSpot1, so it begins on its
		// first spot.
		GameObject boxObj = Box("Randomiser", null, V(0, 1, 12), V(2, 1, 1));
		Randomiser box = Add<Randomiser>(boxObj);
		Audio(boxObj);
		// The three clips are only registered; with playAutomatically off, none of them plays when
		// the scene loads.
		Anims(boxObj, ("Randomise", 1f), ("Open", 0.5f), ("Close", 0.5f)).playAutomatically = false;
		box.Skin = Skin;
		box.spawnLocations = boxSpots;
		box.gameManager = gameManager;
		box.teleportSound = Clip("BoxTeleport", 1.5f);
		box.generateSound = Clip("BoxGenerate", 5);
		box.openSound = Clip("BoxOpen", 0.5f);
		box.weaponSpawn = Obj("WeaponSpawn", boxObj.transform, V(0, 0.8f, 0)).transform;
		// Display gives the names Rifle and Shotgun to these models, matching the gun prefabs
		// built in Make.
		box.weaponArray = new[] { Display("Rifle"), Display("Shotgun"), Display("reSpawn"), Display("The_Sunflower") };
		box.weaponPrefabs = new[] { P.rifle, P.shotgun };
		box.spawnParticle = P.teleport;
		GameObject rollFx = Obj("RollParticles", boxObj.transform, V(0, 0.6f, 0));
		box.particle = Add<ParticleEmitter>(rollFx);
		// The roll emitter is created silent; emit stays false until set otherwise.
		box.particle.emit = false;

		// The turret: its head turns, the bullets leave from its muzzle.
		GameObject turretObj = Box("Turret", null, V(8, 0.5f, -6), V(1, 1, 1));
		Turret turret = Add<Turret>(turretObj);
		Audio(turretObj);
		// Built with solid false, so the head has a renderer but no collider. The muzzle is its
		// child, so it turns with the head.
		GameObject head = Box("TurretHead", turretObj.transform, V(0, 0.8f, 0), V(0.6f, 0.4f, 0.8f), false);
		turret.Skin = Skin;
		turret.turretSpin = head.transform;
		turret.bulletSpawn = Obj("TurretMuzzle", head.transform, V(0, 0, 0.6f)).transform;
		turret.unlockSound = Clip("TurretUnlock", 1);
		turret.soundShoot = Clip("TurretShoot", 0.2f);
		// Takes the transform of the same bullet prefab that every gun's bulletPrefab uses.
		turret.bulletPrefab = P.bullet.transform;

		// The locked door and the barrier: buying them adds their spawn points to the spawner.
		GameObject doorObj = Box("Door", null, V(-10, 1, -6), V(2, 2, 0.2f));
		Door door = Add<Door>(doorObj);
		Audio(doorObj);
		Anims(doorObj, ("DoorOpen", 1f), ("DoorClose", 1f)).playAutomatically = false;
		door.Skin = Skin;
		door.spawner = spawnerObj;
		// The door's spawn point sits at the scene root, not under spawnerObj; only the spawner
		// object itself is handed over.
		door.spawnPointUnlocked = new[] { Obj("DoorSpawn", null, V(-25, 1, -6)) };
		door.doorLocked = true;
		door.openSound = Clip("DoorOpen", 1);
		door.closeSound = Clip("DoorClose", 1);
		// These strings must equal the clip names given to Anims two lines above, or the door has
		// nothing to play.
		door.AnimOpen = "DoorOpen";
		door.AnimClose = "DoorClose";
		// The player starts with 500 credits (set in Core), so 500 more must be earned before this
		// 1000 door can be bought. The barrier below costs 1500.
		door.unlockCost = 1000;
		door.unlockSound = Clip("Unlock", 1);
		door.particle = P.unlockFx;

		GameObject barrierObj = Box("UnlockableBarrier", null, V(10, 1, 20), V(3, 2, 0.3f));
		UnlockableBarrier barrier = Add<UnlockableBarrier>(barrierObj);
		barrier.Skin = Skin;
		barrier.unlockCost = 1500;
		barrier.unlockSound = Clip("Unlock", 1);
		barrier.spawnPointUnlocked = new[] { Obj("BarrierSpawn", null, V(25, 1, 20)) };
		barrier.spawner = spawnerObj;
		barrier.particle = P.unlockFx;

		// An item lying on a crate, at eye height for the click.
		Box("Crate", null, V(-4, 0.7f, -8), V(1, 1.4f, 1));
		// The crate's top is at 0.7 + 1.4 / 2 = 1.4, and the 0.25 sphere centred at 1.65 rests
		// exactly on it.
		GameObject itemObj = Obj("Medkit", null, V(-4, 1.65f, -8));
		Add<SphereCollider>(itemObj).radius = 0.25f;
		Add<MeshRenderer>(itemObj);
		SetItem(Add<Item>(itemObj), ItemsClass.Upgrades, "Medkit", "Patches you up in the field.", 500);

		// The travel point to the mission, marked by a waypoint.
		GameObject travel = Box("Travel", null, V(-18, 1, 4), V(1, 2, 1));
		LoadLevel load = Add<LoadLevel>(travel);
		load.Skin = Skin;
		// The same name Register binds to Mission.BuildScene, so this travel point loads the
		// mission builder.
		load.level = Mission.Name;
		Add<Waypoint>(travel).wayPoint = Tex("WayPoint", 32, 32);

		// Runs after Core because Effects instantiates P.decal, which Make fills.
		Effects();
	}

	// What both scenes hold: ground and lights, _GameManager, _AchievementManager, Fade, the HUD, the player with
	// camera and gun, the player's spawn points, the Augmentor (the pause menu reads it) and the death barrier.
	internal static void Core(bool survival)
	{
		// Make comes first because later steps use P's prefabs (blood, grenade, upgrades). It
		// returns at once if P.bullet already exists, so the prefabs are built only once across
		// scenes.
		Make();
		// The ground's centre is at -0.5 and its height is 1, so its top is y = 0; spawn points at
		// y = 1 stand on it.
		Box("Ground", null, V(0, -0.5f, 0), V(200, 1, 200));
		Add<Light>(Obj("Sun", null, V(0, 30, 0))).intensity = 0.6f;
		// The lamps are grouped under one parent so Menu can be handed a single object as
		// realtimeLights.
		GameObject lights = Obj("RealtimeLights");
		Add<Light>(Obj("Lamp1", lights.transform, V(-10, 4, 10)));
		Add<Light>(Obj("Lamp2", lights.transform, V(10, 4, -10)));

		gameManager = Obj("_GameManager");
		GameObject music = Obj("Music", gameManager.transform);
		// The survival flag picks the theme. The source plays on awake, loops and is turned down
		// to 0.1, with IgnoreListenerVolume added to the same object.
		Audio(music, Clip(survival ? "SurvivalTheme" : "MissionTheme", 180), playOnAwake: true, loop: true).volume = 0.1f;
		Add<IgnoreListenerVolume>(music);
		GameManager gm = Add<GameManager>(gameManager);
		gm.Skin = Skin;
		// The same flag sets this _gameModes value and, further down, InfoGui's separate gameModes
		// value; Survival or Survive when true, None otherwise.
		gm.gameMode = survival ? _gameModes.Survival : _gameModes.None;
		Menu menu = Add<Menu>(gameManager);
		menu.Skin = Skin;
		menu.musicSource = new[] { music };
		menu.realtimeLights = lights;

		GameObject achievementObj = Obj("_AchievementManager");
		AchievementManagerScript achievements = Add<AchievementManagerScript>(achievementObj);
		// Kept so it can be handed to AchievementStats as achievementAudioSource further down.
		AudioSource achievementAudio = Audio(achievementObj);
		achievements.TrophySound = Clip("Trophy", 2);

		Add<Fade>(Obj("Fade"));

		// The HUD: corner frames, the bars, the crosshair, the level-up flash and the info window. Its GUITextures sit
		// at the screen's centre (viewport 0.5, 0.5), the flash at the bottom centre: their insets are set from there.
		GameObject hud = Obj("HUD", null, V(0.5f, 0.5f, 0));
		HUD frames = Add<HUD>(hud);
		frames.BottomLeft = Tex("HUD_BottomLeft", 172, 117);
		frames.BottomRight = Tex("HUD_BottomRight", 172, 117);
		frames.TopLeft = Tex("HUD_TopLeft", 234, 56);
		frames.TopRight = Tex("HUD_TopRight", 234, 56);
		// The insets are centred on the HUD's centre: -640, -363 with a size of 1280 x 720 puts
		// the frame roughly around the middle, and the crosshair's -32, -32, 64 x 64 is centred
		// exactly.
		Bar("HUDFrame", hud, GUItype.Hud, new Rect(-640, -363, 1280, 720));
		Bar("ProgressBar", hud, GUItype.progressBar, new Rect(-256, 0, 513, 6));
		// The EXP bar starts zero pixels wide, while the energy and health bars start 244 wide;
		// all three share the left edge at -254.
		GUITexture xpBar = Bar("EXPbar", hud, GUItype.EXPbar, new Rect(-254, 0, 0, 2));
		GUITexture energyBar = Bar("EnergyBar", hud, GUItype.energyBar, new Rect(-254, 0, 244, 4));
		GUITexture healthBar = Bar("HPbar", hud, GUItype.HPbar, new Rect(-254, 0, 244, 4));
		GUITexture pulse = GuiTex("HUDPulse", hud, "HUD_Pulse", new Rect(-300, -20, 40, 40));
		// The pulse texture is given two colours, a faint white at alpha 0.2 and solid white.
		AlphaPing ping = Add<AlphaPing>(pulse.gameObject);
		ping.color = new Color(1, 1, 1, 0.2f);
		ping.color2 = Color.white;
		GUITexture crosshair = GuiTex("Crosshair", hud, "Crosshair", new Rect(-32, -32, 64, 64));
		crosshair.color = Color.white;

		GUITexture flashTex = GuiTex("LevelUpFlash", hud, "LevelUp1", new Rect(-128, 0, 256, 190));
		// Hidden at first. Moving it to local y -0.5 under the HUD at 0.5 gives viewport y 0, and
		// an inset y of 0 puts its bottom edge on the screen's bottom.
		flashTex.enabled = false;
		flashTex.transform.localPosition = V(0, -0.5f, 0);
		AnimatedGUI flash = Add<AnimatedGUI>(flashTex.gameObject);
		Audio(flashTex.gameObject);
		flash.sound = Clip("LevelUpFlash", 1);
		// Four frames; the first one is also the texture the flash starts with.
		flash.myTextures = new[] { Tex("LevelUp1"), Tex("LevelUp2"), Tex("LevelUp3"), Tex("LevelUp4") };

		// Child of the HUD, and handed to AchievementStats as its info object.
		GameObject infoObj = Obj("Info", hud.transform);
		InfoGui info = Add<InfoGui>(infoObj);
		Audio(infoObj);
		info.Skin = Skin;
		info.clickSound = Clip("Click", 0.2f);
		info.gameMode = survival ? gameModes.Survive : gameModes.None;

		// The player's spawn points (Die picks one of the second and later ones).
		Transform[] spawns =
		{
			Obj("PlayerSpawn1", null, V(0, 1, 0)).transform, Obj("PlayerSpawn2", null, V(-6, 1, -12)).transform,
			Obj("PlayerSpawn3", null, V(6, 1, -12)).transform
		};

		// The player, on its own layer (8) so its guns' ray mask skips it.
		player = Obj("Player", null, V(0, 1, 0));
		player.tag = "Player";
		player.layer = 8;
		CharacterController controller = Add<CharacterController>(player);
		controller.height = 2;
		controller.radius = 0.4f;
		Audio(player);
		Player body = Add<Player>(player);
		InventorySystem inventory = Add<InventorySystem>(player);
		// The starting purse of 500 credits, checked against the unlock and shop prices in the
		// scenes.
		inventory.playerCredits = 500;
		inventory.inventorySizeX = 0;
		AchievementStats stats = Add<AchievementStats>(player);
		Add<PlayerAttributes>(player);
		// Yaw is on the body and pitch on the camera, so turning moves the whole player while
		// looking up or down only tilts the camera.
		MouseLook lookX = Add<MouseLook>(player);
		lookX.Axis = Axes.MouseX;
		lookX.sensitivityX = 10;

		GameObject cam = Obj("Main Camera", player.transform, V(0, 0.8f, 0));
		cam.tag = "MainCamera";
		// The camera shares layer 8 with the player and the guns.
		cam.layer = 8;
		Add<Camera>(cam).fieldOfView = 70;
		Add<AudioListener>(cam);
		Audio(cam);
		MouseLook lookY = Add<MouseLook>(cam);
		lookY.Axis = Axes.MouseY;
		lookY.sensitivityY = 2;
		Add<DamageDisplay>(cam).fadeDieTexture = Tex("DamageOverlay", 2, 2);
		Add<CameraMBlurScript>(cam);
		Add<Vignetting>(cam);
		Add<BlurEffect>(cam);
		// Heartbeat and breathing each fade their own looping source.
		GameObject heart = Obj("Heartbeat", cam.transform);
		Audio(heart, Clip("Heartbeat", 1), loop: true);
		// Both audio scripts get the player object. The clip and loop are set on their own
		// AudioSources.
		Add<HeartbeatAudio>(heart).player = player;
		GameObject breath = Obj("Breathing", cam.transform);
		Audio(breath, Clip("Breathing", 2), loop: true);
		Add<BreathingAudio>(breath).player = player;

		// A child of the camera, so the carried guns follow its pitch as well as the body's yaw.
		GameObject weapons = Obj("playerWeapons", cam.transform);
		weapons.tag = "playerWeapons";
		weapons.layer = 8;
		Audio(weapons);
		PlayerWeapons carried = Add<PlayerWeapons>(weapons);
		carried.meleeParticle = P.blood;
		carried.crossHairGUI = crosshair;
		Add<PlayerSpecials>(weapons).grenadePrefab = P.grenade;
		// Pistol: damage 25, fire rate 0.2, 12 per clip, max ammo 96, so it starts with 96 / 2 =
		// 48 rounds. Gun creates it at the root, so the local position is set again after
		// reparenting.
		Transform pistol = Gun("Pistol", "Pistol_", gunTypes.semiAutomatic, 25, 0.2f, 12, 96, 1.2f, 750, Color.yellow).transform;
		pistol.parent = weapons.transform;
		pistol.localPosition = V(0.2f, -0.2f, 0.3f);

		gm.player = player;
		body.healthLeft = 0;
		body.walkSounds = new[] { Clip("StepSnow1", 0.3f), Clip("StepSnow2", 0.3f) };
		body.walkSoundsIce = new[] { Clip("StepHard1", 0.3f), Clip("StepHard2", 0.3f) };
		body.jumpSound = Clip("Jump", 0.5f);
		// The three spawn transforms built above, handed over here.
		body.spawnPoints = spawns;
		body.PlayerWeapons = weapons;
		body.gameManager = gameManager;
		body.painLittle = Clip("PainLittle", 0.5f);
		body.painBig = Clip("PainBig", 0.8f);
		body.die = Clip("Die", 1.5f);
		// The same GUITextures created by Bar for the HP and energy bars.
		body.healthGUI = healthBar;
		body.energyGUI = energyBar;

		stats.mySkin = Skin;
		stats.info = infoObj;
		stats.LevelUpFlash = flashTex.gameObject;
		// The zero-width EXP bar is given to the stats, not to the player.
		stats.experianceGUI = xpBar;
		stats.levelUpSound = Clip("LevelUp", 1.5f);
		stats.awardSound = Clip("Award", 1);
		stats.achievementAudioSource = achievementAudio;

		// The Augmentor: upgrades into a free slot, ammo and grenade refills.
		GameObject shopObj = Box("UpgradeMachine", null, V(-6, 1, 6), V(1, 2, 1));
		shopObj.tag = "UpgradeMachine";
		UpgradeMachine shop = Add<UpgradeMachine>(shopObj);
		Audio(shopObj);
		shop.Skin = Skin;
		shop.Info = "The Augmentor: upgrades and refills. [E] Use";
		shop.gameManager = gameManager;
		shop.empty = P.emptyItem;
		// Array.Clone gives this machine its own array, so replacing entries in shop.upgrades
		// leaves P.upgrades unchanged; the prefabs inside are shared. The refills array below is
		// not copied.
		shop.upgrades = (GameObject[])P.upgrades.Clone();
		shop.refills = P.refills;
		shop.wayPoint = Tex("WayPoint", 32, 32);
		shop.clickSound = Clip("Click", 0.2f);

		// A trigger 20 units below the ground and 400 x 400 wide, twice the ground's 200, so
		// anything falling off any edge passes through it.
		GameObject barrier = Obj("DeathBarrier", null, V(0, -20, 0));
		Add<DeathBarrier>(barrier);
		BoxCollider kill = Add<BoxCollider>(barrier);
		kill.size = V(400, 2, 400);
		kill.isTrigger = true;
	}

	// The scene's own effects: a fading blood decal, a burning emitter, a flare, a scrolling screen, rising steam,
	// a bobbing beacon, random tremors and a speaker whose animation plays its sound.
	static void Effects()
	{
		// A copy of the decal prefab, placed 0.01 above the ground's top at y = 0.
		Object.Instantiate(P.decal, V(2, 0.01f, -3), Quaternion.identity);
		GameObject embers = Obj("Embers", null, V(-3, 0.2f, 4));
		Add<ParticleEmitter>(embers);
		Add<Destroy>(embers).destroyTime = 20;
		GameObject flare = Obj("Flare", null, V(4, 0.2f, 4));
		Add<Light>(flare).color = Color.red;
		// The red flare is given a delay of 2 and a fade time of 8 for its light.
		FadeLight fade = Add<FadeLight>(flare);
		fade.delay = 2;
		fade.fadeTime = 8;
		Add<UVScroller>(Box("Monitor", null, V(-8, 1.5f, 10), V(1.5f, 1, 0.1f))).scrollSpeed = 0.2f;
		GameObject steam = Obj("Steam", null, V(4, 0.5f, 10));
		Add<MeshRenderer>(steam);
		Add<scrollUp>(steam).amount = 0.2f;
		GameObject beacon = Obj("Beacon", null, V(0, 2, 16));
		Add<MeshRenderer>(beacon);
		BobbingObject bob = Add<BobbingObject>(beacon);
		bob.bobbingSpeed = 2;
		bob.bobbingAmount = 0.2f;
		GameObject tremor = Obj("Tremor");
		Audio(tremor);
		Add<RandomCameraShake>(tremor).sound = Clip("Rumble", 2);
		GameObject speaker = Box("Speaker", null, V(12, 1, 4), V(0.5f, 0.5f, 0.5f));
		Audio(speaker, Clip("Announcement", 3));
		// A 10-second looping clip whose event at 5 seconds calls a method named PlayerAudio on
		// the speaker's components; Unity animation events call methods by name, so this string
		// must match that method.
		AnimationClip hum = AnimClip("SpeakerPulse", 10);
		hum.wrapMode = WrapMode.Loop;
		hum.AddEvent(new AnimationEvent { time = 5, functionName = "PlayerAudio" });
		Anims(speaker, hum);
		Add<AnimationPlaySound>(speaker);
	}

	// ---- small helpers ----

	static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

	// A solid, visible box: BoxCollider of that size and a renderer.
	internal static GameObject Box(string name, Transform parent, Vector3 pos, Vector3 size, bool solid = true)
	{
		// The size reaches only the collider; the object itself is not scaled. With solid false
		// the size is ignored.
		GameObject go = Obj(name, parent, pos);
		if (solid) Add<BoxCollider>(go).size = size;
		Add<MeshRenderer>(go);
		return go;
	}

	static GUITexture GuiTex(string name, GameObject parent, string tex, Rect inset)
	{
		// Parented under the given object; tex names the texture to load.
		GUITexture g = Add<GUITexture>(Obj(name, parent.transform));
		g.texture = Tex(tex);
		g.pixelInset = inset;
		return g;
	}

	static GUITexture Bar(string name, GameObject parent, GUItype type, Rect inset)
	{
		// The bar's own name also serves as its texture name, and its HUDbehaviour is given the
		// matching GUItype.
		GUITexture g = GuiTex(name, parent, name, inset);
		Add<HUDbehaviour>(g.gameObject).guiType = type;
		return g;
	}

	static Item SetItem(Item item, ItemsClass kind, string name, string description, int value)
	{
		item.Skin = Skin;
		item.ItemClass = kind;
		// The icon is looked up as the item name plus "Icon", at 45 x 45. The item is returned so
		// callers can chain, as the empty slot does with .empty.
		item.InventoryIcon = Tex(name + "Icon", 45, 45);
		item.ItemName = name;
		item.ItemDescription = description;
		item.value = value;
		return item;
	}

	// A timed effect prefab: an emitter (with a flash light or a sound if asked) gone after a few seconds.
	static GameObject Emitter(string name, float seconds, bool withAudio = false)
	{
		GameObject go = Obj(name);
		Add<ParticleEmitter>(go);
		// The same timer component the decal and banner use; seconds sets how long the copy lives.
		Add<Destroy>(go).destroyTime = seconds;
		if (withAudio) Audio(go);
		return Prefab(go);
	}

	// What the mystery box shows on a roll, named like the gun it gives (if any).
	static GameObject Display(string name)
	{
		GameObject go = Obj(name);
		// The mesh carries the display's name as well as the object.
		Add<MeshFilter>(go).mesh = new Mesh { name = name };
		Add<MeshRenderer>(go);
		return Prefab(go);
	}

	// A gun for playerWeapons: Guns, WeaponSettings, FadeInOut and its sound; the model child holds every clip
	// Guns, PlayerWeapons, PlayerSpecials and WeaponSettings play; muzzle flash, flash light, bullet spawn, ammo counter.
	static GameObject Gun(string name, string anim, gunTypes type, float damage, float fireRate, int clip, int maxAmmo,
		float reloadTime, float ammoPrice, Color colour, bool multiShot = false)
	{
		GameObject go = Obj(name, null, V(0.2f, -0.2f, 0.3f));
		// Layer 8 is the player's layer, so guns share its place in the ray mask.
		go.layer = 8;
		Audio(go);
		Guns gun = Add<Guns>(go);
		// WeaponSettings is fetched, not added, so it must already be on go once Guns is added;
		// otherwise settings is null when set below.
		WeaponSettings settings = go.GetComponent<WeaponSettings>();
		FadeInOut flash = Add<FadeInOut>(go);

		GameObject model = Obj(name + "Model", go.transform);
		Add<MeshRenderer>(model);
		// Clip names are the prefix plus the action, for example Pistol_Reload, whose length is
		// the gun's reload time. ThrowGrenade takes no prefix.
		Anims(model, (anim + "Idle", 1f), (anim + "Walk", 1f), (anim + "Sprint", 0.8f), (anim + "Shoot", 0.2f),
			(anim + "Melee", 0.5f), (anim + "Reload", reloadTime), (anim + "Equip", 0.5f), ("ThrowGrenade", 0.6f)).playAutomatically = false;
		GameObject muzzle = Obj("MuzzleFlash", go.transform, V(0, 0.05f, 0.6f));
		Add<MeshRenderer>(muzzle);
		GameObject light = Obj("MuzzleLight", go.transform, V(0, 0.05f, 0.6f));
		flash.flashLight = Add<Light>(light);
		flash.flashLight.color = colour;
		GameObject counter = Obj("AmmoCounter", go.transform, V(0.05f, 0.1f, 0));
		Add<TextMesh>(counter);

		gun.Skin = Skin;
		gun.bulletLaserRenderer1 = P.trail;
		gun.weaponChild = model;
		gun.ammoCounter = counter;
		gun.bulletPrefab = P.bullet;
		// The bullet spawn sits 0.1 behind the muzzle flash and light, which share V(0, 0.05,
		// 0.6).
		gun.BulletSpawn = Obj("BulletSpawn", go.transform, V(0, 0.05f, 0.5f)).transform;
		gun.muzzleFlash = muzzle.GetComponent<MeshRenderer>();
		gun.SparkEmitter = P.sparks;
		gun.DirtEmitter = P.dirt;
		gun.SnowEmitter = P.snow;
		gun.BloodEmitter = P.blood;
		gun.soundReload = Clip(name + "Reload", reloadTime);
		gun.soundShoot = Clip(name + "Shoot", 0.3f);
		gun.meleeSound = Clip("MeleeHit", 0.4f);
		gun.meleeMissSound = Clip("MeleeMiss", 0.4f);
		gun.bulletHitFlesh = Clip("BulletHitFlesh", 0.3f);
		gun.bulletHitMetalSounds = new[] { Clip("BulletHitMetal1", 0.3f), Clip("BulletHitMetal2", 0.3f) };
		gun.ammoPrice = ammoPrice;
		gun.damage = damage;
		gun.fireRate = fireRate;
		gun.headShotMultiplier = 3;
		gun.bulletsPerClip = clip;
		// Integer division: the shotgun's 48 becomes 24, the rifle's 240 becomes 120 and the
		// pistol's 96 becomes 48.
		gun.ammo = maxAmmo / 2;
		gun.maxAmmo = maxAmmo;
		gun.reloadTime = reloadTime;
		gun.multiShot = multiShot;
		gun.uniqueColour = colour;
		gun.muzzleColour = colour;
		gun.animName = anim;

		settings.gunType = type;
		// Multi-shot guns (only the shotgun here) spread 0.1 from the hip and 0.05 when aiming;
		// the others 0.03 and 0.005.
		settings.GunInnacuracyHip = multiShot ? 0.1f : 0.03f;
		settings.GunInnacuracyAim = multiShot ? 0.05f : 0.005f;
		settings.crosshairTexture = Tex("Crosshair");
		settings.crosshairEnemyColour = Color.red;
		return go;
	}

	// An enemy prefab: tagged Enemy, a CharacterController body, its AI script, AIAnimation and clips, and the
	// Headshot child (tagged HeadShot) naming the script.
	static GameObject Enemy<T>(string name, float strength, float speedScale, bool beam = false) where T : AiEnemy
	{
		GameObject go = Obj(name);
		go.tag = "Enemy";
		CharacterController controller = Add<CharacterController>(go);
		controller.height = 2;
		controller.radius = 0.4f;
		Add<MeshRenderer>(go);
		Audio(go);
		Anims(go, ("Idle", 1f), ("Walk", 1f), ("Run", 0.6f), ("Attack", 0.5f), ("Take Damage", 0.3f));
		Add<AIAnimation>(go).animationWalk = "Walk";
		T ai = Add<T>(go);
		// These multiply whatever defaults the AI component holds after Add. Elites use 1.5 for
		// strength and 1.1 or 1.2 for speed; the basic enemies keep theirs at 1.
		ai.attackDamage *= strength;
		ai.walkSpeed *= speedScale;
		ai.runSpeed *= speedScale;
		ai.attackSound = Clip(name + "Attack", 0.5f);
		ai.deathSound = Clip(name + "Death", 1);
		ai.deathEffect = P.remains;
		// Only zapper types built with beam true get a LineRenderer child, assigned as their
		// zapBeam.
		if (beam && ai is AiZapper_Attack zapper)
			zapper.zapBeam = Add<LineRenderer>(Obj("ZapBeam", go.transform));

		GameObject headObj = Obj("Head", go.transform, V(0, 1.05f, 0));
		headObj.tag = "HeadShot";
		Add<SphereCollider>(headObj).radius = 0.25f;
		Headshot head = Add<Headshot>(headObj);
		head.parent = go;
		head.explosion = P.headshotFx.transform;
		head.reward = 25;
		// The AI class's name, for example AiSlicer or AiZapper_Attack.
		head.scriptName = typeof(T).Name;
		return Prefab(go);
	}

	// ---- prefabs, made once (in the first scene built) and kept as assets ----

	internal static class P
	{
		/// <summary>
		/// All null until Make runs. Once set, they hold the assets every later scene reuses.
		/// </summary>
		internal static GameObject bullet, trail, sparks, dirt, snow, blood, headshotFx, teleport, unlockFx, decal, remains,
			explosion, grenade, bannerText, emptyItem, shotgun, rifle, slicer, dasher, zapper, slicerElite, dasherElite, zapperElite;
		internal static GameObject[] upgrades, refills;
	}

	static void Make()
	{
		// P.bullet marks that Make has already run. Unity's bool test is false for a null or
		// destroyed object, so in either case everything is built again.
		if (P.bullet) return;
		P.bullet = Obj("Bullet");
		Add<MeshRenderer>(P.bullet);
		Add<SimpleBullet>(P.bullet);
		Prefab(P.bullet);
		P.trail = Obj("BulletTrail");
		Add<LineRenderer>(P.trail);
		LineRend fadeLine = Add<LineRend>(P.trail);
		fadeLine.c1 = Color.yellow;
		fadeLine.c2 = new Color(1, 1, 1, 0.5f);
		Prefab(P.trail);
		// Only the sparks emitter gets an AudioSource.
		P.sparks = Emitter("Sparks", 1, true);
		P.dirt = Emitter("Dirt", 1);
		P.snow = Emitter("SnowPuff", 1);
		P.blood = Emitter("Blood", 1);
		P.headshotFx = Emitter("HeadshotBlood", 1);
		P.teleport = Emitter("TeleportParticles", 2);
		P.unlockFx = Emitter("UnlockParticles", 2);

		P.decal = Obj("Decal_Blood");
		Add<MeshRenderer>(P.decal);
		Add<Destroy>(P.decal).destroyTime = 10;
		Prefab(P.decal);

		// What a dead enemy leaves: a body that shrinks away (Destroy as ragdoll) under a root that falls.
		P.remains = Obj("Remains");
		Rigidbody rb = Add<Rigidbody>(P.remains);
		// The root keeps its rotation frozen, so it falls without tipping while the child corpse
		// runs its three-second ragdoll Destroy and leaves blood.
		rb.freezeRotation = true;
		Add<BoxCollider>(P.remains).size = V(0.8f, 0.4f, 0.8f);
		GameObject corpse = Obj("Corpse", P.remains.transform);
		Add<MeshRenderer>(corpse);
		Destroy shrink = Add<Destroy>(corpse);
		shrink.objectType = objectTypes.ragdoll;
		shrink.destroyTime = 3;
		shrink.destroyParticle = P.blood;
		Prefab(P.remains);

		// Built before the grenade because the grenade's explosion field points at it.
		P.explosion = Obj("Explosion");
		Explosions blast = Add<Explosions>(P.explosion);
		blast.grenadeExplosion = true;
		Add<ParticleEmitter>(P.explosion).emit = false;
		Add<Light>(P.explosion).intensity = 3;
		Add<FadeLight>(P.explosion).fadeTime = 1;
		Audio(P.explosion, Clip("Explosion", 2), playOnAwake: true);
		Prefab(P.explosion);

		P.grenade = Obj("Grenade");
		Add<Rigidbody>(P.grenade);
		Add<SphereCollider>(P.grenade).radius = 0.1f;
		Add<MeshRenderer>(P.grenade);
		Add<SimpleRotation>(P.grenade);
		Grenade nade = Add<Grenade>(P.grenade);
		nade.Skin = Skin;
		nade.explosion = P.explosion;
		nade.wayPoint = Tex("GrenadeMarker", 32, 32);
		Prefab(P.grenade);

		// The banner text (wave cleared, generator lost), gone some seconds after it has faded.
		P.bannerText = Obj("BannerText");
		Add<GUIText>(P.bannerText);
		Add<Destroy>(P.bannerText).destroyTime = 5;
		Prefab(P.bannerText);

		// The blank item (empty names, value 0, flagged empty) that UpgradeMachine is given as its
		// empty slot.
		P.emptyItem = Prefab(Obj("EmptySlot"));
		SetItem(Add<Item>(P.emptyItem), ItemsClass.Upgrades, "", "", 0).empty = true;
		// Upgrade prices are 1000, 1500 and 2000 credits; the refills below cost 1500 and 750.
		P.upgrades = new[]
		{
			ShopItem("Armour", ItemsClass.Upgrades, "Armour plating: take hits for longer.", 1000),
			ShopItem("Adrenaline", ItemsClass.Upgrades, "Adrenaline: sprint for longer.", 1500),
			ShopItem("Steady Aim", ItemsClass.Upgrades, "Steady aim: tighter spread.", 2000)
		};
		P.refills = new[]
		{
			ShopItem("Ammo", ItemsClass.Ammo, "Refill the equipped gun's ammo.", 1500),
			ShopItem("Grenades", ItemsClass.Grenades, "Refill your grenades.", 750)
		};

		// Each gun is built as a scene object by Gun, then passed to Prefab. The shotgun is the
		// only multi-shot gun.
		P.shotgun = Prefab(Gun("Shotgun", "Shotgun_", gunTypes.semiAutomatic, 15, 0.8f, 8, 48, 2, 1000, Color.red, true));
		P.rifle = Prefab(Gun("Rifle", "Rifle_", gunTypes.automatic, 20, 0.1f, 30, 240, 1.5f, 1500, Color.cyan));

		// Each enemy shares the Enemy layout; the generic type picks its AI script and the
		// Headshot scriptName.
		P.slicer = Enemy<AiSlicer>("Slicer", 1, 1);
		P.dasher = Enemy<AiDasher>("Dasher", 1, 1);
		P.zapper = Enemy<AiZapper_Attack>("Zapper", 1, 1, true);
		P.slicerElite = Enemy<AiSlicer>("SlicerElite", 1.5f, 1.2f);
		P.dasherElite = Enemy<AiDasher>("DasherElite", 1.5f, 1.1f);
		P.zapperElite = Enemy<AiZapper_Attack>("ZapperElite", 1.5f, 1.2f, true);
	}

	static GameObject ShopItem(string name, ItemsClass kind, string description, int value)
	{
		// Unlike Emitter and Display, Prefab runs before the Item is added, and the Item is added
		// to the object Prefab returns.
		GameObject go = Prefab(Obj(name));
		SetItem(Add<Item>(go), kind, name, description, value);
		return go;
	}
}
