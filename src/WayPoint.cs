/*
 * Draws a 32-pixel icon centred on the object's screen position, flipping y for GUI space. It
 * draws only while unpaused, with the player 15 to 50 units away and the object within 90 degrees
 * of the camera's forward.
 */
using UnityEngine;

[System.Serializable]
public class Waypoint : MonoBehaviour
{
	public Texture wayPoint;

	private GameObject player;

	public virtual void Start()
	{
		if (GameObject.FindWithTag("Player")) player = GameObject.FindWithTag("Player");
	}

	public virtual void OnGUI()
	{
		if (!Camera.main || !player) return;
		Camera cam = Camera.main;
		Vector3 screenPos = cam.WorldToScreenPoint(transform.position);

		if (Time.timeScale > 0 && Vector3.Distance(player.transform.position, transform.position) > 15 && Vector3.Distance(player.transform.position, transform.position) < 50 && Vector3.Angle(transform.position - cam.transform.position, cam.transform.forward) < 90)
		GUI.DrawTexture(new Rect(screenPos.x - 16, Screen.height - screenPos.y - 16, 32, 32), wayPoint);
	}
}
