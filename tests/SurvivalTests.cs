/*
 * These tests drive the survival level through the Host helpers and check enemy waves, kill
 * rewards, game over, difficulty settings and levelling. Each test loads a level, steps frames,
 * and reads components back through One<T> and Engine.All<T>. NextEnemy, Face and KillWith chain
 * together: wait for a spawned enemy, aim at it, then fire or swing until it is destroyed. Most
 * tests end by asserting World.Log is empty, so any engine log entry fails them.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

// The survival game in the host's level: waves, enemies, kills and their pay, levels, game over, difficulty.
public class SurvivalTests
{

	// The next enemy the spawner sends, a frame after it came (its Start has run).
	static AiEnemy NextEnemy()
	{
		for (int i = 0; i < 600 && !Engine.All<AiEnemy>().Any(); i++) Host.Frames(1);
		Host.Frames(1);
		// If no enemy appears within 600 frames, First throws and the test fails here.
		return Engine.All<AiEnemy>().First();
	}

	// The host's `at` the enemy, looking up by pitch degrees.
	static void Face(AiEnemy enemy, float pitch)
	{
		Program.At(enemy.gameObject);
		// Only MouseLook components on the vertical axis get the pitch. The frame that follows
		// applies the aim before the next press.
		foreach (MouseLook look in Engine.All<MouseLook>()) if (look.Axis == Axes.MouseY) look.rotationY = pitch;
		Host.Frames(1);
	}

	// Fires (or swings) at the enemy until it is gone.
	static void KillWith(string key, AiEnemy enemy, float pitch)
	{
		// There are at most 60 attempts, and the loop stops as soon as the destroyed enemy reads
		// as false.
		for (int i = 0; i < 60 && enemy; i++)
		{
			Face(enemy, pitch);
			Host.Press(key);
			// A melee swing ("q") waits 14 frames before the next one, while a gunshot waits 4.
			Host.Frames(key == "q" ? 14 : 4);
		}
		Assert.False(enemy);
	}

	[Fact]
	public void ClearedWavesBringMoreAndHarderEnemiesAndZappersAtWaveFive()
	{
		Host.Level(4);
		WaveSpawner spawner = One<WaveSpawner>();
		GameManager gm = One<GameManager>();
		// Both arrays are indexed by the wave number at the moment an enemy is first seen, so the
		// entries for waves 0 to 5 fit.
		int[] spawned = new int[6];
		float[] slicerHealth = new float[6];
		var seen = new System.Collections.Generic.HashSet<AiEnemy>();
		bool banner = false;
		float shown = 0, faded = 1; // the banner text's alpha: highest, lowest seen
		// The loop stops once the wave counter reaches 5, so nothing is ever recorded at index 5.
		for (int i = 0; i < 4000 && gm.survivalWaves < 5; i++)
		{
			Host.Frames(1);
			foreach (AiEnemy e in Engine.All<AiEnemy>().ToList())
			{
				// On the frame an enemy is first seen, it is only recorded and left alive. It is
				// killed on a later frame.
				if (seen.Add(e)) { spawned[gm.survivalWaves]++; if (e is AiSlicer) slicerHealth[gm.survivalWaves] = e.hitPoints; continue; }
				Assert.False(e is AiZapper_Attack);
				e.SendMessage("ApplyDamage", 10000f); // as the gun does
			}
			GameObject text = GameObject.Find("BannerText(Clone)");
			banner |= text && text.GetComponent<GUIText>().text == "Wave 1 Cleared" && AudioSource.Played.Contains("WaveCleared");
			if (text) { float a = text.GetComponent<GUIText>().material.color.a; shown = System.Math.Max(shown, a); faded = System.Math.Min(faded, a); }
		}
		Assert.True(banner);
		Assert.True(shown > 0.95f && faded <= 0); // shown, then faded out before it is removed
		// Waves 1 to 4 send 3, 4, 7 and 9 enemies, which total the 23 kills checked below.
		Assert.Equal(new[] { 0, 3, 4, 7, 9, 0 }, spawned);
		Assert.True(Host.Shows("Wave: 5"));
		Assert.True(slicerHealth[2] > slicerHealth[1] && slicerHealth[4] > slicerHealth[3]);
		Assert.Equal(23, One<AchievementStats>().killCount);

		// Wave 5 adds the zapper to the kinds sent; a countdown comes first.
		Assert.True(ShowsWith("Incoming Wave..."));
		// During wave 5, every enemy except a zapper is killed until the first zapper appears.
		for (int i = 0; i < 4000 && !Engine.All<AiZapper_Attack>().Any(); i++)
		{
			Host.Frames(1);
			foreach (AiEnemy e in Engine.All<AiEnemy>().Where(e => !(e is AiZapper_Attack)).ToList()) e.SendMessage("ApplyDamage", 10000f);
		}
		Assert.Equal(5, gm.survivalWaves);
		Assert.Empty(World.Log);
	}

	[Fact]
	public void WavesAreClearedWithoutAGameManager()
	{
		// Renaming _GameManager during setup leaves no object under that name, and the spawner
		// must still clear its wave.
		Host.Level(4, () => GameObject.Find("_GameManager").name = "Other");
		for (int i = 0; i < 1000 && !GameObject.Find("BannerText(Clone)"); i++)
		{
			Host.Frames(1);
			foreach (AiEnemy e in Engine.All<AiEnemy>().ToList()) e.SendMessage("ApplyDamage", 10000f);
		}
		Assert.Equal("Wave 1 Cleared", GameObject.Find("BannerText(Clone)").GetComponent<GUIText>().text);
		// No log line may contain a WaveSpawner stack frame.
		Assert.DoesNotContain(World.Log, e => e.Contains("at WaveSpawner."));
	}

	[Fact]
	public void GunAndMeleeKillsPayCreditsAndExperienceAndCount()
	{
		Host.Level(1);
		// A fixed seed keeps the spawned enemy and its rewards the same on every run.
		Random.InitState(7);
		InventorySystem inventory = One<InventorySystem>();
		AchievementStats stats = One<AchievementStats>();
		AiEnemy shot = NextEnemy();
		// The expected totals are read from the enemy's reward fields before it dies.
		float credits = inventory.playerCredits + shot.creditReward, experience = shot.experienceReward;
		KillWith("mouse 0", shot, 0);
		Assert.Equal(credits, inventory.playerCredits);
		Assert.Equal(experience, stats.Experiance);
		Assert.True(Host.Shows("Kills: 1") && Host.Shows("Multi: 0")); // the player's kill, alone: no multi-kill
		Assert.Contains("BulletHitFlesh", AudioSource.Played);

		AiEnemy hit = NextEnemy();
		credits = inventory.playerCredits + hit.creditReward;
		experience += hit.experienceReward;
		KillWith("q", hit, 0);
		Assert.Equal(credits, inventory.playerCredits);
		Assert.Equal(experience, stats.Experiance);
		Assert.True(Host.Shows("Kills: 2"));
		Assert.Contains("MeleeHit", AudioSource.Played);
		Assert.True(One<AchievementManagerScript>().MeleeCount > 0);
		Assert.Empty(World.Log);
	}

	[Fact]
	public void HeadshotKillCountsAHeadshotAndPaysItsReward()
	{
		Host.Level(1);
		Random.InitState(3);
		InventorySystem inventory = One<InventorySystem>();
		AiEnemy enemy = NextEnemy();
		// A headshot pays 25 credits on top of the enemy's own reward.
		float credits = inventory.playerCredits + enemy.creditReward + 25;
		// A pitch of 20 degrees aims the shot up at the head.
		KillWith("mouse 0", enemy, 20);
		Assert.Equal(1, One<AchievementManagerScript>().HeadshotCount);
		Assert.Equal(credits, inventory.playerCredits);
		Assert.True(GameObject.Find("HeadshotBlood(Clone)"));
	}

	[Fact]
	public void DeathShowsGameOverAndTheScoreEntersTheTable()
	{
		Host.Level(4);
		// With no input, the player dies on level 4 within 2400 frames, and RETRY then appears.
		for (int i = 0; i < 2400 && !Host.Shows("RETRY"); i++) Host.Frames(1);
		Host.Frames(1);
		Assert.True(One<Player>().dead);
		Assert.True(Host.Shows("Difficulty: Hard") && Host.Shows("Waves: 1") && Host.Shows("Kills: 0") && Host.Shows("Headshots: 0"));
		Assert.True(Host.Shows("SCORE: 40"));
		Assert.Equal(0f, Time.timeScale);
		// The score of 40 is stored under the "0HScore" key, together with the name under
		// "0HScoreName".
		Assert.Equal((40, "RILT Eleven"), (PlayerPrefs.GetInt("0HScore"), PlayerPrefs.GetString("0HScoreName")));

		Host.Click("RETRY");
		Host.Frames(2);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Host.Shows("Wave: 1") && !Host.Shows("RETRY") && !One<Player>().dead);

		for (int i = 0; i < 2400 && !Host.Shows("MENU"); i++) Host.Frames(1);
		Host.Click("MENU");
		Host.Frames(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Host.Click("HIGHSCORE");
		// The retried run also ends at 40, so the table lists two rows of 40 ahead of a 0.
		Assert.True(ShowsWith("RILT Eleven\nRILT Eleven\n") && ShowsWith("40\n40\n0"));
		Assert.Empty(World.Log);
	}

	[Fact]
	public void DifficultySetsHitPointsSpawnPaceAndBoxPrice()
	{
		// Each tuple holds a difficulty, the player's hit points, the seconds between the first
		// two enemies, and the box price.
		var rules = new[] { (1, 200f, 6f, 700), (2, 150f, 5f, 900), (3, 100f, 3.5f, 1250), (4, 65f, 2f, 1750) };
		foreach (var (difficulty, hitPoints, pace, price) in rules)
		{
			Host.Level(difficulty);
			Player player = One<Player>();
			Assert.Equal((hitPoints, hitPoints), (player.maximumHitPoints, player.hitPoints));
			Assert.Equal(price, One<Randomiser>().price);
			Assert.Equal(difficulty == 1, PlayerPrefs.GetFloat("Thenoob") == 1);
			NextEnemy();
			float first = Time.time;
			for (int i = 0; i < 200 && Engine.All<AiEnemy>().Count() < 2; i++) Host.Frames(1);
			// The 0.15-second tolerance allows for the frame step.
			Assert.InRange(Time.time - first, pace - 0.15f, pace + 0.15f);
		}
	}

	[Fact]
	public void LevelsPayCreditsFlashOpenASlotAtTwoAndStopAtFour()
	{
		Host.Level(2);
		AchievementStats stats = One<AchievementStats>();
		InventorySystem inventory = One<InventorySystem>();
		GUITexture flash = GameObject.Find("LevelUpFlash").GetComponent<GUITexture>();
		for (int level = 1; level <= 4; level++)
		{
			float credits = inventory.playerCredits;
			AudioSource.Played.Clear();
			// Adding exactly NextLevelExperiance raises the player by one level per pass.
			stats.Experiance += stats.NextLevelExperiance; // as kills add it
			Host.Frames(1);
			Assert.Equal((level, credits + 1000), (stats.level, inventory.playerCredits));
			Assert.True(flash.enabled);
			Assert.Contains("LevelUp", AudioSource.Played);
			Assert.Contains("LevelUpFlash", AudioSource.Played);
			// The inventory gains its slot from level 2 onward.
			Assert.Equal(level >= 2 ? 1 : 0, inventory.inventorySizeX);
			Host.Frames(20);
			Assert.False(flash.enabled);
			Assert.True(Host.Shows("Level " + level));
		}
		// Experience gained past level 4 leaves the level at 4.
		stats.Experiance += stats.NextLevelExperiance;
		Host.Frames(2);
		Assert.Equal(4, stats.level);
		Assert.True(Host.Shows("Level Max"));
	}

	[Fact]
	public void QuickPlayerKillsPayMultiKillsAndTheHundredthAMassacre()
	{
		Host.Level(2);
		AchievementStats stats = One<AchievementStats>();
		InventorySystem inventory = One<InventorySystem>();
		float credits = inventory.playerCredits;
		// Four player kills 10 frames apart count as a 4-kill, paying 200 credits.
		for (int i = 0; i < 4; i++) { stats.addKill("Player"); Host.Frames(10); } // as AiEnemy.Die reports them
		Assert.True(Host.Shows("Multi: 4"));
		Assert.Equal(credits + 200, inventory.playerCredits);
		GUITexture icon = GameObject.Find("Reward Object").GetComponent<GUITexture>();
		Assert.Equal("MultiKill4", icon.texture.name);
		// On a 1280 by 720 screen, a 256-pixel icon is centred at 640 - 128 = 512 and 360 - 128 =
		// 232.
		Assert.True(icon.pixelInset == new Rect(1280 / 2 - 128, 720 / 2 - 128, 256, 256)); // in the middle of the screen
		Host.Wait(4);
		Assert.True(Host.Shows("Multi: 0"));
		Assert.False(icon); // shown for its time, then removed
		stats.addKill("Other"); // turret and grenade kills count, but not towards a multi-kill
		Host.Frames(1);
		Assert.True(Host.Shows("Multi: 0") && Host.Shows("Kills: 5"));

		Host.Wait(4);
		credits = inventory.playerCredits;
		// Kills up to the 99th that come from "Other" pay nothing. Only the 100th pays 1000
		// credits and shows Massacre.
		while (stats.killCount < 99) { stats.addKill("Other"); }
		Assert.Equal(credits, inventory.playerCredits);
		stats.addKill("Other");
		Host.Frames(1);
		Assert.Equal(credits + 1000, inventory.playerCredits);
		Assert.Equal("Massacre", GameObject.Find("Reward Object").GetComponent<GUITexture>().texture.name);
	}
}
