// Stands in for UnityEngine.Resources: loads the game's assets from <AppContext.BaseDirectory>/Resources
// (JSON prefabs and assets, .txt/.csv text assets; see Stand_In_Asset_Loader.cs), each loaded once.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Stand_In_Serializer.Load_As(path, typeof(T));

        /// <summary>Every object of the type in memory: loaded assets and prefabs (with their parts), created
        /// ScriptableObjects, and live objects including inactive ones. Asset types are loaded from the
        /// Resources folder first, as the editor keeps them loaded.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)) || !typeof(Component).IsAssignableFrom(typeof(T)) && typeof(T) != typeof(GameObject))
                Stand_In_Serializer.Load_All_Of_Type(typeof(T));
            var seen = new HashSet<Object>(ReferenceEqualityComparer.Instance);
            var result = new List<T>();
            void Add(Object o) { if (o is T t && t && seen.Add(t)) result.Add(t); }
            foreach (var o in Stand_In_Serializer.Loaded_Objects()) Add(o);
            foreach (var so in ScriptableObject.all.ToArray()) Add(so);
            if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object) || typeof(Component).IsAssignableFrom(typeof(T)) || typeof(T).IsInterface)
                foreach (var o in Object.FindObjectsOfType<T>(true)) Add(o);
            return result.ToArray();
        }
    }
}
