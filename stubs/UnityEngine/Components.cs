// Plain stand-in of the Unity engine's built-in components and assets (audio, animation,
// rendering, mesh, physics, particles, camera): only the members that src/ and the other stubs
// call. Nothing is drawn, heard or simulated; each records what it is told.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        private static int plays;
        private bool playing;
        public AudioClip clip;

        public bool isPlaying { get { return playing; } }

        /// <summary>Rises with each Play of any source, so a host can tell which played last.</summary>
        public int playOrder { get; private set; }

        public void Play()
        {
            playing = true;
            playOrder = ++plays;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;

        /// <summary>The state last played.</summary>
        public string state { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            state = stateName;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        private Material[] own = { new Material() };

        /// <summary>The renderer's own copies of its materials.</summary>
        public Material[] materials { get { return own; } }

        protected internal override void CopyState(Component source)
        {
            Material[] from = ((Renderer)source).own;
            own = new Material[from.Length];
            for (int i = 0; i < from.Length; i++)
            {
                own[i] = new Material { name = from[i].name, color = from[i].color };
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class MeshCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collision
    {
        private readonly Collider other;

        public Collision(Collider other)
        {
            this.other = other;
        }

        public Collider collider { get { return other; } }
        public GameObject gameObject { get { return other.gameObject; } }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;

        public bool isPlaying { get; private set; }

        public MainModule main { get { return new MainModule(this); } }

        public void Play()
        {
            isPlaying = true;
        }

        /// <summary>A view on its system: what is set on it is set on the system.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Color startColor
            {
                get { return system.startColor; }
                set { system.startColor = value; }
            }
        }
    }

    public class Camera : Behaviour
    {
    }
}
