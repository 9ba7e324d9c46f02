// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>
    /// A camera. Nothing is rendered; the camera's settings are kept and its conversions between screen, viewport and
    /// world points use orthographic maths (the game is 2D): the view is 2 × orthographicSize high and aspect times that
    /// wide, centred on the camera and facing along its forward axis, with z the distance in front of the camera.
    /// </summary>
    public class Camera : Behaviour
    {
        private float _aspect;
        private bool _aspectSet;

        public Camera()
        {
            orthographicSize = 5f;
            nearClipPlane = 0.3f;
            farClipPlane = 1000f;
            cullingMask = -1;
            rect = new Rect(0f, 0f, 1f, 1f);
        }

        /// <summary>The enabled camera tagged MainCamera, else one on an object named "Main Camera"; null when there is none.</summary>
        public static Camera main
        {
            get
            {
                Camera named = null;
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (!camera.enabled)
                    {
                        continue;
                    }
                    if (camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                    if (named == null && camera.name == "Main Camera")
                    {
                        named = camera;
                    }
                }
                return named;
            }
        }

        /// <summary>The Unity 3 name of <see cref="main"/>.</summary>
        public static Camera mainCamera
        {
            get { return main; }
        }

        /// <summary>Half the height of the view in world units.</summary>
        public float orthographicSize { get; set; }

        /// <summary>Width over height: the viewport's on the screen until set.</summary>
        public float aspect
        {
            get { return _aspectSet ? _aspect : (pixelHeight > 0f ? pixelWidth / pixelHeight : 1f); }
            set
            {
                _aspect = value;
                _aspectSet = true;
            }
        }

        public float depth { get; set; }

        /// <summary>The layers the camera sees (all until set).</summary>
        public int cullingMask { get; set; }

        public float nearClipPlane { get; set; }

        public float farClipPlane { get; set; }

        /// <summary>The part of the screen the camera draws to, in viewport units.</summary>
        public Rect rect { get; set; }

        public float pixelWidth
        {
            get { return Screen.width * rect.width; }
        }

        public float pixelHeight
        {
            get { return Screen.height * rect.height; }
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(
                pixelWidth > 0f ? (position.x - rect.x * Screen.width) / pixelWidth : 0f,
                pixelHeight > 0f ? (position.y - rect.y * Screen.height) / pixelHeight : 0f,
                position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(rect.x * Screen.width + position.x * pixelWidth, rect.y * Screen.height + position.y * pixelHeight, position.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3(
                (position.x - 0.5f) * 2f * orthographicSize * aspect,
                (position.y - 0.5f) * 2f * orthographicSize,
                position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float height = 2f * orthographicSize;
            return new Vector3(
                height > 0f ? local.x / (height * aspect) + 0.5f : 0.5f,
                height > 0f ? local.y / height + 0.5f : 0.5f,
                local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        /// <summary>The ray from the screen point on the near plane along the camera's forward axis.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, transform.rotation * Vector3.forward);
        }
    }
}
