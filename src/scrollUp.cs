/*
 * Moves its object upward by amount world units per second, 0.01 by default. Scaling by frame time
 * keeps the speed the same at any frame rate.
 */
using System;
using UnityEngine;

[Serializable]
public class scrollUp : MonoBehaviour
{
    public float amount;

    public scrollUp()
    {
        this.amount = 0.01f;
    }

    public virtual void Update()
    {
        Vector3 position = this.transform.position;
        position.y = this.transform.position.y + this.amount * Time.deltaTime;
        this.transform.position = position;
    }
}
