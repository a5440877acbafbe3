/*
 * Trigger volume: an object named Player has Die(true) called on its Player component, and
 * anything else that enters is destroyed.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DeathBarrier : MonoBehaviour
{
	public virtual void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.name == "Player") {
			UnityRuntimeServices.Invoke (GameObject.FindWithTag ("Player").GetComponent ("Player"), "Die", new object[] {true}, typeof(MonoBehaviour));
		}
		else {
			UnityEngine.Object.Destroy (other.gameObject);
		}
	}
}
