// Stand-in for the engine: the ease-in-out curve between two keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public sealed class AnimationCurve
    {
        [SerializeField] private float _startTime;
        [SerializeField] private float _startValue;
        [SerializeField] private float _endTime;
        [SerializeField] private float _endValue;

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve
            {
                _startTime = timeStart,
                _startValue = valueStart,
                _endTime = timeEnd,
                _endValue = valueEnd
            };
        }

        /// <summary>
        /// Flat tangents at both keys, so the value follows a smooth step; outside the keys it holds.
        /// </summary>
        public float Evaluate(float time)
        {
            return Mathf.SmoothStep(_startValue, _endValue, (time - _startTime) / (_endTime - _startTime));
        }
    }
}
