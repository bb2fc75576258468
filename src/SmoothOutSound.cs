/*
 * Gives access to the AudioSource on the same object, looked up with GetComponent on first use and
 * then cached, together with a serialized volumeDownSpeed value.
 */
using UnityEngine;

public class SmoothOutSound : MonoBehaviour
{
    private AudioSource source;
    [SerializeField]
    private float volumeDownSpeed = 1f;

    public AudioSource Source
    {
        get
        {
            if(source == null)
            {
                source = GetComponent<AudioSource>();
            }
            return source;
        }
    }
    
    public void Play()
    {
    }
}
