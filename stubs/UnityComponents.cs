// Stand-in for the Unity engine's built-in components and assets: physics without simulation, animator, rendering and UI values.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse
    }

    public enum RigidbodyConstraints
    {
        None
    }

    // No simulation: the body keeps the velocity it is given; the host reports contacts.
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 Force, ForceMode Mode) => velocity += Force / mass;
        /// <summary>
        /// The torque divided by mass is added at once here, whereas Unity applies it as a force
        /// over the physics step through the inertia tensor.
        /// </summary>
        public void AddTorque(Vector3 Torque) => angularVelocity += Torque / mass;
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;

        public GameObject gameObject => collider.gameObject;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    // Remembers the state it is told to play; animation events come from the host.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController();

        public string State { get; private set; }

        public void Play(string StateName) => State = StateName;
    }

    public class Camera : Behaviour
    {
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> Textures = new Dictionary<string, Texture>();

        public Color color = Color.white;

        public Material()
        {
        }

        public Material(Material Source)
        {
            name = Source.name;
            color = Source.color;
            Textures = new Dictionary<string, Texture>(Source.Textures);
        }

        public void SetColor(string Property, Color Value)
        {
            // Any property other than _Color is dropped here, whereas Unity would store it on the
            // material.
            if (Property == "_Color")
                color = Value;
        }

        public void SetTexture(string Property, Texture Value) => Textures[Property] = Value;
    }

    // As in Unity, material and materials give this renderer its own copies of the shared materials.
    public class Renderer : Component
    {
        Material[] Shared = { null };
        bool Instanced;

        public Material sharedMaterial { get => Shared[0]; set => Shared = new[] { value }; }

        public Material[] materials
        {
            get
            {
                if (!Instanced)
                    Shared = Shared.Select(Source => Source == null ? null : new Material(Source)).ToArray();
                Instanced = true;
                return Shared.ToArray();
            }
        }

        public Material material { get => materials[0]; set => Shared = new[] { value }; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        Vector3[] Normals = new Vector3[0];
        List<int[]> SubMeshes = new List<int[]> { new int[0] };

        public Vector3[] normals { get => Normals.ToArray(); set => Normals = value.ToArray(); }
        public int subMeshCount => SubMeshes.Count;
        public int[] GetTriangles(int SubMesh) => SubMeshes[SubMesh].ToArray();
        public void SetTriangles(int[] Triangles, int SubMesh) => SubMeshes[SubMesh] = Triangles.ToArray();

        internal Mesh Clone() => new Mesh { name = name + " Instance", Normals = Normals, SubMeshes = SubMeshes.ToList() };
    }

    public class MeshFilter : Component
    {
        Mesh Own;

        public Mesh sharedMesh;

        public Mesh mesh => Own ?? (Own = sharedMesh = sharedMesh.Clone());
    }

    /// <summary>
    /// Play and Stop are empty here, whereas Unity's particle system emits and stops particles.
    /// </summary>
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// The format and mip-chain arguments are ignored here.
        /// </summary>
        public Texture2D(int Width, int Height, TextureFormat Format = TextureFormat.RGB24, bool MipChain = true)
        {
            width = Width;
            height = Height;
        }

        // Nothing is rendered here, so the pixels read stay blank.
        public void ReadPixels(Rect Source, int DestX, int DestY)
        {
        }

        // A real PNG of the texture's size: 8-bit RGB, every row unfiltered.
        public byte[] EncodeToPNG()
        {
            MemoryStream Pixels = new MemoryStream();
            using (ZLibStream Packed = new ZLibStream(Pixels, CompressionLevel.Optimal, true))
            {
                for (int Row = 0; Row < height; Row++)
                    Packed.Write(new byte[1 + width * 3]);
            }
            MemoryStream Png = new MemoryStream();
            Png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(Png, "IHDR", BigEndian((uint)width).Concat(BigEndian((uint)height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            WriteChunk(Png, "IDAT", Pixels.ToArray());
            WriteChunk(Png, "IEND", new byte[0]);
            return Png.ToArray();
        }

        static void WriteChunk(Stream Target, string Kind, byte[] Body)
        {
            byte[] Typed = Encoding.ASCII.GetBytes(Kind).Concat(Body).ToArray();
            uint Crc = 0xFFFFFFFF;
            foreach (byte Next in Typed)
            {
                Crc ^= Next;
                for (int Bit = 0; Bit < 8; Bit++)
                    Crc = (Crc & 1) != 0 ? 0xEDB88320 ^ (Crc >> 1) : Crc >> 1;
            }
            Target.Write(BigEndian((uint)Body.Length));
            Target.Write(Typed);
            Target.Write(BigEndian(~Crc));
        }

        static byte[] BigEndian(uint Value) => new[] { (byte)(Value >> 24), (byte)(Value >> 16), (byte)(Value >> 8), (byte)Value };
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int Width, int Height, int Depth)
        {
            width = Width;
            height = Height;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 Arg0);

    /// <summary>
    /// Only listeners added by code are held here, whereas Unity's event also calls the persistent
    /// listeners set up in the Inspector.
    /// </summary>
    public class UnityEvent
    {
        readonly List<UnityAction> Listeners = new List<UnityAction>();

        public void AddListener(UnityAction Call) => Listeners.Add(Call);
        public void RemoveListener(UnityAction Call) => Listeners.Remove(Call);

        public void Invoke()
        {
            foreach (UnityAction Call in Listeners.ToArray())
                Call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
