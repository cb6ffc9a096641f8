// Stand-in for the engine: plays clips. There is no sound device here: each sound is printed.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public bool playOnAwake { get; set; } = true;
        [field: SerializeField] public float spatialBlend { get; set; }

        /// <summary>
        /// The source plays its clip until stopped.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            EngineLoop.Print($"music: {clip.name}{(loop ? " (looping)" : "")}");
        }

        public void Stop()
        {
            isPlaying = false;
            EngineLoop.Print($"music stopped: {clip.name}");
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            EngineLoop.Print($"sound: {clip.name}{(volumeScale != 1f ? $" at volume {volumeScale}" : "")}");
        }
    }
}
