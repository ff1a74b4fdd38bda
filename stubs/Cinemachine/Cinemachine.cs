// Stands in for the Cinemachine 2.x components the scripts hold (plain holders: no camera is driven).
using System;
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public Transform m_Follow, m_LookAt;
        public virtual Transform Follow { get => m_Follow; set => m_Follow = value; }
    }

    public class CinemachineFreeLook : CinemachineVirtualCameraBase { }

    public class CinemachineBrain : MonoBehaviour { }

    public class CinemachineInputProvider : MonoBehaviour { }

    public class CinemachineTargetGroup : MonoBehaviour
    {
        [Serializable]
        public struct Target
        {
            public Transform target;
            public float weight;
            public float radius;
        }

        public Target[] m_Targets = new Target[0];

        /// <summary>Index of the member with this transform, or -1.</summary>
        public int FindMember(Transform t) => Array.FindIndex(m_Targets, m => m.target == t);
    }

    /// <summary>Records each impulse (stand-in fields Impulse_Count and Impulse_Last); nothing shakes.</summary>
    public class CinemachineImpulseSource : MonoBehaviour
    {
        public Vector3 m_DefaultVelocity = new Vector3(0, -1, 0);

        [NonSerialized] public int Impulse_Count;
        [NonSerialized] public Vector3 Impulse_Last;

        public void GenerateImpulse() => GenerateImpulse(m_DefaultVelocity);
        public void GenerateImpulse(Vector3 velocity) { Impulse_Count++; Impulse_Last = velocity; }
    }
}
