/*
 * Scrolls the main texture vertically, with the offset growing by scrollSpeed per second of game
 * time.
 */
using System;
using UnityEngine;

[Serializable]
public class UVScroller : MonoBehaviour
{
	public float scrollSpeed = 0.1f;

	public virtual void Update ()
	{
		var offset = Time.time * scrollSpeed;
		var material = renderer.material;
		{
			material.SetTextureOffset("_MainTex", new Vector2(0, offset));
		}
	}
}
