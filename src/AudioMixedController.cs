using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Deafens the player after a nearby explosion: the mixer's volume parameter drops to
/// contusionVolume (dB) and comes back to 0 dB over recoveryTime.
/// </summary>
public class AudioMixedController : MonoBehaviour
{
    [SerializeField]
    private AudioMixer mixer;
    [SerializeField]
    private string volumeParameter = "Volume";
    [SerializeField]
    private float contusionVolume = -40f;
    [SerializeField]
    private float recoveryTime = 3f;

    public void OnContusion()
    {
        StopAllCoroutines();
        StartCoroutine(Contusion());
    }

    private IEnumerator Contusion()
    {
        for (float time = 0f; time < recoveryTime; time += Time.deltaTime)
        {
            mixer.SetFloat(volumeParameter, Mathf.Lerp(contusionVolume, 0f, time / recoveryTime));
            yield return null;
        }
        mixer.SetFloat(volumeParameter, 0f);
    }
}
