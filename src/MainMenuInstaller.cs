using UnityEngine;
using Zenject;

public sealed class MainMenuInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        // Each binding needs exactly one matching component in the scene hierarchy.
        Container.Bind<MainMenuController>()
            .FromComponentInHierarchy()
            .AsSingle();

        Container.Bind<SettingsPanelController>()
            .FromComponentInHierarchy()
            .AsSingle();

        Container.Bind<SceneLoader>()
            .FromComponentInHierarchy()
            .AsSingle();

        Container.Bind<SettingsView>()
            .FromComponentInHierarchy()
            .AsSingle();
    }
}
