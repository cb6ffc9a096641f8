/*
 * Registers the main menu's scene components, found in the hierarchy, as single instances. It also
 * creates one SettingsService and passes it the serialized AudioMixer as its constructor argument.
 */
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

public sealed class MainMenuInstaller : MonoInstaller
{
    [SerializeField] private AudioMixer _audioMixer;

    public override void InstallBindings()
    {
        Container.Bind<MainMenuController>()
            .FromComponentInHierarchy()
            .AsSingle();

        Container.Bind<SettingsPanelController>()
            .FromComponentInHierarchy()
            .AsSingle();

        Container.Bind<SceneLoader>()
            .FromComponentInHierarchy()
            .AsSingle();

        // SettingsView and MainMenuController get ISettingsService from the SettingsService
        // binding below.
        Container.Bind<SettingsView>()
            .FromComponentInHierarchy()
            .AsSingle();

        // Bound also as IInitializable, so the saved settings are loaded and applied when the menu
        // starts.
        Container.BindInterfacesAndSelfTo<SettingsService>()
            .AsSingle()
            .WithArguments(_audioMixer);
    }
}
