// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour (coroutines; the messages are found by
// reflection in Life).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, on, started;   // lifecycle state (Life)

        public GameObject gameObject => go;
        public Transform transform => go?.tf;
        public string tag { get => go.tag; set => go.tag = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) => go.GetComponentsInChildren(results);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool enabled_value = true;
        public bool enabled
        {
            get => enabled_value;
            set { if (enabled_value == value) return; enabled_value = value; if (go != null) Life.Sync(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        #region coroutines
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Life.Find_Method(GetType(), methodName, value == null ? 0 : 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
                return null;
            }
            if (go == null || destroyed || !go.activeInHierarchy) return Coroutines.Start(this, null, methodName);
            var e = (IEnumerator)m.Invoke(this, System.Reflection.BindingFlags.DoNotWrapExceptions, null, value == null ? null : new[] { value }, null);
            return Coroutines.Start(this, e, methodName);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) Coroutines.Stop(this, c => c == routine); }
        public void StopCoroutine(string methodName) => Coroutines.Stop(this, c => c.by_name == methodName);
        public void StopAllCoroutines() => Coroutines.Stop(this, c => true);
        #endregion
    }
}
