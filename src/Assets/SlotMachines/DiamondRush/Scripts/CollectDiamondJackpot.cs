using cyreno.SlotsClub.Assets.Common.Scripts;
using System.Collections;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Modularity;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.DiamondRush.Scripts
{
	public class CollectDiamondJackpot : MonoBehaviour
	{
		public Transform Barrel;
		public GameObject Diamond;
		public Transform BarMasking;
		public GameObject BarrelGlow;
		public GameObject BarGlow;
		public Transform UpperDiamondPosition;
		public AnimatorStateInfo DisapearAnimation;
		public BitMapLabel Label;
        public BitMapLabel BarLabel;

		private GameObject _diamond;
		private Vector3 _originalScale;
	    private IPooler _pooler;

		public int DiamondsCount { get; set; }
		public int DiamondsLimit { get; set; }
		public Vector3 DiamondPosition { get; set; }
		public bool IsBarrelPlaying { get; private set; }

		#region Init

	    protected void Awake()
	    {
	        _pooler = IocManager.Default.Resolve<IPooler>();
	        _originalScale = Barrel.localScale;
	    }

	    /// <summary>
	    /// Shows one less than the current count so the label can step up when the diamond lands.
	    /// For example a count of 4 with a limit of 10 shows "3/10", then "4/10". A count of 0
	    /// shows limit - 1, e.g. "9/10".
	    /// </summary>
	    protected void OnEnable()
		{
			if (DiamondsCount == 0)
			{
				Label.text = (DiamondsLimit - 1) + "/" + DiamondsLimit; 
			}
			else
			{
				Label.text = (DiamondsCount - 1) + "/" + DiamondsLimit;
			}
			IsBarrelPlaying = true;
		}
		
		/// <summary>
		/// Disabling the object by any route resets the barrel and clears IsBarrelPlaying.
		/// </summary>
		protected void OnDisable()
		{
			DisableBarrel();
		}

		#endregion

		// instantiate the diamond
		protected void DiamondMovement()
		{
			// The barrel scale is saved here so that DisableBarrel can restore it.
			_originalScale = Barrel.localScale;
			// The diamond spawns 15 units behind the barrel in z, at DiamondPosition in x and y.
			_diamond = _pooler.PoolCreate(
			    Diamond, 
			    new Vector3(DiamondPosition.x, DiamondPosition.y, Barrel.position.z + 15),
			    Quaternion.identity);

			var diamondMovement = _diamond.GetComponent<DiamondMovement>();
			diamondMovement.BarrelPosition = Barrel.position;
			diamondMovement.UpperPosition = UpperDiamondPosition.position;
			var diamondAnim = _diamond.transform.GetChild(0).GetComponent<Animator>();

			diamondAnim.Play("DiamondAnimation");
			StartCoroutine(WaitForDiamondAnimation());
		}

		// Wait for the diamond to get inside the barrel
		private IEnumerator WaitForDiamondAnimation()
		{
            // The duration of the DiamondAnimation clip is 1.5s, thus the below we're waiting for a full cycle to pass
            yield return new WaitForSeconds(1.5f);

            // Once the diamond has reached its target we hide it and update the barrel with the new bar scale
            _diamond.SetActive(false);
            // The float casts avoid integer division, which would give 0 below the limit. For
            // example 4 of 10 scales the bar to 0.4.
            StartCoroutine(UpdateBar(new Vector3((float)DiamondsCount / (float)DiamondsLimit, BarMasking.localScale.y, BarMasking.localScale.z), 1f));

            var barrelAnimator = GetComponent<Animator>();
            BarGlow.SetActive(true);

            barrelAnimator.SetTrigger("Blink");
			
			// Update barrel label
            Label.text = DiamondsCount + "/" + DiamondsLimit;

            // Wait for the barrel to stop blinking and then do the cleanup
			StartCoroutine(WaitForBlink(barrelAnimator));
		}

		// Stop the bar glow
		private IEnumerator WaitForBlink(Animator barrelAnimator)
		{
			// The bar glow stays on for 0.2 s after the blink is triggered.
			yield return new WaitForSeconds(0.2f);
			BarGlow.SetActive(false);
		}

		/// <summary>
		/// Scales the bar mask from its current scale toward newScale over time seconds, advancing
		/// once per frame.
		/// </summary>
		private IEnumerator UpdateBar(Vector3 newScale, float time)
		{
			float elapsedTime = 0;
			var startScale = BarMasking.localScale;
			
			while (elapsedTime < time)
			{
				BarMasking.localScale = Vector3.Lerp(startScale, newScale, (elapsedTime / time));
				elapsedTime += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
		}

		// Reset barrel parameters
		private void DisableBarrel()
		{
			// _diamond is null until DiamondMovement has run once.
			if (_diamond != null)
				_diamond.SetActive(false);
			gameObject.SetActive(false);
			Barrel.localScale = _originalScale;
			IsBarrelPlaying = false;
		}
	}
}
