/*
 * Runs a buy point near the player: it shows an on-screen prompt and, when Interact is held,
 * spends the player's credits either on this weapon or on refilling the equipped gun's ammo. Start
 * finds the player, its inventory and the weapon holder by tag and caches them. OnGUI and Update
 * then share the same gate: the player is under 2 units away, the game is not paused, and the
 * object is within 45 degrees of the main camera's forward direction. Update does the charging,
 * and equipItem hands the prefab to the weapon holder.
 */
using System;
using UnityEngine;

[Serializable]
public class PickupWeapon : MonoBehaviour
{
	public GUISkin Skin;
	public GameObject gunPlayerPrefab;
	public AudioClip pickupAudio;
	public string itemName;
	public int price = 500;
	public int ammoPrice = 250;
	private GameObject player;
	private dynamic inventory;
	private GameObject playerWeapons;
	/// <summary>
	/// Countdown in seconds for a held Interact. Update subtracts frame time and acts once this
	/// drops below zero, so at 60 fps about 30 frames of holding trigger one purchase.
	/// </summary>
	private float buttonHoldTime = 0.5f;
	/// <summary>
	/// Typed as dynamic, so members such as gunEquipped are resolved only at runtime, and a missing
	/// member throws then rather than at compile time.
	/// </summary>
	private dynamic playerWeaponScript;

	public virtual new void Start()
	{
		if (GameObject.FindWithTag("Player"))
		{
			player = GameObject.FindWithTag("Player");
			if (player.GetComponent("InventorySystem")) inventory = player.GetComponent("InventorySystem");
			if (GameObject.FindWithTag("playerWeapons"))
			{
				playerWeapons = GameObject.FindWithTag("playerWeapons");
				playerWeaponScript = playerWeapons.GetComponent("PlayerWeapons");
			}
		}
	}
	
	public virtual new void OnGUI()
	{
		// check distance between the player and this object
		if (!player || Vector3.Distance(transform.position, player.transform.position) > 2) return;
		
		// sets the skin
		GUI.skin = Skin;
		if (!Camera.main || !player) return;
			
		// check if pause menu is not active, check if player is near and can be seen
		if (player && Vector3.Distance(transform.position, player.transform.position) < 2 && Time.timeScale > 0 && Vector3.Angle(transform.position - Camera.main.transform.position, Camera.main.transform.forward) < 45 && ((UnityEngine.Object)playerWeaponScript.gunEquipped))
		{
			GameObject equippedGun = playerWeaponScript.gunEquipped.gameObject;
			
			// check if the gun that the player has equipped is not the same as this item
			if (!(equippedGun.name == (gunPlayerPrefab.name + "(Clone)")))
			{
				// The label turns red while credits are below the price.
				if (inventory.playerCredits < price) GUI.color = Color.red; else GUI.color = Color.white;
				GUI.Label(new Rect((Screen.width / 2) - 75, (Screen.height / 2) + 70, 140, 20), ("Hold [E] Buy " + itemName + " " + price + "c"),new GUIStyle ("LabelCenter"));
			}
			else if (playerWeaponScript.gunEquipped.GetComponent("Guns").ammo < playerWeaponScript.gunEquipped.GetComponent("Guns").maxAmmo) 
			{
				if (inventory.playerCredits < ammoPrice) GUI.color = Color.red; else GUI.color = Color.white;
				GUI.Label(new Rect((Screen.width / 2) - 75, (Screen.height / 2) + 70, 140, 20), ("Hold [E] Buy Ammo " + ammoPrice + "c"), new GUIStyle ("LabelCenter"));
			}
		}
	}

	public virtual new void Update()
	{
		if (!Camera.main || !player) return;
		
		if (player && Vector3.Distance(transform.position, player.transform.position) < 2 && Time.timeScale > 0 && Vector3.Angle(transform.position - Camera.main.transform.position, Camera.main.transform.forward) < 45)
		{
			if (Input.GetButton("Interact"))
			{
				buttonHoldTime -= Time.deltaTime;
				if (buttonHoldTime < 0)
				{
					if ((UnityEngine.Object)playerWeaponScript.gunEquipped)
					{
						if (!(playerWeaponScript.gunEquipped.gameObject.name == (gunPlayerPrefab.name + "(Clone)")))
						{
							// For integers this is the same as credits >= price, so a price of 500
							// needs at least 500 credits.
							if (inventory.playerCredits > (price - 1))
							{
								inventory.playerCredits -= price;
								equipItem();
							}
						}
						else if (playerWeaponScript.gunEquipped.GetComponent("Guns").ammo < playerWeaponScript.gunEquipped.GetComponent("Guns").maxAmmo)
						{
							if (inventory.playerCredits > (ammoPrice - 1))
							{
								inventory.playerCredits -= ammoPrice;
								// A purchase always refills to maxAmmo, whatever amount was
								// missing.
								playerWeaponScript.gunEquipped.GetComponent("Guns").ammo = playerWeaponScript.gunEquipped.GetComponent("Guns").maxAmmo;
								playerWeapons.audio.PlayOneShot(pickupAudio);
							}
						}
					}
					// The timer resets after every completed hold, even when nothing was bought,
					// so continuing to hold retries every 0.5 seconds.
					buttonHoldTime = 0.5f;
				}
			}
			else buttonHoldTime = 0.5f;
		}
	}
	
	public virtual void equipItem()
	{
		playerWeapons.audio.PlayOneShot(pickupAudio);
		// Credits are already deducted in Update before this runs. The weapon itself is added by
		// the AddWeapon message on the PlayerWeapons object.
		playerWeaponScript.gameObject.SendMessage("AddWeapon", gunPlayerPrefab);
	}
}
