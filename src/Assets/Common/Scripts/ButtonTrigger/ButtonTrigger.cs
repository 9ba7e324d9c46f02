/*
 * Drives a 2D button's visual states and click handling from Unity pointer events. Awake prepares
 * every configured ButtonTriggerState list with ColorPropertyName. After that, each pointer event
 * and each enable or disable plays its own list; pointer events also pass an animator state name.
 * A click invokes the inspector-assigned UnityEvent and then every callback registered through
 * AddCallback, in registration order. CancelButtonClick sets a flag that swallows the next click
 * and restores the up visuals, and the replace methods let code swap the sprite, color or scale
 * stored in matching states.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

namespace cyreno.SlotsClub.Assets.Common.Scripts.ButtonTrigger
{
	/// <summary>
	/// RequireComponent makes Unity add a Collider2D alongside this component, which gives the
	/// pointer events a 2D shape to hit.
	/// </summary>
	[AddComponentMenu("Event/Button Trigger"), RequireComponent(typeof(Collider2D))]
	public class ButtonTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		#region Consts

		/// <summary>
		/// Animator state names passed to states for the matching pointer event; the enable and
		/// disable lists are played with no name.
		/// </summary>
		private const string AnimatorEnterState = "OnEnter";
		private const string AnimatorExitState = "OnExit";
		private const string AnimatorDownState = "OnDown";
		private const string AnimatorUpState = "OnUp";

		#endregion
	
		#region Inner Classes

		[Serializable]
		public class ButtonTriggerEvents : UnityEngine.Events.UnityEvent<BaseEventData>
		{
		}

		/// <summary>
		/// Stores a delegate's method, its target and the bound arguments, so the callback can
		/// later be invoked by reflection with exactly those values.
		/// </summary>
		public class MethodContainer
		{
			private readonly MethodInfo _methodInfo;
			private readonly object _target;
			private readonly object[] _parameters;

			public MethodContainer(Delegate method, object[] parameters)
			{
				_methodInfo = method.Method;
				_target = method.Target;
				// The params array built by AddCallbackInternal is stored as is, so every later
				// Invoke reuses the arguments captured at registration.
				_parameters = parameters;
			}

			public void Invoke()
			{
				// The target is null for static methods, and the typed AddCallback overloads keep
				// the argument count and types matched to the method.
				_methodInfo.Invoke(_target, _parameters);
			}
		}

		#endregion
	
		#region Exposed Properties

		public ButtonTriggerEvents OnPointerClickEvents;
		public List<ButtonTriggerState> OnPointerEnterTriggerStates = new List<ButtonTriggerState>();
		public List<ButtonTriggerState> OnPointerExitTriggerStates = new List<ButtonTriggerState>();
		public List<ButtonTriggerState> OnPointerDownTriggerStates = new List<ButtonTriggerState>();
		public List<ButtonTriggerState> OnPointerUpTriggerStates = new List<ButtonTriggerState>();
		public List<ButtonTriggerState> OnDisableStates = new List<ButtonTriggerState>();
		public List<ButtonTriggerState> OnEnableStates = new List<ButtonTriggerState>();
		public string ColorPropertyName;

		#endregion
	
		#region Private Properties

		/// <summary>
		/// False only between CancelButtonClick and the next click, which that click then swallows.
		/// </summary>
		private bool _isClickable = true;

		#endregion
	
		/// <summary>
		/// Filled only by AddCallbackInternal and run in order on each accepted click; the class
		/// has no way to remove entries.
		/// </summary>
		private readonly IList<MethodContainer> _methodContainers = new List<MethodContainer>();

		#region Events

		/// <summary>
		/// Unity runs Awake before OnEnable, so every state is initialized before the first enable
		/// list is played.
		/// </summary>
		public void Awake()
		{
			foreach (var state in OnPointerEnterTriggerStates)
			{
				state.Init(ColorPropertyName);
			}
			
			foreach (var state in OnPointerExitTriggerStates)
			{
				state.Init(ColorPropertyName);
			}
			
			foreach (var state in OnPointerDownTriggerStates)
			{
				state.Init(ColorPropertyName);
			}
		
			foreach (var state in OnPointerUpTriggerStates)
			{
				state.Init(ColorPropertyName);
			}
			
			foreach (var state in OnDisableStates)
			{
				state.Init(ColorPropertyName);
			}
			
			foreach (var state in OnEnableStates)
			{
				state.Init(ColorPropertyName);
			}
		}

		public void OnEnable()
		{
			foreach (var state in OnEnableStates)
			{
				state.UpdateState();
			}
		}

		public void OnDisable()
		{
			foreach (var state in OnDisableStates)
			{
				state.UpdateState();
			}
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			foreach (var state in OnPointerEnterTriggerStates)
			{
				state.UpdateState(AnimatorEnterState);
			}
		}
	
		public void OnPointerExit(PointerEventData eventData)
		{
			foreach (var state in OnPointerExitTriggerStates)
			{
				state.UpdateState(AnimatorExitState);
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			foreach (var state in OnPointerDownTriggerStates)
			{
				state.UpdateState(AnimatorDownState);
			}
		}
	
		public void OnPointerUp(PointerEventData eventData)
		{
			foreach (var state in OnPointerUpTriggerStates)
			{
				state.UpdateState(AnimatorUpState);
			}
		}
	
		public void OnPointerClick(PointerEventData eventData)
		{
			// if _isClickable is false on click the button will not fire the OnClick event
			// the button will be active after the first OnClick before _isClickable value will change to true
			if (_isClickable)
			{
				// The null check covers an event that was never assigned; UnityEvent listeners run
				// before the AddCallback list.
				if (OnPointerClickEvents != null)
				{
					OnPointerClickEvents.Invoke(eventData);
				}
				
				for (var i = 0; i < _methodContainers.Count; i++)
				{
					_methodContainers[i].Invoke();
				}
			}
			else
			{
				_isClickable = true;
			}
		}

		#endregion

		/// <summary>
		/// Acts only while clickable, so repeated cancels still swallow just one click: cancel,
		/// cancel, click leaves that click ignored, and the next click fires.
		/// </summary>
		public void CancelButtonClick()
		{
			if (_isClickable)
			{
				_isClickable = false;

				// Plays the up states at once so the button looks released after the cancel.
				foreach (var state in OnPointerUpTriggerStates)
				{
					state.UpdateState(AnimatorUpState);
				}
			}
		}
    
		/// <summary>
		/// Each sprite goes to the Sprite-type states of its list; a null argument leaves that
		/// list's sprites untouched.
		/// </summary>
		public void ReplaceStatesSprites(Sprite onEnterSprite,
			Sprite onExitSprite,
			Sprite onDownSprite,
			Sprite onUpSprite,
			Sprite onDisableSprite,
			Sprite onEnableSprite)
		{
			ReplaceSpriteInState(onEnterSprite, OnPointerEnterTriggerStates);
			ReplaceSpriteInState(onExitSprite, OnPointerExitTriggerStates);
			ReplaceSpriteInState(onDownSprite, OnPointerDownTriggerStates);
			ReplaceSpriteInState(onUpSprite, OnPointerUpTriggerStates);
			ReplaceSpriteInState(onDisableSprite, OnDisableStates);
			ReplaceSpriteInState(onEnableSprite, OnEnableStates);
		}
    
		/// <summary>
		/// Colors and scales are value types with no null check, so every matching Color or Scale
		/// state in each list is overwritten.
		/// </summary>
		public void ReplaceStatesColors(Color onEnterColor,
			Color onExitColor,
			Color onDownColor,
			Color onUpColor,
			Color onDisableColor,
			Color onEnableColor)
		{
			ReplaceColorInState(onEnterColor, OnPointerEnterTriggerStates);
			ReplaceColorInState(onExitColor, OnPointerExitTriggerStates);
			ReplaceColorInState(onDownColor, OnPointerDownTriggerStates);
			ReplaceColorInState(onUpColor, OnPointerUpTriggerStates);
			ReplaceColorInState(onDisableColor, OnDisableStates);
			ReplaceColorInState(onEnableColor, OnEnableStates);
		}

		public void ReplaceStatesScales(Vector3 onEnterScale,
			Vector3 onExitScale,
			Vector3 onDownScale,
			Vector3 onUpScale,
			Vector3 onDisableScale,
			Vector3 onEnableScale)
		{
			ReplaceScaleInState(onEnterScale, OnPointerEnterTriggerStates);
			ReplaceScaleInState(onExitScale, OnPointerExitTriggerStates);
			ReplaceScaleInState(onDownScale, OnPointerDownTriggerStates);
			ReplaceScaleInState(onUpScale, OnPointerUpTriggerStates);
			ReplaceScaleInState(onDisableScale, OnDisableStates);
			ReplaceScaleInState(onEnableScale, OnEnableStates);
		}
		
		#region Private Methods

		private void ReplaceSpriteInState(Sprite spriteToReplace, List<ButtonTriggerState> states)
		{
			if (spriteToReplace != null)
			{
				foreach (var state in states)
				{
					if (state.CurrentStateType == ButtonTriggerState.StateType.Sprite)
					{
						state.StateSprite = spriteToReplace;
					}
				}
			}
		}
    
		private void ReplaceColorInState(Color colorToReplace, List<ButtonTriggerState> states)
		{
			foreach (var state in states)
			{
				if (state.CurrentStateType == ButtonTriggerState.StateType.Color)
				{
					state.StateColor = colorToReplace;
				}
			}
		}

		private void ReplaceScaleInState(Vector3 scaleToReplace, List<ButtonTriggerState> states)
		{
			foreach (var state in states)
			{
				if (state.CurrentStateType == ButtonTriggerState.StateType.Scale)
				{
					state.StateScale = scaleToReplace;
				}
			}
		}

		public void AddCallback(Action method)
		{
			AddCallbackInternal(method);
		}

		public void AddCallback<T1>(Action<T1> method, T1 param)
		{
			AddCallbackInternal(method, param);
		}
		
		public void AddCallback<T1, T2>(Action<T1, T2> method, T1 param1, T2 param2)
		{
			AddCallbackInternal(method, param1, param2);
		}
		
		public void AddCallback<T1, T2, T3>(Action<T1, T2, T3> method, T1 param1, T2 param2, T3 param3)
		{
			AddCallbackInternal(method, param1, param2, param3);
		}
		
		public void AddCallback<T1, T2, T3, T4>(Action<T1, T2, T3, T4> method, T1 param1, T2 param2, T3 param3, T4 param4)
		{
			AddCallbackInternal(method, param1, param2, param3, param4);
		}

		/// <summary>
		/// All AddCallback overloads funnel here, and the params array packs the typed arguments in
		/// order. A null delegate is rejected before anything is stored.
		/// </summary>
		private void AddCallbackInternal(Delegate method, params object[] parameters)
		{
			if (method == null)
			{
				throw new ArgumentNullException("method");
			}

			_methodContainers.Add(new MethodContainer(method, parameters));
		}
		
		#endregion
	}
}
