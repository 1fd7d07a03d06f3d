/*
 * Holds the mesh and renderer of a tracked face object. Awake caches both components and refuses
 * to continue without a material. The TextureMappingHelper on the same object is looked up on
 * demand. OnDestroy immediately destroys the mesh and every renderer material.
 */
using UnityEngine;

namespace PrincessMirror
{
    [RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
    public class TrackedMesh : MonoBehaviour
    { 
        TextureMappingHelper m_TextureMapHelper;
        /// <summary>
        /// The helper is searched for again on each access while it is still null; once found, it
        /// is cached.
        /// </summary>
        public TextureMappingHelper TextureMapHelper { get {

                if (m_TextureMapHelper == null)
                {
                    m_TextureMapHelper = GetComponent<TextureMappingHelper>();
                }
                return m_TextureMapHelper; } }

        private MeshFilter meshFilter;
        MeshRenderer meshRenderer;
        public MeshFilter MeshFilter { get { return meshFilter; } }
        public MeshRenderer MeshRenderer { get { return meshRenderer; } }
        private int id;
        public int Id { get => id; set => id = value; }

        private Material material;
        public Material Material { get { return material; } }
        void Awake()
        {
            meshFilter = gameObject.GetComponent<MeshFilter>();
            meshRenderer = gameObject.GetComponent<MeshRenderer>();
            
            // Awake throws when the renderer has no material, so Material is set whenever Awake
            // completes.
            if (meshRenderer.material == null)
            {
                throw new System.Exception("Material does not exist.");
            }
            material = meshRenderer.material;
            //mask
            meshRenderer.sortingOrder = short.MaxValue;
        }

        /// <summary>
        /// The mesh and the materials are destroyed at once rather than at the end of the frame,
        /// and each is null-checked because Awake may not have run.
        /// </summary>
        void OnDestroy()
        {
            if (meshFilter != null && meshFilter.mesh != null)
            {
                GameObject.DestroyImmediate(meshFilter.mesh);
            }

            if (meshRenderer != null && meshRenderer.materials != null)
            {
                foreach (Material m in meshRenderer.materials)
                    GameObject.DestroyImmediate(m);
            }
        }
        public void Reset() {

        }
    }
}
