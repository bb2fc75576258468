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
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var c = go.GetComponent<Camera>();
                    if ((object)c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2 }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_Material;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }
        // Unity hands out a copy of the shared material the first time.
        public Material material
        {
            get { return (object)m_Material == null ? (m_Material = new Material((Shader)null)) : m_Material; }
            set { m_Material = value; }
        }
        public Material[] materials { get { return new[] { material }; } set { m_Material = value != null && value.Length > 0 ? value[0] : null; } }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[2];

        public int positionCount { get { return m_Positions.Length; } set { System.Array.Resize(ref m_Positions, value); } }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool useWorldSpace { get; set; } = true;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        public void SetPositions(Vector3[] positions) { m_Positions = (Vector3[])positions.Clone(); }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void Clear() { }
        public void Emit(int count) { }
    }

    public sealed class SplatPrototype
    {
        public Texture2D texture { get; set; }
        public Vector2 tileSize { get; set; } = new Vector2(15f, 15f);
    }

    public sealed class TerrainData : Object
    {
        float[,,] m_Alphamaps = new float[1, 1, 1] { { { 1f } } };

        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
        public SplatPrototype[] splatPrototypes { get; set; } = new SplatPrototype[0];
        public int alphamapWidth { get { return m_Alphamaps.GetLength(1); } }
        public int alphamapHeight { get { return m_Alphamaps.GetLength(0); } }
        public int alphamapLayers { get { return m_Alphamaps.GetLength(2); } }
        public int alphamapResolution { get { return alphamapWidth; } }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var r = new float[height, width, alphamapLayers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < alphamapLayers; l++)
                        r[j, i, l] = m_Alphamaps[Mathf.Clamp(y + j, 0, alphamapHeight - 1), Mathf.Clamp(x + i, 0, alphamapWidth - 1), l];
            return r;
        }
        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            if (x == 0 && y == 0) { m_Alphamaps = (float[,,])map.Clone(); return; }
            for (int j = 0; j < map.GetLength(0); j++)
                for (int i = 0; i < map.GetLength(1); i++)
                    for (int l = 0; l < map.GetLength(2); l++)
                        m_Alphamaps[y + j, x + i, l] = map[j, i, l];
        }
    }

    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }
        public static Terrain activeTerrain { get { return FindObjectOfType<Terrain>(); } }
        public float SampleHeight(Vector3 worldPosition) { return 0f; }
    }
}
