using System;
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
    public void PlaySound(string clipName)
    {
        throw new NotImplementedException();
    }

    public void PlaySound(AudioClip clip)
    {
        throw new NotImplementedException();
    }

    public void PlaySound(Transform target, string clipName)
    {
        throw new NotImplementedException();
    }

    public void PlaySound(Transform target, string clipName, out AudioSource source)
    {
        throw new NotImplementedException();
    }

    public void PlaySound(Transform target, AudioClip clip)
    {
        throw new NotImplementedException();
    }

    public bool isPlaying(string clipName)
    {
        throw new NotImplementedException();
    }

    public string GetClipName(string key)
    {
        throw new NotImplementedException();
    }

    public void MuteSound(bool mute)
    {
        throw new NotImplementedException();
    }
}
