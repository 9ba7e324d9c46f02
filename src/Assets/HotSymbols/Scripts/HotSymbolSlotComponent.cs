/*
 * Shows a hot-symbol badge: a spins-left count, a bonus amount that animates to each new value,
 * and an icon that rotates through the sprites added to it. The bonus label is driven by a
 * MoneyCounter that Awake adds. Its ResultUpdate events write each intermediate value into
 * _currentBonus and the label, and that handler is attached only while the component is enabled.
 * Update swaps the icon about every three seconds once two or more sprites have been added.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Helpers;
using cyreno.SlotsClub.Assets.Common.Scripts.MoneyCounter;
using cyreno.SlotsClub.Common.U3D.Helpers;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.HotSymbols.Scripts
{
	public class HotSymbolSlotComponent : MonoBehaviorBase
	{
		public BitMapLabel SpinsLeftLabel;
		public BitMapLabel CurrentBonusLabel;
		public SpriteRenderer Icon;
		
		private const float CyclingTimeSecs = 3.0f;
		
		/// <summary>
		/// Lets the first added sprite show at once instead of waiting for the first swap.
		/// </summary>
		private bool _isFirstTimeIconUpdate = true;
		private bool _isIconsCycling;
		private int _curSpriteIndex;
		/// <summary>
		/// Last value the counter reported; the next count starts from it.
		/// </summary>
		private long _currentBonus;
		private float _cyclingTimer;
		private MoneyCounter _moneyCounter;
		
		private readonly IList<Sprite> _sprites = new List<Sprite>();

		protected override void Awake()
		{
			base.Awake();

			_moneyCounter = gameObject.AddComponent<MoneyCounter>();
			CurrentBonusLabel.text = Singleton<StringFormatter>.Default.FormatMoney(0, true);
		}

		public void UpdateSpinsLeftLabel(int spinsLeft)
		{
			SpinsLeftLabel.text = spinsLeft.ToString(CultureInfo.InvariantCulture);
		}

		public void UpdateCurrentBonusLabel(long newBonus)
		{
			// Counts from the last reported value, so a new target given mid-count starts where
			// the label had got to.
			_moneyCounter.StartCounting(_currentBonus, newBonus, 1, EasingFunctionType.Linear, true, "general_money_up");
		}

		public void AddIcon(Sprite iconSprite)
		{
			_sprites.Add(iconSprite);
			
			if (_isFirstTimeIconUpdate)
			{
				_isFirstTimeIconUpdate = false;
				Icon.sprite = iconSprite;
			}

			// Cycling starts with the second sprite; nothing in this class clears the list or
			// turns cycling off.
			if (_sprites.Count > 1)
			{
				_isIconsCycling = true;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			
			// Removing first keeps a repeated enable from attaching the handler twice.
			_moneyCounter.ResultUpdate -= _moneyCounter_ResultUpdate;
			_moneyCounter.ResultUpdate += _moneyCounter_ResultUpdate;
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			_moneyCounter.ResultUpdate -= _moneyCounter_ResultUpdate;
		}

		// Update is called once per frame
		protected virtual void Update () 
		{
			if (!_isIconsCycling)
			{
				return;
			}
			
			// The swap happens on the frame after the timer reaches three seconds and drops the
			// leftover time, so each interval runs a little longer than three seconds.
			if (_cyclingTimer >= CyclingTimeSecs)
			{
				_cyclingTimer = 0f;

				Sprite sprite = NextSprite();
				Icon.sprite = sprite;
			}
			else
			{
				_cyclingTimer += Time.deltaTime;
			}
		}

		private void _moneyCounter_ResultUpdate(object sender, GenericEventArgs<long> e)
		{
			_currentBonus = e.Argument;
			CurrentBonusLabel.text = Singleton<StringFormatter>.Default.FormatMoney(_currentBonus, true);
		}
		
		private Sprite NextSprite()
		{
			// Returns the sprite at the index, then advances and wraps to 0. Since the first
			// sprite already shows, with A and B the icon goes A, A, B, A, B.
			Sprite sprite = _sprites[_curSpriteIndex];

			_curSpriteIndex++;
			if (_curSpriteIndex >= _sprites.Count)
			{
				_curSpriteIndex = 0;
			}

			return sprite;
		}
	}
}
