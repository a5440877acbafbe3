/*
 * Fades the attached AudioSource in while the player's hit points are above zero but below a third
 * of the maximum, and out otherwise. Each frame it moves the volume 0.1 per second toward 1 or 0.
 */
using UnityEngine;

public class HeartbeatAudio : MonoBehaviour {

	public GameObject player;
	/// <summary>
	/// Starts at 0, so Start silences the source until low health fades it in.
	/// </summary>
	float audio1Volume;

	void Start () {
		GetComponent<AudioSource>().volume = audio1Volume;
		
		}
	

    void Update()
    {
        var myPlayerHP = player.GetComponent<Player>().hitPoints;
        var myMaxPlayerHP = player.GetComponent<Player>().maximumHitPoints;
        
        if (myPlayerHP < (myMaxPlayerHP/3) && myPlayerHP >0)
        { 
            fadeIn(); 
        }
        else
        {
            fadeOut();
        }

    }
	public virtual void fadeIn()
    {
        if (!(audio1Volume >= 1f))
        {
            audio1Volume += 0.1f * Time.deltaTime;
            GetComponent<AudioSource>().volume = audio1Volume;
        }
        
	}

	public virtual void fadeOut()
    {
        if (!(audio1Volume <= 0))
        {
            audio1Volume -= 0.1f * Time.deltaTime;
            GetComponent<AudioSource>().volume = audio1Volume;
        }
  	}

    public virtual void Main()
    {
        GetComponent<AudioSource>().Play();

    }
}
