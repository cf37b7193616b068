// Part of the stand-in for the Unity engine: 2D colliders and bodies (only trigger overlaps of boxes, no motion).
namespace UnityEngine
{
    // Boxes overlap in the world after Update; the pair sends OnTriggerEnter2D to both objects when one
    // side has a Rigidbody2D (on the collider's object or above it).
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public Vector2 offset { get; set; }

        internal override bool IsSpecial { get { return true; } }

        internal virtual Vector2 BoxSize { get { return new Vector2(1f, 1f); } }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = m_GameObject.m_Transform; t != null; t = t.m_Parent)
                {
                    Rigidbody2D rb = (Rigidbody2D)t.m_GameObject.Find(typeof(Rigidbody2D));
                    if (rb != null)
                        return rb;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        // As Unity, a new box takes the size of the sprite on its object, else 1x1.
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 BoxSize { get { return size; } }

        internal override void Init()
        {
            SpriteRenderer r = (SpriteRenderer)m_GameObject.Find(typeof(SpriteRenderer));
            if (r != null && r.sprite != null)
            {
                Vector3 s = r.sprite.bounds.size;
                size = new Vector2(s.x, s.y);
                offset = new Vector2(r.sprite.bounds.center.x, r.sprite.bounds.center.y);
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }

        public float gravityScale { get; set; } = 1f;
    }

    public struct RaycastHit2D
    {
    }
}
