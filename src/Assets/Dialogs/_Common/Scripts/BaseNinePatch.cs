/*
 * Lays out a nine-slice frame made of nine child sprite objects, so the frame can be drawn at any
 * size without stretching its corners. The static loaders build sprite sets from atlas
 * spritesheets by frame-name prefix. Assigning the Sprites property finds or creates the child
 * pieces, gives each its sprite and records each piece's original frame size. SetSize then reads
 * those recorded sizes to place and scale the pieces around the local origin. On first use SetSize
 * loads a set itself from TexturePath and BaseName, so those fields must be ready unless a
 * subclass has already assigned Sprites.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using System.Collections.Generic;
using UnityEngine;
using Component = UnityEngine.Component;
using Debug = UnityEngine.Debug;


namespace cyreno.SlotsClub.Assets.Dialogs._Common.Scripts
{
    /// <summary>
    /// ExecuteInEditMode makes Unity run this component's callbacks in the editor too, so pieces
    /// are created and laid out outside play mode as well.
    /// </summary>
    [ExecuteInEditMode]
    public class BaseNinePatch : BRIRENEX.Common.Core.ViewModel
        {
        public Vector2 Size;
        private Vector2 _size;
        protected Transform TopLeft;
        protected Transform TopRight;
        protected Transform BottomLeft;
        protected Transform BottomRight;
        protected Transform Left;
        protected Transform Right;
        protected Transform Top;
        protected Transform Bottom;
        protected Transform Center;
        /// <summary>
        /// Holds the original atlas frame size of each active piece, keyed by its transform;
        /// OnSpritesChanged fills it and SetSize reads the TopLeft, Top and Left entries.
        /// </summary>
        private IDictionary<Transform, Vector2> _framePieceSizes = new Dictionary<Transform, Vector2>();
        public string BaseName;
        public string TexturePath;
        private NinePatchSprites _sprites;
        /// <summary>
        /// Caches the SpriteRenderer of each resolved piece so sprite assignment needs no repeated
        /// GetComponent.
        /// </summary>
        private IDictionary<Transform, SpriteRenderer> _renderers = new Dictionary<Transform, SpriteRenderer>(); 

        protected virtual bool UsesCenter()
        {
            return true;
        }
        
        protected NinePatchSprites Sprites
        {
            get
            {
                return _sprites;
            }
            set
            {
                // Reassigning the same object does not refresh, so editing the current
                // NinePatchSprites in place and setting it again will not reapply its sprites.
                if (_sprites == value)
                {
                    return;
                }
                _sprites = value;
                OnSpritesChanged();
            }
        }

        public Vector2 GetSize()
        {
            return Size;
        }

        /// <summary>
        /// The new piece is parented under this frame and shares its layer, so it renders and is
        /// culled with the rest of the frame.
        /// </summary>
        private Transform CreatePiece(string name)
        {
            GameObject frame = new GameObject(name);
            frame.AddComponent<SpriteRenderer>();
            frame.transform.parent = transform;
            frame.layer = gameObject.layer;
            return frame.transform;
        }

        /// <summary>
        /// Measures from the outer edge of the TopLeft child to the outer edge of the BottomRight
        /// child. For example, corners at (-40,20) and (40,-20) with 20x20 bounds give a width of
        /// 80+10+10=100 and a height of 40+10+10=60.
        /// </summary>
        private Vector2 GetSizeFromOldRendererBounds()
        {
            MeshRenderer topLeftRender = transform.Find("TopLeft").GetComponent<MeshRenderer>();
            MeshRenderer bottomRightRenderer = transform.Find("BottomRight").GetComponent<MeshRenderer>();
            Vector2 size;
            size = new Vector2((((bottomRightRenderer.transform.localPosition).x - (topLeftRender.transform.localPosition).x) + bottomRightRenderer.bounds.size.x / 2 + topLeftRender.bounds.size.x / 2), 
                ((topLeftRender.transform.localPosition).y - (bottomRightRenderer.transform.localPosition).y
                + bottomRightRenderer.bounds.size.y / 2 + topLeftRender.bounds.size.y / 2));
                
            return size;
        }

        private void ResolvePieces()
        {
            TopLeft = ResolvePiece("TopLeftSprite");
            Top = ResolvePiece("TopSprite");
            TopRight = ResolvePiece("TopRightSprite");
            Left = ResolvePiece("LeftSprite");
            Center = ResolvePiece("CenterSprite");
            Right = ResolvePiece("RightSprite");
            BottomLeft = ResolvePiece("BottomLeftSprite");
            Bottom = ResolvePiece("BottomSprite");
            BottomRight = ResolvePiece("BottomRightSprite");
        }

        private Transform ResolvePiece(string pieceName)
        {
            // Reuses an existing child with that name, so pieces saved in a scene or prefab are
            // adopted rather than duplicated.
            Transform piece = transform.Find(pieceName) ?? CreatePiece(pieceName);
            if (_renderers.ContainsKey(piece))
            {
                _renderers[piece] = piece.GetComponent<SpriteRenderer>();
            }
            else
            {
                _renderers.Add(piece, piece.GetComponent<SpriteRenderer>());
            }
            return piece;
        }

        protected void OnSpritesChanged()
        {
            // Pieces are resolved lazily on the first sprite change, or again if the renderer
            // cache has lost TopLeft.
            if (TopLeft == null || !_renderers.ContainsKey(TopLeft))
            {
                ResolvePieces();
            }
            // Here, we use sprite from new atlases
            _renderers[TopLeft].sprite = Sprites.TopLeft;
            _renderers[Top].sprite = Sprites.Top;
            _renderers[TopRight].sprite = Sprites.TopRight;
            _renderers[Left].sprite = Sprites.Left;
            _renderers[Right].sprite = Sprites.Right;
            _renderers[BottomLeft].sprite = Sprites.BottomLeft;
            _renderers[Bottom].sprite = Sprites.Bottom;
            _renderers[BottomRight].sprite = Sprites.BottomRight;
            if (Sprites.Center != null)
            {
                _renderers[Center].sprite = Sprites.Center;
            }

            // The center is optional: with no center sprite, the Center piece is hidden and keeps
            // any sprite it had before.
            Center.gameObject.SetActive(Sprites.Center != null);

            var pieces = new[] { TopLeft, TopRight, BottomLeft, BottomRight, Left, Right, Top, Bottom, Center };
            foreach (Transform p in pieces)
            {
                if (!p.gameObject.activeSelf)
                {
                    continue;
                }
                var spriteRenderer = p.GetComponent<SpriteRenderer>();
                // A piece without a sprite gets no size entry. Other sizes are looked up by sprite
                // name among the original frame sizes of Sprites.TexturePath, so every sprite must
                // come from that sheet.
                if (spriteRenderer.sprite == null)
                {
                    Debug.LogWarning(">> spriteRenderer.sprite == NULL");
                    continue;
                }

                // update piece size here
                _framePieceSizes[p] = AtlasManager.GetOriginalFrameSizes(Sprites.TexturePath)[spriteRenderer.sprite.name];
            }

            
        }

        /// <summary>
        /// Frame names are the prefix plus a fixed suffix, for example prefix X gives
        /// X_top_left.png and X_bottom_middle.png.
        /// </summary>
        public static NinePatchSprites LoadNineSprites(string texturePath, string frameNamePrefix)
        {
            // Here, we use new _atlases_
            var spans = AtlasManager.LoadSpritesheet(texturePath);
            var sprites = new NinePatchSprites();
            try
            {
                sprites.TopLeft  = spans[frameNamePrefix + "_top_left.png"];
                sprites.Top = spans[frameNamePrefix + "_top_middle.png"];
                sprites.TopRight = spans[frameNamePrefix + "_top_right.png"];
                sprites.Left = spans[frameNamePrefix + "_middle_left.png"];
                sprites.Right = spans[frameNamePrefix + "_middle_right.png"];
                sprites.BottomLeft = spans[frameNamePrefix + "_bottom_left.png"];
                sprites.Bottom = spans[frameNamePrefix + "_bottom_middle.png"];
                sprites.BottomRight = spans[frameNamePrefix + "_bottom_right.png"];

                sprites.TexturePath = texturePath;
            }
            catch (KeyNotFoundException)
            {
                // The set comes back partly filled: pieces before the missing key keep their
                // sprites, while later pieces and TexturePath stay unset.
                Debug.LogError("Couldn't find nine patch sprites in " + texturePath
                    + " frame name prefix : " + frameNamePrefix);
            }

            if (spans.ContainsKey(frameNamePrefix + "_middle_middle.png"))
            {
                sprites.Center = spans[frameNamePrefix + "_middle_middle.png"];
            }
            return sprites;
        }

        /// <summary>
        /// Works the same way as LoadNineSprites but reads the spritesheet for a button style.
        /// </summary>
        public static NinePatchSprites LoadButtonNineSprites(ButtonStyles style, string frameNamePrefix)
        {
            // Here, we use new _atlases_
            var spans = AtlasManager.LoadSpritesheet(style, true);
            var sprites = new NinePatchSprites();
            try
            {
                sprites.TopLeft  = spans[frameNamePrefix + "_top_left.png"];
                sprites.Top = spans[frameNamePrefix + "_top_middle.png"];
                sprites.TopRight = spans[frameNamePrefix + "_top_right.png"];
                sprites.Left = spans[frameNamePrefix + "_middle_left.png"];
                sprites.Right = spans[frameNamePrefix + "_middle_right.png"];
                sprites.BottomLeft = spans[frameNamePrefix + "_bottom_left.png"];
                sprites.Bottom = spans[frameNamePrefix + "_bottom_middle.png"];
                sprites.BottomRight = spans[frameNamePrefix + "_bottom_right.png"];

                // TexturePath is taken from the style's mapped path, so OnSpritesChanged can later
                // look up frame sizes from the right sheet.
                sprites.TexturePath = AtlasManager.ContainerToButtonSpritePathMap[style];
            }
            catch (KeyNotFoundException)
            {
                Debug.LogError("Couldn't find nine patch button style " + style.ToString()
                    + " frame name prefix : " + frameNamePrefix);
            }

            if (spans.ContainsKey(frameNamePrefix + "_middle_middle.png"))
            {
                sprites.Center = spans[frameNamePrefix + "_middle_middle.png"];
            }
            return sprites;
        }

        public virtual void SetSize(Vector2 size)
        {
            // Negative sizes are clamped to zero.
            size.x = Mathf.Max(size.x, 0);
            size.y = Mathf.Max(size.y, 0);

            _size = size;

            if (_sprites == null)
            {
                // With no TexturePath set, the TopBar spritesheet path is used, and BaseName
                // serves as the frame prefix.
                string texturePath = !string.IsNullOrEmpty(TexturePath) ? TexturePath : AtlasManager.GetSpritesheetTexturePath(SceneTextureContainers.TopBar);
                Sprites = LoadNineSprites(texturePath, BaseName);
            }

            //asynch loading started
            if (_sprites.TopLeft == null)
            {
                // With no top-left sprite there are no frame sizes, so layout is skipped and only
                // _size keeps the clamped value.
                return;
            }

            // Corners shrink only when the size is smaller than two corners, and they never grow.
            // A 20x20 corner at size 100x60 keeps scale 1; at width 30 it gets xScale 30/40=0.75.
            float xScale = Mathf.Min(size.x / (_framePieceSizes[TopLeft].x * 2), 1f);
            float yScale = Mathf.Min(size.y / (_framePieceSizes[TopLeft].y * 2), 1f);

            TopLeft.localScale = BottomRight.localScale = BottomLeft.localScale = 
                TopRight.localScale = new Vector3(xScale, yScale, 1);

            var corner = new Vector2(_framePieceSizes[TopLeft].x * xScale, _framePieceSizes[TopLeft].y * yScale);

            // Each corner is centered half a corner in from the edge: at size 100x60 with 20x20
            // corners the offset is (40,20), so TopLeft sits at (-40,20).
            Vector2 offsetPosition = new Vector2(size.x * 0.5f - corner.x * 0.5f,
                size.y / 2 - corner.y / 2);
            TopLeft.localPosition = Vector2.Scale(new Vector2(-1, 1), offsetPosition);
            TopRight.localPosition = Vector2.Scale(new Vector2(1, 1), offsetPosition);
            BottomLeft.localPosition = Vector2.Scale(new Vector2(-1, -1), offsetPosition);
            BottomRight.localPosition = Vector2.Scale(new Vector2(1, -1), offsetPosition);

            // Edge pieces share the corners' row or column and are centered on the other axis.
            Top.localPosition = new Vector2(0, TopLeft.localPosition.y);
            Bottom.localPosition = new Vector2(0, BottomLeft.localPosition.y);

            Right.localPosition = new Vector2(TopRight.localPosition.x, 0);
            Left.localPosition = new Vector2(TopLeft.localPosition.x, 0);

            // center
            float centerWidth = size.x - corner.x * 2;
            // This is the space left between corners, for example 100-2*20=60 wide and 60-2*20=20
            // high; at width 30 it is zero.
            float centerHeight = size.y - corner.y * 2;

            // Top and Bottom stretch by the remaining width over the Top frame width, and Left and
            // Right by the remaining height over the Left frame height; with no space left they
            // collapse to scale 0.
            float scaleX = centerWidth > 0 ? centerWidth / _framePieceSizes[Top].x : 0;
            float scaleY = centerHeight > 0 ? centerHeight / _framePieceSizes[Left].y : 0;

            Top.localScale = Bottom.localScale = new Vector3(scaleX, TopLeft.localScale.y, 1);
            Left.localScale = Right.localScale = new Vector3(TopLeft.localScale.x, scaleY, 1);

            if (Center != null)
            {
                Center.localPosition = Vector2.zero;
                // The center takes the horizontal stretch of the top edge and the vertical stretch
                // of the side edges, so it fills exactly the gap between the four edges.
                Center.localScale = new Vector3(Top.localScale.x, Left.localScale.y);
            }
        }
    }
}
