/*
 * Plays random ambient sounds while colliders are inside this object's trigger. Entering starts
 * one coroutine. The coroutine waits a random time between minDelay and maxDelay seconds, plays
 * one randomly chosen child AudioSource, and then repeats. Leaving the trigger stops the
 * coroutine. Any collider counts, so when two colliders overlap the trigger, the first one to
 * leave stops the sounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnviromentSound : MonoBehaviour
{
    private AudioSource[] sources;
    private Coroutine updateSound;

    [SerializeField]
    private float minDelay = 2f,
        maxDelay = 10f;

    private void Start()
    {
        sources = GetComponentsInChildren<AudioSource>();
    }

    public void OnTriggerEnter(Collider other)
    {
        // A second enter while the loop is running does not start a second loop.
        if(updateSound != null)
        {
            return;
        }
        updateSound = StartCoroutine(UpdateSound());
    }

    public void OnTriggerExit(Collider other)
    {
        if(updateSound != null)
        {
            StopCoroutine(updateSound);
            updateSound = null;
        }
    }

    private AudioSource GetRandomSound()
    {
        if(sources == null || sources.Length == 0)
        {
            return null;
        }

        // The int overload of Random.Range excludes its upper bound, so the index is always valid.
        return sources[Random.Range(0, sources.Length)];
    }

    private IEnumerator UpdateSound()
    {
        while(true)
        {
            yield return new WaitForSeconds(Random.Range(minDelay, maxDelay));
            var source = GetRandomSound();
            if(source != null)
            {
                source.Play();
            }
        }
    }
}
