// Stands in for UnityEngine.UI.Dropdown: options, the selected value with its event, and the caption Text showing the selected option.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged { get; } = new DropdownEvent();

        List<OptionData> m_Options = new List<OptionData>();
        Text m_CaptionText;
        int m_Value;

        public List<OptionData> options => m_Options;

        /// <summary>The Text showing the selected option; when none is assigned, a child "Label" with a Text is used (made if missing).</summary>
        public Text captionText
        {
            get
            {
                if (m_CaptionText == null)
                {
                    var label = transform.Find("Label");
                    if (label == null)
                    {
                        label = new GameObject("Label", typeof(RectTransform)).transform;
                        label.SetParent(transform, false);
                    }
                    m_CaptionText = label.GetComponent<Text>() ?? label.gameObject.AddComponent<Text>();
                    m_CaptionText.text = ShownText();
                }
                return m_CaptionText;
            }
        }

        // Setting a new value (clamped to the options) refreshes the caption and raises onValueChanged.
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        string ShownText() => m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text ?? "" : "";

        public void RefreshShownValue() => captionText.text = ShownText();

        public void AddOptions(List<string> options)
        {
            foreach (var s in options) m_Options.Add(new OptionData(s));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }
    }
}
