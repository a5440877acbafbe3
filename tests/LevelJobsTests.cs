/*
 * Drives the survival level's machines (shop, wall weapon, mystery box, turret, door, barrier),
 * aiming, grenades, the pause menu and the Sector12 mission through the Host driver, which steps
 * the engine in 0.05 s frames. Most tests start with Level, which loads the level at a difficulty,
 * runs past its first second and keeps one enemy prefab from the WaveSpawner, destroying the
 * spawner unless waves are wanted. The player is put before an object with At and acts through
 * Press, Hold or Click. Results are read from the last GUI pass, PlayerPrefs, AudioSource.Played
 * and component fields, and most tests end by asserting World.Log is empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

// The survival level's machines and menus, and the mission, as the player works them from the host's scenes.
public class LevelJobsTests
{
	/// <summary>
	/// Each access looks the component up again, so after a level reload or a gun purchase these
	/// return the current objects, not ones cached earlier.
	/// </summary>
	static InventorySystem Inventory { get { return One<InventorySystem>(); } }
	static Guns Gun { get { return One<PlayerWeapons>().gunEquipped.GetComponent<Guns>(); } }
	/// <summary>
	/// Last picks the latest draw of that text in the pass; if the text is not drawn at all, the
	/// call throws.
	/// </summary>
	static Color ColourOf(string text) { return GUI.LastPass.Last(d => d.text == text).color; }
	/// <summary>
	/// Each MouseLook is told apart by its Axis; First throws if no MouseLook has that axis.
	/// </summary>
	static MouseLook Look(Axes axis) { return Engine.All<MouseLook>().First(l => l.Axis == axis); }

	/// <summary>
	/// At 0.05 s a frame, 11 held frames are 0.55 s, past the half-second hold the machines need,
	/// while 8 frames (0.4 s) buy nothing, as the last test checks; the extra frame after release
	/// lets the release be seen.
	/// </summary>
	static void Hold(string key, int frames) { Input.Hold(key); Host.Frames(frames); Input.Release(key); Host.Frames(1); }

	// The survival level at this difficulty, the gun drawn; with waves on, or without the spawner (its prefab kept).
	static GameObject Level(int difficulty, bool waves = false)
	{
		Host.Level(difficulty);
		// With Host.Level's own 3 frames this makes 23 frames, 1.15 s into the level.
		Host.Frames(20); // past the first second: a shop opened sooner shuts at once (no hit yet reads as a hit at 0 s)
		WaveSpawner spawner = One<WaveSpawner>();
		// The prefab is read before the spawner is destroyed, so tests can still place enemies by
		// hand.
		GameObject enemy = spawner.enemyToSpawn[0];
		if (!waves) Object.Destroy(spawner.gameObject);
		return enemy;
	}

	[Fact]
	public void AimingZoomsSteadiesShrinksTheCrosshairAndHalvesTheLook()
	{
		GameObject enemy = Level(2);
		WeaponSettings aim = Gun.GetComponent<WeaponSettings>();
		GUITexture crosshair = One<PlayerWeapons>().crossHairGUI;
		// 10 held frames are 0.5 s, enough for the zoom to settle.
		Input.Hold("mouse 1");
		Host.Frames(10);
		Assert.True(Camera.main.fieldOfView < 41 && aim.aiming && aim.GunInnacuracy == aim.GunInnacuracyAim);
		Assert.True(crosshair.pixelInset.width < 64);
		Assert.Equal(5f, Look(Axes.MouseX).sensitivityX);
		Assert.Equal(1f, Look(Axes.MouseY).sensitivityY);
		float yaw = Look(Axes.MouseX).rotationX;
		// One frame at axis 1 turns the yaw by sensitivity times axis: 1 × 5 = 5 degrees while
		// aiming, against 10 from the hip.
		Input.SetAxis("Mouse X", 1);
		Host.Frames(1);
		Input.SetAxis("Mouse X", 0);
		Assert.Equal(yaw + 5, Look(Axes.MouseX).rotationX, 3);
		Input.Release("mouse 1");
		Host.Frames(10);
		Assert.True(Camera.main.fieldOfView == 70 && !aim.aiming && aim.GunInnacuracy == aim.GunInnacuracyHip);
		Assert.Equal(64f, crosshair.pixelInset.width);
		Assert.Equal(10f, Look(Axes.MouseX).sensitivityX);

		// An enemy in the sights turns the crosshair red.
		Assert.Equal(Color.white, crosshair.color);
		Transform cam = Camera.main.transform;
		// 4 units ahead of the camera and 0.8 below eye height, so the enemy sits under the
		// crosshair.
		Object.Instantiate(enemy, cam.position + cam.forward * 4 - Vector3.up * 0.8f, Quaternion.identity);
		Host.Frames(1);
		Assert.Equal(Color.red, crosshair.color);
		Assert.Empty(World.Log);
	}

	[Fact]
	public void GrenadeIsThrownDetonatesHurtsAroundAndShakesTheCamera()
	{
		GameObject prefab = Level(2);
		PlayerSpecials specials = One<PlayerSpecials>();
		Transform player = One<Player>().transform;
		AiEnemy enemy = ((GameObject)Object.Instantiate(prefab, player.position + player.forward * 5, Quaternion.identity)).GetComponent<AiEnemy>();
		Host.Press("f");
		Host.Press("f"); // one throw a second
		Assert.Equal(2, specials.grenades);
		Transform grenade = Assert.Single(Engine.All<Grenade>()).transform;
		var turns = new System.Collections.Generic.List<Vector3>();
		bool shook = false;
		// 60 frames are 3 s; shook records any frame with a sideways camera offset, and facings
		// are kept only while the grenade still exists, so the last two entries are its final
		// frames.
		for (int i = 0; i < 60; i++) { Host.Frames(1); shook |= Camera.main.transform.localPosition.x != 0; if (grenade) turns.Add(grenade.forward); }
		Assert.True(Vector3.Angle(turns[0], turns[1]) > 10 && turns[^2] == turns[^1]); // it spins in flight, and stops spinning where it hits
		Assert.Contains("Explosion", AudioSource.Played);
		// The enemy may be killed outright, so a destroyed enemy passes as well as a hurt one.
		Assert.True(!enemy || enemy.hitPoints < 100);
		Assert.True(shook && Camera.main.transform.localPosition.x == 0);
		Assert.Empty(Engine.All<Grenade>());
		Assert.Empty(World.Log);
	}

	[Fact]
	public void ShopSellsAnUpgradeIntoTheLevelTwoSlotRefillsAndLocksShootingAndLook()
	{
		Level(2);
		AchievementStats stats = One<AchievementStats>();
		// Credits afterwards read 2500c: the starting 500c plus the 2000 paid at level 2.
		stats.NextLevel();
		stats.NextLevel(); // level 2 opens a slot (and pays 2000)
		Assert.Equal(1, Inventory.inventorySizeX);
		One<PlayerSpecials>().grenades = 1;
		Object.Instantiate(GameObject.Find("UpgradeMachine"), new Vector3(40, 0, 40), Quaternion.identity); // a second machine, its window shut
		At("UpgradeMachine");
		Host.Press("e");
		Host.Frames(1);
		Assert.True(Host.Shows("Upgrade Limit: 1") && Host.Shows("Credits: 2500c") && Host.Shows("1000c"));
		Assert.Equal(0, Time.timeScale);
		Assert.False(Look(Axes.MouseX).enabled || Look(Axes.MouseY).enabled || One<PlayerWeapons>().allowShoot);

		Host.Click("ArmourIcon");
		Host.Frames(1);
		Assert.Equal("Armour", Inventory.items.Single().ItemName);
		// Armour costs 1000c, so 2500c drops to 1500c; ammo (750c) and grenades then take the rest
		// to 0c.
		Assert.True(Host.Shows("Credits: 1500c"));
		Assert.False(Host.Shows("ArmourIcon")); // sold: its place shows the empty slot
		Assert.Equal(Color.grey, ColourOf("AdrenalineIcon")); // the only slot is taken
		Host.Click("AmmoIcon");
		Host.Click("GrenadesIcon");
		Host.Frames(1);
		Assert.Equal(Gun.maxAmmo, Gun.ammo);
		Assert.Equal(3, One<PlayerSpecials>().grenades);
		Assert.True(Host.Shows("Credits: 0c"));
		Assert.Equal(Color.grey, ColourOf("AmmoIcon"));

		// With time stopped and shooting locked, a fire press leaves the clip text at a full clip.
		TextMesh clip = Gun.GetComponentInChildren<TextMesh>();
		Host.Press("mouse 0");
		Assert.Equal(Gun.bulletsPerClip.ToString(), clip.text);
		Host.Click("Close");
		Host.Frames(1);
		Assert.True(Time.timeScale == 1 && Look(Axes.MouseX).enabled && One<PlayerWeapons>().allowShoot);
		Assert.Empty(World.Log);
	}

	[Fact]
	public void WallWeaponSellsItsGunThenItsAmmo()
	{
		Level(2);
		At("PickupWeapon");
		Assert.True(Host.Shows("Hold [E] Buy Shotgun 500c"));
		Hold("e", 11);
		Assert.Equal("Shotgun(Clone)", Gun.name);
		Assert.Equal(new[] { "Shotgun(Clone)" }, Engine.All<Guns>().Select(g => g.name)); // the pistol is carried but put away
		// The shotgun's 500c takes the starting 500c to nothing, which is why the ammo offer is
		// then drawn red.
		Assert.Equal(0, Inventory.playerCredits);
		Assert.Equal(Color.red, ColourOf("Hold [E] Buy Ammo 250c"));
		Inventory.playerCredits = 250;
		Hold("e", 11);
		Assert.Equal(Gun.maxAmmo, Gun.ammo);
		Assert.Equal(0, Inventory.playerCredits);
		Assert.Contains("WeaponPickup", AudioSource.Played);
		Assert.Empty(World.Log);
	}

	// The box after it has moved in (Start), showing only the named roll; the player paying for a roll.
	static Randomiser Roll(string only)
	{
		Randomiser box = One<Randomiser>();
		// Cutting the array down to the named entry makes the roll's result certain.
		box.weaponArray = box.weaponArray.Where(w => w.name == only).ToArray();
		// The box needs this long to move in before it takes a purchase.
		Host.Wait(4.5f);
		// Credits equal to the price exactly, so reading 0 afterwards proves the box charged it.
		Inventory.playerCredits = box.price;
		At("Randomiser");
		Hold("e", 11);
		Assert.Equal(0, Inventory.playerCredits);
		// The wait covers the roll before its result is read.
		Host.Wait(5.5f);
		return box;
	}

	[Fact]
	public void MysteryBoxRollsAndTheRollIsCollected()
	{
		Level(1);
		Randomiser box = Roll("Rifle");
		Assert.Equal(700, box.price);
		Assert.True(Host.Shows("Hold [E] Collect"));
		Hold("e", 11);
		Assert.Equal("Rifle(Clone)", Gun.name);
		Assert.Equal(1, PlayerPrefs.GetFloat("Mystery"));
		Assert.Contains("BoxGenerate", AudioSource.Played);
		Assert.Empty(World.Log);
	}

	[Fact]
	public void MysteryBoxRespawnRefundsAndMovesAndTheSunflowerIsATrophy()
	{
		Random.InitState(1); // the respawn's spot is the other one
		Level(1);
		Randomiser box = Roll("reSpawn");
		// The reSpawn roll gives the 700c price back.
		Assert.Equal(700, Inventory.playerCredits);
		AudioSource.Played.Clear();
		Vector3 stood = box.transform.position;
		Host.Wait(4.5f);
		Assert.Contains("BoxTeleport", AudioSource.Played);
		Assert.NotEqual(stood, box.transform.position);
		Assert.Contains(box.spawnLocations, s => s.transform.position == box.transform.position);

		// A fresh level load gives a second box for the sunflower roll.
		Level(1);
		Roll("The_Sunflower");
		Assert.Equal(1, PlayerPrefs.GetFloat("Gardener"));
		Hold("e", 11); // nothing to collect: the gun stays
		Assert.Equal("Pistol", Gun.name);
		Assert.Empty(World.Log);
	}

	[Fact]
	public void TurretIsBoughtTurnsToEnemiesShootsThemAndRecharges()
	{
		GameObject prefab = Level(2);
		Inventory.playerCredits = 750;
		At("Turret");
		Assert.True(Host.Shows("Hold [E] Activate Turret - 750c"));
		Hold("e", 11);
		Assert.Equal(0, Inventory.playerCredits);
		Assert.Contains("TurretUnlock", AudioSource.Played);
		Turret turret = One<Turret>();
		AiEnemy enemy = ((GameObject)Object.Instantiate(prefab, turret.transform.position + new Vector3(10, 0.5f, 0), Quaternion.identity)).GetComponent<AiEnemy>();
		Host.Frames(3);
		// The enemy is 10 units along +x, so a turret facing within 45° of Vector3.right has
		// turned toward it.
		Assert.True(Vector3.Angle(turret.turretSpin.forward, Vector3.right) < 45); // turned from straight ahead to the side
		Transform bullet = Assert.Single(Engine.All<SimpleBullet>()).transform;
		Vector3 from = bullet.position;
		Host.Frames(1);
		// 80 units a second over one 0.05 s frame is 4 units.
		Assert.Equal(80 * 0.05f, Vector3.Distance(from, bullet.position), 2); // its shot flies on toward the enemy, 80 units a second
		Assert.True(bullet.position.x > from.x + 3);
		// Up to 40 frames (2 s), stopping as soon as the enemy is destroyed.
		for (int i = 0; i < 40 && enemy; i++) Host.Frames(1);
		Assert.False(enemy);
		Assert.Contains("TurretShoot", AudioSource.Played);
		Host.Frames(6);
		// About 10 units away, distance/200 gives 0.05 s of life, well inside these 6 frames (0.3
		// s), whereas a one-second bullet would still exist.
		Assert.Empty(Engine.All<SimpleBullet>()); // its bullet lasts distance/200 s, not the default second

		// An enemy killed by someone else while the turret waits to shoot it: the turret shoots the next one.
		Vector3 side = turret.transform.position + new Vector3(10, 0.5f, 0);
		enemy = ((GameObject)Object.Instantiate(prefab, side, Quaternion.identity)).GetComponent<AiEnemy>();
		Host.Frames(1);
		// Destroyed a frame after it appears, while the turret is still turning to it.
		Object.Destroy(enemy.gameObject);
		Host.Frames(3);
		enemy = ((GameObject)Object.Instantiate(prefab, side, Quaternion.identity)).GetComponent<AiEnemy>();
		for (int i = 0; i < 40 && enemy; i++) Host.Frames(1);
		Assert.False(enemy);
		// After 60 s the turret goes into recharge, and 15 s more make it buyable again.
		Host.Wait(60);
		Assert.True(Host.Shows("Turret Recharging"));
		Host.Wait(15);
		Assert.True(Host.Shows("Hold [E] Activate Turret - 750c"));
		Assert.Empty(World.Log);
	}

	[Fact]
	public void LockedDoorAndBarrierAreBoughtAndAddSpawnPointsTheDoorOpensAndShuts()
	{
		Level(2, true);
		WaveSpawner spawner = One<WaveSpawner>();
		Inventory.playerCredits = 2500;
		At("Door");
		Assert.True(Host.Shows("Hold [E] Unlock 1000c"));
		// 10 frames, 0.5 s, are already enough for the door.
		Hold("e", 10);
		Assert.Equal(1500, Inventory.playerCredits);
		Assert.Contains(spawner.spawnLocations, s => s.name == "DoorSpawn");
		Assert.True(Host.Shows("[E] To Open"));
		AudioSource.Played.Clear();
		Host.Press("e");
		Assert.Equal(new[] { "DoorOpen" }, AudioSource.Played);
		// Moving to the speaker takes the player away from the door, which shuts on its own within
		// the 4 s wait.
		At("Speaker");
		Host.Wait(4);
		Assert.Contains("DoorClose", AudioSource.Played);

		At("UnlockableBarrier");
		Assert.True(Host.Shows("Hold [E] Unlock 1500c"));
		Hold("e", 11);
		Assert.Equal(0, Inventory.playerCredits);
		// Buying the barrier removes it from the scene.
		Assert.Null(GameObject.Find("UnlockableBarrier"));
		Assert.Contains(spawner.spawnLocations, s => s.name == "BarrierSpawn");
		Assert.Empty(World.Log);
	}

	[Fact]
	public void PauseMenuOptionsAreSavedAndPushedToTheCameraAndQuitGoesToTheMenu()
	{
		Level(2);
		Host.Press("p");
		Assert.True(Host.Shows("PAUSED") && Time.timeScale == 0);
		Host.Click("Achievements");
		Assert.True(Host.Shows("Achievements  0/1000c") && Host.Shows("Mystery"));
		Host.Click("BACK");
		Host.Click("Controls");
		Assert.Contains(GUI.LastPass, d => d.text.Contains("[WASD]"));
		Host.Click("Back");
		Host.Click("Settings");
		// Scrollbar 0 sets X sensitivity, 1 sets Y sensitivity and 3 the music volume, as the
		// checks after Resume show.
		GUI.SetScrollbar(0, 15);
		GUI.SetScrollbar(1, 4);
		GUI.SetScrollbar(3, 0.5f);
		Host.Click("Invert Mouse");
		Assert.Equal(15, PlayerPrefs.GetFloat("SensitivityX"));
		Assert.Equal(4, PlayerPrefs.GetFloat("SensitivityY"));
		Assert.Equal(1, PlayerPrefs.GetFloat("toggleMouseInvert"));
		Host.Click("Back");
		Host.Click("Resume");
		Host.Frames(1);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.5f, GameObject.Find("Music").GetComponent<AudioSource>().volume);
		Assert.Equal(15f, Look(Axes.MouseX).sensitivityX);
		Assert.Equal(4f, Look(Axes.MouseY).sensitivityY);
		Input.SetAxis("Mouse Y", 1);
		Host.Frames(1);
		Input.SetAxis("Mouse Y", 0);
		// One frame at Mouse Y 1 with sensitivity 4 gives 4, and inversion makes it -4.
		Assert.Equal(-4f, Look(Axes.MouseY).rotationY, 3); // inverted

		Host.Press("p");
		Host.Click("Quit");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Empty(World.Log);
	}

	[Fact]
	public void WithoutAPlayerThePauseMenuStillWorksAndTheDoorDrawsNothing()
	{
		Host.Level(2, () =>
		{
			// Untagging the player makes FindWithTag("Player") find nothing during the menu's and
			// door's start-up.
			GameObject.FindWithTag("Player").tag = "Untagged";
			new GameObject("Door").AddComponent<Door>(); // a door that wakes now
		});
		Host.Press("p");
		Assert.True(Host.Shows("PAUSED") && Time.timeScale == 0);
		// Only errors raised in Menu or Door code fail the test; other log entries are allowed.
		Assert.DoesNotContain(World.Log, e => e.Contains("at Menu.") || e.Contains("at Door."));
	}

	[Fact]
	public void MissionIsReachedByTravelTargetsAreNeutralizedAndTheStagesPass()
	{
		Level(2);
		At("Travel");
		Host.Press("e");
		// 10 frames give the travel time to load Sector12.
		Host.Frames(10);
		Assert.Equal("Sector12", Application.loadedLevelName);
		Neutralize_Sector12 mission = One<Neutralize_Sector12>();
		Neutralize target = GameObject.Find("Target1").GetComponent<Neutralize>();
		At("Target1");
		Host.Press("mouse 0");
		Host.Frames(5);
		Assert.Equal(200, target.health); // the shield takes the shot
		Host.Press("e");
		Assert.False(target.shield.activeSelf);
		// Each press plus 4 frames is 5 frames, 0.25 s between shots, for at most 12 shots.
		for (int i = 0; i < 12 && target; i++) { Host.Press("mouse 0"); Host.Frames(4); }
		Assert.False(target);
		Assert.NotNull(GameObject.Find("TargetWreck(Clone)"));
		Host.Frames(1);
		Assert.Equal(sector12Stage.Defend, mission.missionStage);
		// The defend stage lasts long enough that 31 s carry it to Complete.
		Host.Wait(31);
		Assert.Equal(sector12Stage.Complete, mission.missionStage);

		Generator generator = One<Generator>();
		At("Generator");
		Host.Press("e");
		Assert.True(generator.lockDown && generator.shield.activeSelf);
		Assert.Contains("GeneratorLockDown", AudioSource.Played);
		Host.Press("mouse 0");
		Host.Frames(5);
		// Under the lockdown shield the shot leaves the generator at its full 3500.
		Assert.Equal(3500, generator.health);
		Assert.Empty(World.Log);
	}

	[Fact]
	public void GeneratorDamageStagesSoundAndItsLoss()
	{
		Host.Load(Mission.Name);
		Generator generator = One<Generator>();
		MeshFilter mesh = generator.GetComponent<MeshFilter>();
		// 3500 − 500 = 3000, the value in neither damage stage; the next hit gives 2999, then 1999
		// after 1000 more, and a last 1999 takes it to 0.
		generator.ApplyDamage(500);
		Assert.Equal("Generator", mesh.mesh.name); // 3000 is in neither stage
		generator.ApplyDamage(1);
		Assert.Equal("Generator_Damaged", mesh.mesh.name);
		Assert.Contains("GeneratorDamage", AudioSource.Played);
		generator.ApplyDamage(1000);
		Assert.Equal("Generator_Critical", mesh.mesh.name);
		generator.ApplyDamage(1999);
		Host.Frames(1);
		Assert.False(generator);
		Assert.Equal("Generator Lost", GameObject.Find("BannerText(Clone)").GetComponent<GUIText>().text);
		Assert.NotNull(GameObject.Find("GeneratorWreck(Clone)"));
		Assert.Empty(World.Log);
	}

	[Fact]
	public void NeutralizeShieldDropsForFiveSecondsOnly()
	{
		Host.Load(Mission.Name);
		Neutralize target = GameObject.Find("Target2").GetComponent<Neutralize>();
		At("Target2");
		Host.Press("e");
		// At 4.9 s the shield is still down, so a 50 hit takes 200 to 150; by 5.1 s it is back and
		// the same hit does nothing.
		Host.Wait(4.9f);
		Assert.False(target.shield.activeSelf);
		target.ApplyDamage(50);
		Assert.Equal(150, target.health);
		Host.Wait(0.2f);
		Assert.True(target.shield.activeSelf);
		target.ApplyDamage(50);
		Assert.Equal(150, target.health);
		Assert.Empty(World.Log);
	}

	[Fact]
	public void ShopGreysAndRefusesWithoutASlotOrCreditsAndChargesNothingForFullRefills()
	{
		Level(2);
		At("UpgradeMachine");
		Host.Press("e");
		Host.Frames(1);
		Assert.True(Host.Shows("Upgrade Limit: 0"));
		Assert.Equal(Color.grey, ColourOf("ArmourIcon")); // no slot yet
		Assert.Equal(Color.grey, ColourOf("AmmoIcon")); // 750c against 500c
		Host.Click("ArmourIcon");
		Host.Click("AmmoIcon");
		Assert.Empty(Inventory.items);
		Assert.Equal(500, Inventory.playerCredits);
		Inventory.playerCredits = 1000;
		Host.Click("GrenadesIcon"); // already full
		Assert.Equal(1000, Inventory.playerCredits);
		// Setting the last hit to now counts as a fresh hit and shuts the open shop on the next
		// frame.
		One<Player>().lastHit = (int)Time.time; // a hit closes the shop
		Host.Frames(1);
		Assert.False(One<UpgradeMachine>().doWindow);
		Assert.Empty(World.Log);
	}

	[Fact]
	public void HoldingInteractUnderHalfASecondBuysNothing()
	{
		Level(2, true);
		Inventory.playerCredits = 5000;
		foreach (string machine in new[] { "PickupWeapon", "Turret", "Door", "UnlockableBarrier" })
		{
			At(machine);
			// Two 0.4 s holds with a release between them do not add up to a purchase.
			Hold("e", 8);
			Hold("e", 8);
			Assert.Equal(5000, Inventory.playerCredits);
		}
		Assert.Empty(World.Log);
	}
}
