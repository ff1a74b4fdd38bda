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
        [SerializeField] protected float m_fontSize = 36;
        [SerializeField] protected bool m_enableAutoSizing;

        public virtual string text { get => m_text; set => m_text = value; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public bool enableAutoSizing { get => m_enableAutoSizing; set => m_enableAutoSizing = value; }
        public void SetText(string sourceText) => text = sourceText;
        public void SetText(string sourceText, float arg0) => text = sourceText.Replace("{0}", arg0.ToString());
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
            public Sprite image { get => m_Image; set => m_Image = value; }
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public OptionData(Sprite image) { m_Image = image; }
            public OptionData(string text, Sprite image) { m_Text = text; m_Image = image; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] TMP_Text m_CaptionText;
        [SerializeField] Image m_CaptionImage;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

        public TMP_Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
        public Image captionImage { get => m_CaptionImage; set { m_CaptionImage = value; RefreshShownValue(); } }
        public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        /// <summary>Setting clamps into the options and notifies unless it is already the value (or there are no options).</summary>
        public int value { get => m_Value; set => SetValue(value); }
        public void SetValueWithoutNotify(int input) => SetValue(input, false);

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

        public void AddOptions(List<OptionData> options) { m_Options.AddRange(options); RefreshShownValue(); }
        public void AddOptions(List<string> options)
        {
            foreach (var o in options) m_Options.Add(new OptionData(o));
            RefreshShownValue();
        }
        public void AddOptions(List<Sprite> options)
        {
            foreach (var o in options) m_Options.Add(new OptionData(o));
            RefreshShownValue();
        }
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }
        public void Show() { }
        public void Hide() { }
    }
}
