/*
 * Fades a BitMapLabel's color toward a target. AnimateColor reuses or adds this component on the
 * label's object and arms it, and Update then steps the color each frame.
 */
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts
{
	public class BitmapFontColorHelper : MonoBehaviour
	{
		private const float LerpSpeed = 4F;

		public Color ColorTo;
		public float Speed;
		public BitMapLabel Font;
		public bool Play;
		// Use this for initialization
		private void Start()
		{
	
		}
	
		// Update is called once per frame
		private void Update()
		{
			// Each frame closes deltaTime*4 of the remaining gap, about 6.7% at 60 fps, so the
			// color keeps approaching ColorTo.
			if(Play)
				Font.color = Color.Lerp(Font.color, ColorTo, Time.deltaTime * LerpSpeed);
		}

		public static void AnimateColor(BitMapLabel target, Color color, float speed)
		{
			var scri = target.gameObject.GetComponent<BitmapFontColorHelper>();
			if (!scri)
			{
				scri = target.gameObject.AddComponent<BitmapFontColorHelper>();
			}

			scri.ColorTo = color;
			scri.Speed = speed;
			scri.Font = target;
			scri.Play = true;
		}
	}
}
