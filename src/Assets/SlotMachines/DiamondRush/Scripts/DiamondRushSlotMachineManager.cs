/*
 * Shows the machine's shared main jackpot and its three per-reel mini jackpot pots, and keeps them
 * current across spins. Awake attaches a MoneyCounter to each of the first three mini labels, and
 * every counter tick is written into its label through MoneyCounterResultUpdate. Start reads the
 * current machine's lobby record, counts the pots up from zero, sizes the progress bars from count
 * over limit and creates the main jackpot display. After each spin the new amounts are applied and
 * animated, any mini jackpot win is handed to DiamondRushSpinManager through its
 * WinMiniJackpotAmount property, and the results are written back into the lobby record.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Common.Scripts;
using Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts.MoneyCounter;
using cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Helpers;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.DiamondRush.Scripts
{
    public class DiamondRushSlotMachineManager : SlotMachineManager
    {
        #region Public Fields

        public GameObject JackpotPrefab;
        public Transform[] JackpotComponentPlaceholders;
        public GameObject[] JackpotElements;
        public GameObject PersonalJackpotWinObject;
        /// <summary>
        /// Awake and Start index entries 0 to 2, so at least three labels are needed.
        /// </summary>
        public BitMapLabel[] MiniJackpotsLabels;
        /// <summary>
        /// Mask i is scaled by the fill ratio of mini jackpot entry i, so there must be no more
        /// masks than data entries.
        /// </summary>
        public Transform[] JackpotBarMasking;
        /// <summary>
        /// Its WinMiniJackpotAmount is the handshake: this class sets it on a win, and the spin
        /// manager resets it to 0 when its celebration is done.
        /// </summary>
        public DiamondRushSpinManager DiamondRushSpinManager;
        #endregion

        #region Private Fields

        private int _machineId;
        private bool _isAnimationStarted;
        private long _mainJackpotAmount;
        private List<MoneyCounter> _miniJackpotCounters;
        /// <summary>
        /// Taken from the lobby record at Start and replaced by each spin result's list; entry i
        /// goes with counter i and label i.
        /// </summary>
        private List<ReelJackpot> _miniJackpotsData;
        private JackpotComponent _mainJackpotComponent;
        

        #endregion

        #region Event Handlers

        protected override void Awake()
        {
            base.Awake();
            _miniJackpotCounters = new List<MoneyCounter>();

            for (int i = 0; i < 3; i++)
            {
                // The counter sits on the label's own GameObject, so the update handler can find
                // the label again with GetComponent on the sender.
                MoneyCounter moneyCounter = MiniJackpotsLabels[i].gameObject.AddComponent<MoneyCounter>();
                moneyCounter.ResultUpdate += MoneyCounterResultUpdate;
                _miniJackpotCounters.Add(moneyCounter);
            }
        }

        protected override void Start()
        {
            base.Start();

            IGameManager gameManager = Resolve<IGameManager>();
            ILobbyData lobbyData = Resolve<ILobbyData>();

            _machineId = gameManager.CurrentMachineId;
            MachineObj machineObj = lobbyData.GetMachineById(_machineId);
            
            _mainJackpotAmount = machineObj.Jackpot;
            _miniJackpotsData = machineObj.PersonalJackpot.ReelJackpots;
            for (int i = 0; i < 3; i++)
            {
                // Each pot counts up from 0 to its stored value over 2 seconds with
                // exponential-out easing.
                _miniJackpotCounters[i].StartCounting(0, _miniJackpotsData[i].ReelPot, 2, EasingFunctionType.ExponentialOut, false, "general_money_up");
            }
            for (int i = 0; i < JackpotBarMasking.Length; i++)
            {
                // Only x changes: with ReelCount 3 and ReelCountLimit 10 the mask's x scale
                // becomes 0.3. Both values are cast to float so the division doesn't truncate to
                // 0.
                JackpotBarMasking[i].localScale = new Vector3((float)_miniJackpotsData[i].ReelCount/(float)_miniJackpotsData[i].ReelCountLimit, JackpotBarMasking[i].localScale.y, JackpotBarMasking[i].localScale.z);
            }
            // Placed 18 units below the first placeholder and 1 unit lower on z.
            Vector3 jackpotPosition = new Vector3(JackpotComponentPlaceholders[0].position.x, JackpotComponentPlaceholders[0].position.y - 18, JackpotComponentPlaceholders[0].position.z - 1);
            _mainJackpotComponent = CreateJackpot(jackpotPosition, 1, _mainJackpotAmount);
            // CreateJackpot applies scale 1, so this leaves the main jackpot at 80% of the
            // prefab's scale.
            _mainJackpotComponent.transform.localScale *= 0.8f;
            _mainJackpotComponent = _mainJackpotComponent.GetComponent<JackpotComponent>();
            _mainJackpotComponent.InitJackpotComponent(_mainJackpotAmount, _machineId);
        }

        

        protected override void OnEnable()
        {
            base.OnEnable();

            for (int i = 0; i < 3; i++)
            {
                if (_miniJackpotCounters[i] != null)
                {
                    _miniJackpotCounters[i].ResultUpdate += MoneyCounterResultUpdate;
                }
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            for (int i = 0; i < 3; i++)
            {
                // Detaches the handler so counter ticks stop reaching the labels while this
                // manager is disabled.
                _miniJackpotCounters[i].ResultUpdate -= MoneyCounterResultUpdate;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The sender is the MoneyCounter that ticked; the label on the same GameObject gets the
        /// tick's value formatted as money.
        /// </summary>
        private void MoneyCounterResultUpdate(object sender, BRIRENEX.Common.EventArguments.GenericEventArgs<long> e)
        {
            MoneyCounter moneyCounter = (MoneyCounter)sender;
            BitMapLabel label = moneyCounter.gameObject.GetComponent<BitMapLabel>();
            SetNewMoneyAmount(label, e.Argument);
        }

        private void SetNewMoneyAmount(BitMapLabel label, long newAmount)
        {
            label.text = Singleton<StringFormatter>.Default.FormatMoney(newAmount, true);
        }

        /// <summary>
        /// Instantiates the prefab under this transform, multiplies its scale by jackpotScale and
        /// initialises it with the amount and the current machine id. Returns null when the
        /// instance isn't a GameObject.
        /// </summary>
        private JackpotComponent CreateJackpot(Vector3 jackpotPosition, float jackpotScale, long jackpotAmount)
        {
            GameObject go = Instantiate(JackpotPrefab, jackpotPosition, Quaternion.identity) as GameObject;

            if (go != null)
            {
                go.transform.parent = this.transform;
                go.transform.localScale *= jackpotScale;
                JackpotComponent component = go.GetComponent<JackpotComponent>();

                component.InitJackpotComponent(jackpotAmount, _machineId);

                return component;
            }
            
            return null;
        }

        protected override void OnSpinStopped(OnSpinStoppedSlotPayload stoppedSlotPayload)
        {
            base.OnSpinStopped(stoppedSlotPayload);

            // A zero NewJackPotAmount means the result carries no new main amount, so the current
            // one is kept.
            if (SpinResultObj.NewJackPotAmount != 0)
            {
                _mainJackpotAmount = SpinResultObj.NewJackPotAmount;
                _mainJackpotComponent.UpdateJackpot(_mainJackpotAmount);
            }
            if (SpinResultObj.PersonalJackpot != null)
            {
                // The previous list is kept so each counter can run linearly over 3 seconds from
                // the old pot to the new one.
                List<ReelJackpot> oldValue = _miniJackpotsData;
                _miniJackpotsData = SpinResultObj.PersonalJackpot.ReelJackpots;
                for (int i = 0; i < 3; i++)
                {
                    _miniJackpotCounters[i].StartCounting(oldValue[i].ReelPot, _miniJackpotsData[i].ReelPot, 3, EasingFunctionType.Linear, false, "general_money_up");
                }

                // Every reel with a win writes the same property, so with several wins the amount
                // left is the one from the highest index. Each win still starts its own label
                // refresh.
                for (int i = 0; i < _miniJackpotsData.Count; i++)
                {
                    if (_miniJackpotsData[i].WinAmount > 0)
                    {
                        DiamondRushSpinManager.WinMiniJackpotAmount = _miniJackpotsData[i].WinAmount;
                        StartCoroutine(WaitForWinAnimationEnd(i));
                    }
                }
            }
            
            if (SpinResultObj.IsJackPot)
            {
                // The parent of the first element is switched on too, since children can't appear
                // while it is inactive. OpenDialog then runs by name after 3 seconds.
                JackpotElements[0].transform.parent.gameObject.SetActive(true);
                foreach (GameObject obj in JackpotElements)
                {
                    obj.SetActive(true);
                }
                Invoke("OpenDialog",3);
            }

            #region Update Personal jackpot Data

            // Writes the current values back into the lobby's machine record, so a later Start on
            // this machine reads them instead of stale ones.
            ILobbyData lobbyData = Resolve<ILobbyData>();

            MachineObj machineObj = lobbyData.GetMachineById(_machineId);
            machineObj.Jackpot = _mainJackpotAmount;
            machineObj.PersonalJackpot.ReelJackpots = _miniJackpotsData;

            #endregion
        }

        /// <summary>
        /// Polls once a frame until the spin manager resets WinMiniJackpotAmount to 0, then sets
        /// the label straight to the final pot value.
        /// </summary>
        private IEnumerator WaitForWinAnimationEnd(int jackpotIndex)
        {
            while (DiamondRushSpinManager.WinMiniJackpotAmount != 0)
            {
                yield return null;
            }
            MiniJackpotsLabels[jackpotIndex].text = Singleton<StringFormatter>.Default.FormatMoney(_miniJackpotsData[jackpotIndex].ReelPot, true);
        }

        /// <summary>
        /// Publishes the mega jackpot dialog with the main amount. Only the first element is
        /// hidden; the others and their parent stay active.
        /// </summary>
        private void OpenDialog()
        {
            Publish(new JackpotOpenDialogPayload(DialogPriority.Normal, _mainJackpotAmount, _machineId, "mega"));
            JackpotElements[0].gameObject.SetActive(false);
        }
        #endregion
    }
}
