/*
 * A target tower that picks one of its TowerTypes variants at random in Awake, shows only that
 * one, and finds the variant's stand, hit and fall child objects by name. Each LevelDownState call
 * plays the Boom animation, moves the state from Undamaged to Damaged to Destroyed, where it
 * stays, and shows WinValue as win text. While Blink is set, Update fires the variant Animator's
 * Blink trigger each time 60 seconds of frame time add up.
 */
using System.Globalization;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.Helpers;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.MedievalBonusLevel.Scripts
{
	public class Tower : ViewModel
	{
		public GameObject[] TowerTypes;
		public TowerState TowerState { get; private set; }
		public int WinValue;

		public GameObject Boom;
		public bool Blink;

		private GameObject _undamagedState;
		private GameObject _damagedState;
		private GameObject _destroyedState;
		private BonusTextEffects _textControler;
		private float _currentAnimationTime;
		private float _endAnimationTime = 60;
		private Animator _animation;
		private int _currentTower;
		private string _partielName = "tower";

		protected override void Awake()
		{
			base.Awake();

			Blink = false;
			_currentTower = Random.Range(0, TowerTypes.Length);
			ShowCorrectTower(_currentTower);
			// For variant index 1 the prefix is "tower2_", so GatherReferences looks up "<variant
			// name>/tower2_stand", "tower2_hit" and "tower2_fall". This line must come before
			// GatherReferences, and SetTowerState must follow it, because SetTowerState uses the
			// objects it finds.
			_partielName += (_currentTower + 1) + "_";
			GatherReferences();
			SetTowerState(TowerState.Undamaged);
			Boom.SetActive(false);
		}

		private void Update()
		{
			if (Blink) {
				_currentAnimationTime += Time.deltaTime;
				if (_currentAnimationTime >= _endAnimationTime)
				{
					_animation.SetTrigger("Blink");
					_currentAnimationTime = 0;
				}
			}
		}

		public void ResetBlinkTime() {
			// Restarts the 60-second wait before the next Blink trigger.
			_currentAnimationTime = 0;
		}

		private void ShowCorrectTower(int index) {
			for (int i=0; i < TowerTypes.Length; ++i) {
				if (i == index)
				{
					TowerTypes[i].SetActive(true);
					_animation = TowerTypes[i].GetComponent<Animator>();
				}
				else 
					TowerTypes[i].SetActive(false);
			}
		}

		private void GatherReferences()
		{
			var towerName = TowerTypes[_currentTower].name;
			_undamagedState = transform.Find(towerName + "/" + _partielName + "stand").gameObject;
			_damagedState = transform.Find(towerName + "/" + _partielName + "hit").gameObject;
			_destroyedState = transform.Find(towerName + "/" + _partielName + "fall").gameObject;
			_textControler = transform.Find("BonusFontRenderer").gameObject.GetComponent<BonusTextEffects>();
		}

		public void LevelDownState() {
			Boom.SetActive(true);
			Boom.GetComponent<Animation>().Play();
			// A Destroyed tower has no case here, so further hits leave it Destroyed but still
			// play the boom and win text.
			switch (TowerState)
            {
                case TowerState.Undamaged:
                    SetTowerState(TowerState.Damaged);
                    break;
                case TowerState.Damaged:
                    SetTowerState(TowerState.Destroyed);
                    break;
            }

		    _textControler.UpdateWinText(WinValue.ToString(CultureInfo.InvariantCulture));
		    _textControler.ShowWinText(true, false);
		}

        private void SetTowerState(TowerState towerState)
        {
            TowerState = towerState;
            // Exactly one of the three state objects is left active.
            switch (TowerState)
            {
                case TowerState.Undamaged:
					_undamagedState.SetActive(true);
					_damagedState.SetActive(false);
					_destroyedState.SetActive(false);
					break;
                case TowerState.Damaged:
					_undamagedState.SetActive(false);
					_damagedState.SetActive(true);
					_destroyedState.SetActive(false);
					break;
                case TowerState.Destroyed:
					_undamagedState.SetActive(false);
					_damagedState.SetActive(false);
					_destroyedState.SetActive(true);
					break;
            }
        }
	}
}
