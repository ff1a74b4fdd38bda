using UnityEngine;

namespace Game
{
    /// <summary>
    /// Loads assets from Resources by path (without extension).
    /// </summary>
    public static class Res_Module
    {
        /// <summary>
        /// log_Missing: a missing asset is reported in the log.
        /// </summary>
        public static T Load<T>(string path, bool log_Missing) where T : Object
        {
            T asset = Resources.Load<T>(path);
            if (asset == null && log_Missing) Debug.LogWarning("Res_Module: no " + typeof(T).Name + " at " + path);
            return asset;
        }
    }
}
