// Stand-in for UnityEngine (Unity engine): Renderer — draws nothing; keeps enabled, materials, sorting and property block as set.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private string m_SortingLayerName = "Default";
        private bool materialIsOwn;
        private MaterialPropertyBlock propertyBlock;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set
            {
                m_Material = value;
                materialIsOwn = false;
            }
        }

        // As Unity: the first read gives this renderer its own copy of the shared material (a default one when none is set).
        public Material material
        {
            get
            {
                if (!materialIsOwn)
                {
                    m_Material = m_Material == null ? new Material(Shader.Find("Sprites/Default")) : Object.Instantiate(m_Material);
                    m_Material.name = m_Material.name.Replace("(Clone)", " (Instance)");
                    materialIsOwn = true;
                }

                return m_Material;
            }
            set { sharedMaterial = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = value; }
        }

        // Nothing is drawn, so by default a point at the object's position.
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            propertyBlock = properties;
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
