// Stands in for UnityEngine.Light, Renderer, SpriteRenderer, MeshRenderer, SpriteMask, RenderSettings and the
// plain 2D physics (Collider2D, BoxCollider2D, Physics2D point queries) (plain holders: nothing is drawn).
namespace UnityEngine
{
    /// <summary>
    /// Holds render values only; Physics2D point queries test each live, enabled Collider2D.
    /// </summary>
    public enum LightType { Directional = 1 }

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
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Collider2D() { World_Registry<Collider2D>.Add(this); }
        /// <summary>
        /// Any shape but a box misses every point query here, unlike Unity, which tests the real
        /// shape.
        /// </summary>
        internal virtual bool Contains(Vector2 p) => false;
    }

    /// <summary>Plain: an axis-aligned box on the XY plane (size times lossy scale, rotation ignored).</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override bool Contains(Vector2 p)
        {
            var s = transform.lossyScale; var c = transform.position;
            return System.Math.Abs(p.x - c.x - offset.x * s.x) <= System.Math.Abs(size.x * s.x) / 2 && System.Math.Abs(p.y - c.y - offset.y * s.y) <= System.Math.Abs(size.y * s.y) / 2;
        }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point) => World_Registry<Collider2D>.Live().FindAll(c => c.enabled && c.Contains(point)).ToArray();
        public static Collider2D OverlapPoint(Vector2 point) { var a = OverlapPointAll(point); return a.Length > 0 ? a[0] : null; }
    }
}
