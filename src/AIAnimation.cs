/*
 * Sets up a character's animation clips once at start and then picks a looping movement clip from
 * the speed it is given. One-shot actions sit on layer 3, aiming on layer 2 and movement on layer
 * 1. Unity lets higher layers override lower ones, so a shot or hit plays over walking.
 */
using System;
using UnityEngine;
[Serializable]
public class AIAnimation : MonoBehaviour
{
    /// <summary>
    /// Speeds at or below this value count as standing still in SetSpeed.
    /// </summary>
    private float minimumWalkSpeed;
    public bool secondWalkAnimation;
    public float animWalkSpeed;
    public float animRunSpeed;
    public string animationWalk;

    public AIAnimation()
    {
        this.minimumWalkSpeed = 0.5f;
        this.animWalkSpeed = 1;
        this.animRunSpeed = 1;
    }

    public virtual void Start()
    {
        if (this.secondWalkAnimation)
        {
            // Range(0, 100) returns 0 to 99, so values 51 to 99 pick "Walk" (49%) and 0 to 50 pick
            // "Walk2" (51%). With the flag off, animationWalk keeps its inspector value.
            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                this.animationWalk = "Walk";
            }
            else
            {
                this.animationWalk = "Walk2";
            }
        }
        // Every clip loops by default; the blocks below switch the one-shot actions to Once.
        this.animation.wrapMode = WrapMode.Loop;
        // Each block checks that the clip exists first, so a model lacking a clip is skipped
        // rather than configured.
        if (this.animation["Shoot"])
        {
            this.animation["Shoot"].layer = 3;
            this.animation["Shoot"].wrapMode = WrapMode.Once;
        }
        if (this.animation["Attack"])
        {
            this.animation["Attack"].layer = 3;
            this.animation["Attack"].wrapMode = WrapMode.Once;
        }
        if (this.animation["Take Damage"])
        {
            this.animation["Take Damage"].layer = 3;
            this.animation["Take Damage"].wrapMode = WrapMode.Once;
        }
        if (this.animation["Take Damage2"])
        {
            this.animation["Take Damage2"].layer = 3;
            this.animation["Take Damage2"].wrapMode = WrapMode.Once;
        }
        // Strafe clips play at 1.5× speed on the movement layer, next to run, walk and idle.
        if (this.animation["Strafe"])
        {
            this.animation["Strafe"].speed = 1.5f;
            this.animation["Strafe"].layer = 1;
        }
        if (this.animation["StrafeL"])
        {
            this.animation["StrafeL"].speed = 1.5f;
            this.animation["StrafeL"].layer = 1;
        }
        if (this.animation["Aim"])
        {
            this.animation["Aim"].layer = 2;
        }
        if (this.animation["Run"])
        {
            this.animation["Run"].speed = this.animRunSpeed;
            this.animation["Run"].layer = 1;
        }
        // The walk clip is looked up by the name chosen above, so its speed and layer follow
        // whichever variant was picked.
        if (this.animation[this.animationWalk])
        {
            this.animation[this.animationWalk].speed = this.animWalkSpeed;
            this.animation[this.animationWalk].layer = 1;
        }
        if (this.animation["Idle"])
        {
            this.animation["Idle"].layer = 1;
        }
    }

    public virtual void SetSpeed(float speed)
    {
        // For example, speed 7 cross-fades to Run if that clip exists and otherwise changes
        // nothing. Speed 3 picks the walk clip, and speed 0.5 or below picks Idle.
        if (speed > 5)
        {
            if (this.animation["Run"])
            {
                this.animation.CrossFade("Run");
            }
        }
        else if (speed > this.minimumWalkSpeed)
        {
            this.animation.CrossFade(this.animationWalk);
        }
        else
        {
            this.animation.CrossFade("Idle");
        }
    }
}
