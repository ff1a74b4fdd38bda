// Stands in for UnityEngine.Animator, AnimatorStateInfo, AnimatorClipInfo and AnimatorUpdateMode (plain: states from
// the controller asset, no transitions or blending; parameters are stored; Play/CrossFade take effect at the next
// animator update, as in Unity; animation events call the named method on the object's MonoBehaviours).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { UnscaledTime = 2 }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public float speed { get; internal set; }
        public bool loop { get; internal set; }
        public bool IsName(string n) => n == name || n == "Base Layer." + name;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController controller;
        public float speed = 1;
        public AnimatorUpdateMode updateMode;

        RuntimeAnimatorController state_Owner;
        Animator_State state_Cur, state_Next;
        float state_Time;
        bool entered;
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

        public Animator() { World_Registry<Animator>.Add(this); }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { controller = value; Sync(); }
        }

        /// <summary>Enters the default state whenever the controller changed (also after loading or cloning).</summary>
        void Sync()
        {
            if (state_Owner == controller && (controller == null || state_Cur != null)) return;
            state_Owner = controller;
            state_Cur = controller != null ? controller.Default_State() : null;
            state_Next = null;
            state_Time = 0;
            entered = false;
        }

        #region States
        public void Play(string stateName) => Play(stateName, 0, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime = float.NegativeInfinity) => Go(stateName, normalizedTime);
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Go(stateName, float.NegativeInfinity);

        void Go(string stateName, float normalizedTime)
        {
            Sync();
            var s = controller?.Find(stateName ?? "");
            if (s == null) return;
            // Without a start time, playing the state that is already current does not restart it.
            if (float.IsNegativeInfinity(normalizedTime) && s == (state_Next ?? state_Cur)) return;
            state_Next = s;
            next_Time = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime * s.length;
        }
        float next_Time;

        public bool HasState(int layerIndex, int stateID) { Sync(); return layerIndex == 0 && controller?.Find(stateID) != null; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Sync();
            if (state_Cur == null) return default;
            return new AnimatorStateInfo
            {
                name = state_Cur.name, length = state_Cur.length, loop = state_Cur.loop, speed = speed,
                normalizedTime = state_Cur.length > 0 ? state_Time / state_Cur.length : 0,
            };
        }

        /// <summary>Plain: no transitions, so never in one and no next state.</summary>
        public bool IsInTransition(int layerIndex) => false;
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            Sync();
            return state_Cur == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = state_Cur.Clip, weight = 1 } };
        }

        #endregion

        #region Parameters
        /// <summary>Unity's hash of a state or parameter name (CRC-32 of the text).</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        T Get<T>(int id) => parameters.TryGetValue(id, out var v) && v is T t ? t : default;
        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
        public void SetInteger(string name, int value) => parameters[StringToHash(name)] = value;
        public int GetInteger(string name) => Get<int>(StringToHash(name));
        public void SetTrigger(string name) => parameters[StringToHash(name)] = true;
        #endregion

        #region Update
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init() => Stand_In.Hook(Stand_In_Phase.Animators, Step_All);

        static void Step_All()
        {
            foreach (var a in World_Registry<Animator>.Live())
                if (a.enabled) a.Update(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        /// <summary>Enters a pending state, advances time and fires the events passed (a looping state fires them each loop).</summary>
        public void Update(float deltaTime)
        {
            Sync();
            if (state_Next != null)
            {
                state_Cur = state_Next; state_Next = null;
                state_Time = next_Time; entered = false;
            }
            var s = state_Cur;
            if (s == null) return;
            float from = state_Time, to = from + Math.Max(0f, deltaTime * speed);
            bool first = !entered;
            entered = true;
            state_Time = s.loop || s.length <= 0 ? to : Math.Min(to, s.length);
            if (s.events == null || s.events.Count == 0) return;
            float len = s.length;
            if (!s.loop || len <= 0) { Fire(s, from, to, first, 0); return; }
            for (int cycle = (int)Math.Floor(from / len), last = (int)Math.Floor(to / len); cycle <= last && cycle - (int)Math.Floor(from / len) < 1000; cycle++)
                if (!Fire(s, from, to, first, cycle * len)) return;
        }

        // Fires the events whose time lies in (from, to] (or [from, to] on entering); stops when an event
        // leaves the state, deactivates the object or swaps the controller.
        bool Fire(Animator_State s, float from, float to, bool first, float offset)
        {
            foreach (var e in s.events.ToArray())
            {
                float t = e.time + offset;
                if (t > to || t < from || (t == from && !first)) continue;
                if (!World_Message.Send(gameObject, e.function, e.arg, true))
                    Debug.LogWarning($"AnimationEvent '{e.function}' on '{name}' has no receiver");
                if (this == null || !gameObject.activeInHierarchy || state_Cur != s || state_Next != null || state_Owner != controller) return false;
            }
            return true;
        }
        #endregion
    }
}
