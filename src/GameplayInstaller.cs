/*
 * Registers gameplay services in the Zenject container, one shared instance each. The input
 * reader, scene loader, pause menu and level manager are found among scene components, while the
 * container creates the control scheme, fail service and character registry.
 */
using Zenject;
using UnityEngine;

public sealed class GameplayInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.Bind<IInputReader>()
            .To<KeyboardInputReader>()
            .FromComponentInHierarchy()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<RandomControlScheme>().AsSingle();

        Container.Bind<SceneLoader>()
            .FromComponentInHierarchy()
            .AsSingle();

        Container.Bind<PauseMenuController>()
            .FromComponentInHierarchy()
            .AsSingle();

        Container.Bind<LevelManager>()
            .FromComponentInHierarchy()
            .AsSingle();

        Container.Bind<ILevelFailService>()
            .To<LevelFailService>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<GridCharacterRegistry>().AsSingle();
    }
}
