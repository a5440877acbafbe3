/*
 * Shows a yellow marker and the rounded distance to the player over the grenade, and blows it up a
 * delay after its first hit. Start caches the player, which OnGUI reads each frame; a collision
 * stops SimpleRotation and starts Detonate.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[Serializable]
public class Grenade : MonoBehaviour
{
    public GUISkin Skin;
    public GameObject explosion;
    public float delayTime = 1f;
    public Texture wayPoint;
    GameObject player;

    public virtual void Start()
    {
        player = GameObject.FindWithTag("Player");
        Physics.IgnoreLayerCollision(2, 11, true);
    }

    public virtual void OnGUI()
    {
        GUI.skin = Skin;
        Camera cam = Camera.main;
        Vector3 screenPoint = cam.WorldToScreenPoint(this.transform.position);
        float distance = Mathf.Round(Vector3.Distance(this.transform.position, player.transform.position));
        if (Time.timeScale > 0 && this.renderer.isVisible)
        {
            GUI.color = Color.yellow;
            // GUI y runs down from the top while screen points run up from the bottom, so y is
            // flipped; subtracting 16 centres the 32-pixel icon.
            GUI.DrawTexture(new Rect(screenPoint.x - 16, Screen.height - screenPoint.y - 16, 32, 32), wayPoint);
            GUI.Label(new Rect(screenPoint.x + 15, Screen.height - screenPoint.y - 16, 32, 32), distance.ToString());
        }
    }

    public virtual void OnCollisionEnter()
    {
        ((Behaviour)this.GetComponent("SimpleRotation")).enabled = false;
        StartCoroutine(Detonate());
    }

    public virtual IEnumerator Detonate()
    {
        yield return new WaitForSeconds(delayTime);
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so the transform is still readable here.
        Instantiate(explosion, this.transform.position, this.transform.rotation);
    }
}
