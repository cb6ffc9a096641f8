// Stand-in for the engine: a scene load in progress.
namespace UnityEngine
{
    public sealed class AsyncOperation
    {
        /// <summary>
        /// Stops at 0.9 once loaded, until activation is allowed.
        /// </summary>
        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }
}
