/*
 * Shows and updates a hot-symbol badge over the current slot machine. Awake stores the machine id,
 * and Start replays the start handling if the hot-symbol manager reports this machine active.
 * Start payloads build the badge and fill it, and end payloads tear it down. While the badge is
 * active, a spin start adds a bet-based amount to the icon bonus and shows a lowered spin count,
 * and a spin stop reloads the stored count and pot. Pressing the badge opens a status dialog with
 * _currentBonus.
 */
using System;
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HotSymbolsDialogs;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.HotSymbolsPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.HotSymbols.Scripts
{
	public class HotSymbolSlotManager : ManagerBase
	{
		private const string PrefabName = "HotSymbolSlotComponent";
		
		private bool _isHotSymbolActive;
		/// <summary>
		/// Read once in Awake and used by the start handler; the spin handlers read the game
		/// manager's current id again.
		/// </summary>
		private int _currentMachineId;
		private long _currentBonus;
		private HotSymbolSlotComponent _hotSymbolSlotComponent;
		/// <summary>
		/// Holds the press command for the badge; cleared whenever the badge is destroyed.
		/// </summary>
		private IDelegateCommand _hotSymbolCommand;
		
		public override void Subscribe()
		{
			base.Subscribe();
			Subscribe<HotSymbolStartedPayload>(OnHotSymbolStarted);
			Subscribe<HotSymbolEndedPayload>(OnHotSymbolEnded);
		}

		protected override void Awake()
		{
			base.Awake();
			var gameManager = Resolve<IGameManager>();
			_currentMachineId = gameManager.CurrentMachineId;
		}

		protected override void Start()
		{
			base.Start();
			
			var hotSymbolsManager = Resolve<IHotSymbolsManager>();
			bool isMachineHotSymbolActive = hotSymbolsManager.IsMachineHotSymbolActive(_currentMachineId);
			if (isMachineHotSymbolActive)
			{
				// Gives a hot symbol that is already active its badge without waiting for a start
				// payload.
				OnHotSymbolStarted(new HotSymbolStartedPayload(true));
			}
		}

		private void OnHotSymbolStarted(HotSymbolStartedPayload hotSymbolStartedPayload)
		{
			// Only the first start subscribes to spin events and builds the badge; the icon and
			// label updates below run on every start.
			if (!_isHotSymbolActive)
			{
				Subscribe<StartSpinningSlotPayload>(OnStartSpinningSlotInGameEvent);
				Subscribe<OnSpinStoppedSlotPayload>(OnSpinStoppedSlotInGameEvent);
				
				_isHotSymbolActive = true;
				// Removes any earlier badge before the new one is created.
				DestroyHotSymbolComponent();
				GameObject prefab = Resources.Load<GameObject>("Prefabs/HotSymbolSlotComponent");
				GameObject go = (GameObject)Instantiate(prefab);
				
				// Puts the badge 20 units left of and 30 units above the manager at the same
				// depth, then parents it to the manager.
				go.transform.position = new Vector3(transform.position.x - 20f, 
					transform.position.y + 30, transform.position.z);
				
				go.transform.parent = transform;
				_hotSymbolSlotComponent = go.GetComponent<HotSymbolSlotComponent>();
				
				// Ties the press command to the new badge object.
				_hotSymbolCommand = go.CreateCommand(OnHotSymbolPress);
			}

			IHotSymbolsManager hotSymbolsManager = Resolve<IHotSymbolsManager>();
			MachineHotSymbolIconBonus machineHotSymbolIconBonus = hotSymbolsManager.MachineHotSymbolIconBonusById(_currentMachineId);
			var machineHotSymbol =  machineHotSymbolIconBonus.MachineHotSymbol;

			IDictionary<string, float> symbolsVar;
			// A hot symbol in progress shows its current Sym set and a new one shows NewSymbol;
			// either way, Sym is used when IsNullOrEmpty holds for the chosen set.
			if (hotSymbolStartedPayload.IsInProgress)
			{
				symbolsVar = machineHotSymbol.Sym;
			}
			else
			{
				symbolsVar = machineHotSymbol.NewSymbol;
			}

			if (symbolsVar.IsNullOrEmpty())
			{
				symbolsVar = machineHotSymbol.Sym;
			}

			var spinManager = FindObjectOfType<SpinManager>();
			
			// Only the keys are used: each symbol name is looked up as a sprite on the SpinManager
			// in the scene and added to the badge.
			foreach (var keyValuePair in symbolsVar)
			{
				Sprite iconSprite = spinManager.IconsSpritesByName(keyValuePair.Key);
				_hotSymbolSlotComponent.AddIcon(iconSprite);
			}

			// The status dialog opened on press shows _currentBonus; each stopped spin brings it up
			// to the pot.
			_currentBonus = machineHotSymbol.BonusPot;
			_hotSymbolSlotComponent.UpdateSpinsLeftLabel(machineHotSymbol.SpinsLeft);
			_hotSymbolSlotComponent.UpdateCurrentBonusLabel(_currentBonus);

			// While spins remain, the method stops here; at zero it opens the collect dialog with
			// the first Sym key and the full bonus pot.
			if (machineHotSymbol.SpinsLeft > 0)
			{
				return;
			}

			var keys = machineHotSymbol.Sym.Keys;
			string symbolName = keys.GetFirstOrDefault();
			Publish<BaseOpenDialogPayload>(new CollectHotSymbolsOpenDialogPayload(symbolName, machineHotSymbol.BonusPot, DialogPriority.Normal));
		}

		/// <summary>
		/// After a spin, shows the stored spin count and pot in place of the count lowered at spin
		/// start, and keeps _currentBonus in step for the status dialog.
		/// </summary>
		private void SyncHotSymbolDataWithRealLast()
		{
			var hotSymbolsManager = Resolve<IHotSymbolsManager>();
			IGameManager gameManager = Resolve<IGameManager>();
			var machineHotSymbol = hotSymbolsManager.MachineHotSymbolById(gameManager.CurrentMachineId);
						
			_hotSymbolSlotComponent.UpdateSpinsLeftLabel(machineHotSymbol.SpinsLeft);
			_currentBonus = machineHotSymbol.BonusPot;
			_hotSymbolSlotComponent.UpdateCurrentBonusLabel(machineHotSymbol.BonusPot); // because we used it when we start our spin...
		}
		
		private void OnStartSpinningSlotInGameEvent(StartSpinningSlotPayload startSpinningSlotPayload)
		{
			IHotSymbolsManager hotSymbolsManager = Resolve<IHotSymbolsManager>();
			IGameManager gameManager = Resolve<IGameManager>();

			// Bonus step is 10% of lines times bet, rounded up: 20 lines at bet 5 gives 100 and
			// adds 10; 25 lines at 3 gives 75, so 7.5 becomes 8.
			float totalLinesBet = gameManager.LastLines * gameManager.LastBet;
			double ceiledIncrease = Math.Ceiling(totalLinesBet * 0.1);
			
			hotSymbolsManager.UpdateIconBonus((int)ceiledIncrease);

			// Free and gift spins still add the bonus above, but they leave the spin count and the
			// countdown sound alone.
			if (startSpinningSlotPayload.IsFreeSpin ||
			startSpinningSlotPayload.IsGiftSpin)
			{
				return;
			}
			
			MachineHotSymbol machineHotSymbol = hotSymbolsManager.MachineHotSymbolById(gameManager.CurrentMachineId);

			// Only the label changes, and the value is not stored; it is clamped so 0 stays 0, and
			// the stop handler later replaces it with the stored count.
			int updatedSpinsLeft = machineHotSymbol.SpinsLeft - 1;
			if (updatedSpinsLeft < 0)
			{
				updatedSpinsLeft = 0;
			}

			_hotSymbolSlotComponent.UpdateSpinsLeftLabel(updatedSpinsLeft);
			
			Publish(new GeneralPlaySoundPayload("special_countdown", true));
		}

		private void OnSpinStoppedSlotInGameEvent(OnSpinStoppedSlotPayload onSpinStoppedSlotPayload)
		{
			SyncHotSymbolDataWithRealLast();
		}

		private void OnHotSymbolEnded(HotSymbolEndedPayload hotSymbolEndedPayload)
		{
			// Stops spin tracking before the badge is destroyed, so the spin handlers no longer
			// reach it.
			Unsubscribe<StartSpinningSlotPayload>(OnStartSpinningSlotInGameEvent);
			Unsubscribe<OnSpinStoppedSlotPayload>(OnSpinStoppedSlotInGameEvent);
			
			_isHotSymbolActive = false;
			DestroyHotSymbolComponent();
		}

		private void OnHotSymbolPress()
		{
			// Shows the value set at start or at the last spin stop, not the counter's animated
			// value.
			Publish<BaseOpenDialogPayload>(new StatusHotSymbolsOpenDialogPayload(_currentBonus, DialogPriority.Normal));
		}

		private void DestroyHotSymbolComponent()
		{
			_hotSymbolCommand = null;
			
			// Skips Destroy when there is no badge or it is already destroyed; the field keeps its
			// old reference either way.
			if (_hotSymbolSlotComponent != null && !_hotSymbolSlotComponent.IsDestroyed)
			{
				Destroy(_hotSymbolSlotComponent.gameObject);
			}
		}
	}
}
