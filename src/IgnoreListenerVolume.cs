/*
 * Makes the attached AudioSource play at its own volume regardless of the listener's global volume
 * setting.
 */
using UnityEngine;

public class IgnoreListenerVolume : MonoBehaviour
{

    void Start()
    {
        GetComponent<AudioSource>().ignoreListenerVolume = true;
    }

    public virtual void Main()
    {
    }

}
