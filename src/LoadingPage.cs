/*
 * Spawns one randomly chosen weapon at weaponSpawn, puts it on layer 9, sets its scale to 0.2 and
 * parents it to the spawn point.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadingPage : MonoBehaviour
{
	public GameObject[] weaponArray;
	public Transform weaponSpawn;

	public virtual void Start ()
	{
		var weapon = (GameObject)UnityEngine.Object.Instantiate (weaponArray[UnityEngine.Random.Range(0, weaponArray.Length)], weaponSpawn.position, weaponSpawn.rotation);
		weapon.layer = 9;
		weapon.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		weapon.transform.parent = weaponSpawn;
	}
}
