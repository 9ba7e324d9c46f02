/*
 * Base behaviour for a tooltip view that shows a text value in a bitmap label. It pops in with a
 * scale animation when it starts, and it shrinks out before its game object is destroyed. Awake
 * wires the close collider to dismissal, and on wide original resolutions it shrinks both the
 * animation factors and the object scale. Start then records that already reduced scale as the
 * resting size. Dismissal goes through the virtual DismissToolTip, which subclasses can extend
 * before calling the base to run the shrink and the delayed destroy.
 */
using System;
using cyreno.SlotsClub.Assets.Common.Scripts;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.ToolTips
{
	public abstract class BaseToolTip : ViewModel
	{		
		/// <summary>
		/// Length in seconds of the grow phase on show and of the shrink on close; DestroyToolTip
		/// waits this same time before removing the object, so the shrink can finish.
		/// </summary>
		private const float AnimationTime = 0.17f;
		/// <summary>
		/// Factor of the resting scale used as the start and end size; it is not const because
		/// Awake may reduce it.
		/// </summary>
		private float SmallScale = 0.7f;
		private float BigScale = 1.05f;
		private const float MaxScale = 2.25f;
		public Collider CloseCollider;
		public BitMapLabel ValueLabel;
		private Vector3 _originalScale;
		
		protected BaseToolTip()
		{	
		}
		
		public virtual void Initialize(string toolTipValue)
		{
			ValueLabel.text = toolTipValue;
		}

		protected override void Awake ()
		{
			base.Awake ();

			CloseCollider.gameObject.CreateCommand(OnTouchToolTip);
			float originalRatio;
			int originalWidth, originalHeight;

			var resolutionHelper = IocManager.Default.Resolve<IResolutionHelper>();

			resolutionHelper.GetOriginalResolutionSize(out originalWidth, out originalHeight, out originalRatio);

			// Worked case: an original ratio of 2.5 gives a factor of 2.25 / 2.5 = 0.9, so
			// SmallScale becomes 0.63, BigScale becomes 0.945 and the object itself is 10 percent
			// smaller.
			if (originalRatio > MaxScale) {
				SmallScale *= MaxScale / originalRatio;
				BigScale *= MaxScale / originalRatio;
				transform.localScale *= MaxScale / originalRatio;
			}
		}

		private void OnTouchToolTip()
		{
			DismissToolTip (null);
		}

		protected override void Start ()
		{
			base.Start ();
			// Read here rather than in Awake so it includes any reduction Awake applied; both the
			// show and hide animations are relative to it.
			_originalScale = gameObject.transform.localScale;
			gameObject.transform.localScale = new Vector3(_originalScale.x*SmallScale, _originalScale.y*SmallScale, _originalScale.z);
			
			// Grows from SmallScale to a slight overshoot at BigScale, then settles to the resting
			// size in 0.07 s; the FixLabels event fires at the end of the grow phase, sent by name
			// with no receiver required.
			UnityAnimationHelper.CreateAnimHelper ()
								.BeginAnimationPipeline(gameObject, WrapMode.Once)
								.AddScaleAnimation (new Vector3 (_originalScale.x*BigScale, _originalScale.y*BigScale, 1.0f), AnimationTime, 0.0f)
								.AddScaleAnimation (new Vector3 (_originalScale.x, _originalScale.y, 1.0f), 0.07f, 0.0f)
								.AddAnimationEvent ("FixLabels", SendMessageOptions.DontRequireReceiver, AnimationTime)
								.EndAnimationPipeline ()
								.PlayAnim ();
		}	
		
		private void FixLabels()
		{
			// Calls MarkAsChanged on every bitmap label under the tooltip once the grow animation
			// has reached full size.
			BitMapLabel[] labels = GetComponentsInChildren<BitMapLabel>();
			foreach(BitMapLabel label in labels)
			{
				if(label != null)
				{
					label.MarkAsChanged();
				}
			}
		}
		
		protected void DestroyToolTip()
		{
			if(!IsDestroyed)
			{
				UnityAnimationHelper.CreateAnimHelper()
										.BeginAnimationPipeline(gameObject, WrapMode.Once)
										.AddScaleAnimation(new Vector3(_originalScale.x*SmallScale, _originalScale.y*SmallScale, 1.0f), AnimationTime, 0.0f)
										.EndAnimationPipeline()
										.PlayAnim();
				
				// Invoke finds DestroyThis by its method name, so renaming that method stops this
				// delayed call without any compile error.
				Invoke("DestroyThis", AnimationTime);
			}
		}
		
		protected void DestroyThis()
		{
			if(!IsDestroyed)
			{	
				UnityEngine.Object.Destroy(gameObject);
				
			}
		}

		protected virtual void DismissToolTip(BaseInGamePayload inGameEvent)
		{		
			DestroyToolTip();		
		}
	}
}
