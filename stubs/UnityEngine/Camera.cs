// Plain stand-in for the Unity engine: Camera (perspective and orthographic maths on the fixed Screen) and RectTransformUtility.
using System;

namespace UnityEngine
{
    /// <summary>Looks along its transform's forward. Screen points are pixels of the fixed Screen (origin bottom left)
    /// inside the camera's viewport rect; their z is the distance along forward in world units.</summary>
    public class Camera : Behaviour
    {
        [SerializeField]
        private float _fieldOfView = 60f;
        [SerializeField]
        private bool _orthographic;
        [SerializeField]
        private float _orthographicSize = 5f;
        [SerializeField]
        private float _nearClipPlane = 0.3f;
        [SerializeField]
        private Rect _rect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                {
                    if (go.tag == "MainCamera" && !go._dying && go.IsLive && go.GetComponent(typeof(Camera)) is Camera cam && cam.enabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>The vertical field of view in degrees.</summary>
        public float fieldOfView
        {
            get => _fieldOfView;
            set => _fieldOfView = value;
        }

        public bool orthographic
        {
            get => _orthographic;
            set => _orthographic = value;
        }

        /// <summary>Half the view's height in world units when orthographic.</summary>
        public float orthographicSize
        {
            get => _orthographicSize;
            set => _orthographicSize = value;
        }

        public float nearClipPlane
        {
            get => _nearClipPlane;
            set => _nearClipPlane = value;
        }

        /// <summary>The viewport on the screen, in fractions of the screen (0 to 1).</summary>
        public Rect rect
        {
            get => _rect;
            set => _rect = value;
        }

        private Rect PixelRect => new Rect(_rect.x * Screen.width, _rect.y * Screen.height, _rect.width * Screen.width, _rect.height * Screen.height);

        /// <summary>Half the view's width and height at the given distance along forward.</summary>
        private Vector2 HalfView(Rect pixels, float depth)
        {
            float aspect = pixels.height != 0f ? pixels.width / pixels.height : 1f;
            float halfHeight = _orthographic ? _orthographicSize : (float)Math.Tan(_fieldOfView * Mathf.Deg2Rad * 0.5) * depth;
            return new Vector2(halfHeight * aspect, halfHeight);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            Rect pixels = PixelRect;
            Vector2 half = HalfView(pixels, Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z);
            return new Vector3(pixels.x + (local.x / half.x + 1f) * 0.5f * pixels.width, pixels.y + (local.y / half.y + 1f) * 0.5f * pixels.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pixels = PixelRect;
            Vector2 half = HalfView(pixels, position.z);
            float nx = pixels.width != 0f ? (position.x - pixels.x) / pixels.width * 2f - 1f : 0f;
            float ny = pixels.height != 0f ? (position.y - pixels.y) / pixels.height * 2f - 1f : 0f;
            Transform t = transform;
            return t.position + t.rotation * new Vector3(nx * half.x, ny * half.y, position.z);
        }

        /// <summary>From the near plane through the screen point (along forward when orthographic).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, _nearClipPlane));
            return new Ray(origin, _orthographic ? transform.forward : origin - transform.position);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Plain: the rect's world position is taken as its screen point (x, y), and its sizeDelta, scaled by the
        /// lossy scale, is centred on it.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            if (rect == null)
            {
                return false;
            }
            Vector3 centre = rect.position, scale = rect.lossyScale;
            Vector2 size = rect.sizeDelta;
            return Math.Abs(screenPoint.x - centre.x) <= Math.Abs(size.x * scale.x) * 0.5f && Math.Abs(screenPoint.y - centre.y) <= Math.Abs(size.y * scale.y) * 0.5f;
        }
    }
}
