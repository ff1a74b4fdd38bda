// Stand-in for the Unity editor's asset database (not a Unity API): reads the game's assets from the JSON
// files under <AppContext.BaseDirectory>/Resources (format: /shared/DESIGN.md "Assets").
// - Prefab: { "name", "tag", "layer", "active", "position", "euler", "scale", "components": [ {"type", field: value} ],
//   "children": [...] }, or { "base": "Path", ...overrides } (children matched by name, components by type).
// - Asset: { "type": "Full.Type.Name", field: value }. A .txt/.csv file is a TextAsset.
// - Values: numbers, bools, strings, enums by name, structs as arrays [x,y,z] (or objects), lists as arrays,
//   [Serializable] classes as objects; "#Child/Path[:Type]" a part of the same prefab ("#" the root),
//   "@Path" an asset or prefab; UnityEvents as [ {"target": "#Path:Type", "method": "Name", "arg": value?} ].
//   A member named "type" of a component or asset is written "@type" ("type" names the class).
// A prefab is a template for ever "held" by the core (new GameObject(name, held: true)): outside every
// scene, no lifecycle, not found by FindObjectsOfType, never destroyed by scene loads; Instantiate releases
// its copy. Its components run no Awake.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public static partial class Stand_In_Serializer
    {
        #region Core bridge (the hooks in Core/GameObject.cs)

        static GameObject Bridge_New_Object(string name) => new GameObject(name, true);          // held: no scene, no lifecycle
        static Component Bridge_Add_Component(GameObject go, Type t) => go.Add_Component_Raw(t);  // no Awake; a RectTransform replaces the Transform
        static void Bridge_Set_Active_Raw(GameObject go, bool active) => go.active_self = active;
        static void Bridge_Set_Enabled_Raw(Behaviour b, bool enabled) => b.enabled = enabled;
        static void Bridge_Set_Parent(Transform child, Transform parent) => child.SetParent(parent, false);

        #endregion

        #region Files

        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();           // path -> main asset
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();     // type|path -> art
        static readonly Dictionary<string, string> file_Types = new Dictionary<string, string>();        // path -> asset "type"
        static Dictionary<string, string> file_Index;                                                    // lower-case path -> file

        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Every asset file under Resources: path without extension (lower case) to the file.</summary>
        static Dictionary<string, string> Files
        {
            get
            {
                if (file_Index != null) return file_Index;
                var index = new Dictionary<string, string>();
                if (Directory.Exists(Root))
                    foreach (var f in Directory.GetFiles(Root, "*", SearchOption.AllDirectories))
                    {
                        var ext = Path.GetExtension(f).ToLowerInvariant();
                        if (ext != ".json" && ext != ".txt" && ext != ".csv") continue;
                        var key = Path.GetRelativePath(Root, f).Replace('\\', '/');
                        key = key.Substring(0, key.Length - ext.Length).ToLowerInvariant();
                        if (!index.ContainsKey(key) || ext == ".json") index[key] = f;
                    }
                return file_Index = index;
            }
        }

        static string Key(string path) => path.Replace('\\', '/').Trim('/').ToLowerInvariant();

        /// <summary>The main asset at a Resources path (prefab root, asset or TextAsset), loaded once; null if none.</summary>
        internal static Object Load_Main(string path)
        {
            try { return Load_Main_File(path); }
            catch (Exception) { loaded.Remove(Key(path)); throw; } // no half-built asset stays cached
        }

        static Object Load_Main_File(string path)
        {
            var key = Key(path);
            if (loaded.TryGetValue(key, out var cached)) return cached;
            if (!Files.TryGetValue(key, out var file)) return null;
            if (!file.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
            {
                var text = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
                return loaded[key] = text;
            }
            var json = Read_Json(file, path);
            var ctx = new Load_Context { path = path };
            if (json["type"] != null && json["components"] == null && json["base"] == null)
            {
                var t = Resolve_Type((string)json["type"], path);
                if (!typeof(Object).IsAssignableFrom(t)) throw new Exception($"Resources/{path}: {t} is not a UnityEngine.Object");
                // A ScriptableObject asset is built here with no Awake or OnEnable call, unlike
                // Unity, which sends OnEnable when it loads such an asset.
                var asset = t.IsSubclassOf(typeof(ScriptableObject)) ? ScriptableObject.Create_Raw(t) : (Object)New_Instance(t);
                asset.name = Path.GetFileNameWithoutExtension(file);
                loaded[key] = asset;
                foreach (var p in json.Properties())
                    if (p.Name != "type") Set_Member(asset, p.Name.TrimStart('@'), p.Value, ctx, asset.name);
                Fill_Defaults(asset, 0);
                return asset;
            }
            json = Resolve_Base(json, path, 0);
            if (json["name"] == null) json["name"] = Path.GetFileNameWithoutExtension(file);
            var root = Build(json, null, ctx, "");
            ctx.root = root;
            loaded[key] = root; // before the fields, so prefabs can refer to each other
            foreach (var (c, entry, where) in ctx.pending)
            {
                foreach (var p in entry.Properties())
                    if (p.Name != "type") Set_Member(c, p.Name.TrimStart('@'), p.Value, ctx, where);
                Fill_Defaults(c, 0);
            }
            return root;
        }

        static JObject Read_Json(string file, string path)
        {
            try { return JObject.Parse(File.ReadAllText(file)); }
            catch (Exception e) { throw new Exception($"Resources/{path}: {e.Message}", e); }
        }

        /// <summary>The asset at a path as the given type: the prefab root (GameObject) or its component,
        /// the asset itself, or for art (Sprite, Texture, Material, AudioClip, Mesh) an empty placeholder
        /// named after the path when no file is there. Null when nothing fits.</summary>
        internal static Object Load_As(string path, Type type)
        {
            var main = Load_Main(path);
            if (main is GameObject go)
            {
                if (type.IsAssignableFrom(typeof(GameObject))) return go;
                if (typeof(Component).IsAssignableFrom(type) || type.IsInterface) return go.GetComponent(type);
                return null;
            }
            if (main != null) return type.IsInstanceOfType(main) ? main : null;
            // Unity's Resources.Load gives null when no asset is at the path, but this stub goes
            // on for art types. For a Sprite, Texture, Material, AudioClip or Mesh it makes a
            // blank placeholder instead. The placeholder is named after the last path segment and
            // cached per type and path, so repeated loads return the same object. A Texture
            // request yields a Texture2D.
            if (!Is_Art(type)) return null;
            var key = type.FullName + "|" + Key(path);
            if (!placeholders.TryGetValue(key, out var art))
            {
                art = (Object)New_Instance(type == typeof(Texture) ? typeof(Texture2D) : type);
                art.name = Path.GetFileName(path.TrimEnd('/'));
                placeholders[key] = art;
            }
            return art;
        }

        static bool Is_Art(Type t) => t == typeof(Sprite) || typeof(Texture).IsAssignableFrom(t) || t == typeof(Material) || t == typeof(AudioClip) || t == typeof(Mesh);

        /// <summary>Loaded assets, templates (with their parts) and placeholders, for FindObjectsOfTypeAll.</summary>
        internal static IEnumerable<Object> Loaded_Objects()
        {
            var all = new List<Object>(loaded.Values);
            all.AddRange(placeholders.Values);
            foreach (var o in all)
            {
                if (o is GameObject go)
                    foreach (var t in go.GetComponentsInChildren<Transform>(true))
                    {
                        yield return t.gameObject;
                        foreach (var c in t.gameObject.GetComponents<Component>()) yield return c;
                    }
                else yield return o;
            }
        }

        /// <summary>Loads every JSON asset whose "type" is the given type or a subclass (the editor keeps
        /// assets loaded that the scripts then find with Resources.FindObjectsOfTypeAll).</summary>
        internal static void Load_All_Of_Type(Type type)
        {
            // Unity's Resources.FindObjectsOfTypeAll returns only objects already in memory, but
            // this stub loads from disk every not-yet-loaded JSON asset whose "type" matches. Each
            // file's "type" is read once and kept in file_Types.
            foreach (var pair in new List<KeyValuePair<string, string>>(Files))
            {
                if (loaded.ContainsKey(pair.Key) || !pair.Value.EndsWith(".json", StringComparison.OrdinalIgnoreCase)) continue;
                if (!file_Types.TryGetValue(pair.Key, out var name))
                    file_Types[pair.Key] = name = (string)Read_Json(pair.Value, pair.Key)["type"];
                if (name == null) continue;
                var t = Find_Type(name);
                if (t != null && type.IsAssignableFrom(t)) Load_Main(pair.Key);
            }
        }

        #endregion

        #region Prefabs

        class Load_Context
        {
            public string path;
            public GameObject root;
            public readonly List<(Component, JObject, string)> pending = new List<(Component, JObject, string)>();
        }

        /// <summary>A variant's entries laid over its base's (children by name, components by type).</summary>
        static JObject Resolve_Base(JObject json, string path, int depth)
        {
            var basePath = (string)json["base"];
            if (basePath == null) return json;
            if (depth > 16 || !Files.TryGetValue(Key(basePath), out var file)) throw new Exception($"Resources/{path}: base '{basePath}' not found");
            var merged = Resolve_Base(Read_Json(file, basePath), basePath, depth + 1);
            merged = (JObject)merged.DeepClone();
            json = (JObject)json.DeepClone();
            json.Remove("base");
            if (json["name"] == null) json["name"] = Path.GetFileName(path);
            Merge(merged, json);
            return merged;
        }

        static void Merge(JObject into, JObject over)
        {
            foreach (var p in over.Properties())
            {
                if ((p.Name == "components" || p.Name == "children") && into[p.Name] is JArray list && p.Value is JArray items)
                {
                    var key = p.Name == "components" ? "type" : "name";
                    foreach (JObject item in items)
                    {
                        JObject match = null;
                        foreach (JObject old in list) if ((string)old[key] == (string)item[key]) { match = old; break; }
                        if (match != null) Merge(match, item);
                        else list.Add(item.DeepClone());
                    }
                }
                else into[p.Name] = p.Value.DeepClone();
            }
        }

        static GameObject Build(JObject json, Transform parent, Load_Context ctx, string where)
        {
            var name = (string)json["name"] ?? "GameObject";
            where = where.Length == 0 ? name : where + "/" + name;
            var go = Bridge_New_Object(name);
            foreach (var p in json.Properties())
            {
                var v = p.Value;
                switch (p.Name)
                {
                    case "name": case "components": case "children": break;
                    case "tag": go.tag = (string)v; break;
                    case "layer": go.layer = v.Type == JTokenType.String ? LayerMask.NameToLayer((string)v) : (int)v; break;
                    case "active": Bridge_Set_Active_Raw(go, (bool)v); break;
                    case "position": go.transform.localPosition = (Vector3)Read_Value(v, typeof(Vector3), ctx, where + ".position"); break;
                    case "euler": go.transform.localEulerAngles = (Vector3)Read_Value(v, typeof(Vector3), ctx, where + ".euler"); break;
                    case "scale": go.transform.localScale = (Vector3)Read_Value(v, typeof(Vector3), ctx, where + ".scale"); break;
                    default: throw new Exception($"Resources/{ctx.path}: {where}: unknown key '{p.Name}'");
                }
            }
            if (parent != null) Bridge_Set_Parent(go.transform, parent);
            if (json["components"] is JArray comps)
                foreach (JObject entry in comps)
                {
                    var t = Resolve_Type((string)entry["type"], ctx.path + ": " + where);
                    if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract) throw new Exception($"Resources/{ctx.path}: {where}: {t} is not a component type");
                    var c = Bridge_Add_Component(go, t);
                    ctx.pending.Add((c, entry, where + ":" + t.Name));
                }
            if (json["children"] is JArray children)
                foreach (JObject child in children) Build(child, go.transform, ctx, where);
            return go;
        }

        #endregion

        #region Values

        static readonly Dictionary<(Type, string), MemberInfo> member_Cache = new Dictionary<(Type, string), MemberInfo>();

        /// <summary>A serialized field by name, or (stand-in engine types) a property with a setter.</summary>
        static MemberInfo Find_Member(Type type, string name)
        {
            if (member_Cache.TryGetValue((type, name), out var m)) return m;
            foreach (var f in Serialized_Fields(type)) if (f.Name == name) m = f;
            for (var k = type; m == null && k != null && k != typeof(object); k = k.BaseType)
            {
                var p = k.GetProperty(name, Inst);
                if (p != null && p.SetMethod != null && k.Assembly == typeof(Object).Assembly) m = p;
            }
            return member_Cache[(type, name)] = m;
        }

        static void Set_Member(object target, string name, JToken v, Load_Context ctx, string where)
        {
            var m = Find_Member(target.GetType(), name);
            if (m is FieldInfo f) f.SetValue(target, Read_Value(v, f.FieldType, ctx, where + "." + name));
            else if (m is PropertyInfo p) p.SetValue(target, Read_Value(v, p.PropertyType, ctx, where + "." + name));
            else throw new Exception($"Resources/{ctx.path}: {where}: {target.GetType()} has no serialized field '{name}'");
        }

        static object Read_Value(JToken v, Type t, Load_Context ctx, string where)
        {
            try
            {
                if (v.Type == JTokenType.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
                if (typeof(Object).IsAssignableFrom(t)) return Read_Reference((string)v, t, ctx, where);
                if (Is_Event(t)) return Read_Event((JArray)v, t, ctx, where);
                if (t == typeof(string)) return (string)v;
                if (t.IsEnum) return v.Type == JTokenType.String ? Enum.Parse(t, (string)v) : Enum.ToObject(t, (long)v);
                if (t.IsPrimitive) return Convert.ChangeType(((JValue)v).Value, t, System.Globalization.CultureInfo.InvariantCulture);
                if (t.IsArray || Is_List(t))
                {
                    var items = (JArray)v;
                    var et = Element_Type(t);
                    var list = t.IsArray ? (System.Collections.IList)Array.CreateInstance(et, items.Count) : (System.Collections.IList)Activator.CreateInstance(t);
                    for (int i = 0; i < items.Count; i++)
                    {
                        var item = Read_Value(items[i], et, ctx, $"{where}[{i}]");
                        if (t.IsArray) list[i] = item; else list.Add(item);
                    }
                    return list;
                }
                if (v is JArray nums) return Read_Struct(nums, t);
                if (v is JValue plain)
                    foreach (var op in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                        if (op.Name == "op_Implicit" && op.ReturnType == t && op.GetParameters()[0].ParameterType.IsPrimitive)
                            return op.Invoke(null, new[] { Convert.ChangeType(plain.Value, op.GetParameters()[0].ParameterType) });
                if (v is JObject obj && (Is_Plain_Serializable(t) || Is_Engine_Struct(t)))
                {
                    var inst = New_Instance(t);
                    foreach (var p in obj.Properties()) Set_Member(inst, p.Name, p.Value, ctx, where);
                    return inst;
                }
            }
            catch (Exception e) when (!e.Message.StartsWith("Resources/"))
            {
                throw new Exception($"Resources/{ctx.path}: {where}: cannot read {v.ToString(Newtonsoft.Json.Formatting.None)} as {t}: {e.Message}", e);
            }
            throw new Exception($"Resources/{ctx.path}: {where}: cannot read {v.ToString(Newtonsoft.Json.Formatting.None)} as {t}");
        }

        /// <summary>A struct from [a, b, ...]: the constructor with that many number parameters, else the
        /// public fields in order.</summary>
        static object Read_Struct(JArray nums, Type t)
        {
            foreach (var ctor in t.GetConstructors())
            {
                var ps = ctor.GetParameters();
                if (ps.Length != nums.Count || !Array.TrueForAll(ps, p => p.ParameterType.IsPrimitive)) continue;
                var args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++) args[i] = Convert.ChangeType(((JValue)nums[i]).Value, ps[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
                return ctor.Invoke(args);
            }
            var inst = Activator.CreateInstance(t);
            var fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
            if (fields.Length < nums.Count) throw new Exception($"{t} takes at most {fields.Length} numbers");
            for (int i = 0; i < nums.Count; i++) fields[i].SetValue(inst, Convert.ChangeType(((JValue)nums[i]).Value, fields[i].FieldType, System.Globalization.CultureInfo.InvariantCulture));
            return inst;
        }

        /// <summary>"#Child/Path[:Type]" in the same prefab, "@Path" under Resources.</summary>
        static Object Read_Reference(string s, Type t, Load_Context ctx, string where)
        {
            Object found = null;
            if (s.StartsWith("#"))
            {
                if (ctx.root == null) throw new Exception("'#' references are for prefabs only");
                var colon = s.IndexOf(':');
                var path = (colon < 0 ? s.Substring(1) : s.Substring(1, colon - 1)).Trim('/');
                var go = ctx.root;
                if (path.Length > 0)
                    foreach (var part in path.Split('/'))
                    {
                        GameObject next = null;
                        for (int i = 0; i < go.transform.childCount && next == null; i++)
                            if (go.transform.GetChild(i).name == part) next = go.transform.GetChild(i).gameObject;
                        go = next ?? throw new Exception($"no child '{part}' in '{s}'");
                    }
                if (colon >= 0)
                {
                    var name = s.Substring(colon + 1);
                    foreach (var c in go.GetComponents<Component>())
                        if (c.GetType().Name == name || c.GetType().FullName == name) { found = c; break; }
                    found ??= go.GetComponent(Resolve_Type(name, ctx.path + ": " + where));
                }
                else found = typeof(Component).IsAssignableFrom(t) ? go.GetComponent(t) : go;
            }
            else if (s.StartsWith("@"))
            {
                found = Load_As(s.Substring(1), t);
            }
            else throw new Exception($"a reference starts with '#' or '@': '{s}'");
            if (found is null || !t.IsInstanceOfType(found)) throw new Exception($"'{s}' gives no {t.Name}");
            return found;
        }

        static UnityEventBase Read_Event(JArray calls, Type t, Load_Context ctx, string where)
        {
            var ev = (UnityEventBase)Activator.CreateInstance(t);
            foreach (JObject call in calls)
            {
                var target = Read_Reference((string)call["target"], typeof(Object), ctx, where);
                var method = (string)call["method"];
                var argToken = call["arg"];
                MethodInfo mi = null;
                for (var k = target.GetType(); mi == null && k != null; k = k.BaseType)
                    foreach (var m in k.GetMethods(Inst))
                        if (m.Name == method && (argToken == null || m.GetParameters().Length == 1)) { mi = m; break; }
                if (mi == null) throw new Exception($"Resources/{ctx.path}: {where}: {target.GetType()} has no method '{method}'{(argToken != null ? " with one parameter" : "")}");
                var arg = argToken == null ? null : Read_Value(argToken, mi.GetParameters()[0].ParameterType, ctx, where + "." + method);
                ev.Add_Persistent_Call(target, method, arg);
            }
            return ev;
        }

        #endregion

        #region Types

        static readonly Dictionary<string, Type> type_Cache = new Dictionary<string, Type>();
        static bool game_Loaded;

        /// <summary>A type by full name (or, when unique, by class name) in the loaded assemblies.</summary>
        static Type Find_Type(string name)
        {
            if (type_Cache.TryGetValue(name, out var t)) return t;
            if (!game_Loaded)
            {
                game_Loaded = true;
                try { System.Reflection.Assembly.Load("Game"); } catch (Exception) { }
            }
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var asm in asms) if (t == null && !asm.IsDynamic) t = asm.GetType(name);
            if (t == null && !name.Contains("."))
                foreach (var asm in asms)
                {
                    var an = asm.GetName().Name;
                    if (asm.IsDynamic || an.StartsWith("System") || an.StartsWith("Microsoft") || an.StartsWith("xunit") || an == "mscorlib" || an == "netstandard") continue;
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (var c in types)
                        if (c != null && c.Name == name) t = t == null ? c : throw new Exception($"type name '{name}' is ambiguous: use the full name");
                }
            type_Cache[name] = t;
            return t;
        }

        static Type Resolve_Type(string name, string where) =>
            name == null ? throw new Exception($"Resources/{where}: missing \"type\"")
            : Find_Type(name) ?? throw new Exception($"Resources/{where}: unknown type '{name}'");

        #endregion
    }
}
