using UnityEngine;

namespace BRIRENEX.Common.Fonts.BitmapFont
{
    /// <summary>
    /// Label drawn with a bitmap font: keeps its text and colours, and rebuilds its glyphs when they change.
    /// </summary>
    public class BitMapLabel : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private string _text = string.Empty;

        [SerializeField]
        private Color _color = Color.white;

        [SerializeField]
        private Color _effectColor = Color.black;

        private bool _isChanged = true;

        #endregion

        #region Properties

        /// <summary> Gets or sets the text shown by the label </summary>
        public string text
        {
            get { return _text; }
            set
            {
                if (_text == value)
                {
                    return;
                }
                _text = value ?? string.Empty;
                MarkAsChanged();
            }
        }

        /// <summary> Gets or sets the colour of the glyphs </summary>
        public Color color
        {
            get { return _color; }
            set
            {
                _color = value;
                MarkAsChanged();
            }
        }

        /// <summary> Gets or sets the colour of the shadow or outline effect </summary>
        public Color effectColor
        {
            get { return _effectColor; }
            set
            {
                _effectColor = value;
                MarkAsChanged();
            }
        }

        /// <summary> When set, the label keeps the material it was given instead of the font's own </summary>
        public bool keepMaterial { get; set; }

        #endregion

        #region API

        /// <summary> Marks the label so that its glyphs are rebuilt on the next update </summary>
        public void MarkAsChanged()
        {
            _isChanged = true;
        }

        #endregion

        #region Unity

        private void LateUpdate()
        {
            if (!_isChanged)
            {
                return;
            }
            _isChanged = false;
            var labelRenderer = GetComponent<Renderer>();
            if (labelRenderer != null && !keepMaterial)
            {
                labelRenderer.material.color = _color;
            }
        }

        #endregion
    }
}
