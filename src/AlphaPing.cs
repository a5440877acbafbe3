using UnityEngine;

[System.Serializable]
public class AlphaPing : MonoBehaviour {

	/// <summary>
	/// Lerp clamps PingPong's 0 to 1.2 sweep, so color2 holds briefly.
	/// </summary>
	public Color color;
	public Color color2;
	
	// Update is called once per frame
	public virtual void Update () {
		((GUITexture)GetComponent(typeof(GUITexture))).color = Color.Lerp(color, color2, Mathf.PingPong(Time.time, 1.2f));
	}
}
