/*
 * Moves a first-person character through its CharacterController, tracks health and energy, and
 * respawns it after death. FixedUpdate reads input while grounded to set walking, sprinting and
 * jumping, adds gravity, moves the controller and updates grounded for the next frame. LateUpdate
 * handles crouching and standing, energy and health regeneration, and resizes the two GUI bars.
 * ApplyDamage lowers hitPoints and starts the Die coroutine, which resets the player at a random
 * spawn point. PlayStepSounds runs from Awake for the object's life, choosing clips from the
 * Ground value that FixedUpdate senses and spacing them by audioStepLength, which the crouch and
 * sprint branches set.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent (typeof (CharacterController))]
public class Player : MonoBehaviour
{
	public AudioClip[] walkSounds;
	public AudioClip[] walkSoundsIce;
	public AudioClip jumpSound;
	
	public Transform[] spawnPoints;
	public GameObject PlayerWeapons;
	public GameObject gameManager;
	
	/// <summary>
	/// Seconds between footstep sounds: 0.6 while crouching, 0.25 while sprinting, 0.4 otherwise.
	/// </summary>
	private float audioStepLength = 0.4f;
	
	public float speed = 6.0f;
	public float jumpSprintSpeed = 15.0f;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;
	
	public float normalSpeed = 6;
	public float maxSpeed = 8.5f;
	public float crouchSpeed = 3;
	
	private float pushPower = 2.0f;

	/// <summary>
	/// Time.time of the last hit, cut to whole seconds; Regen waits more than 10 seconds past it.
	/// </summary>
	public int lastHit = 0;
	
	public AudioClip painLittle;
	public AudioClip painBig;
	public AudioClip die;
	/// <summary>
	/// No new pain sound plays before this time; -1 lets the first hit play one.
	/// </summary>
	private float gotHitTimer = -1;
	
	public float airTime = 0;
	
	public GUITexture healthGUI;
	public GUITexture energyGUI;
	public float hitPoints = 100;
	public float maximumHitPoints = 100;
	/// <summary>
	/// Recomputed every LateUpdate as the missing health, maximumHitPoints minus hitPoints.
	/// </summary>
	public float healthLeft = 100;
	
	/// <summary>
	/// PlayStepSounds plays walkSounds when this is "Snow" and walkSoundsIce for any other value.
	/// </summary>
	private String Ground = "Snow";
	
	/// <summary>
	/// Set only by a sprint jump and cleared on landing; while it is set and the player is
	/// airborne, one extra jump is allowed.
	/// </summary>
	private bool Jumped;
	public bool Sprinting = false;
	private bool Crouching = false;
	
	private float playerEnergy = 100;
	private float maxPlayerEnergy = 100;
	
	private bool moveable = true;

	public bool dead = false;
	public bool grounded;
	
	private Vector3 moveDirection = Vector3.zero;
	
	
	void Awake () {
		StartCoroutine(PlayStepSounds ());
	}
	
	void LateUpdate () {
		CharacterController controller = (CharacterController)GetComponent (typeof(CharacterController));
		RaycastHit hit;
		 
		healthLeft = maximumHitPoints - hitPoints;
		
		// Health regenerates only while it is below the maximum.
		if(hitPoints >= maximumHitPoints){}
		
		else {Regen();}
		
		// Each release of Crouch counts one crouch for the achievement stats, but only when a game
		// manager is assigned.
		if (Input.GetButtonUp("Crouch") && !dead && moveable && !Sprinting) {
			if(gameManager)
				GetComponent<AchievementStats>().addScore("Crouches");
		}
		
		
		Debug.DrawLine(transform.position, Vector3.up * 3);
		
		if (Input.GetButton("Crouch") && !dead && moveable && !Sprinting) {
			
			// Crouching on the ground refills energy at 10 per second, twice the standing rate.
			if(grounded && !(playerEnergy >= maxPlayerEnergy)){
				playerEnergy += 1 * Time.deltaTime*10;
				playerEnergy = Mathf.Clamp(playerEnergy,0,maxPlayerEnergy);
			}

			// Speed drops by 1 each frame until it is below crouchSpeed, e.g. 6, 5, 4, 3, 2 with
			// crouchSpeed 3.
			if(!(speed < crouchSpeed)) speed -= 1;
			audioStepLength = 0.6f;
			controller.height = 1.25f;
			Crouching = true;
		}
		
		else if(Physics.Raycast(transform.position, Vector3.up, out hit, 4.0f))
		{
			// A hit within 3.9 units means too little headroom, so the player stays crouched; no
			// hit at all falls through to the instant stand-up below.
			if(!(hit.distance <= 3.9f)) {	
				// Height grows by 8 per second and the transform rises at the same rate, until the
				// height reaches 2.
				if(!(controller.height >= 2) && !dead) {
					Vector3 position = transform.localPosition;
					position.y += 2 * Time.deltaTime*4;
				
					transform.localPosition = position;
					
					controller.height += 4 * Time.deltaTime*2;
					
					if(!(speed > normalSpeed)) speed += 1;
					audioStepLength = 0.4f;
					Crouching = false;
				}
			}
		} 
		
		else if (!dead) {
			// With nothing overhead, the height snaps straight back to 2.
			controller.height = 2;
		
			// Speed climbs by 1 per frame until it is above normalSpeed, e.g. from 2 up to 7 with
			// normalSpeed 6.
			if(!(speed > normalSpeed)) speed += 1; 
			Crouching = false;
		}
		
		// Only idle or walking on the ground refills energy, at 5 per second.
		if(grounded && !Jumped && !Sprinting && !Crouching && !(playerEnergy >= maxPlayerEnergy))
		{
			playerEnergy += 1 * Time.deltaTime*5;
			playerEnergy = Mathf.Clamp(playerEnergy,0,maxPlayerEnergy);
		}
		
		float healthAmount = Mathf.Clamp01(hitPoints/maximumHitPoints);
		float energyAmount = Mathf.Clamp01(playerEnergy/maxPlayerEnergy);
		
		Rect energyInset = energyGUI.pixelInset;
		// A full bar is 244 pixels wide; e.g. 50 energy of 100 gives 122 pixels from the inset's
		// left edge.
		energyInset.xMax = energyInset.xMin + (244 * energyAmount);
		energyGUI.pixelInset = energyInset;
		Rect healthInset = healthGUI.pixelInset;
		healthInset.xMax = healthInset.xMin + (244 * healthAmount);
		healthGUI.pixelInset = healthInset;
	}
	
	void ApplyDamage (float damage) {
		// Damage stops once hitPoints is negative; Die ignores repeat calls while dead is set.
		if(hitPoints < 0) return;
	
		lastHit = (int)Time.time;
	
		hitPoints -= damage;
		
		// A pain sound needs both clips set and the cooldown passed; the next one then waits 2 to
		// 3 clip lengths.
		if(Time.time > gotHitTimer && painBig && painLittle) {
			// The big pain sound plays for damage above 20 or for health under 20 percent, e.g.
			// below 20 of 100.
			if(hitPoints < maximumHitPoints * 0.2f || damage > 20)
			{
				if(painBig)
					AudioSource.PlayClipAtPoint (painBig, transform.position);
				gotHitTimer = Time.time + UnityEngine.Random.Range(painBig.length*2, painBig.length*3);
			}
			else
			{
				if(painLittle)
					AudioSource.PlayClipAtPoint (painLittle, transform.position);
				gotHitTimer = Time.time + UnityEngine.Random.Range(painLittle.length*2, painLittle.length*3);
			}
		}
		 
		if(hitPoints < 1) {	
			StartCoroutine (Die (false));
		}
	}
	
	void Regen () {	
		// Health returns at 1 point per second, only after 10 seconds without a hit.
		if(Time.time-lastHit > 10) {
			hitPoints += 1 * Time.deltaTime;
			hitPoints = Mathf.Clamp(hitPoints,0,maximumHitPoints);
		}
	}
		
	
	// DeathBarrier passes true for a fall out of the level, ApplyDamage false; both deaths go the same way.
	public IEnumerator Die (bool fell) {
		CharacterController controller = (CharacterController)GetComponent (typeof(CharacterController));
	
		// At least one spawn point is needed: Range(0, 0) returns 0, which an empty array cannot
		// index.
		Transform spawnPoint = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];
	
		// The dead flag stops a second call from running the sequence while the first is still in
		// progress.
		if(!dead) {
			dead = true;
		
			StartCoroutine(Camera.main.GetComponent<DamageDisplay>().fadeOut());
			// In a survival game the death ends the run.
			GameManager gm = gameManager ? gameManager.GetComponent<GameManager>() : null;
			if (gm && (gm.gameMode == _gameModes.Survival || gm.gameMode == _gameModes.MultiSurvival))
				gm.StartCoroutine(gm.GameOver());
			yield return new WaitForSeconds(0.1f);
			
			controller.height = 0.1f;
		
			AudioSource.PlayClipAtPoint (die, transform.position);
		
			yield return new WaitForSeconds(2);	
			// dead clears about 2.1 seconds after death, before the move to the spawn point.
			dead = false;
		
			Vector3 position = transform.position;
			position.y = transform.position.y + 2;
			transform.position = position;		
			
			controller.height = 4;
		
			transform.position = spawnPoint.transform.position;
			transform.rotation = spawnPoint.transform.rotation;
		
		
			hitPoints = maximumHitPoints;
			playerEnergy = maxPlayerEnergy;
		}
	}
	
	void FixedUpdate ()
	{
		// Input, ground sensing and jumping apply only on the ground; in the air the previous
		// moveDirection carries on and still gets gravity.
		if (grounded && !dead && moveable) {
			airTime = 0;
			Jumped = false;
		
		
			// Sense ground
		
			RaycastHit groundHit;
			
			// A hit on any other tag leaves Ground unchanged.
			if(Physics.Raycast (transform.position, Vector3.down, out groundHit, 4.0f)) {
				// means snow
				if(groundHit.collider.transform.CompareTag("Untagged")) { Ground = "Snow"; }
				if(groundHit.collider.transform.CompareTag("Concrete")) { Ground = "Concrete"; }
			}
		
			
			// We are grounded, so recalculate movedirection directly from axes
			moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= speed;
		

			// Sprinting needs forward or back input only, the Sprint button, no crouch and no
			// aiming; it drains 8 energy per second.
			if(Input.GetAxis("Vertical") != 0 && Input.GetAxis("Horizontal") == 0 && Input.GetButton("Sprint") && moveable && !Crouching && !PlayerWeapons.GetComponent<PlayerWeapons>().aiming)
			{ 
				playerEnergy -= 1 * Time.deltaTime*8;
				playerEnergy = Mathf.Clamp(playerEnergy,0,maxPlayerEnergy);
			
				// Speed rises by 1 per step to just past maxSpeed, e.g. 6, 7, 8, 9 with maxSpeed
				// 8.5.
				if(!(speed > maxSpeed)) speed += 1;
				audioStepLength = 0.25f;
				Sprinting = true;
			}
			else {
				Sprinting = false;
				audioStepLength = 0.4f;
				
				// Speed drops by 1 per step until it is below normalSpeed, e.g. from 9 down to 5
				// with normalSpeed 6.
				if(!(speed < normalSpeed)) speed -= 1;
			}
			
			if (Input.GetButton ("Jump")) {
				if(Sprinting) {
					// A sprint jump needs more than 19 energy and costs 20; with less, a sprinting
					// player does not jump.
					if(playerEnergy > 19) {
					AudioSource.PlayClipAtPoint (jumpSound, transform.position);
					playerEnergy -= 20;
				
				
					
					moveDirection.y = jumpSprintSpeed;
					Jumped = true;
					}
				}
				else {
				// A normal jump always happens and does not set Jumped; it costs 5 energy only
				// when more than 4 is left.
				moveDirection.y= jumpSpeed;
				
				if(playerEnergy > 4) playerEnergy -= 5;
				}
			}
			
		}
		
		
		else {
			airTime += Time.deltaTime;
			
			// The mid-air jump follows only a sprint jump and costs 20 energy; clearing Jumped
			// limits it to once per flight.
			if (Input.GetButtonDown("Jump") && Jumped && playerEnergy > 19)
			{
				AudioSource.PlayClipAtPoint (jumpSound, transform.position);
				playerEnergy -= 20;
				Jumped = false;
				moveDirection.y = jumpSprintSpeed;
				
				if(gameManager)
					GetComponent<AchievementStats>().addScore("Jumps");	
			}
		}
		
		// Apply gravity
		// Apply gravity manually for more tuning control
		moveDirection.y -= gravity * Time.deltaTime;
		
		CharacterController controller = (CharacterController)GetComponent (typeof(CharacterController));
		CollisionFlags flags = controller.Move(moveDirection * Time.deltaTime);
		
		// The next FixedUpdate and LateUpdate read grounded from this move's collision flags.
		grounded = (flags & CollisionFlags.Below) != 0;
	}
	
	IEnumerator PlayStepSounds () {
		CharacterController controller = (CharacterController)GetComponent (typeof(CharacterController));
		// After each step sound the loop waits audioStepLength; with no sound, it waits one frame.
		while (true) {
			// We are grounded and moving, play a sound based on the step length
			if(Ground == "Snow")
			{
				if(controller.isGrounded && controller.velocity.magnitude > 0.3f) {
					audio.clip = walkSounds[UnityEngine.Random.Range(0, walkSounds.Length)];
					audio.Play ();
					yield return new WaitForSeconds (audioStepLength);
				}
				else {
					yield return null;
				}
			}
			
			else {
				if(controller.isGrounded && controller.velocity.magnitude > 0.3f) {
					audio.clip = walkSoundsIce[UnityEngine.Random.Range (0, walkSoundsIce.Length)];
					audio.Play ();
					yield return new WaitForSeconds (audioStepLength);
				}
				else {
					yield return null;
				}
			}
		}
	}
	 
	void OnControllerColliderHit (ControllerColliderHit hit) {
		Rigidbody body = hit.collider.attachedRigidbody;
		
		// no rigidbody
		if (body == null || body.isKinematic)
			return;
		
		// We dont want to push objects below us
		if (hit.moveDirection.y < -0.3f)
			return;
		
		// The push uses the horizontal move direction times pushPower and replaces the body's
		// whole velocity, setting its vertical part to 0.
		body.velocity = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z) * pushPower;
	}
	
	
}
