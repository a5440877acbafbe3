/*
 * Plays this object's AudioSource from its start when PlayerAudio is called.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationPlaySound : MonoBehaviour
{
	public virtual void PlayerAudio ()
	{
		audio.Play ();
	}
}
