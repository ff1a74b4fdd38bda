// Stands in for UnityEngine.ScriptableObject, TextAsset and the art assets (Sprite, Texture, Texture2D,
// Material, AudioClip, Mesh). Art is a blank placeholder: only names and the values the scripts read.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        // every live ScriptableObject, for Resources.FindObjectsOfTypeAll
        internal static readonly List<ScriptableObject> all = new List<ScriptableObject>();

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = Create_Raw(type);
            Stand_In_Serializer.Init_Fields(so);
            return so;
        }

        /// <summary>A new instance (field initializers run), registered, its serialized fields as they are.</summary>
        internal static ScriptableObject Create_Raw(Type type)
        {
            if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("ScriptableObject.CreateInstance: not a concrete ScriptableObject type " + type);
            var so = (ScriptableObject)Stand_In_Serializer.New_Instance(type);
            so.name = "";
            all.Add(so);
            return so;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        public string text => Encoding.UTF8.GetString(data);
        public override string ToString() => text;
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
    }

    public class Material : Object
    {
        // float properties by name; JSON assets give them as "floats": { "_Name": value }
        internal Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();

        public Material() { }
        public Material(Material source) { name = source.name; floats = new Dictionary<string, float>(source.floats); color = source.color; }

        public Color color { get; set; } = Color.white;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds the clip "plays" (1 by default; a JSON asset may set "length").</summary>
        public float length { get; set; } = 1f;
    }

    public class Mesh : Object
    {
    }
}
