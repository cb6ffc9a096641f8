// Stand-in for the text package: a dropdown of text options.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_Dropdown : Behaviour
    {
        [SerializeField] private int _value;

        public List<OptionData> options { get; } = new List<OptionData>();

        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        /// <summary>
        /// Choosing another option raises onValueChanged.
        /// </summary>
        public int value
        {
            get => _value;
            set
            {
                // With no options this clamps to -1 and still fires the event, while the package
                // returns early when there are no options and compares the raw value before
                // clamping.
                int clamped = Mathf.Clamp(value, 0, options.Count - 1);

                if (clamped == _value)
                    return;

                _value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }

        public void SetValueWithoutNotify(int input) => _value = Mathf.Clamp(input, 0, options.Count - 1);

        public void ClearOptions()
        {
            options.Clear();
            _value = 0;
        }

        public void AddOptions(List<string> options) => this.options.AddRange(options.Select(text => new OptionData(text)));

        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }
    }
}
