// The start: the assets both scenes share. Sounds and materials are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Creates one set of placeholder audio clips, key materials and an audio mixer that both scenes
/// read, plus the level prefabs built from them.
/// </summary>
public sealed class HostAssets
{
    public HostAssets()
    {
        // Property initializers run before this body, so the clips and materials
        // LevelPrefabs.Build reads from this instance already exist.
        Levels = LevelPrefabs.Build(this);
    }

    public AudioClip Music { get; } = Clip("Theme");
    public List<AudioClip> Footsteps { get; } = new List<AudioClip> { Clip("Footstep 1"), Clip("Footstep 2") };
    public AudioClip Death { get; } = Clip("Death");
    public AudioClip DoorOpen { get; } = Clip("Door open");
    public AudioClip DoorClose { get; } = Clip("Door close");
    public AudioClip ButtonPress { get; } = Clip("Button press");
    public AudioClip ButtonRelease { get; } = Clip("Button release");
    public AudioClip Portal { get; } = Clip("Portal");
    public AudioClip Potion { get; } = Clip("Potion");

    public Material BlueKey { get; } = new Material { name = "Blue" };
    public Material RedKey { get; } = new Material { name = "Red" };
    public Material VioletKey { get; } = new Material { name = "Violet" };

    /// <summary>
    /// Its three parameter names are the ones MenuScene reads back when printing.
    /// </summary>
    public AudioMixer Mixer { get; } = new AudioMixer("MasterVolume", "MusicVolume", "SFXVolume") { name = "Mixer" };

    public List<GameObject> Levels { get; }

    private static AudioClip Clip(string name) => new AudioClip { name = name };
}
