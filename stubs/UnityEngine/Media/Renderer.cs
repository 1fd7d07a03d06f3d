// Stand-in for Unity's Renderer, MeshRenderer, MeshFilter and Mesh (UnityEngine): keep materials and meshes (reading material/mesh copies the shared one once, as Unity); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// On the first read of material or materials, Renderer swaps each shared slot for a named copy
    /// it tracks in a parallel array, and later reads return that copy; MeshFilter does the same
    /// for one mesh, and Mesh holds only UVs.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        [SerializeField] int m_SortingOrder;
        [SerializeField] bool m_Enabled = true;
        // The copies this renderer made for itself through material/materials.
        Material[] m_Owned = new Material[0];

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                    m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material material
        {
            get { return m_Materials.Length > 0 ? Instance(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                var result = new Material[m_Materials.Length];
                for (int i = 0; i < result.Length; i++)
                    result[i] = Instance(i);
                return result;
            }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        Material Instance(int i)
        {
            var shared = m_Materials[i];
            if (shared == null)
                return null;
            if (m_Owned.Length != m_Materials.Length)
                System.Array.Resize(ref m_Owned, m_Materials.Length);
            if (!ReferenceEquals(m_Owned[i], shared))
            {
                m_Owned[i] = new Material(shared) { name = shared.name + " (Instance)" };
                m_Materials[i] = m_Owned[i];
            }
            return m_Owned[i];
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        Mesh m_Owned;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null)
                    m_Mesh = m_Owned = new Mesh();
                else if (!ReferenceEquals(m_Owned, m_Mesh))
                    m_Mesh = m_Owned = new Mesh(m_Mesh);
                return m_Mesh;
            }
            set { m_Mesh = m_Owned = value; }
        }
    }

    public class Mesh : Object
    {
        Vector2[] m_UV = new Vector2[0];

        public Mesh()
        {
        }

        internal Mesh(Mesh source)
        {
            name = source.name + " Instance";
            m_UV = (Vector2[])source.m_UV.Clone();
        }

        public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = (Vector2[])value.Clone(); } }

        // Only channel 0 (uv) is kept.
        public void SetUVs(int channel, List<Vector2> uvs)
        {
            if (channel == 0)
                m_UV = uvs.ToArray();
        }
    }
}
