// Stands in for UnityEngine.KeyCode (legacy key codes, Unity's numbering) and UnityEngine.Gizmos
// (editor drawing: no-ops here).
namespace UnityEngine
{
    public enum KeyCode
    {
        Return = 13,
        Alpha0 = 48, Alpha9 = 57,
        A = 97, L = 108, N = 110, S = 115, T = 116, X = 120, Z = 122,
        F1 = 282, F2, F3, F5 = 286, F12 = 293,
        RightControl = 305, LeftControl = 306,
        Mouse0 = 323, Mouse2 = 325,
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
