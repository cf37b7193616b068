// Part of the stand-in for the Unity engine: Camera (orthographic, 2D), renderers and the art they show
// (nothing is drawn: sprites and textures are blank placeholders with a size).
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        internal override bool IsSpecial { get { return true; } }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                return (Camera)Engine.special.FirstOrDefault(c => c is Camera && !c.m_Destroyed && ((Camera)c).m_Enabled
                    && !c.m_GameObject.IsAsset && c.m_GameObject.m_Tag == "MainCamera" && c.m_GameObject.activeInHierarchy);
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public int pixelWidth { get { return Screen.width; } }

        public int pixelHeight { get { return Screen.height; } }

        // Screen pixels (origin bottom left) to the world, looking down +z; z is the distance from the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The camera's rotation and the orthographic flag are ignored, so even a perspective
            // camera maps as an orthographic one facing +z; Unity uses the camera's full transform
            // and projection.
            Vector3 c = transform.position;
            return new Vector3(
                c.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
                c.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize,
                c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Like ScreenToWorldPoint, this ignores the camera's rotation and the orthographic
            // flag.
            Vector3 c = transform.position;
            return new Vector3(
                ((position.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((position.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height,
                position.z - c.z);
        }
    }

    public class Renderer : Component
    {
        internal bool m_Visible;
        bool m_Enabled = true;
        Material m_Material;

        internal override bool IsSpecial { get { return true; } }

        internal override void ResetClone() { m_Visible = false; }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public bool isVisible { get { return m_Visible; } }

        public int sortingOrder { get; set; }

        public Material material
        {
            get
            {
                if (m_Material == null)
                    m_Material = new Material { name = "Default" };
                return m_Material;
            }
            set { m_Material = value; }
        }

        /// <summary>
        /// Here material and sharedMaterial are one object, so changing one changes the other; in
        /// Unity, the first read of material gives this renderer its own copy, and edits through it
        /// stop reaching the shared material and other renderers.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }

        // The world box the camera test uses: the sprite's bounds when there is one, else a point.
        internal virtual void WorldBox(out Vector3 center, out Vector3 half)
        {
            center = transform.position;
            half = Vector3.zero;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public bool flipX { get; set; }

        public bool flipY { get; set; }

        internal override void WorldBox(out Vector3 center, out Vector3 half)
        {
            base.WorldBox(out center, out half);
            if (sprite == null)
                return;
            Vector3 s = transform.lossyScale;
            Bounds b = sprite.bounds;
            center = center + new Vector3(b.center.x * s.x, b.center.y * s.y, 0f);
            half = new Vector3(System.Math.Abs(b.extents.x * s.x), System.Math.Abs(b.extents.y * s.y), 0f);
        }
    }

    public class Texture : Object
    {
        internal int m_Width = 100, m_Height = 100;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }

        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Vector2 pivot { get; private set; }

        public float pixelsPerUnit { get; private set; }

        Sprite() { }

        // pivot is normalized (0.5, 0.5 = centre), as Unity's.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
        }

        // In world units around the pivot.
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f);
                Vector3 center = new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }
}
