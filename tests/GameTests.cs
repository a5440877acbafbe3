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

	[Fact]
	public void ReloadFillsClipFromReserveAfterReloadTime()
	{
		var rig = new Rig();
		World.Run(1);
		Assert.True(World.Shows("10/") && World.Shows("30"));

		rig.SetClip(4);
		Input.Press("Reload");
		World.Run(0.75f);
		Assert.True(World.Shows("4/"));           // not before the pause and reloadTime
		Assert.Contains("reload", AudioSource.Played);
		World.Run(0.25f);
		Assert.True(World.Shows("10/") && World.Shows("24"));

		// A short reserve goes in whole.
		rig.gun.ammo = 6;
		rig.SetClip(2);
		Input.Press("Reload");
		World.Run(1);
		Assert.True(World.Shows("8/") && World.Shows("0"));
		Assert.Equal(0, rig.trophies.reloadCount);

		// A melee swing cancels a reload under way; one from an empty clip counts for the trophies.
		rig.gun.ammo = 20;
		rig.SetClip(0);
		Input.Press("Reload");
		World.Run(0.5f);
		Input.Press("Melee");
		World.Run(1);
		Assert.True(World.Shows("0/") && World.Shows("20"));
		Assert.Equal(1, rig.trophies.reloadCount);
		Assert.Empty(World.Log);
	}

	[Fact]
	public void FireButtonShootsTheEquippedGun()
	{
		var rig = new Rig();
		FadeInOut flash = rig.gun.GetComponent<FadeInOut>();
		Light light = flash.flashLight = World.Add<Light>("FlashLight", rig.gun.transform);
		flash.fadeTime = 1;
		World.Run(1);
		Assert.False(light.enabled);
		AudioSource.Played.Clear();
		Input.Press("Fire1");
		Engine.Step(0.25f);
		Assert.True(World.Shows("9/"));
		Assert.Equal(new[] { "shoot" }, AudioSource.Played);
		Assert.True(rig.gun.muzzleFlash.enabled);
		Assert.True(light.enabled && light.intensity == 0.75f); // the shot lights the flash light, which fades over fadeTime
		Engine.Step(0.25f);
		Assert.False(rig.gun.muzzleFlash.enabled);
		Assert.Equal(0.5f, light.intensity);
		World.Run(0.5f);
		Assert.False(light.enabled);

		// Semi-automatic: holding fires once; automatic: once per fireRate while held.
		Input.Hold("Fire1");
		World.Run(1);
		Input.Release("Fire1");
		Assert.True(World.Shows("8/"));
		rig.gun.GetComponent<WeaponSettings>().gunType = gunTypes.automatic;
		Input.Hold("Fire1");
		World.Run(1);
		Input.Release("Fire1");
		Assert.True(World.Shows("6/"));

		// The last bullet starts a reload on its own.
		rig.SetClip(1);
		Input.Press("Fire1");
		World.Run(1);
		Assert.True(World.Shows("10/") && World.Shows("20"));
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
		var rig = new Rig();
		Player p = rig.player;
		p.painLittle = new AudioClip("ouch", 1);
		p.painBig = new AudioClip("scream", 1);
		World.Run(1);
		p.gameObject.SendMessage("ApplyDamage", 15f);
		World.Run(8);
		Assert.Equal(85f, p.hitPoints);
		Assert.Equal(244 * 0.85f, p.healthGUI.pixelInset.width, 3);

		// A new hit restarts the wait; a hit over 20 gets the big pain sound.
		p.gameObject.SendMessage("ApplyDamage", 25f);
		World.Run(10);
		Assert.Equal(60f, p.hitPoints);
		World.Run(2);
		Assert.Equal(62f, p.hitPoints);
		Assert.Equal(new[] { "ouch", "scream" }, AudioSource.Played.Where(c => c == "ouch" || c == "scream"));
		World.Run(60);
		Assert.Equal(100f, p.hitPoints);
		Assert.Empty(World.Log);
	}
}
