// Stand-in for UnityEngine's Camera and Screen (Unity engine is not available here): an orthographic camera on a fixed 1280x720 screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.isActiveAndEnabled) return c;
                }
                return null;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 o = transform.position;
            return new Vector3(o.x + (p.x - 0.5f) * 2f * orthographicSize * aspect, o.y + (p.y - 0.5f) * 2f * orthographicSize, o.z + p.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 o = transform.position;
            return new Vector3(((w.x - o.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((w.y - o.y) / (2f * orthographicSize) + 0.5f) * Screen.height, w.z - o.z);
        }
    }
}
