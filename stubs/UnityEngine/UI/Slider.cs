// Stand-in for the UI package: a slider from 0 to 1.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        [SerializeField] private float _value;

        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        /// <summary>
        /// Setting a new value raises onValueChanged, as moving the handle does.
        /// </summary>
        public float value
        {
            get => _value;
            set
            {
                float clamped = Mathf.Clamp01(value);

                if (clamped == _value)
                    return;

                _value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }

        public void SetValueWithoutNotify(float input) => _value = Mathf.Clamp01(input);
    }
}
