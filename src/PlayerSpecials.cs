using System;
using UnityEngine;

/// <summary>
/// Grenades, on the playerWeapons object. The Grenade button throws one from in front of the
/// camera; Explosions reads grenadePower, grenadeDamage and grenadeRadius from here when the
/// grenade goes off.
/// </summary>
[Serializable]
public class PlayerSpecials : MonoBehaviour
{
	public GameObject grenadePrefab;
	public int grenades = 3;
	public int maxGrenades = 3;
	// Throw speed, and the explosion's force.
	public float grenadePower = 20;
	public float grenadeDamage = 100;
	public float grenadeRadius = 5;
	// Seconds between throws, and how far in front of the camera the grenade starts.
	public float throwRate = 1;
	public float throwDistance = 1;
	private float nextThrowTime;

	public virtual void Update()
	{
		if (!Input.GetButtonDown("Grenade") || grenades <= 0 || Time.timeScale <= 0 || Time.time < nextThrowTime || !Camera.main) return;
		PlayerWeapons weapons = GetComponent<PlayerWeapons>();
		if (!grenadePrefab || !weapons || !weapons.allowShoot || weapons.gunSwitchEnable) return;
		nextThrowTime = Time.time + throwRate;
		grenades--;

		Guns gun = weapons.gunEquipped ? weapons.gunEquipped.GetComponent<Guns>() : null;
		if (gun && gun.weaponChild && gun.weaponChild.animation && gun.weaponChild.animation["ThrowGrenade"] != null)
			gun.weaponChild.animation.CrossFade("ThrowGrenade", 0.1f);

		Transform cam = Camera.main.transform;
		GameObject grenade = (GameObject)Instantiate(grenadePrefab, cam.position + cam.forward * throwDistance, cam.rotation);
		if (grenade.rigidbody)
			grenade.rigidbody.velocity = cam.forward * grenadePower;
	}
}
