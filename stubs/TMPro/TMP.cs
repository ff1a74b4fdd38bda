// Stand-in for TextMeshPro (TMPro): text components store their text; TMP_Dropdown keeps options
// and a value that clamps and notifies on change.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";

        public virtual string text { get => m_text; set => m_text = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            [SerializeField] Sprite m_Image;
            public string text { get => m_Text; set => m_Text = value; }
            public Sprite image { get => m_Image; }
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] TMP_Text m_CaptionText;
        [SerializeField] Image m_CaptionImage;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

        public TMP_Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
        public List<OptionData> options { get => m_Options; }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; }
        /// <summary>Setting clamps into the options and notifies unless it is already the value (or there are no options).</summary>
        public int value { get => m_Value; set => SetValue(value); }

        void SetValue(int v, bool sendCallback = true)
        {
            if (v == m_Value || m_Options.Count == 0) return;
            m_Value = Math.Clamp(v, 0, m_Options.Count - 1);
            RefreshShownValue();
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        public void RefreshShownValue()
        {
            var data = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
            if (m_CaptionText != null) m_CaptionText.text = data?.text ?? "";
            if (m_CaptionImage != null) m_CaptionImage.sprite = data?.image;
        }

        public void AddOptions(List<string> options)
        {
            foreach (var o in options) m_Options.Add(new OptionData(o));
            RefreshShownValue();
        }
    }
}
