// Stand-in for the Unity engine: the physics, rendering, sound and camera components the game's
// scripts use. Nothing is drawn or played; art is a blank sprite one unit wide.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void MovePosition(Vector2 position)
        {
            transform.position = position;
        }
    }

    /// <summary>A box of the given size around its transform, scaled with it.</summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Collider2D other)
        {
            Vector3 distance = transform.position - other.transform.position;
            Vector2 mine = HalfSize(this), theirs = HalfSize(other);
            return Math.Abs(distance.x) < mine.x + theirs.x && Math.Abs(distance.y) < mine.y + theirs.y;
        }

        static Vector2 HalfSize(Collider2D collider)
        {
            Vector3 scale = collider.transform.localScale;
            return new Vector2(collider.size.x * Math.Abs(scale.x) / 2, collider.size.y * Math.Abs(scale.y) / 2);
        }
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public struct Bounds
    {
        public Vector3 extents;
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        public Bounds bounds => new Bounds
        {
            extents = new Vector3(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y), 0) * 0.5f
        };
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public void Play() { }

        public void Stop() { }
    }

    /// <summary>An orthographic camera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The camera of the object tagged MainCamera.</summary>
        public static Camera main =>
            Engine.objects.FirstOrDefault(o => o.CompareTag("MainCamera"))?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            return transform.position + new Vector3((position.x / Screen.width * 2 - 1) * halfWidth,
                (position.y / Screen.height * 2 - 1) * halfHeight, position.z);
        }
    }
}
