using UnityEngine;

/// <summary>
/// Plays sound effects through AudioSources on its own object, one source per clip, so playing a
/// clip again restarts it and StopSFX can find it.
/// </summary>
public class ZAudioMgr : ZSingleton<ZAudioMgr>
{
    public void PlaySFX(AudioClip p_clip)
    {
        PlaySFXVolume(p_clip, 1f);
    }

    public void PlaySFXVolume(AudioClip p_clip, float p_volume)
    {
        AudioSource source = GetSource(p_clip);
        source.volume = p_volume;
        source.Play();
    }

    public void StopSFX(AudioClip p_clip)
    {
        GetSource(p_clip).Stop();
    }

    private AudioSource GetSource(AudioClip p_clip)
    {
        foreach (AudioSource source in GetComponents<AudioSource>())
        {
            if (source.clip == p_clip)
            {
                return source;
            }
        }

        AudioSource newSource = gameObject.AddComponent<AudioSource>();
        newSource.clip = p_clip;
        return newSource;
    }
}
