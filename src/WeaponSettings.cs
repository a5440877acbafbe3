/*
 * Drives right-button aiming for a weapon and tints and sizes the shared crosshair. Each
 * LateUpdate, while the game isn't paused, holding the right mouse button narrows the main
 * camera's field of view toward zoomDistance. It also halves the Guns walk animation speed,
 * switches to aim inaccuracy and shrinks the crosshair. Releasing the button reverses all of these
 * back toward a field of view of 70. A forward raycast then picks the enemy or default tint, and
 * the clamped guiSize sets a centred pixel inset. Start must run first, because it fetches the
 * crosshair from the object tagged playerWeapons.
 */
using UnityEngine;

[System.Serializable]
public class WeaponSettings : MonoBehaviour
{
    public gunTypes gunType = gunTypes.semiAutomatic;

    //AIMING SETTINGS AND HIP SHOOTING
    public float GunInnacuracyHip;
    public float GunInnacuracyAim;
    public float GunInnacuracy = 0.02f;
    public int zoomDistance = 40;
    public float zoomSpeed = 3f;
    public bool aiming = false;
    //Crosshair
    public Texture2D crosshairTexture;
    public GUITexture crosshair;
    public Color crosshairColour;
    public Color crosshairEnemyColour;
    public float guiSize = 64;
    //aiming gui
    public float speed = 5;
    public float maxguiSize = 64;
    public float minguiSize = 32;

    private string animName;
    private GameObject playerWeapons;
    /// <summary>
    /// Gets the crosshair GUITexture from the object tagged playerWeapons and keeps its starting
    /// colour as the non-enemy tint. The walk clip prefix is read only when a Guns component is
    /// present.
    /// </summary>
    public void Start()
    {
        //get cursor
        playerWeapons = GameObject.FindWithTag("playerWeapons");
        crosshair = ((PlayerWeapons)playerWeapons.GetComponent("PlayerWeapons")).crossHairGUI;
        if (GetComponent("Guns"))
        {
            animName = ((Guns)GetComponent("Guns")).animName;
        }
        crosshairColour = crosshair.color;
    }

    public void LateUpdate()
    {
        if (!Camera.main) return;
        if (Time.timeScale > 0)
        {
            if (Camera.main)
            {
                //AIMING
                if (Input.GetMouseButton(1))
                {
                    // Zooming runs only while the field of view is at least zoomDistance+1. For
                    // example, zoomDistance 40 with zoomSpeed 3 removes 120 degrees per second, so
                    // from 70 it passes below 41 in about a quarter second. Aim state, accuracy
                    // and crosshair shrinking update only during those frames.
                    if (Camera.main.fieldOfView >= zoomDistance + 1)
                    {
                        Camera.main.fieldOfView -= zoomDistance * Time.deltaTime * zoomSpeed;
                        aiming = true;
                        //if have gun

                        if (GetComponent("Guns"))
                        {
                            ((Guns)GetComponent("Guns")).weaponChild.animation[animName + "Walk"].speed = ((Guns)GetComponent("Guns")).animWalkSpeed / 2;

                        }

                        GunInnacuracy = GunInnacuracyAim;//accuracy for aiming

                        if (guiSize > minguiSize)
                        {
                            guiSize -= minguiSize * Time.deltaTime * zoomSpeed;
                        }
                    }
                }
                //HIP FIRING
                else
                {
                    // At zoomSpeed 3 this adds 210 degrees per second and clamps to 70. Because
                    // equality still passes the test, hip values keep being reapplied each frame
                    // at rest.
                    if (Camera.main.fieldOfView <= 70)
                    {
                        Camera.main.fieldOfView += 70 * Time.deltaTime * zoomSpeed;
                        Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, 0, 70);
                        aiming = false;
                        //if have gun
                        if (GetComponent("Guns"))
                        {
                            ((Guns)GetComponent("Guns")).weaponChild.animation[animName + "Walk"].speed = ((Guns)GetComponent("Guns")).animWalkSpeed;
                        }

                        GunInnacuracy = GunInnacuracyHip;//accuracy for normal
                        if (guiSize < maxguiSize)
                        {
                            guiSize += maxguiSize * Time.deltaTime * zoomSpeed;
                        }
                    }
                }
            }
        }

        // The ray starts at the camera but follows this object's forward axis for up to 100 units.
        // A collider tagged Enemy or HeadShot selects the enemy colour, and anything else selects
        // the saved default.
        Vector3 fwd = transform.TransformDirection(Vector3.forward);

        RaycastHit hit;

        if (Physics.Raycast(Camera.main.transform.position, fwd, out hit, 100))
            if (hit.collider.transform.CompareTag("Enemy") || hit.collider.transform.CompareTag("HeadShot"))
                crosshair.color = crosshairEnemyColour;
            else
                crosshair.color = crosshairColour;
        else
            crosshair.color = crosshairColour;

        // Clamping removes overshoot from the per-frame steps. For example, a shrink landing at 30
        // becomes minguiSize 32.
        guiSize = Mathf.Clamp(guiSize, minguiSize, maxguiSize);

        //draw crosshair
        crosshair.texture = crosshairTexture;

        // Negative half-size offsets centre the square on the GUITexture's position, so guiSize 64
        // gives a 64x64 rect starting at -32,-32.
        Rect inset = crosshair.pixelInset;
        inset.width = guiSize;
        inset.height = guiSize;
        inset.x = -guiSize / 2;
        inset.y = -guiSize / 2;
        crosshair.pixelInset = inset;
    }   
}
