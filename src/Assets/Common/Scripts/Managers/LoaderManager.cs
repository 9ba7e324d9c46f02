/*
 * Shows and hides loading overlays (progress bar, darker spinner background, boxes) in response to
 * ShowLoaderPayload. Optional fades use a Fader whose colour animation is played forward and then
 * backward. Showing and hiding the progress bar run as coroutines guarded by in-progress flags. A
 * request of the opposite kind that arrives during a transition is stored in _showLoaderPayload
 * and replayed when the coroutine ends, and only the latest stored request survives. The boxes
 * loader starts a timeout coroutine that publishes a LoaderType.All payload unless a hide stops it
 * first. UpdateLoaderProgressPayload drives the progress bar's x scale.
 */
using System.Collections;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Helpers;
using MonoBehaviour = BRIRENEX.Common.Core.MonoBehaviorBase;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Managers
{
	public class LoaderManager : ManagerBase
	{
		private const string AnimationName = "Scripted Animation";
		
		public GameObject BackgroundBlocker;
		public GameObject BackgroundDarker;
		public GameObject InputBlocker;
		
		public GameObject Fader;
	
		public GameObject BoxesLoader;
		
		//progressBarLoader
		public GameObject ProgressBarLoader;
		public GameObject ProgressBar;
		
		private Renderer _faderRenderer;
		private Animation _faderAnimation;
		/// <summary>
		/// Despite its name, this holds the fader's animation state; its normalizedTime and speed
		/// choose the play direction.
		/// </summary>
		private AnimationState _inputAnimation;
		
		private bool _isShowLoaderInProgress;
		private bool _isHideLoaderInProgress;
		
		/// <summary>
		/// HideLoader sets this to end a running timeout, and each StartTimeoutTimer clears it when
		/// it starts.
		/// </summary>
		private bool _isTimeoutTimerStopped;
		
		private float _requestTotalTime;

		private float _boxLoaderDefaultTimeout = 15.0f;
		
		private bool _isLoaderShowing;
		/// <summary>
		/// The setter also toggles the background and input blockers, so any visible loader blocks
		/// input.
		/// </summary>
		private bool IsLoaderShowing
		{
			get { return _isLoaderShowing; }
			set
			{
				_isLoaderShowing = value;
				BackgroundBlocker.SetActive(_isLoaderShowing);
				InputBlocker.SetActive(_isLoaderShowing);
			}
		}

		private float _fadeTime;
		
		/// <summary>
		/// Holds at most one pending request; a later one overwrites it.
		/// </summary>
		private ShowLoaderPayload _showLoaderPayload;
		
		private bool _isMusicOn;
		private bool _isSoundOn;

		protected override void Awake()
		{
			base.Awake();
			
			//init fader
			var configurationManager = Resolve<IConfigurationManager>();
			var animationTimeParamters = configurationManager.ConfigurationData.AppGraphicParameters.AnimationTimeParameters;
			// This must be read before SetupFader, which uses _fadeTime for the animation length.
			_fadeTime = animationTimeParamters.AnimationTimesByName["SceneTransitionFade"];

			ProgressBarLoader.SetActive(false);
			
			BackgroundBlocker.SetActive(false);
			BackgroundDarker.SetActive(false);
			InputBlocker.SetActive(false);
			
			SetupFader();
		}

		private void OnScreenClick()
		{
		}
		
		private void SetupFader()
		{
			_faderRenderer = Fader.GetComponent<Renderer>();
			
			Color fadeColor = _faderRenderer.material.color;
			// The animation reaches full opacity in half the fade time. For example, a 1.0 s
			// SceneTransitionFade gives 0.5 s to cover and 0.5 s to uncover.
			fadeColor.a = 1.0f;
			UnityAnimationHelper.CreateAnimHelper()
			                    .BeginAnimationPipeline(Fader, WrapMode.Once)
			                        .AddColorAnimation(fadeColor, _fadeTime * 0.5f, 0.0f, 0.0f)
			                    .EndAnimationPipeline();
			
			_faderAnimation = Fader.GetComponent<Animation>();
			_inputAnimation = _faderAnimation[AnimationName];
		}
		
		public override void Subscribe()
		{
			base.Subscribe();
			Subscribe<ShowLoaderPayload>(ShowLoader);
			Subscribe<UpdateLoaderProgressPayload>(UpdateProgressBar);
		}

		private void ShowLoader(ShowLoaderPayload showLoaderPayload)
		{
			if(_isShowLoaderInProgress && !showLoaderPayload.IsToShow) // if there is another loader show in progress, queue the hide event
			{
				_showLoaderPayload = showLoaderPayload;
				return;
			}
			if(!_isShowLoaderInProgress && _isHideLoaderInProgress && showLoaderPayload.IsToShow) // if there is another loader hide in progress, queue the show event
			{
				_showLoaderPayload = showLoaderPayload;
				return;
			}

			if (showLoaderPayload.IsToShow)
			{
				// A show request while a loader is already showing is dropped and clears any
				// pending request.
				if (!IsLoaderShowing)
				{
					IsLoaderShowing = true;
					

					switch (showLoaderPayload.Loader)
					{
						// The particle loader only raises the blockers through IsLoaderShowing.
						case LoaderType.Particle:
							break;
						
						case LoaderType.ProgressBar:
							// The bar starts empty, with x scale 0.
							ProgressBar.transform.localScale = new Vector3(0, 1, 1);
							StartCoroutine(InternalShowLoader(ProgressBarLoader, showLoaderPayload.IsWithFade));
							break;
						
						case LoaderType.Spinner: //SpinnerBackgroundDarker
							BackgroundDarker.SetActive(true);
							break;
						
						case LoaderType.Boxes: 
							BoxesLoader.SetActive(true);
							BackgroundDarker.SetActive(true);
							// A TimeOut of zero or less falls back to the 15 second default.
							if(showLoaderPayload.TimeOut > 0)
							{
								StartCoroutine(StartTimeoutTimer(showLoaderPayload.TimeOut));
							}
							else
							{
								StartCoroutine(StartTimeoutTimer(_boxLoaderDefaultTimeout));
							}
							break;
					}
				}
				else
				{
					_showLoaderPayload = null;
				}
			}
			else
			{
				if (!IsLoaderShowing && showLoaderPayload.Loader != LoaderType.All) // we still need to hide loader even if IsLoaderShowing is false, coz it might throw exception.
				{
					_showLoaderPayload = null;
				}
				else
				{
					// The blockers drop at once, before any fade in InternalHideLoader has
					// finished.
					IsLoaderShowing = false;
					HideLoader(showLoaderPayload.Loader, showLoaderPayload.IsWithFade);
				}
			}
		}
		
		private IEnumerator InternalShowLoader(GameObject loader, bool isWithFade)
		{
			if(!_isShowLoaderInProgress)
			{
				_isShowLoaderInProgress = true;
				
				Fader.SetActive(true);
				//fade in
				if(isWithFade)
				{
					// Rewinding to 0 at speed 1 plays the colour animation forward, so the fader
					// covers the screen before the loader switches on.
					_faderAnimation.Stop(AnimationName);
					_inputAnimation.normalizedTime = 0.0f;
					_inputAnimation.speed = 1.0f;
					_faderAnimation.Play(AnimationName);
					yield return new WaitForSeconds(_fadeTime * 0.5f);
				}

				loader.SetActive(true);
			
				//fade out
				if(isWithFade)
				{
					// Starting at normalizedTime 1 with speed -1 plays the same animation
					// backward, uncovering the screen.
					_faderAnimation.Stop(AnimationName);
					_inputAnimation.normalizedTime = 1.0f;
					_inputAnimation.speed = -1.0f;
					_faderAnimation.Play(AnimationName);
					yield return new WaitForSeconds(_fadeTime * 0.5f);
				}
				
				Fader.SetActive(false);
				
				_isShowLoaderInProgress = false;
				
				if (_showLoaderPayload != null && !_showLoaderPayload.IsToShow) //have to know if we want to hide, if yes show the queued hide loader event
				{
					var newShowLoaderEvent = new ShowLoaderPayload(_showLoaderPayload);
					_showLoaderPayload = null; // has to be before ShowLoader, because it may assign _showLoaderPayload
					ShowLoader(newShowLoaderEvent);
				}
			}
			else
			{
				// A show coroutine started while another is running does nothing except drop the
				// pending request.
				_showLoaderPayload = null;
			}
			
		}
		
		private void HideLoader(LoaderType loaderType, bool isWithFade)
		{
			// This ends any boxes timeout, so that timer does not publish after the hide.
			_isTimeoutTimerStopped = true;
			switch (loaderType)
			{
				// All clears every loader kind; the progress bar is hidden through the fade
				// coroutine.
				case LoaderType.All:
					BackgroundDarker.SetActive(false);
					BoxesLoader.SetActive(false);
					
					StartCoroutine(InternalHideLoader(isWithFade));
					break;
				case LoaderType.Spinner:
					BackgroundDarker.SetActive(false);
					break;
				case LoaderType.Boxes:
					BoxesLoader.SetActive(false);
					BackgroundDarker.SetActive(false);
					break;
				
				// ProgressBar and Particle hides run the coroutine, which deactivates only
				// ProgressBarLoader.
				default:
					StartCoroutine(InternalHideLoader(isWithFade));
					break;
			}
		}
		
		private IEnumerator InternalHideLoader(bool isWithFade)
		{
			if(!_isHideLoaderInProgress)
			{
				_isHideLoaderInProgress = true;
				
				Fader.SetActive(true);
				//fade in
				if(isWithFade)
				{
					_faderAnimation.Stop(AnimationName);
					_inputAnimation.normalizedTime = 0.0f;
					_inputAnimation.speed = 1.0f;
					_faderAnimation.Play(AnimationName);
					yield return new WaitForSeconds(_fadeTime * 0.5f);
				}

				ProgressBarLoader.SetActive(false);
			
				//fade out
				if(isWithFade)
				{
					_faderAnimation.Stop(AnimationName);
					_inputAnimation.normalizedTime = 1.0f;
					_inputAnimation.speed = -1.0f;
					_faderAnimation.Play(AnimationName);
					yield return new WaitForSeconds(_fadeTime * 0.5f);
				}
				
				Fader.SetActive(false);
				
				_isHideLoaderInProgress = false;
				
				if (_showLoaderPayload != null && _showLoaderPayload.IsToShow) //have to know if we want to show again, if yes show the queued show loader event
				{
					var newShowLoaderEvent = new ShowLoaderPayload(_showLoaderPayload);
					_showLoaderPayload = null; // has to be before ShowLoader, because it may assign _showLoaderPayload
					ShowLoader(newShowLoaderEvent);
				}
			}
			else
			{
				_showLoaderPayload = null;
			}
		}
		
		private void UpdateProgressBar(UpdateLoaderProgressPayload loaderProgressPayload)
		{
			switch (loaderProgressPayload.ProgressSource)
			{
				case ProgressSource.Bundle:
					// Bundle progress fills the first half of the bar and Transition the second.
					// For example, Bundle 0.6 gives scale 0.3, and Transition 0.6 gives 0.5 + 0.3
					// = 0.8.
					UpdateProgress(loaderProgressPayload.Progress / 2.0f);
					break;
				case ProgressSource.Transition:
					UpdateProgress(0.5f + loaderProgressPayload.Progress/2.0f);
					break;
				default:
					UpdateProgress(loaderProgressPayload.Progress);
					break;
			}
		}
		
		private void UpdateProgress(float progress)
		{
			// The value is not clamped; it goes straight to the x scale.
			ProgressBar.transform.localScale = new Vector3(progress, 1, 1);
		}
		
		private IEnumerator StartTimeoutTimer(float timeoutSecs)
		{
			_isTimeoutTimerStopped = false;
			_requestTotalTime = 0.0f;
			// Time.deltaTime is added once per frame. A stop seen inside the loop ends the
			// coroutine without publishing.
			while(_requestTotalTime < timeoutSecs && !_isTimeoutTimerStopped)
			{
				_requestTotalTime += Time.deltaTime;
				if(_isTimeoutTimerStopped)
				{
					yield break;
				}
				yield return null;
			}
			if(!_isTimeoutTimerStopped)
			{
				// This is reached only when the time ran out with no hide, for example after 15 s
				// with the default.
				Publish(new ShowLoaderPayload(LoaderType.All, false, true, 0f));
			}
		}
	}
}
