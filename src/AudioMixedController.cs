using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The player's hearing: a near explosion muffles the mix and rings in the ears for a while.
/// </summary>
public class AudioMixedController : MonoBehaviour
{
    [SerializeField]
    private AudioMixerSnapshot normal;
    [SerializeField]
    private AudioMixerSnapshot contusion;
    [SerializeField]
    private AudioSource ringing;
    [SerializeField]
    private float contusionTime = 3f;

    public void OnContusion()
    {
        contusion.TransitionTo(0.1f);
        ringing.Play();
        CancelInvoke("Recover");
        Invoke("Recover", contusionTime);
    }

    private void Recover()
    {
        normal.TransitionTo(1f);
    }
}
