// Plain stand-in for the Unity engine: renderers as plain values (art draws nothing here).
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        private bool _enabled = true;
        [SerializeField]
        private Material _sharedMaterial;

        /// <summary>
        /// Only a stored flag in this stub; in Unity, turning it off stops the object being drawn.
        /// </summary>
        public bool enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        public Material sharedMaterial
        {
            get => _sharedMaterial;
            set => _sharedMaterial = value;
        }

        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Color _color = Color.white;

        public Color color
        {
            get => _color;
            set => _color = value;
        }
    }
}
