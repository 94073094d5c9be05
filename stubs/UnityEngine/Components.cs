// Stand-in for the game engine's built-in components (the engine is not rebuilt): bodies and box
// colliders that the host's physics step moves and checks, the camera's orthographic mapping, and
// renderers, text, particles and audio as data only. Only the members that src/ calls.
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>One physics step of the force on a body of mass 1.</summary>
        public void AddForce(Vector2 force) => velocity = velocity + force * 0.02f;
        public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>Host call: where the box sits from its object's position, in local units.</summary>
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main =>
            Host.ActiveObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float Height => orthographicSize * 2;
        float Width => Height * Screen.width / Screen.height;

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * Width, p.y + (v.y - 0.5f) * Height, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var p = transform.position;
            return new Vector3(((w.x - p.x) / Width + 0.5f) * Screen.width, ((w.y - p.y) / Height + 0.5f) * Screen.height, w.z - p.z);
        }
    }

    public class Sprite : Object
    {
        public Bounds bounds;

        /// <summary>Host call: a blank placeholder of that size in world units.</summary>
        public Sprite(string name, float width, float height)
        {
            this.name = name;
            bounds.size = new Vector3(width, height, 0);
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
            var p = transform.position;
            Host.Log($"particles: {name} at ({p.x:0.##}, {p.y:0.##})");
        }
    }

    public class AudioSource : Behaviour
    {
        public void Play() => Host.Log("sound: " + name);
    }
}
