/*
 * Grants player achievements and milestone rewards, and restores earlier unlocks at startup. Start
 * finds the player, the game manager and the inventory, then reads the saved kill total, the
 * achievement flags and the achievement credit balance from PlayerPrefs. Each A-prefixed method
 * pays its reward only while its flag is false: it adds to achievementCredits, shows a badge
 * through unlockAchievement, saves through SaveAchievements, sets the flag and plays TrophySound.
 * The counter methods (multiKill, Reloads, Headshots, Melees) add one per call and, at exact
 * counts, show an icon through unlockIcon and add to inventory.playerCredits. Update checks
 * totalKills every frame for the two kill milestones.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AchievementManagerScript : MonoBehaviour
{
	public InventorySystem inventory;

	public GameManager gameManager;

	public GameObject player;

	/// <summary>
	/// This class never saves these per-event counters. Thresholds are matched with equality, so a
	/// reward is paid only on the call that brings a count to exactly that value.
	/// </summary>
	public int multiKillCount;

	public int MeleeCount;

	public int reloadCount;

	public int HeadshotCount;

	/// <summary>
	/// Restored from the "TotalKills" key in Start and read by Update. No code in this class
	/// increases it or saves it.
	/// </summary>
	public int totalKills;

	private bool Prosper;

	private bool Relentless;

	private bool Legendary;

	private bool Mystery;

	private bool Moneyman;

	private bool Livalink;

	private bool Backstage;

	private bool Lonewolf;

	private bool Riltking;

	private bool Gardener;

	private bool Marathon;

	private bool Hothead;

	private bool Thenoob;

	/// <summary>
	/// This pool is separate from inventory.playerCredits. Only the A-prefixed methods add to it,
	/// and SaveAchievements writes it out on each unlock.
	/// </summary>
	private float achievementCredits;

	/// <summary>
	/// Holds a boxed float equal to 5% of the screen width, for example 64 on a 1280-pixel-wide
	/// screen. unlockAchievement unboxes it.
	/// </summary>
	public object edgeMargin;

	public AudioClip TrophySound;

	public AchievementManagerScript()
	{
	}

	public virtual void Start()
	{
		edgeMargin = Screen.width * 0.05f;
		player = GameObject.FindWithTag("Player");
		// Start needs an object tagged "Player" that carries an InventorySystem and an object
		// named "_GameManager". Without them, these lookups and the later inventory updates fail.
		gameManager = (GameManager)GameObject.Find("_GameManager").GetComponent(typeof(GameManager));
		inventory = (InventorySystem)player.GetComponent(typeof(InventorySystem));
		// GetFloat returns 0 for a missing key, so a first run leaves the field at its default.
		// The cast to int drops any fraction.
		if (PlayerPrefs.GetFloat("TotalKills") != 0)
		{
			totalKills = (int)PlayerPrefs.GetFloat("TotalKills");
		}
		LoadAchievements();
		if (PlayerPrefs.GetFloat("achievementCredits") != 0)
		{
			achievementCredits = PlayerPrefs.GetFloat("achievementCredits");
		}
	}

	public virtual void Update()
	{
		// Only the exact values 1000 and 10000 trigger a milestone. The unlock flags keep the
		// award from repeating on each frame while the count stays at that value.
		switch (totalKills)
		{
			case 1000:
				{
					ALonewolf();
					return;
				}
			case 10000:
				{
					ARiltking();
					return;
				}
			default:
				{
					return;
				}
		}
	}

	/// <summary>
	/// Credits are added before SaveAchievements runs, so the saved total already includes this
	/// reward, for example a balance of 50 is saved as 80.
	/// </summary>
	public virtual void AProsper()
	{
		if (!Prosper)
		{
			achievementCredits += 30;
			unlockAchievement("Prosper");
			SaveAchievements("Prosper");
			Prosper = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public virtual void ARelentless()
	{
		if (!Relentless)
		{
			achievementCredits += 75;
			unlockAchievement("Relentless");
			SaveAchievements("Relentless");
			Relentless = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public virtual void ALegendary()
	{
		if (!Legendary)
		{
			achievementCredits += 150;
			unlockAchievement("Legendary");
			SaveAchievements("Legendary");
			Legendary = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public virtual void AMystery()
	{
		if (!Mystery)
		{
			achievementCredits += 75;
			unlockAchievement("Mystery");
			SaveAchievements("Mystery");
			Mystery = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public virtual void AMoneyman()
	{
		if (!Moneyman)
		{
			achievementCredits += 100;
			unlockAchievement("Moneyman");
			SaveAchievements("Moneyman");
			Moneyman = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public virtual void ALivalink()
	{
		if (!Livalink)
		{
			achievementCredits += 75;
			unlockAchievement("Livalink");
			SaveAchievements("Livalink");
			Livalink = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public virtual void ABackstage()
	{
		if (!Backstage)
		{
			achievementCredits += 25;
			unlockAchievement("Backstage");
			SaveAchievements("Backstage");
			Backstage = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public virtual void ALonewolf()
	{
		if (!Lonewolf)
		{
			achievementCredits += 100;
			unlockAchievement("Lonewolf");
			SaveAchievements("Lonewolf");
			Lonewolf = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public virtual void ARiltking()
	{
		if (!Riltking)
		{
			achievementCredits += 200;
			unlockAchievement("Riltking");
			SaveAchievements("Riltking");
			Riltking = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public virtual void AGardener()
	{
		if (!Gardener)
		{
			achievementCredits += 75;
			unlockAchievement("Gardener");
			SaveAchievements("Gardener");
			Gardener = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public virtual void AMarathon()
	{
		if (!Marathon)
		{
			achievementCredits += 25;
			unlockAchievement("Marathon");
			SaveAchievements("Marathon");
			Marathon = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public virtual void AHothead()
	{
		if (!Hothead)
		{
			achievementCredits += 20;
			unlockAchievement("Hothead");
			SaveAchievements("Hothead");
			Hothead = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	public virtual void AThenoob()
	{
		if (!Thenoob)
		{
			achievementCredits += 25;
			unlockAchievement("Thenoob");
			SaveAchievements("Thenoob");
			Thenoob = true;
			audio.PlayOneShot(TrophySound);
		}
	}

	/// <summary>
	/// Marks the achievement by storing 1 under its own name, which is the value LoadAchievements
	/// checks for. It also saves the current credit total.
	/// </summary>
	public virtual void SaveAchievements(string Achievement)
	{
		PlayerPrefs.SetFloat(Achievement, 1);
		PlayerPrefs.SetFloat("achievementCredits", achievementCredits);
	}

	/// <summary>
	/// Each flag is set only when its key reads exactly 1. Missing keys read 0 and leave the flag
	/// false. Flags that are already true are never cleared.
	/// </summary>
	public virtual void LoadAchievements()
	{
		if (PlayerPrefs.GetFloat("Prosper") == 1)
		{
			Prosper = true;
		}
		if (PlayerPrefs.GetFloat("Relentless") == 1)
		{
			Relentless = true;
		}
		if (PlayerPrefs.GetFloat("Legendary") == 1)
		{
			Legendary = true;
		}
		if (PlayerPrefs.GetFloat("Mystery") == 1)
		{
			Mystery = true;
		}
		if (PlayerPrefs.GetFloat("Moneyman") == 1)
		{
			Moneyman = true;
		}
		if (PlayerPrefs.GetFloat("Livalink") == 1)
		{
			Livalink = true;
		}
		if (PlayerPrefs.GetFloat("Backstage") == 1)
		{
			Backstage = true;
		}
		if (PlayerPrefs.GetFloat("Lonewolf") == 1)
		{
			Lonewolf = true;
		}
		if (PlayerPrefs.GetFloat("Riltking") == 1)
		{
			Riltking = true;
		}
		if (PlayerPrefs.GetFloat("Gardener") == 1)
		{
			Gardener = true;
		}
		if (PlayerPrefs.GetFloat("Marathon") == 1)
		{
			Marathon = true;
		}
		if (PlayerPrefs.GetFloat("Hothead") == 1)
		{
			Hothead = true;
		}
		if (PlayerPrefs.GetFloat("Thenoob") == 1)
		{
			Thenoob = true;
		}
	}

	public virtual void multiKill()
	{
		multiKillCount++;
		// Counts 4, 6, 8 and 10 pay 200, 300, 400 and 500 credits. Any other count does nothing.
		switch (multiKillCount)
		{
			case 4:
				{
					unlockIcon("MultiKill4");
					audio.PlayOneShot(TrophySound);
					inventory.playerCredits = inventory.playerCredits + 200;
					break;
				}
			case 6:
				{
					unlockIcon("MultiKill6");
					audio.PlayOneShot(TrophySound);
					inventory.playerCredits = inventory.playerCredits + 300;
					break;
				}
			case 8:
				{
					unlockIcon("MultiKill8");
					audio.PlayOneShot(TrophySound);
					inventory.playerCredits = inventory.playerCredits + 400;
					break;
				}
			case 10:
				{
					unlockIcon("MultiKill10");
					audio.PlayOneShot(TrophySound);
					inventory.playerCredits = inventory.playerCredits + 500;
					break;
				}
		}
	}

	public virtual void Reloads()
	{
		reloadCount++;
		switch (reloadCount)
		{
			case 15:
				{
					unlockIcon("Reload10");
					audio.PlayOneShot(TrophySound);
					inventory.playerCredits = inventory.playerCredits + 200;
					break;
				}
			case 30:
				{
					unlockIcon("Reload30");
					audio.PlayOneShot(TrophySound);
					inventory.playerCredits = inventory.playerCredits + 500;
					break;
				}
		}
	}

	public virtual void Headshots()
	{
		HeadshotCount++;
		// The payouts rise with each threshold: 10 pays 200, 25 pays 400, 50 pays 700 and 100 pays
		// 1000.
		switch (HeadshotCount)
		{
			case 10:
				{
					unlockIcon("Headshot10");
					audio.PlayOneShot(TrophySound);
					inventory.playerCredits = inventory.playerCredits + 200;
					break;
				}
			case 25:
				{
					unlockIcon("Headshot25");
					audio.PlayOneShot(TrophySound);
					inventory.playerCredits = inventory.playerCredits + 400;
					break;
				}
			case 50:
				{
					unlockIcon("Headshot50");
					audio.PlayOneShot(TrophySound);
					inventory.playerCredits = inventory.playerCredits + 700;
					break;
				}
			case 100:
				{
					unlockIcon("Headshot100");
					audio.PlayOneShot(TrophySound);
					inventory.playerCredits = inventory.playerCredits + 1000;
					break;
				}
		}
	}

	public virtual void Melees()
	{
		MeleeCount++;
		switch (MeleeCount)
		{
			case 10:
				{
					unlockIcon("Melee10");
					audio.PlayOneShot(TrophySound);
					inventory.playerCredits = inventory.playerCredits + 100;
					break;
				}
			case 30:
				{
					unlockIcon("Melee30");
					audio.PlayOneShot(TrophySound);
					inventory.playerCredits = inventory.playerCredits + 350;
					break;
				}
		}
	}

	/// <summary>
	/// Has no counter or guard, so every call plays the sound, adds 1000 credits and spawns another
	/// icon.
	/// </summary>
	public virtual void Massacre()
	{
		audio.PlayOneShot(TrophySound);
		inventory.playerCredits = inventory.playerCredits + 1000;
		unlockIcon("Massacre");
	}

	/// <summary>
	/// Builds a new badge object on each call. The z coordinate is set to Time.time because legacy
	/// GUITextures are sorted by z, so a newer badge draws above older ones. A zero scale with
	/// position at the origin makes pixelInset an absolute pixel rectangle measured from the
	/// bottom-left corner.
	/// </summary>
	public virtual void unlockAchievement(string achievementText)
	{
		GameObject gameObject = new GameObject("Achievement Object");
		gameObject.transform.position = new Vector3(0, 0, Time.time);
		gameObject.transform.localScale = new Vector3(0, 0, 0);
		gameObject.layer = 8;
		// Recomputed here so the margin follows the current screen width rather than the width at
		// Start.
		edgeMargin = Screen.width * 0.05f;
		GUITexture badge = (GUITexture)gameObject.AddComponent(typeof(GUITexture));
		Texture texture = (Texture)Resources.Load(RuntimeServices.op_Addition("Achievements/", achievementText));
		badge.texture = texture;
		Rect pixelInset = badge.pixelInset;
		pixelInset.width = texture.width;
		badge.pixelInset = pixelInset;
		pixelInset = badge.pixelInset;
		pixelInset.height = texture.height;
		badge.pixelInset = pixelInset;
		pixelInset = badge.pixelInset;
		// Example: a 256×128 texture on a 1280×720 screen gets a margin of 64, x = -356, which
		// places it fully off the left edge, and y = 720 - 128 - 64 = 528.
		pixelInset.x = -(texture.width + 100);
		badge.pixelInset = pixelInset;
		// This subtraction is resolved at runtime because edgeMargin is typed as object.
		object top = RuntimeServices.InvokeBinaryOperator("op_Subtraction", Screen.height - texture.height, edgeMargin);
		pixelInset = badge.pixelInset;
		pixelInset.y = RuntimeServices.UnboxSingle(top);
		badge.pixelInset = pixelInset;
		AchievementScript achievementScript = (AchievementScript)gameObject.AddComponent(typeof(AchievementScript));
		// AchievementScript receives the unboxed margin as a float.
		achievementScript.edgeMargin = RuntimeServices.UnboxSingle(edgeMargin);
	}

	/// <summary>
	/// Shows a 256×256 icon from "Icons/" with its corner at the bottom-left origin, using the same
	/// z ordering and zero scale as the badges. The attached RewardScript handles the icon after it
	/// is created.
	/// </summary>
	public virtual void unlockIcon(string achievementText)
	{
		GameObject gameObject = new GameObject("Reward Object");
		gameObject.transform.position = new Vector3(0, 0, Time.time);
		gameObject.transform.localScale = new Vector3(0, 0, 0);
		gameObject.layer = 8;
		GUITexture icon = (GUITexture)gameObject.AddComponent(typeof(GUITexture));
		Texture texture = (Texture)Resources.Load(RuntimeServices.op_Addition("Icons/", achievementText));
		icon.texture = texture;
		Rect pixelInset = icon.pixelInset;
		pixelInset.width = 256;
		icon.pixelInset = pixelInset;
		pixelInset = icon.pixelInset;
		pixelInset.height = 256;
		icon.pixelInset = pixelInset;
		gameObject.AddComponent(typeof(RewardScript));
	}

	public virtual void Main()
	{
	}
}
