/*
 * A lunging enemy built on AiEnemy. The base Update calls Attack at attackRate once the player is
 * within attackRange, and Attack starts Lunge. Lunge sets busy so that Update leaves the body
 * alone. It then dashes toward the player at dashSpeed until dashTime ends or it is within reach,
 * bites once with Hit if still in reach, and clears busy.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A fast, frail enemy: always runs, and from dashRange lunges at the player, biting if the
/// lunge brings it within reach.
/// </summary>
[System.Serializable]
public class AiDasher : AiEnemy
{
    public float dashSpeed = 16;
    public float dashTime = 0.3f;
    public float reach = 2;

    public AiDasher()
    {
        hitPoints = 65;
        maximumHitPoints = 65;
        creditReward = 40;
        experienceReward = 35;
        walkSpeed = 7;
        runSpeed = 7;
        // A full dash covers at most 16 × 0.3 = 4.8 units, so from the edge of this range (5
        // units) it can end within reach 2.
        attackRange = 5;
        stopDistance = 1.3f;
        attackDamage = 8;
        attackRate = 1.5f;
    }

    protected override void Attack()
    {
        StartCoroutine(Lunge());
    }

    public virtual IEnumerator Lunge()
    {
        busy = true;
        float end = Time.time + dashTime;
        while (Time.time < end && !dead && PlayerAlive())
        {
            Vector3 toPlayer = player.transform.position - transform.position;
            if (toPlayer.magnitude <= reach)
                break;
            Face(toPlayer);
            MoveTowards(toPlayer, dashSpeed);
            yield return null;
        }
        // The lunge can end by timeout, by the dasher dying or by the player dying, so distance
        // and life are checked again before the bite.
        if (!dead && PlayerAlive() && Vector3.Distance(player.transform.position, transform.position) <= reach)
            Hit();
        busy = false;
    }
}
