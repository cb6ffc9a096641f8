// Stand-in for the engine: the running player.
namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Ends the player loop at the end of the frame.
        /// </summary>
        public static void Quit() => EngineLoop.RequestQuit();
    }
}
