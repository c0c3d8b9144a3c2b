// Stand-in for UnityEngine's Renderer, SpriteRenderer, MeshRenderer, TrailRenderer and TextMesh (Unity engine is not available here): inert state holders.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        Material m_Material;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        // Unity hands out the renderer's own material instance.
        public Material material { get { if ((object)m_Material == null) m_Material = new Material(); return m_Material; } set { m_Material = value; } }
        /// <summary>
        /// Centered on the transform position, ignoring rotation and any sprite pivot offset,
        /// unlike Unity's world bounds.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale, l = LocalSize();
                return new Bounds(transform.position, new Vector3(Mathf.Abs(l.x * s.x), Mathf.Abs(l.y * s.y), Mathf.Abs(l.z * s.z)));
            }
        }
        internal virtual Vector3 LocalSize() { return Vector3.zero; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        internal override Vector3 LocalSize() { return m_Sprite != null ? m_Sprite.bounds.size : Vector3.zero; }
    }

    public class MeshRenderer : Renderer { }

    public sealed class TrailRenderer : Renderer
    {
        /// <summary>
        /// Empty in this stub; Unity removes every point of the trail.
        /// </summary>
        public void Clear() { }
    }

    public sealed class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value; } }
    }
}
