// Stand-in for the Unity engine: its components and assets, which hold data; no renderer, no sound device.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The ray from the camera through a point of a square view 60 degrees wide; the centre is straight ahead
        public Ray ViewportPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * new Vector3(position.x - .5f, position.y - .5f, .866f));
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// Plays nothing in this stub, while Unity plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here; Unity gives null for a shader it can't find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }
    }

    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[0];
        public Material material;
        public float widthMultiplier = 1;
        public Gradient colorGradient;

        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class TrailRenderer : Component
    {
        public bool enabled = true;
        public float widthMultiplier = 1;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Vector2 size;
    }

    public class ParticleSystem : Component { }

    public class Rigidbody : Component { }

    public class Canvas : Behaviour { }

    // Only the unused MapGanerator.CreateMesh calls it
    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Vector2[] uv;
        public int[] triangles;

        /// <summary>
        /// Does nothing here, unlike Unity, which computes the normals from the triangles.
        /// </summary>
        public void RecalculateNormals() { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    // The host clicks it by invoking onClick
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
