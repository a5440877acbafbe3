/*
 * Draws a full-screen texture whose opacity follows the player's health. Update copies the
 * previous frame's fadeDir into alpha and then recomputes fadeDir as 0.75·healthLeft/100. The
 * overlay therefore lags one frame, and the value fadeOut writes is replaced on the next Update.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DamageDisplay : MonoBehaviour {
	
    public Texture2D fadeDieTexture;  // Texture for the background of the screen
	public float fadeSpeed = 0.35f;
	

	public int drawDepth = -1000;   // Texture depth
	
	public float alpha = 0.0f;  
	public float fadeDir = -1.0f;
        
	
    public virtual void  OnGUI (){
       
        Color myColor = GUI.color;
		myColor.a = alpha;
		GUI.color = myColor; 
        GUI.depth = drawDepth;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeDieTexture);
    }
	
	
	public virtual void Update()
	{
		// Each frame this assumes an object tagged "Player" with a Player component exists.
		Player player = (Player)GameObject.FindWithTag("Player").GetComponent("Player");

		alpha = fadeDir;

		fadeDir = 0.75f * (player.healthLeft / 100);

	}
	
	public virtual IEnumerator fadeOut() 
    {  

		fadeDir = 1;
        yield return new WaitForSeconds(0.5f);
        fadeDir = -1;
    }
}
