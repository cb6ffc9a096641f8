// The start: what the engine reads from scene and prefab files, made in code: objects, their
// components and their serialized fields.
using System;
using System.Reflection;
using UnityEngine;

public static class SceneBuilder
{
    public static GameObject Child(Transform parent, string name, Vector3 localPosition, params Type[] components)
    {
        GameObject child = new GameObject(name, components);
        child.transform.SetParent(parent, false);
        child.transform.localPosition = localPosition;
        return child;
    }

    public static T Add<T>(GameObject target, params (string field, object value)[] fields) where T : Component
    {
        return Set(target.AddComponent<T>(), fields);
    }

    /// <summary>
    /// Sets serialized fields by name, private ones too, as the engine does when it loads an object.
    /// </summary>
    public static T Set<T>(T target, params (string field, object value)[] fields)
    {
        foreach ((string field, object value) in fields)
        {
            FieldInfo info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?? throw new MissingFieldException(target.GetType().Name, field);

            info.SetValue(target, value);
        }

        return target;
    }

    /// <summary>
    /// Each scene has its own AudioService, with a music and an SFX source.
    /// </summary>
    public static void AddAudioService(HostAssets assets)
    {
        GameObject audio = new GameObject("Audio", typeof(AudioSource), typeof(AudioSource));
        AudioSource[] sources = audio.GetComponentsInChildren<AudioSource>();

        Add<AudioService>(audio, ("_musicSource", sources[0]), ("_backgroundMusic", assets.Music), ("_sfxSource", sources[1]));
    }
}
