// Stands in for the Unity engine's built-in components: Rigidbody, colliders, Camera, audio,
// renderers and materials (placeholders that draw nothing), TextMesh and Canvas.
namespace UnityEngine
{
    /// <summary>Keeps what it is given; nothing is simulated.</summary>
    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public bool useGravity, isKinematic;
        public float explosionForce;
        public Vector3 torque;
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        /// <summary>
        /// Only adds the force to explosionForce and ignores position and radius, so the body never
        /// moves. Unity's AddExplosionForce pushes the body away from position, with less force the
        /// farther it is.
        /// </summary>
        public void AddExplosionForce(float force, Vector3 position, float radius) { explosionForce += force; }
        public void AddRelativeTorque(Vector3 t) { torque += t; }
    }

    public class Collider : Behaviour
    {
        internal virtual float Radius { get { return 0f; } }
    }

    /// <summary>A trigger sphere: radius times the largest scale.</summary>
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius { get { return radius * transform.MaxScale; } }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                // Takes the first camera tagged MainCamera on an active object without checking
                // that the camera itself is enabled. Unity's Camera.main returns only an enabled
                // camera.
                foreach (Camera c in Engine.All<Camera>()) if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        float Half { get { return (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((l.x / (l.z * Half * Aspect) * 0.5f + 0.5f) * Screen.width,
                               (l.y / (l.z * Half) * 0.5f + 0.5f) * Screen.height, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 l = new Vector3((s.x / Screen.width - 0.5f) * 2f * s.z * Half * Aspect,
                                    (s.y / Screen.height - 0.5f) * 2f * s.z * Half, s.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        bool playing;
        float startedAt;
        public bool isPlaying { get { return playing && (loop || (clip != null && Time.unscaledTime - startedAt < clip.length)); } }
        public void Play() { playing = true; startedAt = Time.unscaledTime; }
        public void Stop() { playing = false; }
    }

    public class Texture : Object { }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        Material material_;
        public Material material { get { return material_ ?? (material_ = new Material()); } set { material_ = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public float startWidth, endWidth;
        public Color startColor, endColor;
        public Vector3[] positions = new Vector3[2];
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Canvas : Behaviour { }
}
