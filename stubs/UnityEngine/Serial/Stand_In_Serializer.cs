// Stand-in for Unity's serializer as the scripts see it (not a Unity API): which fields are serialized,
// the defaults it gives them (Unity never leaves a serialized string, list, UnityEvent or [Serializable]
// class null), and the deep copy that Object.Instantiate makes. The JSON asset loader is in
// Stand_In_Asset_Loader.cs.
//
// Serialized fields: public or [SerializeField] instance fields (base classes' private ones included), not
// [NonSerialized], not readonly, of a serializable type: primitives, enums, string, UnityEngine.Object
// references, UnityEvents, the stand-in Unity structs (value types in UnityEngine*), [Serializable]
// classes and structs, and List<T>/T[] of those.
// Stand-in engine components (types of this assembly): their auto-properties with a setter are serialized
// too (so `public bool isKinematic { get; set; }` is copied and can be set from JSON); keep runtime state in
// plain private fields or mark it [field: NonSerialized].
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public static partial class Stand_In_Serializer
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int Max_Depth = 10; // Unity's nesting limit for [Serializable] classes
        static readonly Dictionary<Type, FieldInfo[]> field_Cache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> serializable_Cache = new Dictionary<Type, bool>();

        #region Which fields

        /// <summary>The serialized fields of a type, base classes first.</summary>
        public static FieldInfo[] Serialized_Fields(Type type)
        {
            if (field_Cache.TryGetValue(type, out var cached)) return cached;
            var chain = new List<Type>();
            for (var k = type; k != null && !Is_Root(k); k = k.BaseType) chain.Insert(0, k);
            var list = new List<FieldInfo>();
            foreach (var k in chain)
                foreach (var f in k.GetFields(Inst))
                    if (Is_Serialized(f)) list.Add(f);
            return field_Cache[type] = list.ToArray();
        }

        // Engine base classes whose own state is not copied field by field (the core handles it).
        static bool Is_Root(Type k) =>
            k == typeof(object) || k == typeof(ValueType) || k == typeof(Object) || k == typeof(Component) ||
            k == typeof(Behaviour) || k == typeof(MonoBehaviour) || k == typeof(ScriptableObject) ||
            k == typeof(GameObject) || k == typeof(Transform);

        static bool Has_Attribute(MemberInfo m, string name)
        {
            foreach (var a in m.CustomAttributes) if (a.AttributeType.Name == name) return true;
            return false;
        }

        static bool Is_Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || Has_Attribute(f, "NonSerializedAttribute")) return false;
            if (!Is_Serializable_Type(f.FieldType)) return false;
            if (f.IsPublic || Has_Attribute(f, "SerializeField")) return true;
            // stand-in engine types: backing fields of auto-properties
            return f.DeclaringType.Assembly == typeof(Object).Assembly && f.Name.EndsWith(">k__BackingField");
        }

        static bool Is_Engine_Struct(Type t) =>
            t.IsValueType && t.Assembly == typeof(Object).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        static bool Is_Event(Type t) => typeof(UnityEventBase).IsAssignableFrom(t);

        static bool Is_List(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static Type Element_Type(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        /// <summary>A [Serializable] class or struct of the game (copied field by field, by value).</summary>
        static bool Is_Plain_Serializable(Type t) =>
            !t.IsPrimitive && !t.IsEnum && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters &&
            !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) &&
            !t.Assembly.GetName().Name.StartsWith("System") && t.Assembly != typeof(object).Assembly;

        public static bool Is_Serializable_Type(Type t)
        {
            if (serializable_Cache.TryGetValue(t, out var ok)) return ok;
            serializable_Cache[t] = false; // guards recursion
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Is_Event(t) || Is_Engine_Struct(t))
                ok = true;
            else if ((t.IsArray && t.GetArrayRank() == 1) || Is_List(t))
            {
                var e = Element_Type(t);
                ok = !e.IsArray && !Is_List(e) && Is_Serializable_Type(e);
            }
            else ok = Is_Plain_Serializable(t);
            return serializable_Cache[t] = ok;
        }

        #endregion

        #region Defaults

        /// <summary>Gives every null serialized string, list, array, UnityEvent and [Serializable] class
        /// of the object its default (as Unity's serializer does on load, AddComponent and CreateInstance).</summary>
        public static void Init_Fields(object obj) => Fill_Defaults(obj, 0);

        static void Fill_Defaults(object obj, int depth)
        {
            if (obj == null || depth > Max_Depth) return;
            foreach (var f in Serialized_Fields(obj.GetType()))
            {
                var t = f.FieldType;
                if (t.IsPrimitive || t.IsEnum || typeof(Object).IsAssignableFrom(t) || Is_Engine_Struct(t)) continue;
                var v = f.GetValue(obj);
                if (v == null) { v = Default_Value(t, depth + 1); if (v != null) f.SetValue(obj, v); continue; }
                if (v is IList list && Is_Plain_Serializable(Element_Type(t)))
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        var item = list[i] ?? Default_Value(Element_Type(t), depth + 1);
                        Fill_Defaults(item, depth + 1);
                        list[i] = item; // struct elements are boxed copies: set back
                    }
                }
                else if (Is_Plain_Serializable(t))
                {
                    Fill_Defaults(v, depth + 1);
                    if (t.IsValueType) f.SetValue(obj, v);
                }
            }
        }

        /// <summary>The value Unity gives a missing serialized value of this type.</summary>
        static object Default_Value(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (Is_List(t) || Is_Event(t)) return Activator.CreateInstance(t);
            if (depth <= Max_Depth && Is_Plain_Serializable(t))
            {
                var v = New_Instance(t);
                Fill_Defaults(v, depth);
                return v;
            }
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        /// <summary>A new instance through the parameterless constructor (field initializers run), or a
        /// blank one when there is none.</summary>
        internal static object New_Instance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        #endregion

        #region Clone (Object.Instantiate)

        /// <summary>The deep copy Instantiate makes: a GameObject's hierarchy (for a component, its GameObject's
        /// hierarchy, returning the matching component of the copy) or an asset. The copy is made without running
        /// any lifecycle message, as a root that is in no scene yet: Instantiate parents it, puts it in the scene
        /// and runs Awake/OnEnable. Its name gets "(Clone)".</summary>
        public static Object Clone(Object original)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Object result;
            if (original is GameObject || original is Component)
            {
                var src = original is Component c ? c.gameObject : (GameObject)original;
                var copy = Copy_Structure(src, map);
                foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                    if (pair.Key is Component && !(pair.Key.GetType() == typeof(Transform)))
                        Copy_Fields(pair.Key, pair.Value, map);
                copy.name = src.name + "(Clone)";
                result = map[original];
            }
            else
            {
                result = Clone_Asset(original, map);
                result.name = original.name + "(Clone)";
            }
            return result;
        }

        static GameObject Copy_Structure(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = Bridge_New_Object(src.name);
            map[src] = dst;
            dst.tag = src.tag;
            dst.layer = src.layer;
            Bridge_Set_Active_Raw(dst, src.activeSelf);
            foreach (var c in src.GetComponents<Component>())
            {
                if (c is null) continue;
                var dc = Bridge_Add_Component(dst, c.GetType());
                map[c] = dc;
                if (c is Behaviour b) Bridge_Set_Enabled_Raw((Behaviour)dc, b.enabled);
            }
            var st = src.transform;
            var dt = dst.transform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            for (int i = 0; i < st.childCount; i++)
                Bridge_Set_Parent(Copy_Structure(st.GetChild(i).gameObject, map).transform, dt);
            return dst;
        }

        static Object Clone_Asset(Object src, Dictionary<Object, Object> map)
        {
            Object dst = src is ScriptableObject ? ScriptableObject.Create_Raw(src.GetType())
                : src is Material m ? new Material(m) : (Object)New_Instance(src.GetType());
            map[src] = dst;
            Copy_Fields(src, dst, map);
            return dst;
        }

        static void Copy_Fields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Serialized_Fields(src.GetType()))
                f.SetValue(dst, Copy_Value(f.GetValue(src), f.FieldType, map, 0));
        }

        static object Copy_Value(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return typeof(Object).IsAssignableFrom(t) ? null : Default_Value(t, depth + 1);
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case UnityEventBase e: return e.Clone_Persistent(t0 => t0 is object && map.TryGetValue(t0, out var m0) ? m0 : t0);
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy_Value(a.GetValue(i), arr.GetType().GetElementType(), map, depth + 1), i);
                    return arr;
            }
            var vt = v.GetType();
            if (Is_List(vt))
            {
                var src = (IList)v;
                var list = (IList)Activator.CreateInstance(vt, src.Count);
                var et = Element_Type(vt);
                foreach (var item in src) list.Add(Copy_Value(item, et, map, depth + 1));
                return list;
            }
            if (Is_Plain_Serializable(vt))
            {
                if (depth >= Max_Depth) return null;
                var copy = New_Instance(vt);
                foreach (var f in Serialized_Fields(vt)) f.SetValue(copy, Copy_Value(f.GetValue(v), f.FieldType, map, depth + 1));
                return copy;
            }
            return v; // primitives, enums, engine structs
        }

        #endregion
    }
}
