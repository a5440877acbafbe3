/*
 * Fades this object's audio in while the referenced player's Sprinting flag is set and out
 * otherwise, checking the flag every frame and copying the tracked volume to the audio source.
 */
using UnityEngine;

[System.Serializable]
public class BreathingAudio : MonoBehaviour {

	public GameObject player;
	
	private float audio1Volume = 0;
	private bool sprinting = false;
	
	public virtual void Start () {
		audio.volume = audio1Volume;
		
	}
	
	public virtual void  Update (){
	
		sprinting = ((Player)player.GetComponent("Player")).Sprinting;
		
		if(sprinting == true){
			
			fadeIn();
		}else{
			fadeOut();
		
		}
	}
		
	public virtual void  fadeIn (){
		if(audio1Volume < 0.5 ){
			// Rises 0.5 per second, so going from 0 to 0.5 takes about one second.
			audio1Volume += 0.1f*Time.deltaTime *5;
			audio.volume = audio1Volume;
		}
	}
	
	
	public virtual void  fadeOut (){
		if(audio1Volume > 0){
			// Falls 0.3 per second, so fading out from 0.5 takes about 1.7 seconds.
			audio1Volume -= 0.1f*Time.deltaTime * 3;	
			audio.volume = audio1Volume;
		}	
	}
	
	// Use this for initialization
	public virtual void Main (){
		audio.Play();
	}
}
