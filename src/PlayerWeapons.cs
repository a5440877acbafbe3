using System;
using UnityEngine;

/// <summary>
/// Sits on the object tagged "playerWeapons" under the main camera; its children are the guns and
/// one of them is active at a time. Reads the fire, melee and weapon toggle inputs and passes them
/// to the equipped gun's Guns.
/// </summary>
[Serializable]
public class PlayerWeapons : MonoBehaviour
{
	public GameObject gunEquipped;
	public int currentWeaponSelected = 0;
	// True while a weapon is being switched in: no firing, no toggling, no automatic switch.
	public bool gunSwitchEnable = false;
	public float switchTime = 0.5f;
	private float switchEnd;
	// The shop turns shooting off while its window is open.
	public bool allowShoot = true;
	public float meleeDamage = 50;
	public GameObject meleeParticle;
	public GUITexture crossHairGUI;
	// Guns.Fire switches between the first two guns when one is empty, so two are carried.
	public int maxWeapons = 2;

	// Aiming is the equipped gun's WeaponSettings state.
	public bool aiming
	{
		get
		{
			if (!gunEquipped) return false;
			WeaponSettings settings = gunEquipped.GetComponent<WeaponSettings>();
			return settings && settings.aiming;
		}
	}

	public virtual void Start()
	{
		SelectWeapon(currentWeaponSelected);
	}

	public virtual void Update()
	{
		if (gunSwitchEnable && Time.time >= switchEnd) gunSwitchEnable = false;
		if (!gunEquipped || gunSwitchEnable || Time.timeScale <= 0) return;
		Guns gun = gunEquipped.GetComponent<Guns>();
		WeaponSettings settings = gunEquipped.GetComponent<WeaponSettings>();
		if (allowShoot && gun)
		{
			bool automatic = settings && settings.gunType == gunTypes.automatic;
			if (automatic ? Input.GetButton("Fire1") : Input.GetButtonDown("Fire1"))
				gun.Fire();
			if (Input.GetButtonDown("Melee"))
				gun.Melee();
		}
		// Tab goes to the next gun.
		if (transform.childCount > 1 && Input.GetButtonDown("Toggle Weapon"))
			SelectWeapon((currentWeaponSelected + 1) % transform.childCount);
	}

	/// <summary>
	/// Activates the index-th child gun and deactivates the others.
	/// </summary>
	public virtual void SelectWeapon(int index)
	{
		if (index < 0 || index >= transform.childCount) return;
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).gameObject.SetActive(i == index);
		currentWeaponSelected = index;
		gunEquipped = transform.GetChild(index).gameObject;
		Guns gun = gunEquipped.GetComponent<Guns>();
		if (gun && gun.weaponChild && gun.weaponChild.animation && gun.weaponChild.animation[gun.animName + "Equip"] != null)
			gun.weaponChild.animation.Play(gun.animName + "Equip");
		gunSwitchEnable = true;
		switchEnd = Time.time + switchTime;
	}

	/// <summary>
	/// Sent by the wall weapon and the mystery box: the new gun becomes a child and is selected.
	/// A carried copy of the same gun is replaced; with the hands full, the equipped gun is.
	/// </summary>
	public virtual void AddWeapon(GameObject prefab)
	{
		Transform old = transform.Find(prefab.name + "(Clone)");
		if (!old && transform.childCount >= maxWeapons && gunEquipped)
			old = gunEquipped.transform;
		if (old)
		{
			old.gameObject.SetActive(false);
			old.parent = null;
			Destroy(old.gameObject);
		}
		GameObject gun = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
		gun.transform.parent = transform;
		gun.transform.localPosition = prefab.transform.localPosition;
		gun.transform.localRotation = prefab.transform.localRotation;
		SelectWeapon(transform.childCount - 1);
	}
}
