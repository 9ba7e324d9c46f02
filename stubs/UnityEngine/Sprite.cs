// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>
    /// A sprite: a rectangle of a texture with a pivot. Its bounds, in local units, follow from the rectangle,
    /// the pivot and the pixels per unit, as in Unity.
    /// </summary>
    public class Sprite : Object
    {
        private Texture2D _texture;
        private Rect _rect;
        private Vector2 _pivot;
        private float _pixelsPerUnit;

        /// <summary>A sprite over <paramref name="rect"/> of the texture; the pivot is normalized (0.5, 0.5 is the centre).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite sprite = new Sprite();
            sprite._texture = texture;
            sprite._rect = rect;
            sprite._pivot = pivot;
            sprite._pixelsPerUnit = pixelsPerUnit > 0f ? pixelsPerUnit : 100f;
            sprite.name = texture != null ? texture.name : string.Empty;
            return sprite;
        }

        public Texture2D texture
        {
            get { return _texture; }
        }

        public Rect rect
        {
            get { return _rect; }
        }

        /// <summary>The rectangle in the texture (the same as <see cref="rect"/>: sprites are not packed tightly).</summary>
        public Rect textureRect
        {
            get { return _rect; }
        }

        /// <summary>The pivot in pixels from the bottom-left corner of the rectangle.</summary>
        public Vector2 pivot
        {
            get { return new Vector2(_pivot.x * _rect.width, _pivot.y * _rect.height); }
        }

        public float pixelsPerUnit
        {
            get { return _pixelsPerUnit; }
        }

        /// <summary>The sprite's box in local units, around the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(_rect.width / _pixelsPerUnit, _rect.height / _pixelsPerUnit, 0f);
                Vector3 center = new Vector3((0.5f - _pivot.x) * size.x, (0.5f - _pivot.y) * size.y, 0f);
                return new Bounds(center, size);
            }
        }
    }
}
