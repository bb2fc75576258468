using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the clips of its key table. Every sound gets a source of its own, 2D under this object or
/// 3D under a target, removed when the clip has played.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    [Serializable]
    public class Sound
    {
        public string key;
        public AudioClip clip;
    }

    [SerializeField]
    private List<Sound> sounds = new List<Sound>();

    private List<AudioSource> sources = new List<AudioSource>();
    private bool mute;

    private void Awake()
    {
        // Set here so the protected instance field is valid before anyone asks for Instance.
        instance = this;
    }

    public void PlaySound(string clipName)
    {
        PlaySound(GetClip(clipName));
    }

    public void PlaySound(AudioClip clip)
    {
        Play(transform, clip, 0.0f);
    }

    public void PlaySound(Transform target, string clipName)
    {
        PlaySound(target, GetClip(clipName));
    }

    public void PlaySound(Transform target, string clipName, out AudioSource source)
    {
        source = Play(target, GetClip(clipName), 1.0f);
    }

    public void PlaySound(Transform target, AudioClip clip)
    {
        Play(target, clip, 1.0f);
    }

    /// <summary>
    /// Takes a key of the table or a clip name.
    /// </summary>
    public bool isPlaying(string clipName)
    {
        string name = GetClipName(clipName) ?? clipName;
        sources.RemoveAll(x => x == null);
        return sources.Exists(x => x.isPlaying && x.clip.name == name);
    }

    public string GetClipName(string key)
    {
        AudioClip clip = GetClip(key);
        return clip == null ? null : clip.name;
    }

    public void MuteSound(bool mute)
    {
        this.mute = mute;
        sources.RemoveAll(x => x == null);
        foreach (AudioSource source in sources)
        {
            source.mute = mute;
        }
    }

    private AudioClip GetClip(string key)
    {
        Sound sound = sounds.Find(x => x.key == key);
        return sound == null ? null : sound.clip;
    }

    private AudioSource Play(Transform target, AudioClip clip, float spatialBlend)
    {
        if (clip == null)
        {
            return null;
        }

        GameObject go = new GameObject("Sound " + clip.name);
        go.transform.SetParent(target, false);
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.spatialBlend = spatialBlend;
        source.mute = mute;
        source.Play();
        Destroy(go, clip.length);
        sources.Add(source);
        return source;
    }
}
