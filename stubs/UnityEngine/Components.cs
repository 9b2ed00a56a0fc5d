// Stands in for Unity's physics, audio and rendering components (UnityEngine): plain state, with
// no collision detection (the host reports contacts) and no drawing; what plays is written out.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        // Mass 1, one 0.02 s physics step.
        public void AddForce(Vector2 force) => velocity += force * 0.02f;

        internal void Simulate()
        {
            velocity += new Vector2(0, -9.81f) * (gravityScale * Time.deltaTime);
            transform.position += (Vector3)(velocity * Time.deltaTime);
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;

        public Collision2D(GameObject other, Vector2 normal)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint2D { normal = normal } };
        }
    }

    public class AudioClip : Object
    {
    }

    // The speaker's stand-in: what plays is written to the output.
    public class AudioSource : Component
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only logs the clip's name, and isPlaying stays true until Stop; in Unity it turns
        /// false once a clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Debug.Log("[speaker] " + clip.name + " plays");
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log("[speaker] " + clip.name + " stops");
        }

        public void PlayOneShot(AudioClip shot) => Debug.Log("[speaker] " + shot.name);
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => values[name] = value;

        /// <summary>
        /// The value stays true; a Unity trigger resets once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => values[name] = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class TrailRenderer : Component
    {
        public Material material = new Material();
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
    }

    // Nothing is drawn.
    public static class Gizmos
    {
        public static Color color;

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }
    }
}
