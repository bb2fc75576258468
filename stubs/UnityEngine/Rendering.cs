// Stand-in for Unity's rendering and asset types (Camera, Light, renderers, Material, textures, particles, terrain); nothing is drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        /// <summary>
        /// Returns an empty sprite and ignores the texture, rect and pivot, whereas Unity builds a
        /// sprite from that region of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }

    public sealed class Font : Object { }

    public class Shader : Object { }

    public class Material : Object
    {
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public class Camera : Behaviour { }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_Material;

        // Unity hands out a copy of the shared material the first time.
        public Material material
        {
            // Unlike Unity, no copy is made here: a renderer with no material gets a new one with
            // a null shader, and every later call returns that same object.
            get { return (object)m_Material == null ? (m_Material = new Material((Shader)null)) : m_Material; }
            set { m_Material = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[2];

        public int positionCount { get { return m_Positions.Length; } set { System.Array.Resize(ref m_Positions, value); } }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { Play(true); }
        /// <summary>
        /// withChildren is ignored here and in Stop, unlike Unity, which also plays or stops child
        /// systems when it is true; only isPlaying changes and nothing is emitted.
        /// </summary>
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop(bool withChildren) { isPlaying = false; }
    }

    public sealed class SplatPrototype
    {
        public Texture2D texture { get; set; }
    }

    public sealed class TerrainData : Object
    {
        float[,,] m_Alphamaps = new float[1, 1, 1] { { { 1f } } };

        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
        public SplatPrototype[] splatPrototypes { get; set; } = new SplatPrototype[0];
        public int alphamapWidth { get { return m_Alphamaps.GetLength(1); } }
        public int alphamapHeight { get { return m_Alphamaps.GetLength(0); } }
        public int alphamapLayers { get { return m_Alphamaps.GetLength(2); } }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var r = new float[height, width, alphamapLayers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < alphamapLayers; l++)
                        r[j, i, l] = m_Alphamaps[Mathf.Clamp(y + j, 0, alphamapHeight - 1), Mathf.Clamp(x + i, 0, alphamapWidth - 1), l];
            return r;
        }
    }

    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }
    }
}
