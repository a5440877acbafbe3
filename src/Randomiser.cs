/*
 * Runs a paid mystery box that spins, opens, offers a random weapon and then closes. Start caches
 * the player, inventory and weapon holder, sets the price from the game difficulty, and begins a
 * Relocate. Holding Interact in Update either pays for Randomise or collects the spawned Gun.
 * Randomise hands off to OpenRandomiser and then spawnRandomItem. CloseRandomiser ends the cycle
 * after a collection, a reSpawn result or a 10 second timeout. The inUse, open and closed flags
 * keep one cycle from overlapping another.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Randomiser : MonoBehaviour
{
	public AchievementManagerScript achievementManagerScript;
	public GUISkin Skin;
	public int price = 1750;
	public GameObject[] spawnLocations;
	public GameObject gameManager;
	public AudioClip teleportSound;
	public AudioClip generateSound;
	public AudioClip openSound;
	public Transform weaponSpawn;
	public GameObject[] weaponArray;
	public GameObject spawnParticle;
	public GameObject[] weaponPrefabs;
	public ParticleEmitter particle;
	private dynamic inventory;
	private bool inUse;
	private bool open;
	/// <summary>
	/// Starts true so CloseRandomiser does nothing until OpenRandomiser has cleared it.
	/// </summary>
	private bool closed = true;
	private GameObject playerWeapons;
	private GameObject Gun;
	private GameObject player;
	private float buttonHoldTime = 0.5f;
	private float lastOpenTime = 3f;
	/// <summary>
	/// Time.time of the last spawn. The 10 second auto-close in Update measures from here, and
	/// CloseRandomiser sets it back to 0.
	/// </summary>
	private float gunSpawnTime;

	public virtual new void Start()
	{
		if(gameManager == null)	gameManager = GameObject.Find("_GameManager");
		achievementManagerScript = (AchievementManagerScript)GameObject.Find("_AchievementManager").GetComponent(typeof(AchievementManagerScript));
		
		if (GameObject.FindWithTag("Player"))
		{
			player = GameObject.FindWithTag("Player");
			inventory = player.GetComponent("InventorySystem");
			playerWeapons = GameObject.FindWithTag("playerWeapons");
		}
		
		StartCoroutine(Relocate());
		
		// Difficulty 1 to 4 map to 700, 900, 1250 and 1750. Any other value keeps the inspector
		// price.
		dynamic difficulty = ((dynamic)gameManager.GetComponent("GameManager")).difficulty;
		if (difficulty == 1) price = 700;
		if (difficulty == 2) price = 900;
		if (difficulty == 3) price = 1250;
		if (difficulty == 4) price = 1750;
	}
	
	public virtual new void OnGUI()
	{
		// sets the skin
		GUI.skin = Skin;
		
		float playerDistance = player ? Vector3.Distance(transform.position, player.transform.position) : 0;
		
		if (!player || !Camera.main) return;
			
		// A spawned gun shows the collect prompt, except a reSpawn result, which is refunded
		// instead. Otherwise the use prompt appears only while the box is idle.
		if (Gun && Gun.name != "reSpawn(Clone)")
		{
			if (playerDistance < 3 && Time.timeScale > 0 && Vector3.Angle(transform.position - Camera.main.transform.position, Camera.main.transform.forward) < 45)
			{
	 	 		GUI.Label(new Rect((Screen.width / 2) - 50, (Screen.height / 2) + 70, 95, 20), "Hold [E] Collect", new GUIStyle ("LabelCenter"));
			}
		}
		else if (!inUse && playerDistance < 3 && Time.timeScale > 0 && Vector3.Angle(transform.position - Camera.main.transform.position, Camera.main.transform.forward) < 45)
		{
			if (inventory.playerCredits < price) GUI.color = Color.red;
			else GUI.color = Color.white;
			GUI.Label(new Rect((Screen.width / 2) - 40, (Screen.height / 2) + 70, 70, 20), ("Hold [E] Use " + price + "c"), new GUIStyle ("LabelCenter"));
		}
	}
	
	public virtual new void Update()
	{
		if (player == null || !Camera.main) return;
		
		float playerDistance = Vector3.Distance(transform.position, player.transform.position);
		dynamic playerW = playerWeapons.GetComponent("PlayerWeapons");
		
		if (Input.GetButton("Interact"))
		{
			buttonHoldTime -= Time.deltaTime;
			if (buttonHoldTime < 0)
			{
				// Resetting before both checks means one completed hold can both start a spin and
				// collect, and continued holding repeats every 0.5 seconds.
				buttonHoldTime = 0.5f;
				// Buying needs an idle box, the same distance and view gate as the prompt, a gun
				// equipped, and credits of at least the price.
				if (!inUse && Time.timeScale > 0 && playerDistance < 3 && Vector3.Angle(transform.position - Camera.main.transform.position, Camera.main.transform.forward) < 45) if ((UnityEngine.Object)playerW.gunEquipped) if (inventory.playerCredits >= price)
				{
					inventory.playerCredits -= price;
					StartCoroutine(Randomise());
				}
				if (Gun && Time.timeScale > 0 && playerDistance < 3 && Vector3.Angle(transform.position - Camera.main.transform.position, Camera.main.transform.forward) < 45)
				{
					for (int x = 0; x < weaponPrefabs.Length; x++)
					{
						// The spawned instance is matched back to its prefab by name plus
						// "(Clone)". That prefab, not the display instance, is what the player
						// receives.
						if (weaponPrefabs[x].name + "(Clone)" == Gun.name)
						{
							playerWeapons.GetComponent("PlayerWeapons").SendMessage("AddWeapon", weaponPrefabs[x].gameObject);
							achievementManagerScript.AMystery();
							StartCoroutine (CloseRandomiser());
						}
					}
				}
			}
		}
		else buttonHoldTime = 0.5f;
		
		//close no matter what after 10 seconds
		if (Time.time - gunSpawnTime > 10)
		{
			StartCoroutine (CloseRandomiser());
		}
	}
	
	public virtual IEnumerator Relocate()
	{
		// With one location there is nowhere else to move, so the box stays put with no sound or
		// particles.
		if (spawnLocations.Length == 1) yield break;
		yield return new WaitForSeconds(3);
		audio.PlayOneShot(teleportSound);
		Instantiate(spawnParticle, transform.position, transform.rotation);
		if(spawnLocations != null)
		{
			// The integer Range excludes its maximum, so the index runs from 0 to Length - 1. The
			// current spot can be picked again.
			GameObject newLocation = spawnLocations[UnityEngine.Random.Range(0, spawnLocations.Length)];
			transform.position = newLocation.transform.position;
			transform.rotation = newLocation.transform.rotation;
		}
		yield return new WaitForSeconds(1);
		Instantiate(spawnParticle, transform.position, transform.rotation);
	}
	
	public virtual IEnumerator Randomise()
	{
		// Set before the 5 second spin so Update refuses another payment until CloseRandomiser
		// clears it.
		inUse = true;
		audio.PlayOneShot(generateSound);
		animation["Randomise"].wrapMode = WrapMode.Loop;
		animation.Play ("Randomise");
		particle.particleEmitter.emit = true;
		yield return new WaitForSeconds(5);
		particle.particleEmitter.emit = false;
		OpenRandomiser();
	}
	
	public virtual void OpenRandomiser()
	{
		// The open guard stops a second call from replaying the animation or spawning a second
		// item.
		if (open == false)
		{
			open = true;
			// Clearing closed here is what lets the next CloseRandomiser actually run.
			closed = false;
			animation["Open"].speed = 1;
			animation["Open"].time = 0;
			animation.Play ("Open");
			audio.PlayOneShot(openSound);
			StartCoroutine (spawnRandomItem());
		}
	}
	
	public virtual IEnumerator CloseRandomiser()
	{
		if (closed == false)
		{
			closed = true;
			Destroy(Gun);
			gunSpawnTime = 0;
			if (animation["Close"])
				animation.Play ("Close");
			else
			{
				// If there is no Close clip, the Open clip plays backwards from its end instead.
				animation["Open"].speed = -1;
				animation["Open"].time = animation["Open"].length;
				animation.Play ("Open");
			}
			audio.PlayOneShot(openSound);
			yield return new WaitForSeconds(1);
			// Both flags clear only after the one second close, so the box cannot be bought again
			// mid-animation.
			inUse = false;
			open = false;
		}
	}
	
	public virtual IEnumerator spawnRandomItem()
	{
		// Each entry of weaponArray is equally likely. Duplicate entries raise an item's odds.
		Gun = Instantiate(weaponArray[UnityEngine.Random.Range(0, weaponArray.Length)], weaponSpawn.position, weaponSpawn.rotation) as GameObject;
		gunSpawnTime = Time.time;
		
		if (Gun.name == "reSpawn(Clone)")
		{
			// A reSpawn result refunds the full price, moves the box, and closes it two seconds
			// later.
			inventory.playerCredits += price;
			StartCoroutine(Relocate());
			yield return new WaitForSeconds(2);
			StartCoroutine (CloseRandomiser());
		}
		if (Gun.name == "The_Sunflower(Clone)") achievementManagerScript.AGardener();
	}
}
