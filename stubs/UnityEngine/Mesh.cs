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

    public class MeshRenderer : Behaviour
    {
        [SerializeField]
        private Material m_Material;

        public Material sharedMaterial
        {
            get => m_Material;
            set => m_Material = value;
        }

        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
    }

    /// <summary>An affine transform (the rows' last element is the translation).</summary>
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;

        public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(
            m00 * p.x + m01 * p.y + m02 * p.z + m03,
            m10 * p.x + m11 * p.y + m12 * p.z + m13,
            m20 * p.x + m21 * p.y + m22 * p.z + m23);

        /// <summary>The matrix that takes the origin and the unit axes to the given points.</summary>
        internal static Matrix4x4 Affine(Vector3 o, Vector3 x, Vector3 y, Vector3 z) => new Matrix4x4
        {
            m00 = x.x - o.x, m01 = y.x - o.x, m02 = z.x - o.x, m03 = o.x,
            m10 = x.y - o.y, m11 = y.y - o.y, m12 = z.y - o.y, m13 = o.y,
            m20 = x.z - o.z, m21 = y.z - o.z, m22 = z.z - o.z, m23 = o.z,
        };
    }

    public partial class Transform
    {
        public Matrix4x4 localToWorldMatrix => Matrix4x4.Affine(TransformPoint(Vector3.zero), TransformPoint(Vector3.right), TransformPoint(Vector3.up), TransformPoint(Vector3.forward));

        /// <summary>Turns by angle degrees about the axis through point, moving and rotating.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
