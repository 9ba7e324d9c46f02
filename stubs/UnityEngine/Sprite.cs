// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>
    /// A sprite: a rectangle of a texture with a pivot. Its bounds, in local units, follow from the rectangle,
    /// the pivot and the pixels per unit, as in Unity. Its fields have the names of a Unity sprite asset's, so a
    /// table can write a sprite with its size.
    /// </summary>
    public class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect m_Rect;
        private Vector2 m_Pivot;
        private float m_PixelsToUnits;

        /// <summary>A sprite over <paramref name="rect"/> of the texture; the pivot is normalized (0.5, 0.5 is the centre).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite sprite = new Sprite();
            sprite.m_Texture = texture;
            sprite.m_Rect = rect;
            sprite.m_Pivot = pivot;
            sprite.m_PixelsToUnits = pixelsPerUnit > 0f ? pixelsPerUnit : 100f;
            sprite.name = texture != null ? texture.name : string.Empty;
            return sprite;
        }

        public Texture2D texture
        {
            get { return m_Texture; }
        }

        public Rect rect
        {
            get { return m_Rect; }
        }

        /// <summary>The rectangle in the texture (the same as <see cref="rect"/>: sprites are not packed tightly).</summary>
        public Rect textureRect
        {
            get { return m_Rect; }
        }

        /// <summary>The pivot in pixels from the bottom-left corner of the rectangle.</summary>
        public Vector2 pivot
        {
            get { return new Vector2(m_Pivot.x * m_Rect.width, m_Pivot.y * m_Rect.height); }
        }

        public float pixelsPerUnit
        {
            get { return m_PixelsToUnits; }
        }

        /// <summary>The sprite's box in local units, around the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(m_Rect.width / m_PixelsToUnits, m_Rect.height / m_PixelsToUnits, 0f);
                Vector3 center = new Vector3((0.5f - m_Pivot.x) * size.x, (0.5f - m_Pivot.y) * size.y, 0f);
                return new Bounds(center, size);
            }
        }
    }
}
