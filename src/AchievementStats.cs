/*
 * Tracks the player's level, experience and kill counts, draws them as GUI labels, and stretches
 * an experience bar every frame. LateUpdate fills the bar from Experiance over
 * NextLevelExperiance. Once that threshold is met below level 4, it calls NextLevel, which raises
 * the threshold, adds 1000 credits to the InventorySystem on the same object, and plays a flash
 * and a sound. addKill and addScore pass events on to the AchievementManagerScript found in Start,
 * so Start must have run first.
 */
using UnityEngine;

[System.Serializable]
public class AchievementStats : MonoBehaviour
{
	public AchievementManagerScript achievementManagerScript;
	public int level;
	public float Experiance;
	public float NextLevelExperiance;
	public float totalExperiance;
	public GameObject info;
	public GUISkin mySkin;
	public GameObject LevelUpFlash;
	public GUITexture experianceGUI;
	public AudioClip levelUpSound;
	public AudioClip awardSound;
	public AudioSource achievementAudioSource;
	private object GameManager;
	 Texture guiTex;
	int guiSize = 256;
	float currentAlpha = 1;
	bool ready = true;
	float multiKillTime = 2.5f;
	public int killCount;
	int multiKillCount;
	int lastKill = 5;
	
	public virtual void  Start (){
		
		// The threshold grows by level + 600·2^(level/7) and is then rounded. For example, level 0
		// with a threshold of 0 gives 600.
		NextLevelExperiance = Mathf.Round(NextLevelExperiance + (level + 600 * Mathf.Pow(2,(level / 7f))));
		
		if(GameObject.Find("_GameManager"))
			this.GameManager = GameObject.Find("_GameManager").GetComponent("GameManager");
		
		achievementManagerScript = (AchievementManagerScript)GameObject.Find("_AchievementManager").GetComponent(typeof(AchievementManagerScript));
	}
	public virtual void  addScore ( string reward  ){
		if(reward == "Headshots")achievementManagerScript.Headshots();
		if(reward == "Reloads")achievementManagerScript.Reloads();
		if(reward == "Melees")achievementManagerScript.Melees();
	}
	public virtual void  OnGUI (){
		GUI.skin = mySkin;
		if(Time.timeScale > 0 && Camera.main)
		{
			// LateUpdate stops levelling at 4, so a full bar at level 4 shows "Level Max" instead
			// of the number.
			if(level == 4 && Experiance >= NextLevelExperiance){ 
				GUI.Label (new Rect (Screen.width / 2 - 30, 5,100, 20), "Level Max");	
			}
			else if(level > 0)
				GUI.Label (new Rect (Screen.width / 2 - 30, 5,100, 20), "Level "+level);
			else
				GUI.Label (new Rect (Screen.width / 2 - 30, 5,100, 20), "Level 0");
			
			GUI.Label (new Rect (Screen.width - 100, 15,110, 20), "Kills: "+killCount);
			GUI.Label (new Rect (Screen.width - 100, 35,110, 20), "Multi: "+multiKillCount);
		}

	}
	public virtual void LateUpdate (){
		float liftProgress = Mathf.Clamp01(Experiance / NextLevelExperiance);
		
		// A full bar is 509 pixels wide. For example, progress 0.5 puts xMax 254.5 pixels right of
		// xMin.
		float newR = (experianceGUI.pixelInset.xMin +  (509 * liftProgress));
		
		Rect pp = experianceGUI.pixelInset;
		pp.xMax = (newR);
		experianceGUI.pixelInset = pp;
		
		if(Experiance >= NextLevelExperiance && level < 4)
		{
			NextLevel();
			// Only the experience held now is added to the total before the reset, so any excess
			// over the threshold is dropped.
			totalExperiance = totalExperiance + Experiance;
			
			Experiance = 0;
		}
		float multiTime = Time.time - multiKillTime;
		// The multi-kill count resets once more than 2.5 s pass after lastKill. lastKill starts at
		// 5, so nothing resets before 7.5 s.
		if(multiTime > lastKill)
		{
			multiKillCount = 0;
			achievementManagerScript.multiKillCount = 0;
		}
	}
	public virtual void  NextLevel (){
		
		level++;
		 
		((InventorySystem)this.GetComponent("InventorySystem")).playerCredits += 1000;
		// From level 1 with a threshold of 600: 600 + 1 + 600·2^(1/7) ≈ 1263.45, which rounds to
		// 1263.
		NextLevelExperiance = Mathf.Round(NextLevelExperiance + (level + 600 * Mathf.Pow(2,(level / 7f))));
		
		
		if(LevelUpFlash)
			StartCoroutine(((AnimatedGUI)LevelUpFlash.GetComponent("AnimatedGUI")).PlayAnim());
		
		if(levelUpSound)
			achievementAudioSource.PlayOneShot(levelUpSound,1.0f);
		if(level == 2)
		{
			((InventorySystem)this.GetComponent("InventorySystem")).inventorySizeX++;
			((InfoGui)info.GetComponent("InfoGui")).Name = "Relentless";
			StartCoroutine(((InfoGui)info.GetComponent("InfoGui")).AddText("You've just unlocked an upgrade slot! \nWhen you have enough credits head over to the Augmentor marked by the waypoint to purchase a perk")); 
		}
	}
	public virtual void  addKill ( string killer  ){
		if(killer == "Player"){		
			// A player kill within 2.5 s of lastKill counts as a multi-kill. lastKill is cut to
			// whole seconds, so the window is measured from the start of that second.
			if(Time.time - multiKillTime < lastKill)
			{
				achievementManagerScript.multiKill();
				multiKillCount++;
			}
			lastKill = (int)Time.time;
		}
		// Every kill counts toward the totals, not just player kills. Massacre fires only when
		// killCount equals exactly 100.
		achievementManagerScript.totalKills = achievementManagerScript.totalKills + 1;
		killCount = killCount + 1;
		if(killCount == 100) achievementManagerScript.Massacre();
	}
}
