// Stand-in for UnityEngine's Rigidbody2D, RigidbodyType2D and ForceMode2D (Unity engine is not available here); Physics2D.Simulate moves it.
namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] RigidbodyType2D m_BodyType;
        [SerializeField] float m_Mass = 1, m_GravityScale = 1;
        internal Vector2 v, force;
        public RigidbodyType2D bodyType { get { return m_BodyType; } set { m_BodyType = value; } }
        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }
        public Vector2 velocity { get { return v; } set { v = value; } }

        public Rigidbody2D() { Physics2D.Register(this); }

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) v += f / m_Mass; else force += f;
        }
    }
}
