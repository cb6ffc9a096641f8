/*
 * Plays looping background music and one-shot sound effects through two AudioSources, and keeps
 * its object alive across scene loads. Awake sets up both sources first, so Start can safely begin
 * the background clip. Start skips the clip when another AudioService is already playing that same
 * clip, which stops a second instance from starting the track over. PlayMusic and StopMusic keep
 * the current-clip field in step with what the music source is doing.
 */
using UnityEngine;

public sealed class AudioService : MonoBehaviour, IAudioService
{
    [Header("Music")]
    [SerializeField] private AudioSource _musicSource;
    [SerializeField] private AudioClip _backgroundMusic;

    [Header("SFX")]
    [SerializeField] private AudioSource _sfxSource;

    /// <summary>
    /// Clip last started by PlayMusic, or null after StopMusic; PlayMusic compares against it to
    /// avoid restarting a track.
    /// </summary>
    private AudioClip _currentMusicClip;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        ConfigureMusicSource();
        ConfigureSfxSource();
    }

    private void Start()
    {
        if (_backgroundMusic == null)
        {
            return;
        }

        if (IsBackgroundMusicAlreadyPlaying())
        {
            return;
        }

        PlayMusic(_backgroundMusic);
    }

    public void PlayMusic(AudioClip clip, float fadeDuration = 0.5f)
    {
        if (clip == null)
        {
            Debug.LogWarning("AudioService: Music clip is null.");
            return;
        }

        // Same clip still playing: returning here keeps the track from jumping back to its
        // beginning.
        if (_currentMusicClip == clip && _musicSource.isPlaying)
        {
            return;
        }

        _musicSource.clip = clip;
        _musicSource.Play();

        _currentMusicClip = clip;
    }

    public void StopMusic(float fadeDuration = 0.5f)
    {
        if (!_musicSource.isPlaying)
        {
            return;
        }

        _musicSource.Stop();
        _currentMusicClip = null;
    }

    public void PlaySfx(AudioClip clip)
    {
        if (clip == null)
        {
            Debug.LogWarning("AudioService: SFX clip is null.");
            return;
        }

        // PlayOneShot lets several effects overlap on the one SFX source without replacing its
        // clip.
        _sfxSource.PlayOneShot(clip);
    }

    public void PlaySfx(AudioClip clip, float volume)
    {
        if (clip == null)
        {
            Debug.LogWarning("AudioService: SFX clip is null.");
            return;
        }

        _sfxSource.PlayOneShot(clip, volume);
    }
    private bool IsBackgroundMusicAlreadyPlaying()
    {
        // Looks at every loaded AudioService and returns true only if some other one has a music
        // source that is playing this service's background clip.
        AudioService[] services = FindObjectsByType<AudioService>();

        foreach (AudioService service in services)
        {
            if (service == this)
            {
                continue;
            }

            if (service._musicSource == null)
            {
                continue;
            }

            if (!service._musicSource.isPlaying)
            {
                continue;
            }

            if (service._musicSource.clip != _backgroundMusic)
            {
                continue;
            }
            return true;
        }
        return false;
    }

    private void ConfigureMusicSource()
    {
        _musicSource.playOnAwake = false;
        // Looping keeps the background track repeating without further calls.
        _musicSource.loop = true;
        // A spatial blend of 0 plays the source as 2D, so listener position does not change its
        // volume.
        _musicSource.spatialBlend = 0f;
        _musicSource.volume = 1f;
    }

    private void ConfigureSfxSource()
    {
        _sfxSource.playOnAwake = false;
        _sfxSource.loop = false;
        _sfxSource.spatialBlend = 0f;
        _sfxSource.volume = 1f;
    }
}
