using UnityEngine;

/// <summary>
/// The common melee enemy: walks up and slashes; the spawner's sprintChance (rising each wave)
/// makes some of them run.
/// </summary>
[System.Serializable]
public class AiSlicer : AiEnemy
{
    public AiSlicer()
    {
        hitPoints = 111;
        maximumHitPoints = 111;
        creditReward = 60;
        experienceReward = 50;
        walkSpeed = 3;
        runSpeed = 6.5f;
        attackRange = 2;
        stopDistance = 1.3f;
        attackDamage = 10;
        attackRate = 1;
    }
}
