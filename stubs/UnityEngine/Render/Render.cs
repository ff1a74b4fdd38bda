// Stands in for UnityEngine.Light, Renderer, SpriteRenderer, MeshRenderer, SpriteMask, RenderSettings and the
// 2D physics placeholders Collider2D and Physics2D (plain holders: nothing is drawn; 2D queries find nothing).
namespace UnityEngine
{
    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

    public class Light : Behaviour
    {
        public LightType type = LightType.Directional;
        public Color color = new Color(1, 1, 1, 1);
        public float intensity = 1;
        public float range = 10;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public int sortingOrder;
        /// <summary>Plain: the same material as sharedMaterial (no per-renderer copy).</summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public bool flipX, flipY;
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite;
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color ambientLight;
        public static float ambientIntensity = 1;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point) => new Collider2D[0];
        public static Collider2D OverlapPoint(Vector2 point) => null;
    }
}
