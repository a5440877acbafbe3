/*
 * A door that shows a prompt when the player is close and facing it, opens on the Interact button
 * or when the nearest "Enemy"-tagged object comes within 5 units, and closes itself once the
 * player has been away long enough. While locked, holding Interact for half a second with enough
 * credits deducts unlockCost from the player's InventorySystem, registers extra spawn points with
 * the WaveSpawner on spawner, and unlocks the door. Update drives all of this each frame: it
 * refreshes user through FindClosestUser, applies the distance rules, and counts lastOpenTime
 * down. DoorClose acts only after that countdown has gone negative.
 */
using System;
using Boo.Lang.Runtime;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Door : MonoBehaviour
{
	private GameObject Player;
	public GameObject spawner;
	public GUISkin Skin;
	public GameObject[] spawnPointUnlocked;
	public bool doorLocked;
	public AudioClip openSound;
	public AudioClip closeSound;
	public string AnimOpen;
	public string AnimClose;
	public GameObject user;
	public float unlockCost;
	public AudioClip unlockSound;
	public GameObject particle;
	/// <summary>
	/// Kept as object and read by property name through the runtime helpers. It stays null when the
	/// Player has no InventorySystem, which ToBool treats as false.
	/// </summary>
	private object inventory;
	/// <summary>
	/// Seconds Interact must still be held before the unlock fires. It is reset to 0.5 on release
	/// and after a successful unlock.
	/// </summary>
	private float buttonHoldTime;
	/// <summary>
	/// Countdown in seconds, reset to 3 while the player stands near the open door. DoorClose
	/// refuses to run until it drops below 0.
	/// </summary>
	private float lastOpenTime;
	private bool open;
	public bool autoShut;
	/// <summary>
	/// True when no close is under way. Update starts a DoorClose coroutine every qualifying frame,
	/// so this flag keeps only one from playing.
	/// </summary>
	private bool closing;
	public Door()
	{
		unlockCost = 1000;
		buttonHoldTime = 0.5f;
		lastOpenTime = 3f;
		autoShut = true;
		closing = true;
	}
	void Awake()
	{
		if (GameObject.FindWithTag("Player"))
		{
			Player = GameObject.FindWithTag("Player");
			if (Player.GetComponent("InventorySystem"))
			{
				inventory = Player.GetComponent("InventorySystem");
			}
		}
	}
	void OnGUI()
	{
		if (!Player || !(Vector3.Distance(transform.position, Player.transform.position) <= 2.5f))
		{
			return;
		}
		GUI.skin = Skin;
		if (!Player || !Camera.main)
		{
			return;
		}
		if (Vector3.Distance(transform.position, Player.transform.position) < 2.5f && Time.timeScale > 0 && !(Vector3.Angle(transform.position - Camera.main.transform.position, Camera.main.transform.forward) >= 45))
		{
			if (doorLocked)
			{
				// Red means credits are below unlockCost. With no inventory the label is white.
				// The text reads like "Hold [E] Unlock 1000c".
				if (RuntimeServices.ToBool(inventory) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", (UnityRuntimeServices.GetProperty(inventory, "playerCredits")), unlockCost)))
				{
					GUI.color = Color.red;
				}
				else
				{
					GUI.color = Color.white;
				}
				GUI.Label(new Rect(Screen.width / 2 - 75, Screen.height / 2 + 70, 140, 20), RuntimeServices.op_Addition(RuntimeServices.op_Addition("Hold [E] Unlock ", unlockCost), "c"), new GUIStyle("LabelCenter"));
			}
			else
			{
				if (!open)
				{
					GUI.color = Color.white;
					GUI.Label(new Rect(Screen.width / 2 - 75, Screen.height / 2 + 70, 140, 20), "[E] To Open", new GUIStyle("LabelCenter"));
				}
			}
		}
	}
	/// <summary>
	/// Compares squared distances, which avoids a square root per enemy, and writes the nearest one
	/// into user as a side effect. When the door is locked it returns null and leaves user as it
	/// was.
	/// </summary>
	public virtual GameObject FindClosestUser()
	{
		if (doorLocked)
		{
			return null;
		}
		GameObject[] enemies = null;
		if (GameObject.FindGameObjectsWithTag("Enemy") != null)
		{
			enemies = GameObject.FindGameObjectsWithTag("Enemy");
		}
		else
		{
			return null;
		}
		GameObject closest = null;
		float closestSqrDistance = float.PositiveInfinity;
		Vector3 position = transform.position;
		for (int i = 0; i < enemies.Length; i++)
		{
			float sqrMagnitude = (enemies[i].transform.position - position).sqrMagnitude;
			if (sqrMagnitude < closestSqrDistance)
			{
				closest = enemies[i];
				user = enemies[i];
				closestSqrDistance = sqrMagnitude;
			}
		}
		return closest;
	}
	void Update()
	{
		float playerSqrDistance = 0;
		if (Player)
		{
			// The distance is squared, so 10 and 35 mean about 3.2 and 5.9 units. With no Player
			// it stays 0, which counts as near.
			playerSqrDistance = (Player.transform.position - transform.position).sqrMagnitude;
		}
		FindClosestUser();
		if (!doorLocked)
		{
			// The player opens the door only when the squared distance is under 10 and they are
			// looking at it.
			if (!(playerSqrDistance >= 10) && !(Vector3.Angle(transform.position - Camera.main.transform.position, Camera.main.transform.forward) >= 45))
			{
				if (Input.GetButton("Interact"))
				{
					if (!open)
					{
						DoorOpen();
					}
				}
			}
			// Auto-close needs the player beyond squared distance 35, and any user farther than 5
			// units.
			if (!(playerSqrDistance <= 35))
			{
				if (user)
				{
					if (!(Vector3.Distance(user.transform.position, transform.position) <= 5))
					{
						if (open)
						{
							if (autoShut)
							{
								StartCoroutine(DoorClose());
							}
						}
					}
				}
				else
				{
					if (open)
					{
						if (autoShut)
						{
							StartCoroutine(DoorClose());
						}
					}
				}
			}
			// An enemy within 5 units opens the door whatever the player is doing.
			if (user && !(Vector3.Distance(user.transform.position, transform.position) >= 5))
			{
				if (!open)
				{
					DoorOpen();
				}
			}
		}
		else
		{
			if (Player && !(Vector3.Distance(transform.position, Player.transform.position) >= 2.5f))
			{
				if (Input.GetButton("Interact"))
				{
					// At 60 frames per second, about 30 held frames take this below 0.
					buttonHoldTime -= Time.deltaTime;
					// Credits greater than unlockCost - 1 means at least unlockCost when credits
					// are whole numbers. For example, 1000 credits against a cost of 1000 passes.
					if (RuntimeServices.ToBool(inventory) && !(buttonHoldTime >= 0) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", (UnityRuntimeServices.GetProperty(inventory, "playerCredits")), unlockCost - 1)) && !(Time.timeScale <= 0))
					{
						if (spawnPointUnlocked != null)
						{
							for (int i = 0; i < spawnPointUnlocked.Length; i++)
							{
								UnityRuntimeServices.Invoke(spawner.GetComponent("WaveSpawner"), "AddSpawnPoint", new object[]{spawnPointUnlocked[i]}, typeof(MonoBehaviour));
							}
						}
						RuntimeServices.SetProperty(inventory, "playerCredits", RuntimeServices.InvokeBinaryOperator("op_Subtraction", (UnityRuntimeServices.GetProperty(inventory, "playerCredits")), unlockCost));
						Unlock();
						buttonHoldTime = 0.5f;
					}
				}
				else
				{
					buttonHoldTime = 0.5f;
				}
			}
		}
		// At a squared distance of exactly 10 neither branch runs, so the countdown simply pauses.
		if (open && !(playerSqrDistance <= 10))
		{
			lastOpenTime -= Time.deltaTime;
		}
		if (open && !(playerSqrDistance >= 10))
		{
			lastOpenTime = 3f;
		}
	}
	public virtual IEnumerator DoorClose()
	{
		// Example: the player leaves, 3 seconds tick away, lastOpenTime goes negative and the
		// close plays. open stays true for that second, so Update cannot reopen the door
		// mid-animation.
		if (closing && !(lastOpenTime >= 0))
		{
			closing = false;
			animation.Play(AnimClose);
			audio.PlayOneShot(closeSound);
			yield return new WaitForSeconds(1);
			open = false;
			closing = true;
			lastOpenTime = 3;
		}
	}
	public virtual void DoorOpen()
	{
		animation.Play(AnimOpen);
		audio.PlayOneShot(openSound);
		open = true;
	}
	public virtual void Unlock()
	{
		doorLocked = false;
		AudioSource.PlayClipAtPoint(unlockSound, transform.position);
		if (particle)
		{
			UnityEngine.Object.Instantiate(particle, transform.position, transform.rotation);
		}
	}
	public virtual void Main()
	{
	}
}
