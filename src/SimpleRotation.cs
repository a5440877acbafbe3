using System;
using UnityEngine;

/// <summary>
/// Spins its object about its own axis each frame (a thrown grenade; Grenade switches it off on
/// impact).
/// </summary>
[Serializable]
public class SimpleRotation : MonoBehaviour
{
	// Degrees per second about each local axis.
	public Vector3 degreesPerSecond = new Vector3(360, 0, 0);

	public virtual void Update()
	{
		transform.Rotate(degreesPerSecond * Time.deltaTime);
	}
}
