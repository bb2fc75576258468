/*
 * Plays a playlist on one AudioSource and moves to another clip when one finishes. WaitForEnd
 * watches playback and, unless a manual switch is running, starts an automatic Switch without the
 * switch sound. Next and Previous run a Switch that plays the switch sound first. switchCoroutine
 * holds that manual switch, so the watcher does not start a second one.
 */
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour
{
    [SerializeField]
    private bool randomOrder = true;
    [SerializeField]
    private AudioClip switchSound;
    [SerializeField]
    private List<AudioClip> playlist;

    [SerializeField]
    private bool isEnabled;

    private AudioSource source;

    private Coroutine switchCoroutine;

    /// <summary>
    /// -1 before any pick, so the first sequential forward pick lands on 0.
    /// </summary>
    private int current = -1;

    void Start()
    {
        if (isEnabled)
        {
            Play();
        }
    }

    private AudioClip Get(bool next)
    {
        // An empty playlist gives null and leaves current unchanged.
        if (playlist.Count == 0)
        {
            return null;
        }

        if (randomOrder)
        {
            // Random picks may repeat the same clip.
            current = Random.Range(0, playlist.Count);
        }
        else
        {
            // Mathf.Repeat wraps both ways: with 3 clips, 2 moves forward to 0 and 0 moves back to
            // 2.
            current = (int)Mathf.Repeat(next ? current + 1 : current - 1, playlist.Count);
        }

        return playlist[current];
    }

    public AudioSource Source
    {
        get
        {
            if (source == null)
            {
                source = GetComponent<AudioSource>();
            }

            return source;
        }
    }

    public void Play()
    {
        // Also stops any running Switch and drops its handle, so WaitForEnd advances again; Next and
        // Previous then start a new one.
        StopAllCoroutines();
        switchCoroutine = null;
        StartCoroutine(WaitForEnd());
        // An assigned clip is kept, so Play after Stop restarts the same clip. With an empty
        // playlist nothing plays and WaitForEnd keeps waiting.
        if (Source.clip == null)
        {
            Source.clip = Get(true);
        }

        Source.Play();
    }

    public void Next()
    {
        Play();
        if (switchCoroutine != null)
        {
            StopCoroutine(switchCoroutine);
            switchCoroutine = null;
        }

        switchCoroutine = StartCoroutine(Switch(true, true));
    }

    public void Stop()
    {
        StopAllCoroutines();
        Source.Stop();
    }

    public void Pause()
    {
        StopAllCoroutines();
        Source.Pause();
    }

    public void Previous()
    {
        Play();
        if (switchCoroutine != null)
        {
            StopCoroutine(switchCoroutine);
            switchCoroutine = null;
        }

        switchCoroutine = StartCoroutine(Switch(false, true));
    }

    private IEnumerator WaitForEnd()
    {
        while (true)
        {
            // Waits for playback to begin first, so a clip that has not started yet is not taken
            // for one that has ended.
            while (!Source.isPlaying)
            {
                yield return null;
            }

            while (Source.isPlaying)
            {
                yield return null;
            }

            if (switchCoroutine == null)
            {
                // Waits for the automatic switch to finish before watching the new clip.
                yield return StartCoroutine(Switch(true, false));
            }
        }
    }

    private IEnumerator Switch(bool next, bool playSwitchSound)
    {
        if (switchSound != null && playSwitchSound)
        {
            // Replaces the current clip; the next clip is picked only after the switch sound ends.
            Source.clip = switchSound;
            Source.Play();
            while (!Source.isPlaying)
            {
                yield return null;
            }

            while (Source.isPlaying)
            {
                yield return null;
            }
        }

        var clip = Get(next);

        Source.Stop();
        Source.clip = clip;
        Source.Play();
        // Cleared here when the switch ends normally; Play clears it when the switch is stopped
        // early.
        switchCoroutine = null;
    }
}
