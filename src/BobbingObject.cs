/*
 * Moves the object's local y up and down on a sine wave around midpoint, advancing a phase timer
 * each frame by bobbingSpeed and wrapping it after two pi.
 */
using UnityEngine;

[System.Serializable]
public class BobbingObject : MonoBehaviour
{
	private float timer = 0;

	public float bobbingSpeed = 0.24f;
	public float bobbingAmount = 0.002f;
	public float midpoint = 2;

	public virtual void Update()
	{
		float waveslice = Mathf.Sin(timer);
		timer = timer + bobbingSpeed * Time.deltaTime;
		if (timer > Mathf.PI * 2) timer = timer - Mathf.PI * 2;
		// Position is left alone while paused or at zero phase.
		if (waveslice != 0 && Time.timeScale > 0)
		{
			float translateChange = waveslice * bobbingAmount;
			float totalAxes = midpoint + translateChange;
			Vector3 tempNormalPos = transform.localPosition;
			tempNormalPos.y = totalAxes;
			transform.localPosition = tempNormalPos;
		}
	}
}
