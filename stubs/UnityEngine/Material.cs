// Stand-in for the Unity engine: Unity is not on these machines.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A material: its shader and the properties written to it, given back as written. Nothing is drawn.
    /// Every shader is taken to have a main colour (_Color, white until set) and a main texture (_MainTex).
    /// </summary>
    public class Material : Object
    {
        private const string ColorProperty = "_Color";
        private const string MainTextureProperty = "_MainTex";

        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> _textureOffsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> _textureScales = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = string.Empty;
        }

        /// <summary>A copy of the source material, with its shader and properties.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, Color> pair in source._colors)
            {
                _colors[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<string, float> pair in source._floats)
            {
                _floats[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<string, Texture> pair in source._textures)
            {
                _textures[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<string, Vector2> pair in source._textureOffsets)
            {
                _textureOffsets[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<string, Vector2> pair in source._textureScales)
            {
                _textureScales[pair.Key] = pair.Value;
            }
        }

        public Shader shader { get; set; }

        /// <summary>The renderer whose own copy this is (see Renderer.material); null for a shared material.</summary>
        internal Renderer Owner { get; set; }

        public Color color
        {
            get { return GetColor(ColorProperty); }
            set { SetColor(ColorProperty, value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture(MainTextureProperty); }
            set { SetTexture(MainTextureProperty, value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset(MainTextureProperty); }
            set { SetTextureOffset(MainTextureProperty, value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale(MainTextureProperty); }
            set { SetTextureScale(MainTextureProperty, value); }
        }

        public bool HasProperty(string propertyName)
        {
            return propertyName == ColorProperty || propertyName == MainTextureProperty
                || _colors.ContainsKey(propertyName) || _floats.ContainsKey(propertyName)
                || _textures.ContainsKey(propertyName);
        }

        public void SetColor(string propertyName, Color color)
        {
            _colors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            Color color;
            if (_colors.TryGetValue(propertyName, out color))
            {
                return color;
            }
            return propertyName == ColorProperty ? Color.white : Color.clear;
        }

        public void SetFloat(string propertyName, float value)
        {
            _floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float value;
            return _floats.TryGetValue(propertyName, out value) ? value : 0f;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            _textures[propertyName] = texture;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture texture;
            return _textures.TryGetValue(propertyName, out texture) ? texture : null;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            _textureOffsets[propertyName] = offset;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 offset;
            return _textureOffsets.TryGetValue(propertyName, out offset) ? offset : Vector2.zero;
        }

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            _textureScales[propertyName] = scale;
        }

        public Vector2 GetTextureScale(string propertyName)
        {
            Vector2 scale;
            return _textureScales.TryGetValue(propertyName, out scale) ? scale : Vector2.one;
        }
    }
}
