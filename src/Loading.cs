/*
 * Persists across scene loads so loadLevel can show the Loading scene for four seconds, load the
 * requested level, then destroy itself. Meanwhile, Start lowers the menu audio volume by a quarter
 * per second.
 */
using System;
using UnityEngine;

[Serializable]
public class Loading : MonoBehaviour
{
	public GameObject MenuAudio;

	public virtual System.Collections.IEnumerator loadLevel (string levelName)
	{
		Application.LoadLevel ("Loading");
		yield return new WaitForSeconds(4);
		Application.LoadLevel (levelName);
		UnityEngine.Object.Destroy (gameObject);
	}

	public virtual System.Collections.IEnumerator Start ()
	{
		while (true) {
			{
				MenuAudio.audio.volume = MenuAudio.audio.volume - 0.25f * Time.deltaTime;
				yield return null;
			}
		}
	}

	public virtual void Awake ()
	{
		UnityEngine.Object.DontDestroyOnLoad (this);
	}
}
