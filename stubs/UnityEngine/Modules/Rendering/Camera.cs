// Stand-in for UnityEngine (Unity engine): Camera — renders nothing; an orthographic view whose point conversions are plain maths with its transform and the Screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;

        // The enabled camera on the first active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                Camera camera = go != null ? go.GetComponent<Camera>() : null;
                return camera != null && camera.enabled ? camera : null;
            }
        }

        // Half the view's height, in world units.
        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        // Width over height of the screen.
        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        // x and y from 0 to 1 across the view, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / (2f * m_OrthographicSize * aspect) + 0.5f, local.y / (2f * m_OrthographicSize) + 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var local = new Vector3(
                (position.x / Screen.width - 0.5f) * 2f * m_OrthographicSize * aspect,
                (position.y / Screen.height - 0.5f) * 2f * m_OrthographicSize,
                position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
