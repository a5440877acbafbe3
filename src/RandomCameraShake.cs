/*
 * Shakes the main camera once, after a random delay, while playing a sound. Start launches a
 * coroutine that waits and then starts CameraShake. CameraShake swings the raw y component of the
 * camera's local rotation quaternion along a sine wave and shrinks the amplitude after each full
 * cycle. Once the set number of cycles is done, it writes y back to zero.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RandomCameraShake : MonoBehaviour
{
    public float startingShakeDistance = 0.003f;
    public float decreasePercentage = 0.5f;
    public float shakeSpeed = 35;
    public int numberOfShakes = 1;
    public AudioClip sound;

    public void Start() 
    {
        StartCoroutine(startShake());
    }

    public IEnumerator startShake()
    {
        // The int overload of Random.Range excludes its maximum, so the wait is a whole number of
        // seconds from 1 to 21.
        yield return new WaitForSeconds(Random.Range(1, 22));
        StartCoroutine(CameraShake());
    }

    public IEnumerator CameraShake()
    {
        Camera cam = Camera.main;
        float hitTime = Time.time;
        float originalPosition = 0;
        int shake = numberOfShakes;
        float shakeDistance = startingShakeDistance;
        audio.PlayOneShot(sound);

        // With numberOfShakes set to 0, the loop is skipped and only the sound plays.
        while(shake != 0)
        {
            float timer = (Time.time - hitTime) * shakeSpeed;
            
            Quaternion rotation = cam.transform.localRotation;
            rotation.y = originalPosition + Mathf.Sin(timer) * shakeDistance;
            cam.transform.localRotation = rotation;

            // One full sine cycle has ended. With shakeSpeed 35 that takes about 0.18 s, and a
            // decreasePercentage of 0.5 turns a distance of 0.003 into 0.0015 for the next cycle.
            if(timer > Mathf.PI * 2)
            {
               hitTime = Time.time;
               shakeDistance *= decreasePercentage;
               shake--;
            }
            yield return null;
        }

        Quaternion finalRotation = Camera.main.transform.localRotation;
        finalRotation.y = originalPosition;
        Camera.main.transform.localRotation = finalRotation;
    }
}
