// Stand-in for the engine: a mixer with exposed parameters, in decibels.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public sealed class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();

        public AudioMixer(params string[] exposedParameters)
        {
            foreach (string parameter in exposedParameters)
                _parameters[parameter] = 0f;
        }

        /// <summary>
        /// False for a name the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            if (!_parameters.ContainsKey(name))
                return false;

            _parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _parameters.TryGetValue(name, out value);
    }
}
