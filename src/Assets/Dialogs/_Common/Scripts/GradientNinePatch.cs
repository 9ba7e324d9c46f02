/*
 * Draws a frame nine-patch with a gradient and an optional solid background. On Awake it makes
 * sure the background renders with the FrameMasking material, tinted to the gradient's outer
 * color.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.MeshEditing;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs._Common.Scripts
{
    [ExecuteInEditMode]
    public class GradientNinePatch : FrameNinePatch
    {     
        public Transform BackgroundSolid;
        public VertexGradient Gradient;
        public SquareRadialGradient SGradient;
        public bool UseSquare { get;  set; }
        private Renderer _backgroundSolidRenderer;
	
	    /// <summary>
	    /// Returns the direct child named "VisualCenter", creating it at the given local offset
	    /// when absent. An existing child keeps its position, so the offset applies only on
	    /// creation.
	    /// </summary>
	    Transform ResolveEdgeVisualCenter(Transform transform, Vector3 offset)
	    {
		    Transform t = null;

		    if(transform.childCount > 0) {
			    t = transform.FindChild("VisualCenter");
		    }
		    if(t == null)
		    {
			    t = new GameObject().transform;
			    t.name = "VisualCenter";
			    t.parent = transform;
			    t.localPosition = new Vector3(offset.x, offset.y, offset.z);
		    }
		    return t;
	    }

        protected override void Awake()
        {
            base.Awake();

            if (BackgroundSolid != null)
            {
                _backgroundSolidRenderer = BackgroundSolid.GetComponent<Renderer>();

                // Reading Renderer.material gives a per-renderer copy named "<name> (Instance)",
                // so both names count as already masked. Any other material is replaced with the
                // one from Resources.
                if (_backgroundSolidRenderer.material.name != "FrameMasking"
                    && _backgroundSolidRenderer.material.name != "FrameMasking (Instance)")
                {
                    _backgroundSolidRenderer.material = (Material)Resources.Load("Materials/Masking/FrameMasking", typeof(Material));
                }
                // Gradient must be assigned whenever BackgroundSolid is, since its OutColor is
                // read here.
                _backgroundSolidRenderer.material.color = Gradient.OutColor;
            }
        }
    }
}
