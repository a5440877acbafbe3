using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	public GameTests() { World.Reset(); }

	static string Table()
	{
		return string.Join(" ", Enumerable.Range(0, 10).Select(i => PlayerPrefs.GetString(i + "HScoreName") + "=" + PlayerPrefs.GetInt(i + "HScore")));
	}

	[Fact]
	public void AddScoreKeepsTenBestHighestFirst()
	{
		GameManager gm = World.Add<GameManager>("_GameManager");
		gm.AddScore("a", 50);
		Assert.Equal("a=50 =0 =0 =0 =0 =0 =0 =0 =0 =0", Table());
		for (int s = 10; s <= 100; s += 10) gm.AddScore("s", s);
		Assert.Equal("s=100 s=90 s=80 s=70 s=60 s=50 a=50 s=40 s=30 s=20", Table());
		gm.AddScore("top", 95);   // carried down, the tenth falls off
		gm.AddScore("eq", 90);    // an equal score goes below the stored one
		gm.AddScore("low", 5);
		Assert.Equal("s=100 top=95 s=90 eq=90 s=80 s=70 s=60 s=50 a=50 s=40", Table());
	}

	// The host's survival level, its pistol drawn (clip 12, reserve 48, one shot per 0.2 s, reload 1.2 s).
	static Guns Pistol()
	{
		Host.Level(1);
		Host.Wait(0.4f); // the pistol's equip (0.5 s) is over
		return GameObject.FindWithTag("playerWeapons").GetComponent<PlayerWeapons>().gunEquipped.GetComponent<Guns>();
	}

	// One press of the fire button per fireRate.
	static void Shoot(int shots) { for (; shots > 0; shots--) { Host.Press("mouse 0"); Host.Frames(3); } }

	[Fact]
	public void ReloadFillsClipFromReserveAfterReloadTime()
	{
		Guns gun = Pistol(); // all done before the first wave's countdown ends (10 s)
		AchievementManagerScript trophies = GameObject.Find("_AchievementManager").GetComponent<AchievementManagerScript>();
		Assert.True(Host.Shows("12/") && Host.Shows("48"));
		Shoot(2);
		Host.Press("r");
		Host.Wait(1.1f);
		Assert.True(Host.Shows("10/"));            // not before reloadTime
		Assert.Contains("PistolReload", AudioSource.Played);
		Host.Wait(0.2f);
		Assert.True(Host.Shows("12/") && Host.Shows("46"));

		// A short reserve goes in whole.
		gun.ammo = 1;
		Shoot(2);
		Host.Press("r");
		Host.Wait(1.3f);
		Assert.True(Host.Shows("11/") && gun.ammo == 0);
		Assert.Equal(0, trophies.reloadCount);

		// A melee swing cancels a reload under way; one from an empty clip counts for the trophies.
		gun.ammo = 20;
		Shoot(11);                                  // the last shot starts the reload
		Host.Wait(0.3f);
		Host.Press("q");
		Host.Wait(1.2f);
		Assert.True(Host.Shows("0/") && gun.ammo == 20);
		Assert.Equal(1, trophies.reloadCount);
		Assert.Empty(World.Log);
	}

	[Fact]
	public void FireButtonShootsTheEquippedGun()
	{
		Guns gun = Pistol();
		Light light = gun.GetComponent<FadeInOut>().flashLight; // fades over 0.1 s
		Assert.False(light.enabled);
		AudioSource.Played.Clear();
		Host.Press("mouse 0");
		Assert.True(Host.Shows("11/"));
		Assert.Single(AudioSource.Played, c => c == "PistolShoot");
		Assert.True(gun.muzzleFlash.enabled);
		float lit = light.intensity;
		Assert.True(light.enabled && lit > 0 && lit <= 1); // the shot lights the flash light, which then fades
		Host.Frames(1);
		Assert.False(gun.muzzleFlash.enabled);
		Assert.True(light.intensity < lit);
		Host.Frames(2);
		Assert.False(light.enabled);

		// Semi-automatic: holding fires once; automatic: once per fireRate while held.
		Input.Hold("mouse 0");
		Host.Wait(1);
		Input.Release("mouse 0");
		Assert.True(Host.Shows("10/"));
		gun.GetComponent<WeaponSettings>().gunType = gunTypes.automatic;
		Input.Hold("mouse 0");
		Host.Wait(1);
		Input.Release("mouse 0");
		Assert.True(Host.Shows("5/"));
		Assert.Empty(World.Log);
	}

	static AchievementStats TrophyWorld()
	{
		AchievementStats stats = null;
		Engine.Resource("Achievements/Lonewolf", new Texture2D(128, 64) { name = "Lonewolf" });
		World.Build(() =>
		{
			World.Add<GameManager>("_GameManager");
			World.Add<AudioSource>("_AchievementManager").gameObject.AddComponent<AchievementManagerScript>().TrophySound = new AudioClip("trophy", 1);
			stats = World.Add<AchievementStats>("Player", null, "Player");
			stats.gameObject.AddComponent<InventorySystem>();
			stats.experianceGUI = World.Add<GUITexture>("Exp");
		});
		World.Run(0.25f);
		return stats;
	}

	static int Trophies() { return AudioSource.Played.Count(c => c == "trophy"); }

	[Fact]
	public void TrophyIsGrantedOnceAndSaved()
	{
		PlayerPrefs.SetFloat("TotalKills", 999);
		AchievementStats stats = TrophyWorld();
		stats.addKill("Player");
		World.Run(2);
		Assert.Equal(1, Trophies());
		Assert.Equal(1f, PlayerPrefs.GetFloat("Lonewolf"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("achievementCredits"));
		// The badge has slid in from off the left edge to the margin, holds, then slides out and is gone.
		GUITexture badge = Assert.Single(Engine.All<GUITexture>(), g => g.texture && g.texture.name == "Lonewolf");
		Assert.Equal(Screen.width * 0.05f, badge.pixelInset.x);
		World.Run(1.5f);
		Assert.Equal(Screen.width * 0.05f, badge.pixelInset.x);
		World.Run(3);
		Assert.DoesNotContain(Engine.All<GUITexture>(), g => g.texture && g.texture.name == "Lonewolf");

		// Next session: the saved trophy is not granted again.
		Engine.Clear();
		AudioSource.Played.Clear();
		PlayerPrefs.SetFloat("TotalKills", 1000);
		TrophyWorld();
		World.Run(1);
		Assert.Equal(0, Trophies());
		Assert.Equal(100f, PlayerPrefs.GetFloat("achievementCredits"));
		Assert.Empty(World.Log);
	}

	[Fact]
	public void RewardPaysCreditsAtItsCountOnly()
	{
		AchievementStats stats = TrophyWorld();
		InventorySystem inventory = stats.GetComponent<InventorySystem>();
		for (int i = 1; i <= 11; i++)
		{
			stats.addScore("Headshots");
			Assert.Equal(i < 10 ? 0f : 200f, inventory.playerCredits);
		}
		Assert.Equal(1, Trophies());
	}

	[Fact]
	public void ClickedItemReachesInventoryWithinReach()
	{
		InventorySystem inventory = null;
		Item near = null, far = null;
		World.Build(() =>
		{
			inventory = World.Add<InventorySystem>("Player", null, "Player");
			inventory.transform.position = new Vector3(0, 1, 0);
			World.Add<Camera>("Main Camera", inventory.transform, "MainCamera").transform.localPosition = Vector3.zero;
			foreach (float z in new[] { 3f, 6f })
			{
				Item item = World.Add<BoxCollider>("Item" + z).gameObject.AddComponent<Item>();
				item.transform.position = new Vector3(0, 1, z);
				item.ItemName = "Armor" + z; item.ItemDescription = "d"; item.value = 500; item.ItemClass = ItemsClass.Upgrades;
				if (z < 4) near = item; else far = item;
			}
		});
		World.Run(0.25f);
		Input.Press("mouse 0");
		Engine.Step(0.25f);
		InventoryItem got = Assert.Single(inventory.items);
		Assert.Equal(("Armor3", "Upgrades", "d", 500), (got.ItemName, got.ItemClass, got.ItemDescription, got.Value));
		Assert.True(near == null);

		// Out of reach (6 units): a click picks nothing up; the shop's AddItem has no reach.
		Input.Press("mouse 0");
		Engine.Step(0.25f);
		Assert.Single(inventory.items);
		far.AddItem();
		Assert.Equal("Armor6", inventory.items[1].ItemName);
		Assert.True(far != null);
		Assert.Empty(World.Log);
	}

	[Fact]
	public void PlayerRegeneratesTenSecondsAfterTheLastHit()
	{
		Host.Level(3); // Medium: 100 hit points
		GameObject.Find("WaveSpawner").SetActive(false); // no waves in the minute this takes
		Player p = GameObject.FindWithTag("Player").GetComponent<Player>();
		Host.Wait(0.9f);                        // hits a frame into a second: the wait counts from its start
		p.gameObject.SendMessage("ApplyDamage", 15f);
		Host.Wait(8);
		Assert.Equal(85f, p.hitPoints);
		Assert.Equal(244 * 0.85f, p.healthGUI.pixelInset.width, 3);

		// A new hit restarts the wait; a hit over 20 gets the big pain sound.
		p.gameObject.SendMessage("ApplyDamage", 25f);
		Host.Wait(9.9f);
		Assert.Equal(60f, p.hitPoints);
		Host.Wait(2);
		Assert.InRange(p.hitPoints, 61.8f, 62f);
		Assert.Equal(new[] { "PainLittle", "PainBig" }, AudioSource.Played.Where(c => c.StartsWith("Pain")));
		Host.Wait(40);
		Assert.Equal(100f, p.hitPoints);
		Assert.Empty(World.Log);
	}
}
