/*
 * Sells timed turret use for 750 credits. A player within 4 units who holds Interact for half a
 * second, with enough credits, pays and starts turretActivate, which keeps the turret active for
 * 60 seconds and then blocks reuse for 15 more. While active, Update re-picks the nearest
 * Enemy-tagged object each frame, turns turretSpin toward it when a ray reaches it, and starts one
 * Shoot coroutine at a time. Shoot applies damage by message and spawns a bullet whose lifetime
 * grows with target distance. OnGUI shows the purchase or recharging prompt under the same
 * distance test.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Turret : MonoBehaviour {
    public GUISkin Skin;
    public Transform turretSpin;
    public Transform bulletSpawn;
    public AudioClip unlockSound;
    public AudioClip soundShoot;
    /// <summary>
    /// Shoot waits this long both before and after firing, so one shot cycle lasts at least 0.16 s.
    /// </summary>
    private float fireRate;
    private float damp;
    private float damage;
    public Transform bulletPrefab;
    public int savedTime;
    private bool turretActivated;
    private bool cooleddown;
    private bool shootReady;
    private GameObject player;
    private Transform LookAtTarget;
    /// <summary>
    /// Seconds of continuous Interact still needed before a purchase goes through.
    /// </summary>
    private float buttonHoldTime;

    public Turret() {
        fireRate = 0.08f;
        damp = 6f;
        damage = 125;
        cooleddown = true;
        shootReady = true;
        buttonHoldTime = 0.5f;
    }

    public void Start() {
        FindClosestTarget();
        player = GameObject.FindWithTag("Player");
    }

    public void Update() {
        if (player == null || !Camera.main) return;
        // cooleddown is false from activation until 15 s after deactivation, so no purchase can
        // start during that time.
        if (Vector3.Distance(player.transform.position, transform.position) < 4 && !turretActivated && Time.timeScale > 0 && cooleddown) {
            if (Input.GetButton("Interact")) {
                buttonHoldTime -= Time.deltaTime;
                if (buttonHoldTime < 0 && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityRuntimeServices.GetProperty(player.GetComponent("InventorySystem"), "playerCredits"), 750))) {
                    // Credits are read and written by name on the player's InventorySystem
                    // component at runtime.
                    RuntimeServices.SetProperty(player.GetComponent("InventorySystem"), "playerCredits", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(player.GetComponent("InventorySystem"), "playerCredits"), 750));
                    StartCoroutine_Auto(turretActivate());
                    buttonHoldTime = 0.5f;
                }
            } else {
                // Letting go restarts the full half-second, so the hold has to be continuous.
                buttonHoldTime = 0.5f;
            }
        }
        if (!turretActivated) return;
        FindClosestTarget();
        // CanSeeTarget casts only 20 units, so in practice the turret engages within 20 units, not
        // 30.
        if (CanSeeTarget() && LookAtTarget && Vector3.Distance(LookAtTarget.transform.position, transform.position) < 30) {
            Quaternion rotation = turretSpin.transform.rotation;
            rotation.x = 0;
            turretSpin.transform.rotation = rotation;
            rotation = turretSpin.transform.rotation;
            rotation.z = 0;
            turretSpin.transform.rotation = rotation;
            Quaternion targetRotation = Quaternion.LookRotation(LookAtTarget.position - turretSpin.transform.position);
            // The step is Time.deltaTime * damp; at 60 fps that is 6/60 = 0.1, covering a tenth of
            // the remaining angle each frame.
            turretSpin.transform.rotation = Quaternion.Slerp(turretSpin.transform.rotation, targetRotation, Time.deltaTime * damp);
            if (shootReady) {
                // Cleared here and set again only at the end of Shoot, so shots never overlap.
                shootReady = false;
                StartCoroutine_Auto(Shoot());
            }
        }
    }

    public void OnGUI() {
        GUI.skin = Skin;
        if (player == null || !Camera.main) return;
        if (Vector3.Distance(player.transform.position, transform.position) < 4 && !turretActivated && Time.timeScale > 0) {
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(player.GetComponent("InventorySystem"), "playerCredits"), 750))) GUI.color = Color.red; else GUI.color = Color.white;
            if (cooleddown) GUI.Label(new Rect(Screen.width / 2 - 85, Screen.height / 2 + 70, 200, 20), "Hold [E] Activate Turret - 750c", new GUIStyle("LabelCenter")); else GUI.Label(new Rect(Screen.width / 2 - 80, Screen.height / 2 + 70, 200, 20), "Turret Recharging", new GUIStyle("LabelCenter"));
        }
    }

    public System.Collections.IEnumerator turretActivate() {
        if (!turretActivated) {
            cooleddown = false;
            if (unlockSound) AudioSource.PlayClipAtPoint(unlockSound, transform.position);
            turretActivated = true;
            yield return new WaitForSeconds(60);
            turretActivated = false;
            yield return new WaitForSeconds(15);
            cooleddown = true;
        }
    }

    /// <summary>
    /// Compares squared distances, which keeps the same order without square roots; each closer
    /// enemy also becomes LookAtTarget, and with no enemies LookAtTarget keeps its previous value.
    /// </summary>
    public GameObject FindClosestTarget() {
        if (GameObject.FindGameObjectsWithTag("Enemy") == null) return null;
        GameObject[] targets = GameObject.FindGameObjectsWithTag("Enemy");
        GameObject closest = null;
        float closestDistance = float.PositiveInfinity;
        Vector3 position = transform.position;
        for (int i = 0; i < targets.Length; i++) {
            Vector3 difference = targets[i].transform.position - position;
            float distance = difference.sqrMagnitude;
            if (distance < closestDistance) {
                closest = targets[i];
                LookAtTarget = targets[i].transform;
                closestDistance = distance;
            }
        }
        return closest;
    }

    public System.Collections.IEnumerator Shoot() {
        yield return new WaitForSeconds(fireRate);
        if (LookAtTarget == null) { shootReady = true; yield break; }
        // The bullet lifetime is distance divided by 200, so a target 20 units away gives 0.1 s.
        float _lifeTime = Vector3.Distance(LookAtTarget.transform.position, transform.position) / 200;
        Transform _bullet = Object.Instantiate(bulletPrefab, bulletSpawn.transform.position, bulletSpawn.transform.rotation) as Transform;
        audio.PlayOneShot(soundShoot);
        // Damage goes straight to the target or its parents; the bullet carries none, and
        // DontRequireReceiver keeps a missing handler from raising an error.
        LookAtTarget.SendMessageUpwards("ApplyDamage2", damage, SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(fireRate);
        if (_bullet != null) RuntimeServices.SetProperty(_bullet.GetComponent("SimpleBullet"), "lifeTime", _lifeTime);
        shootReady = true;
    }

    public bool CanSeeTarget() {
        if (!LookAtTarget) return false;
        RaycastHit hit;
        Vector3 direction = LookAtTarget.transform.position - bulletSpawn.transform.position;
        if (!Physics.Raycast(bulletSpawn.transform.position, direction, out hit, 20)) return false;
        // Only a hit on the target's own transform counts, so blocking geometry, or any other
        // collider hit first, gives false.
        return hit.transform == LookAtTarget;
    }
}
