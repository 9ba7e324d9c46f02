/*
 * Runs the DiamondRush diamond collection on top of the base spin logic. At start it loads each
 * barrel's diamond count and limit from the lobby's mini jackpot data, and it gathers the sprite
 * renderer of every reel cell. When a spin's animation ends, PlayBarrels finds the diamonds in the
 * visible area, updates the barrel for each diamond's reel and launches a pooled diamond from the
 * cell. If the machine manager has set WinMiniJackpotAmount, the end of the spin is held until the
 * barrels finish, then the mini jackpot animation and dialog run and the amount is reset to 0. In
 * free-spin play that celebration waits until a dialog is dismissed.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Common.Scripts;
using Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts;
using cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.DiamondRush.Scripts
{
    public class DiamondRushSpinManager : SpinManager
    {
        #region Constatns

        /// <summary>
        /// Sprite name that marks a diamond icon; SpriteOrder and PlayBarrels compare cell sprites
        /// against it.
        /// </summary>
        private const string DiamondSpriteName = @"IconS4";

        #endregion

        #region Public Fields

        public GameObject SymbolS4;
        /// <summary>
        /// A reel's barrel is found by the reel index divided by 2, so each barrel serves a pair of
        /// reels; barrel i also reads mini jackpot entry i.
        /// </summary>
        public GameObject[] Barrels;
        /// <summary>
        /// Nonzero while a mini jackpot win is pending. The machine manager sets it;
        /// WaitForWinJackpotAnimation clears it.
        /// </summary>
        public long WinMiniJackpotAmount { get; set; }
        public Animator MiniJackpotAnimation;

        #endregion

        #region Private Fields

        /// <summary>
        /// Makes PlayBarrels run once per spin even if OnSpinAnimationEnded is called again;
        /// StartSpin resets it.
        /// </summary>
        private bool _isPlayBarrel;

        private readonly List<Transform> _symbols = new List<Transform>();

       

        private int _symbolsCounter;
        private int _totalFreeSpins;
        private int _freeSpinsCounter;
        private long _jackpotAmountAfterFreeSpin;
        private int _machineId;

        /// <summary>
        /// Pooled diamonds launched in the current spin; StartSpin hides them and empties the list.
        /// </summary>
        private readonly List<Transform> _symbolsToShow = new List<Transform>();
        /// <summary>
        /// Barrel indexes hit by diamonds this spin; filled in PlayBarrels and cleared in
        /// StartSpin.
        /// </summary>
        private readonly List<int> _barrelsNum = new List<int>();
        /// <summary>
        /// One renderer per reel cell in reel order, gathered once in Start.
        /// </summary>
        private readonly List<SpriteRenderer> _iconsSprites = new List<SpriteRenderer>();
        private List<ReelJackpot> _miniJackpotsData;
        private IPooler _pooler;
        /// <summary>
        /// Copied from the spin start payload. It decides whether the mini jackpot celebration
        /// waits for a dialog dismissal.
        /// </summary>
        private bool _isFreeSpin;

        #endregion

        #region Event Handlers

        public override void Subscribe()
        {
            base.Subscribe();
            // Every dismissed dialog reaches OnFreeSpinEnded, which filters by free-spin state and
            // pending amount.
            Subscribe<BaseDismissDialogPayload>(OnFreeSpinEnded);
        }

        protected override void Start()
        {
            base.Start();

            _pooler = Resolve<IPooler>();


            IGameManager gameManager = Resolve<IGameManager>();
            ILobbyData lobbyData = Resolve<ILobbyData>();

            _machineId = gameManager.CurrentMachineId;
            MachineObj machineObj = lobbyData.GetMachineById(_machineId);
            _miniJackpotsData = machineObj.PersonalJackpot.ReelJackpots;

            
            // Barrel i reads mini jackpot entry i, so the data needs at least as many entries as
            // there are barrels.
            for (int i = 0; i < Barrels.Length; i++)
            {
                CollectDiamondJackpot diamondJackpot = Barrels[i].GetComponent<CollectDiamondJackpot>();
                diamondJackpot.DiamondsCount = _miniJackpotsData[i].ReelCount;
                diamondJackpot.DiamondsLimit = _miniJackpotsData[i].ReelCountLimit;
            }

            foreach (SlotReelBase reel in Reels)
            {
                foreach (Transform child in reel.Cells)
                {
                    // Every cell needs a SpriteRenderer, and SpriteOrder reads its sprite's name,
                    // so each renderer needs a sprite.
                    _iconsSprites.Add(child.GetComponent<SpriteRenderer>());
                }
            }
            SpriteOrder();


        }

        /// <summary>
        /// Diamonds get sorting order 0 and all other icons -1, so diamonds draw in front of other
        /// icons on the same sorting layer.
        /// </summary>
        private void SpriteOrder()
        {
            foreach (SpriteRenderer sr in _iconsSprites)
            {
                if (sr.sprite.name == DiamondSpriteName)
                {
                    sr.sortingOrder = 0;
                }
                else
                {
                    sr.sortingOrder = -1;
                }

            }
        }

        #endregion

        #region Public Methods

        public override void StartSpin(StartSpinningSlotPayload startSpinData)
        {
            base.StartSpin(startSpinData);

            _symbolsCounter = 0;
           
            _barrelsNum.Clear();
            _isPlayBarrel = false;

            // The previous spin's diamonds are hidden before the list is cleared, since clearing
            // alone would leave them visible.
            foreach (Transform symbol in _symbolsToShow)
            {
                symbol.gameObject.SetActive(false);
            }

            _symbolsToShow.Clear();

            // Sprites are reordered at the start of each spin so the diamond ordering matches the
            // new symbols.
            SpriteOrder();

            _isFreeSpin = startSpinData.IsFreeSpin;
        }

        

        /// <summary>
        /// The barrels play on the first call of a spin. With no pending win the spin ends
        /// normally. In free-spin play the base end runs at once and the celebration is left to
        /// OnFreeSpinEnded; otherwise the base end is not called here and WaitForDiamondAnimation
        /// takes over.
        /// </summary>
        protected override void OnSpinAnimationEnded(bool isBigWin)
        {
            if (!_isPlayBarrel)
            {
                PlayBarrels();
                _isPlayBarrel = true;
            }
            if (WinMiniJackpotAmount == 0)
            {
                base.OnSpinAnimationEnded(isBigWin);
            }
            else
            {
                if (_isFreeSpin || SpinResultObj.HasFreeSpins())
                {
                    base.OnSpinAnimationEnded(isBigWin);
                }
                else
                {
                    StartCoroutine(WaitForDiamondAnimation(isBigWin));
                }
            }
        }

        /// <summary>
        /// True when any barrel's CollectDiamondJackpot reports it is still playing.
        /// </summary>
        private bool IsBarrelsPlaying()
        {
            foreach (GameObject barel in Barrels)
            {
                if (barel.GetComponent<CollectDiamondJackpot>().IsBarrelPlaying)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Acts only during free spins with a pending win. Clearing _isFreeSpin stops later
        /// dismissals from starting the celebration again.
        /// </summary>
        private void OnFreeSpinEnded(BaseDismissDialogPayload dismissDialogPayload)
        {
            if (_isFreeSpin)
            {
                if (WinMiniJackpotAmount > 0)
                {
                    StartCoroutine(WaitForDiamondAnimation(false));
                    _isFreeSpin = false;
                }
            }
        }

        /// <summary>
        /// Waits frame by frame until no barrel is playing, then shows the mini jackpot animation
        /// with its sound and hands over to the timed phase.
        /// </summary>
        private IEnumerator WaitForDiamondAnimation(bool isBigWin)
        {
            while (IsBarrelsPlaying())
            {
                yield return null;
            }
            MiniJackpotAnimation.gameObject.SetActive(true);
            Publish(new SpecialSlotMachinePlaySoundPayload("jackpot", true));
            StartCoroutine(WaitForWinJackpotAnimation(isBigWin));
        }

        private IEnumerator WaitForWinJackpotAnimation(bool isBigWin)
        {
            // Fixed 2.23 second hold for the animation before it is hidden and the dialog opens
            // with the won amount.
            yield return new WaitForSeconds(2.23f);
            MiniJackpotAnimation.gameObject.SetActive(false);
            Publish(new JackpotOpenDialogPayload(DialogPriority.Normal, WinMiniJackpotAmount, _machineId, string.Empty));
            // Resetting to 0 releases WaitForWinAnimationEnd in the machine manager, which then
            // refreshes the mini jackpot label. The spin ends when the jackpot dialog is
            // dismissed.
            WinMiniJackpotAmount = 0;
        }

        /// <summary>
        /// Sets every cell's sorting order back to 0, then handles only diamond cells whose local y
        /// is below 200.
        /// </summary>
        private void PlayBarrels()
        {
            foreach (SpriteRenderer icon in _iconsSprites)
            {

                
                icon.sortingOrder = 0;
                if (icon.sprite.name == DiamondSpriteName)
                {
                    
                    if (icon.transform.localPosition.y < 200)
                    {
                        Transform cell = icon.transform;

                        // The reel is found through the RegularReel on the cell's parent. For
                        // example, reel index 5 maps to barrel 2, as does reel 4. A parent not
                        // found in Reels gives -1, which integer division turns into barrel 0.
                        int activeBarrelNum = System.Array.IndexOf(Reels, cell.parent.GetComponent<RegularReel>()) / 2;
                        _barrelsNum.Add(activeBarrelNum);
                        // The barrel is switched off before being switched on again below, so each
                        // diamond triggers its activation afresh.
                        if (Barrels[activeBarrelNum].activeInHierarchy)
                        {
                            Barrels[activeBarrelNum].SetActive(false);
                        }
                        CollectDiamondJackpot collectJackpot = Barrels[activeBarrelNum].GetComponent<CollectDiamondJackpot>();

                        // The server's count is used when the result has personal jackpot data;
                        // otherwise, during free spins, the count goes up locally by one per
                        // diamond.
                        if (SpinResultObj.PersonalJackpot != null)
                        {
                            collectJackpot.DiamondsCount = SpinResultObj.PersonalJackpot.ReelJackpots[activeBarrelNum].ReelCount;
                        }
                        else if (_isFreeSpin)
                        {
                            collectJackpot.DiamondsCount += 1;
                        }
                        collectJackpot.DiamondPosition = cell.position;
                        Barrels[activeBarrelNum].SetActive(true);
                        Publish(new SpecialSlotMachinePlaySoundPayload("diamond_fly", true));
                        // A pooled diamond is placed at the cell's x and y with z set to -200 and
                        // parented here. It is recorded so the next StartSpin can hide it.
                        Transform symbol = _pooler.PoolCreate(SymbolS4).transform;
                        symbol.position = new Vector3(cell.position.x, cell.position.y, -200);
                        symbol.parent = transform;
                        symbol.gameObject.SetActive(true);
                        _symbolsToShow.Add(symbol);
                    }
                }
            }
        }
        #endregion
    }
}
