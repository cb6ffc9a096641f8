// Replacement for the injection library: a bound object to set up once the scene is injected.
namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }
}
