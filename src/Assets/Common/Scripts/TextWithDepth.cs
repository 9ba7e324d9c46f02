using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using UnityEngine;


namespace cyreno.SlotsClub.Assets.Common.Scripts {
    /// <summary>
    /// Runs in edit mode too, so Update keeps both meshes in step while editing in the editor.
    /// </summary>
    [ExecuteInEditMode]
    public class TextWithDepth : MonoBehaviour
    {
        public string Text = "Hello World"; 						  //The text that you want to be displayed
	    public float Depth = -3.5f;									  //The vertical offset of the depth text
	    public float CharacterSize = 1;      						  //The global size of the characters relative to the width/height
	    public float LineSpacing = 1;      							  //The distance between lines of text, where a value of 1 gives a line spacing that corresponds to the height of the font
	    public float TabSize = 4;     								  //The width of a tab in multiples of the space character width											
	    public float OffsetZ;										  //The z offset of the text from the transform position
	    public int FontSize = 16;
	    public TextAnchor Anchor;									  //Specify which of the 9 points to anchor the text to
	    public TextAlignment Alignment;							      //Specify how the text should be aligned (left, right, center)
	    public bool RichText = true;								  //This allows you to add carrots (<) around your text with certain tags		
	    public FontStyle FontStyle;               		              //The font style (normal, bold, italic)
	    public Font Font;										      //The font to be used
	    public bool UseDiffrentMaterail;							  //If not the font material will be used
	    public Material DiffrentMaterial;						      //The material to be used if diffrent
	    public Color TextColor = Color.white;	      			      //the text color
	    public Color DepthColor = Color.black;					      //the depth color

        #region private fileds section

        private TextMesh _textTm;
        private TextMesh _depthTm;
        private MeshRenderer _textMr;
        private MeshRenderer _depthMr;
        private Vector3 _depthPos;

        #endregion
	
	    /// <summary>
	    /// Expects two children: index 0 for the front text and index 1 for the depth copy, each
	    /// with a TextMesh and a MeshRenderer. A missing Font is only logged here.
	    /// </summary>
	    private void Start () 
        {
            if (!Font)
                LogHelper.LogError(LogOperationType.Trace, "At TextWithDepth: " + gameObject.name + ": Font is Empty!", 
                    LogTarget.Console | LogTarget.File);

		    // Assign the TextMesh in the Children to the script
		    _textTm = transform.GetChild(0).gameObject.GetComponent<TextMesh>();
		    _depthTm = transform.GetChild(1).gameObject.GetComponent<TextMesh>();	
		
		    // get mesh renderers
		    _textMr = _textTm.gameObject.GetComponent<MeshRenderer>();
		    _depthMr = _depthTm.gameObject.GetComponent<MeshRenderer>();
		
		    // create a vector3 for the position of the depth-text
		    _depthPos = new Vector3(0,Depth,1);

	    }
	
	    /// <summary>
	    /// Copies every setting to both meshes each frame so the shadow matches the text. Only
	    /// position and color differ between them.
	    /// </summary>
	    private void Update () 
        {

		    // set the values for the text
		    _textTm.text = Text;
		    _depthTm.text = Text;
        
		    // set the location of the depth-text
		    _depthPos.y = Depth;
		    // Only y follows Depth; z stays at 1 from Start. With Depth -3.5 the copy sits at
		    // local (0, -3.5, 1).
		    _depthTm.gameObject.transform.localPosition = _depthPos;
		
		    // set the values
		    _textTm.offsetZ = OffsetZ;
		    _depthTm.offsetZ = OffsetZ;
		
		    _textTm.lineSpacing = LineSpacing;
		    _depthTm.lineSpacing = LineSpacing;
		
		    _textTm.anchor = Anchor;
		    _depthTm.anchor = Anchor;
		
		    _textTm.alignment = Alignment;
		    _depthTm.alignment = Alignment;
		
		    _textTm.tabSize = TabSize;
		    _depthTm.tabSize = TabSize;
		
		    _textTm.fontSize = FontSize;
		    _depthTm.fontSize = FontSize;
		
		    _textTm.fontStyle = FontStyle;
		    _depthTm.fontStyle = FontStyle;
		
		    _textTm.richText = RichText;
		    _depthTm.richText = RichText;
		
		    // set the font for reference
		    _textTm.font = Font;
		    _depthTm.font = Font;
		
		    // if we want to use a different image
		    if(!UseDiffrentMaterail)
		    {
			    // This branch needs Font to be set, since it reads the font's own material.
			    _textMr.material = _textTm.font.material;
			    _depthMr.material = _depthTm.font.material;
		    }
		    else
		    {
			    _textMr.material = DiffrentMaterial;
			    _depthMr.material = DiffrentMaterial;
		    }
		
		    // set the color
		    _textTm.color = TextColor;
		    // Colors are the only per-mesh difference: TextColor on the front text, DepthColor on
		    // the shadow.
		    _depthTm.color = DepthColor;
	    }
    }
}
