/*
 * Sells one-time removal of a barrier. When the player is within 2.5 units and the camera faces it
 * within 45 degrees, OnGUI shows the price, and Update charges unlockCost after Interact has been
 * held for half a second. A paid unlock plays a sound, optionally spawns a particle object,
 * destroys the barrier and passes each listed spawn point to the spawner's WaveSpawner through
 * AddSpawnPoint.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UnlockableBarrier : MonoBehaviour {
    public GUISkin Skin;
    public float unlockCost;
    public AudioClip unlockSound;
    public GameObject[] spawnPointUnlocked;
    public GameObject spawner;
    public GameObject particle;
    /// <summary>
    /// Kept untyped; playerCredits is read and written by name at runtime.
    /// </summary>
    private object inventory;
    private GameObject player;
    private float buttonHoldTime;

    public UnlockableBarrier() {
        unlockCost = 1000;
        buttonHoldTime = 0.5f;
    }

    public void Start() {
        if (GameObject.FindWithTag("Player")) {
            player = GameObject.FindWithTag("Player");
            inventory = player.GetComponent("InventorySystem");
        }
    }

    public void OnGUI() {
        GUI.skin = Skin;
        if (player && Vector3.Distance(transform.position, player.transform.position) < 2.5f && Time.timeScale > 0 && Vector3.Angle(transform.position - Camera.main.transform.position, Camera.main.transform.forward) < 45) {
            // Red when credits are below the cost, matching the purchase check.
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(inventory, "playerCredits"), unlockCost))) GUI.color = Color.red; else GUI.color = Color.white;
            GUI.Label(new Rect(Screen.width / 2 - 75, Screen.height / 2 + 70, 140, 20), "Hold [E] Unlock " + unlockCost + "c", new GUIStyle("LabelCenter"));
        }
    }

    public void Update() {
        if (player == null) return;
        if (Vector3.Distance(transform.position, player.transform.position) < 2.5f) {
            // The angle is between the camera-to-barrier direction and the camera's forward
            // vector, so the barrier has to be roughly in view.
            if (Input.GetButton("Interact") && Vector3.Angle(transform.position - Camera.main.transform.position, Camera.main.transform.forward) < 45) {
                buttonHoldTime -= Time.deltaTime;
                // Compares against unlockCost - 1; with the default 1000, a balance of 999.5 would
                // pass, while whole-number credits need at least 1000.
                if (buttonHoldTime < 0 && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(inventory, "playerCredits"), unlockCost - 1)) && Time.timeScale > 0) {
                    RuntimeServices.SetProperty(inventory, "playerCredits", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(inventory, "playerCredits"), unlockCost));
                    Unlock();
                    buttonHoldTime = 0.5f;
                    // Destroy in Unlock takes effect at the end of the frame, so this registration
                    // still runs after it.
                    if (spawnPointUnlocked != null) {
                        for (int i = 0; i < spawnPointUnlocked.Length; i++) UnityRuntimeServices.Invoke(spawner.GetComponent("WaveSpawner"), "AddSpawnPoint", new object[] { spawnPointUnlocked[i] }, typeof(MonoBehaviour));
                    }
                }
            } else {
                buttonHoldTime = 0.5f;
            }
        }
    }

    public void Unlock() {
        AudioSource.PlayClipAtPoint(unlockSound, transform.position);
        if (particle) Object.Instantiate(particle, transform.position, transform.rotation);
        Object.Destroy(gameObject);
    }
}
