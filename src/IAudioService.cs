using UnityEngine;

/// <summary>
/// Plays one-shot sound effects.
/// </summary>
public interface IAudioService
{
    void PlaySfx(AudioClip clip);

    void PlaySfx(AudioClip clip, float volume);
}
