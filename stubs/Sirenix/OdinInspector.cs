// Stands in for Sirenix Odin Inspector (editor-only inspector attributes and the ValueDropdown list
// types the scripts build; the project itself defines ColorBox, DarkBox, InlineBox, InlineFoldout).
using System;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public string Name;
        public ButtonAttribute() { }
        public ButtonAttribute(string name) { Name = name; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ShowInInspectorAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public class DisableInEditorModeAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public class ListDrawerSettingsAttribute : Attribute
    {
        public bool IsReadOnly;
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ValueDropdownAttribute : Attribute
    {
        public string ValuesGetter;
        public ValueDropdownAttribute(string valuesGetter) { ValuesGetter = valuesGetter; }
    }

    public interface IValueDropdownItem
    {
        string GetText();
        object GetValue();
    }

    public struct ValueDropdownItem<T> : IValueDropdownItem
    {
        public string Text;
        public T Value;
        public ValueDropdownItem(string text, T value) { Text = text; Value = value; }
        public string GetText() => Text;
        public object GetValue() => Value;
        public override string ToString() => Text ?? Value?.ToString() ?? "";
    }

    public class ValueDropdownList<T> : List<ValueDropdownItem<T>>
    {
        public void Add(T value) => Add(new ValueDropdownItem<T>(value?.ToString(), value));
    }
}
