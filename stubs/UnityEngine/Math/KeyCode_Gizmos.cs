// Stands in for UnityEngine.KeyCode (legacy key codes, Unity's numbering) and UnityEngine.Gizmos
// (editor drawing: no-ops here).
namespace UnityEngine
{
    public enum KeyCode { T = 116 }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
