/*
 * Draws a nine-patch frame whose sprite set depends on a named style from the shared style
 * collection. It leaves out the center patch and reports empty bounds. Each style maps to one of
 * three sprite sets cut from the same frame texture, and a few style names get their own set.
 */
using UnityEngine;
using System.Collections.Generic;

namespace cyreno.SlotsClub.Assets.Dialogs._Common.Scripts
{
    [ExecuteInEditMode]
    public class FrameNinePatch : BaseNinePatch
    {   
        /// <summary>
        /// Serialized style name; the setter assigns only when the value differs.
        /// </summary>
        [SerializeField] private string _frameStyle;

        private Dictionary<string, NinePatchSprites> _frameSprites = new Dictionary<string, NinePatchSprites>();

        public string FrameStyle {
            get {
                return _frameStyle;
            }

            set {
                if(value != _frameStyle)
                {
                    _frameStyle = value;
                }
            }
        }

        public INinePatchStyleCollection StyleCollection {
            get {
                return BRIRENEX.Common.Core.Singleton<INinePatchStyleCollection, NinePatchStyleCollection>.Default;
            }
        }

        protected override void Start()
        {
            base.Start();
        }


        /// <summary>
        /// Tells the base nine-patch to leave out the center piece.
        /// </summary>
        protected override  bool UsesCenter() {
            return false;
        }

       

        /// <summary>
        /// Hides the base Bounds with a default Bounds, zero center and zero size, for callers that
        /// hold the object as a FrameNinePatch.
        /// </summary>
        public new Bounds Bounds
        {
            get
            {
                return new Bounds();
            }
        }

	    /// <summary>
	    /// Every style key in the collection first gets the "Frame" set. The three named styles are
	    /// then overwritten, so those names are mapped even when the collection lacks them.
	    /// </summary>
	    void loadSprites ()
	    {       
            var frameNormalSpr = LoadNineSprites("NinePatch/Textures/dialog_frame", "Frame");
            var frameBlueSpr = LoadNineSprites("NinePatch/Textures/dialog_frame", "FrameBlue");
            var frameAlfaSpr = LoadNineSprites("NinePatch/Textures/dialog_frame", "FrameAlfa");

            foreach (var key in StyleCollection.Styles.Keys)       
                _frameSprites[key] = frameNormalSpr;
            
            //hack to have different behaviour for specific style
            _frameSprites["RegionBlack"] = frameAlfaSpr;
            _frameSprites["ToolTipBlue"] = frameBlueSpr;
            _frameSprites["ToolTipBlueFix"] = frameBlueSpr;
	    }
    }
}
