/*
 * An objective that draws a lettered waypoint when the player is more than 10 units away and
 * facing it. Within 4 units it offers a lockdown that raises a shield for 30 seconds and then
 * blocks another lockdown for 30 more. ApplyDamage lowers integer health, swaps in damaged meshes,
 * and below 1 calls Detonate. Detonate shows a fading loss message, destroys the object and spawns
 * a wreck posed to match it.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Generator : MonoBehaviour
{
	public GUISkin Skin;
	public string generatorLetter;
	public int health;
	public GameObject shield;
	public Texture wayPoint;
	public AudioClip damageSound;
	public AudioClip lockDownSound;
	public Transform deadReplacement;
	public Transform guitext;
	private GameObject player;
	private bool wayPoints;
	public bool lockDown;
	public Mesh stage1;
	public Mesh stage2;
	public Generator()
	{
		health = 10000;
		wayPoints = true;
	}
	void Start()
	{
		player = GameObject.FindWithTag("Player");
		shield.SetActive(false);
	}
	void OnGUI()
{
	GUI.skin = Skin;
	if (player == null || !Camera.main)
	{
		return;
	}
	Vector3 vector = Camera.main.WorldToScreenPoint(transform.position);
	if (!(Time.timeScale <= 0) && !(Vector3.Distance(transform.position, player.transform.position) <= 10) && !(Vector3.Angle(transform.position - Camera.main.transform.position, Camera.main.transform.forward) >= 45))
	{
		GUI.color = Color.grey;
		// WorldToScreenPoint measures y from the bottom while GUI measures it from the top, hence
		// Screen.height - y. The 32x32 icon sits centered just above the point.
		GUI.DrawTexture(new Rect(vector.x - 16, Screen.height - vector.y - 32, 32, 32), wayPoint);
		GUI.Label(new Rect(vector.x - 4, Screen.height - vector.y - 27, 32, 32), generatorLetter, new GUIStyle("LabelArial"));
	}
	if (Vector3.Distance(player.transform.position, transform.position) < 4 && !lockDown && Time.timeScale > 0)
	{
		GUI.Label(new Rect(Screen.width / 2 - 87.5f, Screen.height / 2 + 70, 175, 20), "[E] Lock Generator", new GUIStyle("LabelCenter"));
		// OnGUI can run several times in one frame. LockDown sets lockDown before its first yield,
		// so the extra calls do nothing.
		if (Input.GetKeyDown("e"))
		{
			StartCoroutine(LockDown());
		}
	}
	}
	public virtual IEnumerator LockDown()
	{
		if (!lockDown)
		{
			audio.PlayOneShot(lockDownSound);
			shield.SetActive(true);
			lockDown = true;
			yield return new WaitForSeconds(30);
			shield.SetActive(false);
			yield return new WaitForSeconds(30);
			lockDown = false;
		}
	}
	public virtual void ApplyDamage(float damage)
	{
		if (!(health > 0))
		{
			return;
		}
		// Damage is truncated toward zero: 10000 - 2.7 gives 9997.
		health = (int)(health - damage);
		if (stage1 != null)
		{
			// These ranges are exclusive, so a health of exactly 3000 or 2000 swaps nothing. Each
			// hit inside a range reapplies the mesh and replays the sound. When stage1 is null,
			// stage2 is never applied either.
			if (health < 3000 && health > 2000)
			{
				(GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = stage1;
				Audio();
			}
			if (health < 2000 && health > 0)
			{
				(GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = stage2;
				Audio();
			}
		}
		if (health < 1)
		{
			Detonate();
		}
	}
	public virtual void Audio()
	{
		audio.PlayOneShot(damageSound);
	}
	public virtual void Detonate()
	{
		AudioSource.PlayClipAtPoint(damageSound, transform.position);
		DisplayLoss();
		// Destroy takes effect at the end of the frame, so transform is still readable for the
		// replacement below.
		UnityEngine.Object.Destroy(gameObject);
		if (deadReplacement)
		{
			Transform replacement = (Transform)UnityEngine.Object.Instantiate(deadReplacement, transform.position, transform.rotation);
			CopyTransformsRecurse(transform, replacement);
		}
	}
	public virtual void DisplayLoss()
	{
		Transform lossText = (Transform)UnityEngine.Object.Instantiate(guitext, new Vector3(0.5099999f, 0.6594343f, 0), transform.rotation);
		(lossText.GetComponent(typeof(GUIText)) as GUIText).material.color = Color.red;
		(lossText.GetComponent(typeof(GUIText)) as GUIText).text = "Generator Lost";
		Fade.use.StartCoroutine(Fade.use.Alpha((lossText.GetComponent(typeof(GUIText)) as GUIText).material, 1f, -1f, 5f));
	}
	/// <summary>
	/// Copies world position and rotation, then matches each child of dst by name among src's
	/// direct children and recurses into it. Children with no match keep their spawned pose.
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
