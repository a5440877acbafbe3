using System;
using UnityEngine;

/// <summary>
/// A visible bullet: flies forward at speed and is gone after lifeTime seconds (the firer sets
/// lifeTime to the time it takes to reach what it hit). Tinted with the gun's uniqueColour.
/// </summary>
[Serializable]
public class SimpleBullet : MonoBehaviour
{
	public Color uniqueColour = Color.white;
	public float speed = 80;
	public float lifeTime = 1;
	private float spawnTime;

	public virtual void Start()
	{
		spawnTime = Time.time;
		if (renderer)
			renderer.material.color = uniqueColour;
		LineRenderer line = GetComponent<LineRenderer>();
		if (line)
			line.SetColors(uniqueColour, uniqueColour);
	}

	public virtual void Update()
	{
		// lifeTime is read each frame, as the turret sets it after the bullet is made.
		if (Time.time - spawnTime >= lifeTime)
		{
			Destroy(gameObject);
			return;
		}
		transform.position += transform.forward * speed * Time.deltaTime;
	}
}
