using System.Collections;
using UnityEngine;

/// <summary>
/// The body shared by the survival enemies (AiSlicer, AiDasher, AiZapper_Attack): they seek the
/// player on the ground, face it, hurt it with ApplyDamage when in reach, take damage and die.
/// The subclasses set their numbers and may change the attack. The spawner (WaveSpawner) sets hitPoints
/// (and sprintChance, maximumHitPoints) right after cloning, before Start runs.
/// </summary>
[System.Serializable]
public class AiEnemy : MonoBehaviour
{
    public float hitPoints = 100;
    public float maximumHitPoints = 100;
    // Paid into the player's InventorySystem on death; a lethal headshot adds its reward to it.
    public float creditReward = 50;
    // Added to the player's AchievementStats.Experiance on death.
    public float experienceReward = 50;
    // Set by Headshot when a headshot was lethal, with the gun's headShotForce.
    public bool headshotted;
    public float headShotForce;
    // Chance in percent, rolled once at Start, that the enemy runs instead of walking.
    public float sprintChance;
    public float walkSpeed = 3;
    public float runSpeed = 6.5f;
    public float rotationSpeed = 6;
    public float gravity = 20;
    // Attacks while the player is within attackRange; keeps closing in down to stopDistance.
    public float attackRange = 2;
    public float stopDistance = 1.3f;
    public float attackDamage = 10;
    // Seconds between attacks.
    public float attackRate = 1;
    public AudioClip attackSound;
    public AudioClip deathSound;
    // Left behind on death (a ragdoll or gibs); pushed by headShotForce after a lethal headshot.
    public GameObject deathEffect;
    public aiState state = aiState.Seek;

    protected GameObject player;
    protected CharacterController controller;
    protected AIAnimation aiAnimation;
    protected bool running;
    protected bool dead;
    // While true (an attack that moves, like the dasher's lunge) Update leaves the body alone.
    protected bool busy;
    protected float nextAttackTime;
    protected float fallSpeed;
    protected float nextWanderTime;
    protected Vector3 wanderDirection;

    public virtual void Start()
    {
        player = GameObject.FindWithTag("Player");
        controller = GetComponent<CharacterController>();
        aiAnimation = GetComponent<AIAnimation>();
        if (maximumHitPoints < hitPoints)
            maximumHitPoints = hitPoints;
        running = Random.Range(0f, 100f) < sprintChance;
    }

    public virtual void Update()
    {
        if (dead || busy)
            return;
        if (!player)
            player = GameObject.FindWithTag("Player");
        if (!PlayerAlive())
        {
            // Nobody left to hunt: wander, turning to a new heading every 3 seconds.
            SetState(aiState.RandomMovement);
            if (Time.time > nextWanderTime)
            {
                wanderDirection = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
                nextWanderTime = Time.time + 3;
            }
            Face(wanderDirection);
            MoveTowards(wanderDirection, walkSpeed * 0.5f);
            return;
        }
        Vector3 toPlayer = player.transform.position - transform.position;
        float distance = toPlayer.magnitude;
        SetState(distance <= attackRange ? aiState.Attack : aiState.Seek);
        Face(toPlayer);
        if (distance > stopDistance)
            MoveTowards(toPlayer, running ? runSpeed : walkSpeed);
        else
            MoveTowards(Vector3.zero, 0);
        if (state == aiState.Attack && Time.time >= nextAttackTime)
        {
            nextAttackTime = Time.time + attackRate;
            Attack();
        }
    }

    protected virtual void SetState(aiState next)
    {
        state = next;
    }

    /// <summary>
    /// The attack, at attackRate while the player is within attackRange. Plain: one hit.
    /// </summary>
    protected virtual void Attack()
    {
        Hit();
    }

    /// <summary>
    /// Hurts the player: attack animation and sound, then the player's ApplyDamage.
    /// </summary>
    protected virtual void Hit()
    {
        if (animation && animation["Attack"] != null)
            animation.CrossFade("Attack");
        if (attackSound)
            AudioSource.PlayClipAtPoint(attackSound, transform.position);
        player.SendMessage("ApplyDamage", attackDamage, SendMessageOptions.DontRequireReceiver);
    }

    protected bool PlayerAlive()
    {
        if (!player)
            return false;
        Player p = player.GetComponent<Player>();
        return p == null || !p.dead;
    }

    /// <summary>
    /// Turns toward the direction on the ground (about the up axis only).
    /// </summary>
    protected void Face(Vector3 direction)
    {
        direction.y = 0;
        if (direction.sqrMagnitude < 0.0001f)
            return;
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Moves along the ground at moveSpeed (0 stands), falling under gravity with a
    /// CharacterController, and gives the speed to the AIAnimation.
    /// </summary>
    protected void MoveTowards(Vector3 direction, float moveSpeed)
    {
        direction.y = 0;
        Vector3 move = direction.sqrMagnitude > 0.0001f ? direction.normalized * moveSpeed : Vector3.zero;
        if (controller)
        {
            if (controller.isGrounded)
                fallSpeed = 0;
            fallSpeed += gravity * Time.deltaTime;
            move.y = -fallSpeed;
            controller.Move(move * Time.deltaTime);
        }
        else
            transform.position += move * Time.deltaTime;
        if (aiAnimation)
            aiAnimation.SetSpeed(move.sqrMagnitude > 0 ? moveSpeed : 0);
    }

    // The player's gun (body shots and lethal headshots through Headshot) and melee.
    public virtual void ApplyDamage(float damage)
    {
        TakeDamage(damage, "Player");
    }

    // The turret and explosions.
    public virtual void ApplyDamage2(float damage)
    {
        TakeDamage(damage, "Other");
    }

    // The player's gun sends it with each hit: a wandering enemy turns on the player.
    public virtual void Alert()
    {
        if (!dead && state == aiState.RandomMovement && PlayerAlive())
            SetState(aiState.Seek);
    }

    protected virtual void TakeDamage(float damage, string killer)
    {
        if (dead)
            return;
        hitPoints -= damage;
        if (hitPoints <= 0)
            Die(killer);
    }

    /// <summary>
    /// Once: pays the credits and experience, reports the kill, leaves the death effect and is
    /// destroyed. Headshot has already counted a lethal headshot (addScore("Headshots")).
    /// </summary>
    protected virtual void Die(string killer)
    {
        dead = true;
        SetState(aiState.Die);
        if (player)
        {
            InventorySystem inventory = player.GetComponent<InventorySystem>();
            if (inventory)
                inventory.playerCredits += creditReward;
            AchievementStats stats = player.GetComponent<AchievementStats>();
            if (stats)
            {
                stats.Experiance += experienceReward;
                stats.addKill(killer);
            }
        }
        if (deathSound)
            AudioSource.PlayClipAtPoint(deathSound, transform.position);
        if (deathEffect)
        {
            GameObject remains = (GameObject)Instantiate(deathEffect, transform.position, transform.rotation);
            if (headshotted && remains.rigidbody)
                remains.rigidbody.AddForceAtPosition(-transform.forward * headShotForce, transform.position + Vector3.up);
        }
        Destroy(gameObject);
    }
}
