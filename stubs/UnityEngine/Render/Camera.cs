// Stands in for UnityEngine.Camera (plain: nothing is drawn; screen and world points map through a fixed
// orthographic projection along the camera's own axes: orthographicSize world units from the screen centre to its
// top edge, z = depth along the camera's forward).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public Camera() { World_Registry<Camera>.Add(this); }

        /// <summary>The first enabled camera tagged MainCamera, else any enabled camera.</summary>
        public static Camera main
        {
            get
            {
                var all = World_Registry<Camera>.Live().FindAll(c => c.enabled);
                return all.Find(c => c.gameObject.tag == "MainCamera") ?? (all.Count > 0 ? all[0] : null);
            }
        }

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        // Pixels per world unit, and the camera's right/up/forward axes from its rotation.
        float Scale => orthographicSize > 0 && pixelHeight > 0 ? pixelHeight * 0.5f / orthographicSize : 1;
        void Axes(out Vector3 right, out Vector3 up, out Vector3 forward) { right = transform.right; up = transform.up; forward = transform.forward; }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Axes(out var r, out var u, out var f);
            var d = position - transform.position;
            return new Vector3(pixelWidth * 0.5f + Vector3.Dot(d, r) * Scale, pixelHeight * 0.5f + Vector3.Dot(d, u) * Scale, Vector3.Dot(d, f));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Axes(out var r, out var u, out var f);
            return transform.position + r * ((position.x - pixelWidth * 0.5f) / Scale) + u * ((position.y - pixelHeight * 0.5f) / Scale) + f * position.z;
        }

        /// <summary>A ray from the screen point on the camera's plane along the camera's forward.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Axes(out _, out _, out var f);
            return new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0)), f);
        }
    }
}
