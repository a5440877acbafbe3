using System.Collections;
using UnityEngine;

/// <summary>
/// A sturdy ranged enemy: keeps its distance and zaps the player from afar, showing a beam
/// (a LineRenderer on it, if any) for a moment. Its state is also given as aiZapperState.
/// </summary>
[System.Serializable]
public class AiZapper_Attack : AiEnemy
{
    public aiZapperState zapperState = aiZapperState.Seek;
    public LineRenderer zapBeam;
    public float beamTime = 0.15f;

    public AiZapper_Attack()
    {
        hitPoints = 150;
        maximumHitPoints = 150;
        creditReward = 100;
        experienceReward = 100;
        walkSpeed = 2.5f;
        runSpeed = 2.5f;
        attackRange = 12;
        stopDistance = 8;
        attackDamage = 15;
        attackRate = 2;
    }

    public override void Start()
    {
        base.Start();
        if (!zapBeam)
            zapBeam = GetComponent<LineRenderer>();
        if (zapBeam)
            zapBeam.enabled = false;
    }

    protected override void SetState(aiState next)
    {
        base.SetState(next);
        // Both enums name these states alike; the zapper has no Patrol.
        zapperState = (aiZapperState)System.Enum.Parse(typeof(aiZapperState), next.ToString());
    }

    protected override void Attack()
    {
        Hit();
        if (zapBeam)
            StartCoroutine(ShowBeam());
    }

    public virtual IEnumerator ShowBeam()
    {
        zapBeam.SetPosition(0, transform.position);
        zapBeam.SetPosition(1, player.transform.position);
        zapBeam.enabled = true;
        yield return new WaitForSeconds(beamTime);
        if (zapBeam)
            zapBeam.enabled = false;
    }
}
