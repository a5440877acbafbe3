/*
 * A target that starts shielded, ignoring damage while lockDown is true. Within 4 units, E drops
 * the shield for 5 seconds; during that window ApplyDamage lowers health, and below 1 Detonate
 * destroys the object and spawns a replacement. A red "!" marker is drawn when the player is more
 * than 4 units away and facing it.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Neutralize : MonoBehaviour
{
	public GUISkin Skin;
	public int health;
	public GameObject shield;
	public Texture wayPoint;
	public AudioClip damageSound;
	public Transform deadReplacement;
	private GameObject player;
	private bool wayPoints;
	private bool lockDown;
	public Neutralize()
	{
		health = 10000;
		wayPoints = true;
		lockDown = true;
	}
	void Start()
	{
		player = GameObject.FindWithTag("Player");
		shield.SetActive(true);
	}
	void OnGUI()
	{
		GUI.skin = Skin;
		if (player == null || !Camera.main)
		{
			return;
		}
		Vector3 vector = Camera.main.WorldToScreenPoint(transform.position);
		if (!(Time.timeScale <= 0) && !(Vector3.Distance(transform.position, player.transform.position) <= 4) && !(Vector3.Angle(transform.position - Camera.main.transform.position, Camera.main.transform.forward) >= 45))
		{
			GUI.color = Color.red;
			GUI.DrawTexture(new Rect(vector.x - 16, Screen.height - vector.y - 32, 32, 32), wayPoint);
			GUI.Label(new Rect(vector.x - 2, Screen.height - vector.y - 27, 32, 32), "!", new GUIStyle("LabelArial"));
		}
		if (Vector3.Distance(player.transform.position, transform.position) < 4 && lockDown && Time.timeScale > 0)
		{
			// The prompt shows only while shielded. Unlock clears lockDown before yielding, so
			// repeated OnGUI calls in the same frame start nothing new.
			GUI.Label(new Rect(Screen.width / 2 - 87.5f, Screen.height / 2 + 70, 175, 20), "[E] Deactive Shield", new GUIStyle("LabelCenter"));
			if (Input.GetKeyDown("e"))
			{
				StartCoroutine(Unlock());
			}
		}
	}
	public virtual IEnumerator Unlock()
	{
		if (lockDown)
		{
			shield.SetActive(false);
			lockDown = false;
			// After 5 seconds the shield returns and damage is blocked again.
			yield return new WaitForSeconds(5);
			shield.SetActive(true);
			lockDown = true;
		}
	}
	public virtual void ApplyDamage(float damage)
	{
		if (health <= 0 || lockDown)
		{
			return;
		}
		// Truncated toward zero, as in Generator.
		health = (int)(health - damage);
		if (health < 1)
		{
			Detonate();
		}
	}
	public virtual void Detonate()
	{
		AudioSource.PlayClipAtPoint(damageSound, transform.position);
		UnityEngine.Object.Destroy(gameObject);
		if (deadReplacement)
		{
			Transform replacement = (Transform)UnityEngine.Object.Instantiate(deadReplacement, transform.position, transform.rotation);
			CopyTransformsRecurse(transform, replacement);
		}
	}
	/// <summary>
	/// Poses the replacement to match this object: children are paired by name with src's direct
	/// children and recursed into, and children with no match keep their spawned pose.
	/// </summary>
	public static void CopyTransformsRecurse(Transform src, Transform dst)
	{
		dst.position = src.position;
		dst.rotation = src.rotation;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(dst);
		while (enumerator.MoveNext())
		{
			object obj = enumerator.Current;
			if (!(obj is Transform))
			{
				obj = RuntimeServices.Coerce(obj, typeof(Transform));
			}
			Transform child = (Transform)obj;
			Transform srcChild = src.Find(child.name);
			UnityRuntimeServices.Update(enumerator, child);
			if ((bool)srcChild)
			{
				CopyTransformsRecurse(srcChild, child);
				UnityRuntimeServices.Update(enumerator, child);
			}
		}
	}
	public virtual void Main()
	{
	}
}
