// Plain stand-in for the Unity engine: meshes as vertex lists, MeshFilter, MeshRenderer, CombineMeshes and the matrices they use.
namespace UnityEngine
{
    public class Mesh : Object
    {
        [SerializeField]
        private Vector3[] m_Vertices = new Vector3[0];

        public Vector3[] vertices
        {
            get => (Vector3[])m_Vertices.Clone();
            set => m_Vertices = (Vector3[])value.Clone();
        }

        public int vertexCount => m_Vertices.Length;

        /// <summary>Puts the meshes' vertices, each moved by its instance's matrix, into this one.</summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            var all = new System.Collections.Generic.List<Vector3>();
            foreach (CombineInstance c in combine)
            {
                foreach (Vector3 v in c.mesh.m_Vertices)
                {
                    all.Add(c.transform.MultiplyPoint3x4(v));
                }
            }
            m_Vertices = all.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public class MeshFilter : Component
    {
        [SerializeField]
        private Mesh m_Mesh;

        public Mesh sharedMesh
        {
            get => m_Mesh;
            set => m_Mesh = value;
        }

        /// <summary>As Unity: the first read gives this filter its own copy of the shared mesh.</summary>
        public Mesh mesh
        {
            get
            {
                if (m_Mesh != null && !_own)
                {
                    m_Mesh = Instantiate(m_Mesh);
                    _own = true;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                _own = true;
            }
        }

        private bool _own;
    }
}
