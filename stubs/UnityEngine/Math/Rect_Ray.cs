// Stands in for UnityEngine.Rect (x/y/width/height) and UnityEngine.Ray (origin, normalized direction).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        float m_X, m_Y, m_Width, m_Height;

        public Rect(float x, float y, float width, float height) { m_X = x; m_Y = y; m_Width = width; m_Height = height; }

        /// <summary>
        /// x and y are read-only here, unlike Unity's Rect, where both have setters.
        /// </summary>
        public float x { get => m_X; }
        public float y { get => m_Y; }
        public float width { get => m_Width; set => m_Width = value; }
        public float height { get => m_Height; set => m_Height = value; }
        public Vector2 position { get => new Vector2(m_X, m_Y); set { m_X = value.x; m_Y = value.y; } }
        public Vector2 size { get => new Vector2(m_Width, m_Height); set { m_Width = value.x; m_Height = value.y; } }
        public Vector2 center => new Vector2(m_X + m_Width / 2f, m_Y + m_Height / 2f);

        public bool Equals(Rect o) => m_X.Equals(o.m_X) && m_Y.Equals(o.m_Y) && m_Width.Equals(o.m_Width) && m_Height.Equals(o.m_Height);
        public override bool Equals(object o) => o is Rect r && Equals(r);
        public override int GetHashCode() => HashCode.Combine(m_X, m_Y, m_Width, m_Height);
        public override string ToString() =>
            $"(x:{m_X.ToString("F2", Mathf.Inv)}, y:{m_Y.ToString("F2", Mathf.Inv)}, width:{m_Width.ToString("F2", Mathf.Inv)}, height:{m_Height.ToString("F2", Mathf.Inv)})";
    }

    public struct Ray
    {
        Vector3 m_Origin, m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get => m_Origin; set => m_Origin = value; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
        public override string ToString() => $"Origin: {m_Origin}, Dir: {m_Direction}";
    }
}
