// Stand-in for the Unity engine: renderers, particles, audio and 2D contacts (no rendering, no physics solver).
using System;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public Vector2 size = new Vector2(1f, 1f);
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
    }

    public class LineRenderer : Renderer
    {
        Vector3[] _positions = new Vector3[0];
        public Gradient colorGradient = new Gradient();

        public int positionCount {
            get { return _positions.Length; }
            set { Array.Resize(ref _positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
    }

    public class ParticleSystem : Component
    {
        public struct ShapeModule
        {
            internal ParticleSystem system;
            public float radius { get { return system._radius; } set { system._radius = value; } }
        }

        float _radius = 1f;
        public bool isPlaying { get; private set; }
        public int emitted;

        public ShapeModule shape { get { return new ShapeModule { system = this }; } }
        /// <summary>
        /// Play, Stop and Emit only set a flag or add to a count here; unlike Unity, no particles
        /// exist.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Emit(int count) { emitted += count; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot;

        /// <summary>
        /// Clips never end here, so isPlaying stays true until Stop, unlike Unity; PlayOneShot only
        /// records its clip.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float worldRadius { get { return radius * Math.Abs(transform.localScale.x); } }
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public Vector2 force;
        /// <summary>
        /// The mode is ignored and forces only add up in a field, unlike Unity's physics, which
        /// applies them to the body.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) { this.force += force; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
        public ContactPoint2D[] contacts { get; }

        internal Collision2D(Collider2D other, Collider2D self)
        {
            collider = other;
            Vector2 a = self.transform.position, b = other.transform.position;
            var point = a + (b - a).normalized * ((CircleCollider2D)self).worldRadius;
            contacts = new[] { new ContactPoint2D { point = point } };
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Only circle colliders are tested here, unlike Unity, which tests every 2D collider
        /// shape.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (var c in Runtime.components) {
                if (c is CircleCollider2D cc && !cc._destroyed && cc.enabled && cc.gameObject.activeInHierarchy
                    && (layerMask & (1 << cc.gameObject.layer)) != 0 && Runtime.overlaps(cc, point, radius)) return cc;
            }
            return null;
        }
    }
}
