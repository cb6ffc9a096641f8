/*
 * Binds the scene's AudioService component as one shared instance under its interfaces and its own
 * type.
 */
using UnityEngine;
using Zenject;

public sealed class AudioInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<AudioService>()
            .FromComponentInHierarchy()
            .AsSingle();
    }
}
