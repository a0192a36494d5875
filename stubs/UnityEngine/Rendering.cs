// Stand-in for the Unity engine (written for this project): renderers, materials, meshes, sprites, lights, particles, animator, gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Named values kept in lists so that Instantiate (which copies engine fields, lists and [Serializable] classes) copies them too.
    [Serializable]
    internal class Properties<T>
    {
        public List<string> names = new List<string>();
        public List<T> values = new List<T>();
        public Properties() { }
        public Properties(Properties<T> other) { names.AddRange(other.names); values.AddRange(other.values); }
        public T Get(string name) { int i = names.IndexOf(name); return i < 0 ? default(T) : values[i]; }
        public void Set(string name, T value)
        {
            int i = names.IndexOf(name);
            if (i < 0) { names.Add(name); values.Add(value); } else values[i] = value;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Find always makes a new shader with the given name and never gives null. Unity returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        // Colours and vectors share one table, floats another, as in Unity.
        internal Properties<Vector4> vectors = new Properties<Vector4>();
        internal Properties<float> floats = new Properties<float>();
        public Shader shader;
        public Texture mainTexture;
        public bool enableInstancing;

        public Material() : this((Shader)null) { }
        // Like Unity's standard shaders, a new material's _Color is white.
        public Material(Shader shader) { this.shader = shader; name = ""; SetColor("_Color", Color.white); }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            enableInstancing = source.enableInstancing;
            vectors = new Properties<Vector4>(source.vectors);
            floats = new Properties<float>(source.floats);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string name) { return vectors.Get(name); }
        public void SetColor(string name, Color value) { vectors.Set(name, value); }
        public Vector4 GetVector(string name) { return vectors.Get(name); }
        public void SetVector(string name, Vector4 value) { vectors.Set(name, value); }
        public float GetFloat(string name) { return floats.Get(name); }
        public void SetFloat(string name, float value) { floats.Set(name, value); }
    }

    public class MaterialPropertyBlock
    {
        internal Properties<Vector4> vectors = new Properties<Vector4>();
        public void SetColor(string name, Color value) { vectors.Set(name, value); }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100); }
        /// <summary>
        /// The pivot and pixelsPerUnit arguments are dropped, so the sprite keeps neither. In Unity
        /// they set the sprite's pivot and its scale in world units.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { name = "", texture = texture, rect = rect };
        }
    }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector2[] m_UV = new Vector2[0];
        public Bounds bounds { get; set; }

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); RecalculateBounds(); } }
        public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = (Vector2[])value.Clone(); } }
        public void SetVertices(Vector3[] inVertices) { vertices = inVertices; }
        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (var v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] Mesh owned;
        // Like Unity: the first read gives this filter its own copy of the shared mesh (or a new empty mesh).
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null) sharedMesh = owned = new Mesh { name = "" };
                else if (!ReferenceEquals(owned, sharedMesh))
                {
                    string n = sharedMesh.name;
                    sharedMesh = owned = Instantiate(sharedMesh);
                    owned.name = n + " Instance";
                }
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        [NonSerialized] List<Material> owned = new List<Material>();
        [NonSerialized] internal MaterialPropertyBlock propertyBlock;
        public bool enabled { get; set; } = true;
        public int sortingOrder;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }
        // Like Unity: reading material(s) replaces a shared material by this renderer's own copy, once.
        public Material material { get { return m_Materials.Length > 0 ? Instanced(0) : null; } set { sharedMaterial = value; } }
        public Material[] materials
        {
            get { for (int i = 0; i < m_Materials.Length; i++) Instanced(i); return sharedMaterials; }
            set { sharedMaterials = value; }
        }
        Material Instanced(int i)
        {
            Material m = m_Materials[i];
            if (m == null || owned.Exists(o => ReferenceEquals(o, m))) return m;
            m = new Material(m) { name = m.name + " (Instance)" };
            owned.Add(m);
            m_Materials[i] = m;
            return m;
        }
        public void SetPropertyBlock(MaterialPropertyBlock properties) { propertyBlock = properties; }

        // World-space box around the mesh's bounds (a unit cube without a mesh), as Unity gives.
        public Bounds bounds
        {
            get
            {
                var mf = GetComponent<MeshFilter>();
                Bounds local = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                var b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 e = local.extents;
                    var corner = local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    b.Encapsulate(transform.TransformPoint(corner));
                }
                return b;
            }
        }
        public bool isVisible
        {
            // Visibility here only asks whether the centre of the bounds falls inside the main
            // camera's viewport in front of it, with no far plane. Unity's isVisible says whether
            // any camera, the Scene view included, renders the object.
            get
            {
                Camera cam = Camera.main;
                if (cam == null || !enabled || !gameObject.activeInHierarchy) return false;
                Vector3 v = cam.WorldToViewportPoint(bounds.center);
                return v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        /// <summary>
        /// The sprite does not shape the bounds here: without a MeshFilter a sprite renderer
        /// reports a unit cube. Unity's bounds follow the sprite.
        /// </summary>
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[2];
        public Color startColor = Color.white, endColor = Color.white;
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            m_Positions[index] = position;
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5;
        public Color startColor = Color.white, endColor = Color.white;
    }

    public class Light : Behaviour
    {
        public float spotAngle = 30;
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        MinMaxCurve m_StartSpeed = 5;
        /// <summary>
        /// isPlaying only reports the flag that Play and Stop set, and no particles are ever
        /// simulated. A new system is not playing until Play is called, unlike Unity's default of
        /// playing on awake.
        /// </summary>
        public bool isPlaying { get { return playing; } }
        // Play and Stop act on child systems too (Unity's withChildren default).
        public void Play() { foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = true; }
        public void Stop() { foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = false; }
        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve startSpeed { get { return system.m_StartSpeed; } set { system.m_StartSpeed = value; } }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
    }

    public class Animator : Behaviour
    {
        // Bools and triggers share one table of names; a trigger stays set.
        internal Properties<float> parameters = new Properties<float>();
        public void SetBool(string name, bool value) { parameters.Set(name, value ? 1 : 0); }
        public bool GetBool(string name) { return parameters.Get(name) != 0; }
        public void SetTrigger(string name) { parameters.Set(name, 1); }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        /// <summary>
        /// The Draw methods do nothing here. Unity draws them in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class Graphics
    {
        /// <summary>
        /// Blit copies nothing here, unlike Unity, which draws source into dest through mat.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}

namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        // The sprite's rectangle in its texture's UV space (x, y = min; z, w = max); sprites here have no borders.
        public static Vector4 GetInnerUV(Sprite sprite)
        {
            Texture2D t = sprite.texture;
            if (t == null || t.width == 0 || t.height == 0) return new Vector4(0, 0, 1, 1);
            Rect r = sprite.rect;
            return new Vector4(r.xMin / t.width, r.yMin / t.height, r.xMax / t.width, r.yMax / t.height);
        }
    }
}
