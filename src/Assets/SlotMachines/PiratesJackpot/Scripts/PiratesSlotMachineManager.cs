/*
 * Extends the base slot machine manager with a jackpot display. On start it reads the current
 * machine's jackpot from lobby data, spawns and initialises a jackpot prefab at a placeholder, and
 * then keeps a local jackpot amount current from JackpotObj messages for the same machine. After
 * each spin stops, it pushes any new jackpot value into that component. On a jackpot win it shows
 * and animates the jackpot elements, then opens a jackpot dialog three seconds later with the
 * stored amount and hides the elements again.
 */
using cyreno.SlotsClub.Assets.Common.Scripts;
using cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Helpers;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.PiratesJackpot.Scripts
{
    public class PiratesSlotMachineManager : SlotMachineManager
    {
        #region public members

        /// <summary>
        /// Instantiated once in Start; the instance must carry a JackpotComponent, which is fetched
        /// and initialised right after spawning.
        /// </summary>
        public GameObject JackpotPrefab;
        /// <summary>
        /// Only its world position is used as the spawn point; the instance is parented to this
        /// manager, not to the placeholder.
        /// </summary>
        public Transform JackpotComponentPlaceholder;
        /// <summary>
        /// Every element gets its Animation played on a jackpot win, so each needs an Animation
        /// component; only the first element's parent is shown and hidden, so they are expected to
        /// share that parent.
        /// </summary>
        public GameObject[] JackpotElements;

        #endregion

        #region private members

        private bool _isAnimationStarted;
        /// <summary>
        /// Amount handed to the jackpot dialog: set from lobby data in Start, from matching
        /// JackpotObj messages, and from the spin's TotalWon when a spin reports a new jackpot.
        /// </summary>
        private long _jackpotAmount;
        private JackpotComponent _jackpotComponent;

        #endregion

        #region protected methods

        protected override void Start()
        {
            base.Start();

            IGameManager gameManager = Resolve<IGameManager>();
            ILobbyData lobbyData = Resolve<ILobbyData>();
            int machineId = gameManager.CurrentMachineId;
            // The starting jackpot comes from the lobby's entry for whichever machine the game
            // manager marks as current.
            MachineObj currentMachineObj = lobbyData.GetMachineById(machineId);

            _jackpotAmount = currentMachineObj.Jackpot;

            GameObject jackpotComponentGameObject =
                Instantiate(JackpotPrefab, JackpotComponentPlaceholder.position, Quaternion.identity) as GameObject;
            
            if (jackpotComponentGameObject)
            {
                // Keeps x and y of the placeholder position and moves the instance 10 units toward
                // negative z.
                jackpotComponentGameObject.transform.position = new Vector3(jackpotComponentGameObject.transform.position.x, jackpotComponentGameObject.transform.position.y, jackpotComponentGameObject.transform.position.z - 10f);
                // Assigning transform.parent keeps the world position, so the z offset above
                // survives the reparenting.
                jackpotComponentGameObject.transform.parent = transform;
                _jackpotComponent = jackpotComponentGameObject.GetComponent<JackpotComponent>();
                _jackpotComponent.InitJackpotComponent(_jackpotAmount, machineId);
            }

        }
        public override void Subscribe()
        {
            base.Subscribe();

            // Adds the JackpotObj handler on top of whatever the base class subscribes.
            Subscribe<JackpotObj>(OnJackPotUpdated);

        }

        private void OnJackPotUpdated(JackpotObj jackpotObj)
        {
            IGameManager gameManager = Resolve<IGameManager>();
            int machineId = gameManager.CurrentMachineId;

            // The current machine id is read again on every message; updates for any other machine
            // are ignored.
            if (jackpotObj.MachineId == machineId)
            {
                _jackpotAmount = jackpotObj.Jackpot;
            }
        }

        protected override void OnSpinStopped(OnSpinStoppedSlotPayload stoppedSlotPayload)
        {
            base.OnSpinStopped(stoppedSlotPayload);

            // Zero counts as no new value: the component and stored amount change only when it is
            // non-zero.
            if (SpinResultObj.NewJackPotAmount != 0)
            {
                _jackpotComponent.UpdateJackpot(SpinResultObj.NewJackPotAmount);
                // Stores the spin's TotalWon, not NewJackPotAmount, as the amount the dialog will
                // later show.
                _jackpotAmount = SpinResultObj.TotalWon;
            }

            if (SpinResultObj.IsJackPot)
            {
                // Set Active JackpotElementsPlaceOholders
                JackpotElements[0].transform.parent.gameObject.SetActive(true);

                // Play Animations
                foreach (GameObject jackpotElement in JackpotElements)
                {
                    jackpotElement.GetComponent<Animation>().Play();
                }
                
                // Invoke looks the method up by name after 3 seconds, so renaming OpenDialog would
                // stop it being called with no compile error.
                Invoke("OpenDialog", 3f);

            }
        }

        private void OpenDialog()
        {
            // Published with the base dialog payload type as the type argument, carrying
            // _jackpotAmount as it stands three seconds after the spin stopped.
            Publish<BaseOpenDialogPayload>(new JackpotOpenDialogPayload(DialogPriority.Normal, _jackpotAmount, CurrentMachineId, string.Empty));
            
            // Set Deactive JackpotElementsPlaceOholders
            JackpotElements[0].transform.parent.gameObject.SetActive(false);
        }

        #endregion
    }
}
