using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects on its AudioSource. A clip is not started again while it still sounds.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;
    Dictionary<AudioClip, float> startTimes = new Dictionary<AudioClip, float>();

    private void Awake()
    {
        Instance = this;
    }

    public void PlaySFXOnce(AudioClip clip)
    {
        float startTime;
        if (startTimes.TryGetValue(clip, out startTime) && Time.time - startTime < clip.length)
        {
            return;
        }
        startTimes[clip] = Time.time;
        GetComponent<AudioSource>().PlayOneShot(clip);
    }

    public void PlaySFXOnce(AudioClip[] clips)
    {
        PlaySFXOnce(clips[Random.Range(0, clips.Length)]);
    }
}
