using UnityEngine;
using System.Collections;

/// <summary>
/// This should be attached to any weapon game object. It controls shooting, reloading, melee attacks, and plays audio and animations.
/// It's a bit complicated at the moment due to it handling all weapon actions. It's about due for refactoring,
/// but it still needs to make things easy for designers to configure.
/// </summary>
[RequireComponent(typeof(WeaponSettings))]
[RequireComponent(typeof(AudioSource))]
[System.Serializable]
public class Guns : MonoBehaviour {
	
	//General category
	public bool multiShot=false; //let the user set whether or not the gun is allowed to shoot via multi-shot, or just shoot normally.
	
	public GUISkin Skin;

	//Prefabs for bullet trail and particle effect
	public GameObject bulletLaserRenderer1;
	//External GameObjects
	GameObject player;
	
	GameObject playerWeapons;
	
	//Child of the weapon prefab
	public GameObject weaponChild;
	
	//Gameobject that shows the bullet count on the weapon prefab
	public GameObject ammoCounter;
	
	//Bullet prefab
	public GameObject bulletPrefab;
	
	//Point to draw the bullet path from
	public Transform BulletSpawn;
	
	//Muzzle flash renderer
	public Renderer muzzleFlash;
	
	//Tag names
	private string EmitSparksTag = "Untagged";
	private string EmitDirtTag = "Dirt";
	private string EmitSnowTag = "Snow";
	private string EmitBloodTag = "Enemy";
	
	//Particle effect prefabs
	public GameObject SparkEmitter;
	public GameObject DirtEmitter;
	public GameObject SnowEmitter;
	public GameObject BloodEmitter;
	
	public float reloadVolume = 1f;
	
	//Shooting sounds
	public AudioClip soundReload;
	public AudioClip soundShoot;
	
	//Melee sounds
	public AudioClip meleeSound;
	public AudioClip meleeMissSound;
	
	//Sounds for bullets that hit something
	public AudioClip bulletHitFlesh;
	public AudioClip[] bulletHitMetalSounds;
	
	// Price to refill ammo to full
	public float ammoPrice = 1500; 
	
	/* Gun variables */
	
	//Numbers for firing
	public float multiShotFireRate = 0f; //if you use multiShot then you essentially use fireRate rule through this variable
	public float range = 100f;
	public float force = 10f;
	public float headShotForce = 400;
	public float recoil = 1f;
	public float fireRate = 0.05f;
	public float damage = 5f;
	public float headShotMultiplier;
	
	//How many bullets does this gun shoot when multi-shot is active?
	public int multiShots=7;
	
	// ammo amount
	public int ammo = 300;
	public int maxAmmo = 600; // maximum bullets allowed
	public int bulletsPerClip = 40;
	public float reloadTime = 0.5f;
	public int bulletSpeed = 80;
	
	//Unique colour
	public Color uniqueColour;
	public Color muzzleColour;
	
	/* Gun Animation Variables */
	public float shakeDistance = 0.003f;
	public string animName = "Pistol_";
	private string animNameWalk = "Walk";
	private string animNameMelee = "Melee";
	private string animNameShoot = "Shoot"; 
	private string animNameReload = "Reload";
	private string animNameSprint = "Sprint";	
	public float animShootSpeed = 1.0f;
	public float animWalkSpeed = 1.0f;
	public float animReloadSpeed = 1.0f;
	public float animSprintSpeed = 1.0f;
	public float animJumpSpeed = 1.0f;

	//STATE
	private bool isReloading = false;
	private bool sprinting = false;

	//bullet count
	private int maxBulletsAmount = 600;  //clone of bulletsPerClip
	private int maxAmmoAmount = 600;	//clone of ammo
	//fire variables
	private float inaccuracy = 0.2f;
	private int bulletsLeft = 0;
	private float nextFireTime = 0;
	//GUI variables
	private Color guiColor = Color.white;
	private System.Object shootFlash;
	//ExternalVariables
	private System.Object playerAttributes;
	private float meleeRate = 0.7f;
	private float nextMeleeTime = 0;
	
	//For spark and muzzle effects
	private int m_LastFrameShot = -1;
	
	//Layer settings to make sure the bullet doesn't collide with the player
	int layerMask = 4113;  //Ignore the "Ignore Raycast" and "Player" layers

	//Audio pitch
	private float startPitch = 1; // For modifying pitch



	//Used for locating closest enemy to player
	private GameObject closestEnemy;

	//Variables for melee screen shakes
	public float decreasePercentage = 0.5f;
	
	//How quickly the camera should be moved back and forward
	public float shakeSpeed = 35;
	
	//How many times should the screen shake when damaging an enemy?
	public int numberOfShakes = 1;
	
 
	public virtual void Start ()
	{
		//bullet count
		maxBulletsAmount = bulletsPerClip;
		maxAmmoAmount = maxAmmo;
		
		// The flash stays hidden until LateUpdate sees a shot on the current frame.
		muzzleFlash.enabled = false;
		
		//External game objects
		player = GameObject.FindWithTag("Player");
		playerWeapons = GameObject.FindWithTag ("playerWeapons");
		shootFlash = GetComponent ("FadeInOut");
		
		//External variables
		playerAttributes = player.GetComponent ("PlayerAttributes");
		
		//Begin all bullets rotated away from the spawnpoint
		BulletSpawn.transform.localEulerAngles = new Vector3(359, 354, 0);
		
		//Prep the sounds and pitch
		bulletsLeft = bulletsPerClip;
		audio.priority = 25;
		audio.clip = soundShoot;
		startPitch = audio.pitch;
		
		/*Animation settings*/
		
		//Weapon child properties
		weaponChild.animation.wrapMode = WrapMode.Loop;
		
		//Animations that only play once
        weaponChild.animation[animName + animNameShoot].wrapMode = WrapMode.Once;
        weaponChild.animation[animName + animNameMelee].wrapMode = WrapMode.Once;
		weaponChild.animation[animName + "Reload"].wrapMode = WrapMode.Once;
		weaponChild.animation[animName + "Equip"].wrapMode = WrapMode.Once;
		weaponChild.animation["ThrowGrenade"].wrapMode = WrapMode.Once;
		
		//Each animation has a layer. If 2 animations are playing on the sam elayer, then the to CrossFade, the current animation cuts to the new one. Without using layers, this results in the animations
		//blocking each other.
		weaponChild.animation[animName + animNameShoot].layer = 1;
		weaponChild.animation["ThrowGrenade"].layer = 2;
		weaponChild.animation[animName + "Reload"].layer = 2;
		weaponChild.animation[animName + animNameMelee].layer = 2;
		weaponChild.animation[animName + "Equip"].layer = 3;
		
		//"Continous" animations that are important to layer, but don't have a cut-off time for an animation.
		weaponChild.animation[animName + animNameWalk].speed = animWalkSpeed;
		weaponChild.animation[animName + animNameShoot].speed = animShootSpeed;
		weaponChild.animation[animName + animNameSprint].speed = animSprintSpeed;
		
		// With multi-shot off, the pellet loop casts exactly one ray. The flesh hit sound further
		// down also only plays when this is 1.
		if (!multiShot)
			multiShots = 1;
	}
	
	public virtual void Awake()
	{
		// Awake runs before Start, so the tint is set before Start hides the flash.
		muzzleFlash.renderer.material.SetColor("_TintColor", muzzleColour);
	}

	public virtual void OnGUI ()
	{
		GUI.skin = Skin;
		if (Time.timeScale > 0){ //If the game is not paused...
			if (Camera.main){ //If there is a main camera...
				GUI.Label (new Rect (5, 35, 200, 200),"DMG: " + damage.ToString());

				GUI.color = guiColor;
				GUI.Label (new Rect (10, Screen.height - 35, 200, 200), bulletsLeft.ToString()+"/", new GUIStyle("Ammo")); //Ammocount in the clip (top number)				
				GUI.Label (new Rect (60, Screen.height - 30, 200, 200), ammo.ToString()); //Ammocount in the world (bottom number)	
				
				// The checks run in priority order, so only one warning shows. An empty gun hides
				// the reload and low ammo hints.
				if (bulletsLeft == 0 && ammo == 0 && !isReloading){ //If the gun is completely out of ammo (and not reloading)...
					GUI.color = Color.red;
					GUI.Label (new Rect (Screen.width/2 + 30, Screen.height/2 + 20, 75, 20), "Ammo Empty", new GUIStyle("LabelCenter"));
				} else if (bulletsLeft < bulletsPerClip/3 && !isReloading){ //Otherwise, if the gun is almost out of ammo (and not reloading)...
					GUI.color = Color.red;
					GUI.Label (new Rect (Screen.width/2 + 10, Screen.height/2 + 20, 75, 20), "[R] Reload", new GUIStyle("LabelCenter"));
				} else if (ammo < maxAmmo/5 && !isReloading) { //Otherwise, if the gun has very little ammo reserve (and not reloading)...
					GUI.color = Color.red;
					GUI.Label (new Rect (Screen.width/2 + 30, Screen.height/2 + 20, 75, 20), "Low Ammo", new GUIStyle("LabelCenter"));
				}
			}	
		}
	}

	public virtual void Update ()
	{
		var controller = (CharacterController)player.GetComponent (typeof(CharacterController));

		// Color the bullet prefab
		if (bulletPrefab)
			bulletPrefab.GetComponent<SimpleBullet>().uniqueColour = uniqueColour;
		
		//Modifier for bullet inaccuracy. If WeaponSettings exists, a gun can be in multiple states (iron sights, TP aim, fire TP aim, normal). This alters how muhc of an effect 
		//the theoretical bullet spread cone has on the shots fired. The smaller the number, the more accurate the gun is (0.05 is close to original Half-Life 2).
		inaccuracy = GetComponent<WeaponSettings>().GunInnacuracy;
		
		//Determine if the player is in sprint mode.
		sprinting = player.GetComponent<Player>().Sprinting;
		
		// Determine if the player is on the ground.
		var grounded = player.GetComponent<Player>().grounded;
		var airTime = player.GetComponent<Player>().airTime;
		
		if(Input.GetButtonDown("Reload") && grounded && !sprinting && !isReloading)
			StartCoroutine(Reload());
		if(sprinting)
		{
			//Only play the sprinting animation if the player has barely left the ground and is not reloading.
			if(airTime < 0.3f && !string.IsNullOrEmpty(animNameSprint) && !isReloading)
				weaponChild.animation.CrossFade (animName+animNameSprint, 0.2f);
		}
		else if(airTime <= 1.8f)
		{
			//Create the float variables as shorthand for checking if the player has no movement command, or their movement is below a certain level.
			var horizontal = Input.GetAxis("Horizontal");
			var forward = Input.GetAxis("Vertical");
			// The gun shows idle when there is no input or when the controller is slower than 1
			// unit per second. Pushing against a wall therefore still counts as idle.
			if((Mathf.Abs (horizontal) == 0 && Mathf.Abs (forward) == 0) || controller.velocity.magnitude < 1)
			{
				if(!isReloading && (weaponChild.animation[animName + "Idle"] != null))
					weaponChild.animation.CrossFade (animName + "Idle", 0.2f);
			}
			else
			{
				if(!isReloading && weaponChild.animation[animName + animNameWalk] != null)
					weaponChild.animation.CrossFade (animName + animNameWalk, 0.2f);
			}
		}
		
		//When out of ammo, change the graphical color of the small GUI to red
		if (bulletsLeft < bulletsPerClip/3 || ammo < maxAmmo/5)
			guiColor = Color.red;
		else 
			guiColor = Color.white;
		
		//If the players bullet count gets updated on the prefab, update the gun's local bullet count
		if (ammoCounter) 
			((TextMesh)ammoCounter.GetComponent(typeof(TextMesh))).text = bulletsLeft.ToString();
	}
	
	//LateUpdate is called at the end of the update cycle. It's called here so that everything didn't sound weird while the player was firing.
	public virtual void LateUpdate ()
	{
		// m_LastFrameShot holds only a frame number. Several shots in one frame therefore play the
		// shoot sound and show the flash just once.
		if (muzzleFlash)
			if (m_LastFrameShot == Time.frameCount) 
			{ 
				// Each shot raises the pitch by a random amount from 0 to 0.1 above the pitch read
				// in Start. Reload resets it to that pitch.
				audio.pitch = startPitch + 0.1f * Random.value;
				audio.Play ();
				muzzleFlash.transform.localRotation = Quaternion.AngleAxis (Random.Range(0, 360), Vector3.forward);					
				muzzleFlash.enabled = true;
			} 
			else 
				muzzleFlash.enabled = false;

	}

	public virtual void Fire ()
	{
		// If there is more than one bullet between the last and this frame
		// Reset the nextFireTime
		// Auto reload
		if(bulletsLeft == 0 && ammo > 0 && !isReloading)
			StartCoroutine(Reload());
		
		// If out of ammo and we have secondary weapon, switch to secondary - Could instead modify this to go to the next weapon? Regardless, this could stand being done so like most other script functions
		if(bulletsLeft == 0 && ammo == 0 && playerWeapons.transform.childCount > 1 && playerWeapons.GetComponent<PlayerWeapons>().gunSwitchEnable == false)
			if(playerWeapons.GetComponent<PlayerWeapons>().currentWeaponSelected == 0)
				playerWeapons.GetComponent<PlayerWeapons>().SelectWeapon(playerWeapons.GetComponent<PlayerWeapons>().currentWeaponSelected+1);
			else
				playerWeapons.GetComponent<PlayerWeapons>().SelectWeapon(playerWeapons.GetComponent<PlayerWeapons>().currentWeaponSelected-1);

		// If we were supposed to fire in the past
		// reset the nextFireTime by fireRate
		if (Time.time - meleeRate > nextMeleeTime-0.6f && !isReloading && !sprinting)
		{
			// If the last scheduled shot is more than one fireRate in the past, restart the
			// schedule one frame back so holding fire never releases a burst of owed shots, while
			// still firing on this frame.
			if(Time.time - fireRate > nextFireTime)
				nextFireTime = Time.time - Time.deltaTime;
			// Fires every shot whose scheduled time has passed, so several shots can go off in one
			// frame when fireRate is below the frame time. For example, fireRate 0.05 and
			// deltaTime 0.1 give nextFireTime = t - 0.1, so shots are due at t - 0.1 and t - 0.05
			// and two fire this frame. A shot starting the clip's last Reload stops the loop at
			// bulletsLeft 0.
			while( nextFireTime < Time.time && bulletsLeft != 0)
			{
				StartCoroutine(FireOneShot());
				nextFireTime += fireRate;
			}
		}
	}
	
	public virtual IEnumerator FireOneShot ()
	{
		if (!string.IsNullOrEmpty(animNameShoot))
		{
			AnimationState shootAnim = weaponChild.animation.CrossFadeQueued(animName + animNameShoot, 0.05f, QueueMode.PlayNow);
			shootAnim.speed = animShootSpeed;
		}
		
		// Call fadeIn here
		((FadeInOut)shootFlash).fadeIn();
            
		// If the player is aiming
		if (playerWeapons.GetComponent<PlayerWeapons>().aiming)
			StartCoroutine(CameraShake(shakeDistance/2));
		else StartCoroutine(CameraShake(shakeDistance));
		Camera.main.GetComponent<MouseLook>().rotationY += recoil;
		// The count drops before any ray is cast, and the reload started below runs alongside the
		// rest of this shot.
		bulletsLeft--;
		
		//Remember last frame shot is frame-dependent
		m_LastFrameShot = Time.frameCount;
		
		//Reload if out of bullets
		if(bulletsLeft == 0)
			StartCoroutine(Reload());
			
		//for multiShot
		for (int i = 0; i < multiShots; i++)
		{
			// inaccuracy blends from the gun's forward axis toward a random direction. At 0 shots
			// go straight ahead. At 1 they point in a fully random direction. WeaponSettings sets
			// it every frame in Update.
			Vector3 shotDirection = Vector3.Slerp(transform.TransformDirection(Vector3.forward), Random.onUnitSphere, inaccuracy);
					
			//Determine if the gun is able to hit anything, and how.
			RaycastHit hit;
			if (Physics.Raycast(transform.position, shotDirection, out hit, range, layerMask))
			{
				//Apply gun force.
				if (hit.rigidbody)
					hit.rigidbody.AddForceAtPosition(force * shotDirection, hit.point);
	
				//Determine the location the gun collided with something
				Vector3 hitPoint = hit.point;
				
				//Determine how to rotate the bullet hole decal
				var hitRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				
				if (bulletLaserRenderer1) //If there is an assigned laser ray...
				{
					//Create a new gameobject and attach the laser ray to it
					var trail = Instantiate(bulletLaserRenderer1, BulletSpawn.transform.position, BulletSpawn.transform.rotation) as GameObject;
					(trail.GetComponent(typeof(LineRenderer)) as LineRenderer).SetPosition(0, BulletSpawn.transform.position);
					//Make sure the ray collide with whatever the gun hit
					(trail.GetComponent(typeof(LineRenderer)) as LineRenderer).SetPosition (1, hit.point + hit.normal * 0.001f);
				}
				
				BulletSpawn.transform.LookAt(hitPoint);
				if (bulletPrefab) //If there is a projectile prefab assgined...
				{	
					//Create a new gameobject and ensure the projectile isn't deleted too quickly
					var bullet = Instantiate(bulletPrefab, BulletSpawn.position, BulletSpawn.rotation) as GameObject;
					bullet.GetComponent<SimpleBullet>().speed = bulletSpeed;
					// The projectile's lifetime is set to the time it takes to cover the hit
					// distance. For example, a hit 40 m away at bulletSpeed 80 gives 0.5 s, so the
					// visual bullet ends at the impact point.
					bullet.GetComponent<SimpleBullet>().lifeTime = hit.distance / bullet.GetComponent<SimpleBullet>().speed;
					
					//Wait before spawning another bullet if the gun is set to Multi-Shot, otherwise wait until the bullet hits something before moving on
					if (multiShot)
						yield return new WaitForSeconds(multiShotFireRate);
					else
						yield return new WaitForSeconds(bullet.GetComponent<SimpleBullet>().lifeTime);
				}

				
				if (hit.collider)
				{
					//If the hit collider's tag is "Spark" or any tag that can have sparks emitted from it...
					if (hit.collider.transform.CompareTag(EmitDirtTag))
						Instantiate(DirtEmitter, hit.point + hit.normal * 0.001f, hitRotation);
					if (hit.collider.transform.CompareTag(EmitSnowTag))
						Instantiate(SnowEmitter, hit.point + hit.normal * 0.001f, hitRotation);
					// A collider tagged "Enemy" gets blood here and also damage in the separate
					// Enemy block below. The damage checks are separate ifs, not else branches.
					if (hit.collider.transform.CompareTag(EmitBloodTag) || hit.collider.transform.CompareTag("HeadShot") || hit.collider.transform.CompareTag("ApplyDamage"))
					{
						Instantiate(BloodEmitter, hit.point + hit.normal * 0.001f, hitRotation);
						//play sound for bullet hitting flesh
						if (multiShots == 1)
							Camera.main.audio.PlayOneShot(bulletHitFlesh, 0.6f);
					}
					if (hit.collider.transform.CompareTag(EmitSparksTag) || hit.collider.transform.CompareTag("Concrete"))
					{
						var spark = Instantiate(SparkEmitter, hit.point + hit.normal * 0.001f, hitRotation) as GameObject;
						// With integer arguments, Random.Range excludes the upper bound, so the
						// index stays within the array.
						if (spark.audio && bulletHitMetalSounds.Length > 0) //If the spark has an AudioSource, and sounds to use...
							spark.audio.PlayOneShot(bulletHitMetalSounds[Random.Range(0, bulletHitMetalSounds.Length)]);
					}
						
					//Tag specific actions
					// NPC has been hit
					if (hit.collider.transform.CompareTag("Enemy"))
					{
						// A range with equal bounds always returns damage.
						hit.collider.SendMessageUpwards("ApplyDamage", Random.Range(damage, damage), SendMessageOptions.DontRequireReceiver);
						hit.collider.SendMessageUpwards("Alert", SendMessageOptions.DontRequireReceiver);
					}
					
					// NPC has been hit
					if (hit.collider.transform.CompareTag("ApplyDamage"))
					{
						hit.collider.SendMessageUpwards("ApplyDamage", Random.Range(damage, damage), SendMessageOptions.DontRequireReceiver);
						hit.collider.SendMessageUpwards("Alert", SendMessageOptions.DontRequireReceiver);
					}
						
					// Play Headshot
					if (hit.collider.transform.CompareTag("HeadShot"))
					{
						// Headshots send "SendDamage" rather than "ApplyDamage". For example,
						// damage 5 with headShotMultiplier 3 sends 15.
						hit.collider.SendMessageUpwards("SendDamage", damage * headShotMultiplier, SendMessageOptions.DontRequireReceiver);
						
						//Add scale of hitforce
						hit.collider.GetComponent<Headshot>().headShotForce(headShotForce);
						hit.collider.SendMessageUpwards("Alert", SendMessageOptions.DontRequireReceiver);
					}
				}	
			}
			// No target was hit
			else 
			{
				if (bulletPrefab) //If there is a projectile prefab assgined...
				{	
					//Create a new gameobject and ensure the projectile isn't deleted too quickly
					var bullet = Instantiate(bulletPrefab, BulletSpawn.position, BulletSpawn.rotation) as GameObject;
					bullet.GetComponent<SimpleBullet>().lifeTime = 5;
					// After a miss, the next projectile gets a random angle within a few degrees
					// of the starting angle.
					BulletSpawn.transform.localEulerAngles = new Vector3(Random.Range(355, 359), Random.Range(351, 354), 0);
				}
				if (bulletLaserRenderer1)
				{
					//Create a new gameobject and attach the laser ray to it
					var trail = Instantiate(bulletLaserRenderer1, BulletSpawn.transform.position, BulletSpawn.transform.rotation) as GameObject;
					(trail.GetComponent(typeof(LineRenderer)) as LineRenderer).SetPosition(0, BulletSpawn.transform.position);
					(trail.GetComponent(typeof(LineRenderer)) as LineRenderer).SetPosition(1, BulletSpawn.transform.position + Camera.main.transform.forward *200);
				}
			}	
		}
	}
	public virtual IEnumerator Reload ()
	{
		// This is checked again after the pause, because firing, melee or another Reload call can
		// change the state during the wait.
		if(ammo >= 1 && bulletsLeft < bulletsPerClip) //Ammo count objective. If there is BULLETS IN RESERVE! and space to refill the clip -
		{
			//Short pause before reloading for animation purposes.
			yield return new WaitForSeconds(0.2f);
			
			if(!isReloading && ammo > 0) //- and the gun is not currently reloading, and the reserve ammo is positive
			{ 
				// This is set before the long wait. Fire checks it, so the gun cannot shoot while
				// reloading, and MeleeOneShot clears it to cancel.
				isReloading = true; //Make sure the gun can't reload if it is already doing so.

				//If our clip is empty reward the player for executing a reload!
				if (bulletsLeft == 0)
					player.GetComponent<AchievementStats>().addScore("Reloads");
					
				//If the clip still has room for bullets...
				if(bulletsLeft < bulletsPerClip)
				{
					audio.pitch = startPitch;
					audio.PlayOneShot(soundReload, reloadVolume); //Play the gun's reload sound.
					
					if (!string.IsNullOrEmpty(animNameReload))
					{
						//Reload animation pause. This checks the length of the animation in the animation element (by however much it has been scaled) and "stalls" the gun from firing until that point.
						//Set the animations speed, then cross-fade into it.
						weaponChild.animation[animName + animNameReload].speed = animReloadSpeed;
						weaponChild.animation.CrossFade (animName+animNameReload, 0.2f);
					}
						
					// The total reload time includes the earlier 0.2 s pause, so reloadTime is the
					// full delay. For example, 0.5 gives a 0.3 s wait here.
					yield return new WaitForSeconds(reloadTime - 0.2f); //Pauses this ENTIRE SECTION OF THE SCRIPT before proceeding with the code (this is the section that will run every few seconds).
					
					//Stop if the reload was cancelled in the meantime
					if(!isReloading)
						yield break;

					//Determine what will be added to or taken from the players total ammo reserve, and the total reloaded bullet count.
					if(ammo > bulletsPerClip - bulletsLeft)
					{ 	
						//Inject ammo into gun from the reserve that's in the world.
						ammo -= bulletsPerClip - bulletsLeft;
						bulletsLeft += bulletsPerClip - bulletsLeft;
					} 
					else 
					{
						//Inject the remaining reserve ammo into the clip (letting the user have a neat option
						//of precision top-ups) and stop oddly negative ammo counts.
						bulletsLeft += ammo;
						ammo = 0;
					}
					isReloading = false; //This gun's reload is complete, allow it to fire again, put it back into the idle animation loop, etc.
				}
			}
		}
	}
	
	public virtual void Melee ()
	{
		//If we were supposed to fire in the past
		// reset the nextFireTime by fireRate
		if (Time.time - meleeRate > nextMeleeTime)
			nextMeleeTime = Time.time - Time.deltaTime;
		
		// Swing once if the melee time has come
		if (nextMeleeTime < Time.time)
		{
			MeleeOneShot();
			nextMeleeTime += meleeRate;
		}
	}
	
	public virtual void MeleeOneShot ()
	{
		//When the crossfade animation is told to play, we do so the half way point
		//of when the player hits the ground with their weapon
		if (!string.IsNullOrEmpty(animNameMelee))
			weaponChild.animation.CrossFade (animName+animNameMelee, 0.13f);
		
		//Get player's melee damage varaible 
		var meleeDamage = playerWeapons.GetComponent<PlayerWeapons>().meleeDamage;
		
		//Trigger screenshakes (quick and small recoil checks)
		StartCoroutine(CameraShake(0.02f));
		
		//Reload cancel
		isReloading = false;
		
		// The checks below read the closest enemy found now; with none, closestEnemy is cleared.
		closestEnemy = FindClosestEnemy();
		//From the cameras perspective check to see if we hit the enemy (or another player)
		
		if (closestEnemy)
			//Check to see if the closest enemy is within meleeing range
			if ((closestEnemy.transform.position - player.transform.position).magnitude < 1.7f)
				//If the enemy is in the cameras perspective
				if(Vector3.Angle((closestEnemy.transform.position - Camera.main.transform.position), Camera.main.transform.forward) < 50)
				{
						
					//Tell both the AchievementStats and the enemy you just whacked them with the metal end of your gun
					closestEnemy.SendMessageUpwards("ApplyDamage", meleeDamage, SendMessageOptions.DontRequireReceiver);
					player.GetComponent<AchievementStats>().addScore("Melees");
					playerWeapons.audio.PlayOneShot(meleeSound, 2);
					
					//Generate a particle effect play emit blood
					Instantiate(playerWeapons.GetComponent<PlayerWeapons>().meleeParticle, closestEnemy.transform.position, player.transform.rotation);
				}
				else
					playerWeapons.audio.PlayOneShot(meleeMissSound, 2);
			else
				playerWeapons.audio.PlayOneShot(meleeMissSound, 2);
		else
			playerWeapons.audio.PlayOneShot(meleeMissSound, 2);
		
	}
	
	//Find the closest enemy with the "Enemy" tag. Used to determine if the enemy is within striking reach of the players melee attack.
	//This is fine when the enemy is closer than the player, however if the enemy is behind the player's melee attack will not tell them to play the "melee" reaction because it would never be christened the closest enemy,
	//and the enemic script will never recieve them message that it has been melee attack.
	public virtual GameObject FindClosestEnemy () {
	  // Find all enemies and take them into an array 
	  GameObject[] gos;
	  	if(GameObject.FindGameObjectsWithTag("Enemy") != null)
		  	gos = GameObject.FindGameObjectsWithTag("Enemy");
		else return null;
	  // Declare internal variables.
	  GameObject closest = null;
	  float distance = Mathf.Infinity;
	  Vector3 position = transform.position;
	  
	  // If there are multiple enemies, check which one is closest.
	  foreach (GameObject go in gos) 
	  {
	    Vector3 diff = go.transform.position - position;
	    // Squared distance gives the same ordering as distance without a square root.
	    float curDistance = diff.sqrMagnitude;
	    
	    if (curDistance < distance) 
		   {
	      closest = go;
		  closestEnemy = go;
	      distance = curDistance;
	    }
	  }
	 // Returns the closest enemy to the player 
	  return closest; 
	}
	
	public virtual IEnumerator CameraShake(float _shakeDistance)
	{              
		if(!Camera.main)
			yield break;
		
		//Used as a shorthand variable
		var cam = Camera.main;
		
		//Original time of the hit
		var hitTime = Time.time;
		
		//The default position of already made the Main Camera based on the player
		const float originalPosition = 0;
		
		//How many times should the camera vibrate during this event
		var shake = numberOfShakes;
		
		//While out camera continues to vibrate...
		while (shake != 0)
		{
			//Set a new timer value based on how much time has passed since the hit
			float timer = (Time.time - hitTime) * shakeSpeed;
			
			//Move the camera back and forth using Sin
			Quaternion shakeRotation = cam.transform.localRotation;
			// This writes the raw y component of the quaternion, not an Euler angle, so
			// _shakeDistance is in quaternion units.
			shakeRotation.y = originalPosition + Mathf.Sin(timer) * _shakeDistance;
			cam.transform.localRotation = shakeRotation;
			
			//Has it been 2*PI seconds since the hit?
			if(timer > 2*Mathf.PI)
			{
				//Mark down a new hit time, lessen our shake distance, and count down on shake total
				hitTime = Time.time;
				_shakeDistance *= decreasePercentage;
				shake -= 1;
			}

			yield return null;
		}
		//Bring our camera back to it's original position
		Quaternion restoredRotation = Camera.main.transform.localRotation;
		// The y component is set back to 0, not to the value it had before the shake.
		restoredRotation.y = originalPosition;
		Camera.main.transform.localRotation = restoredRotation;
	}
}
