using UnityEngine;

/// <summary>
/// Plays the background music and one-shot sound effects.
/// </summary>
public interface IAudioService
{
    void PlayMusic(AudioClip clip, float fadeDuration = 0.5f);

    void StopMusic(float fadeDuration = 0.5f);

    void PlaySfx(AudioClip clip);

    void PlaySfx(AudioClip clip, float volume);
}
