/*
 * Drives the spin of a five-reel slot machine and the win display that follows it. Event payloads
 * start a spin (StartSpin), deliver the server result (OnStartStoppingEvent), cycle win lines
 * (WinAnimation) or force a stop. Update then moves each reel through NeedSpin, StartSpinning,
 * Spinning, StopSpinning and Stopped, timing every step against one shared _spinTimer and
 * staggering the reels by index. Reels stop one by one once SpinResultSymbols holds a result. When
 * exactly two free-spin or bonus symbols have landed, that timer pauses for a tease. After the
 * fifth reel stops, hot symbols are lit, OnSpinStoppedSlotPayload is published, and the
 * WinningsComponent coroutine runs before SpinStopAnimationEndedPayload. Result symbols use a flat
 * cell index, reel by reel, which GetReelByIndex maps back to a reel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.HotSymbolsPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using UnityEngine;
using Line = cyreno.SlotsClub.Common.U3D.Networking.Commands.Line;

namespace cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
    /// <summary>
    /// Win overlays, win lights and hot-symbol markers come from lists grown on demand by
    /// GetPrefab. Their per-spin indices are reset by StartSpin, and the stop logic expects exactly
    /// five entries in Reels.
    /// </summary>
    public class SpinManager : ManagerBase
    {
        /// <summary>
        /// While true, Update skips all reel state handling. OnImmediateSpinStop sets it and clears
        /// it again before returning.
        /// </summary>
        public bool StopNow;
        /// <summary>
        /// Guards WaitForWinAnimationEnd so that a spin ending while the win coroutine is still
        /// running does not start a second one.
        /// </summary>
        private bool _isWinAnimationPlaying;

        #region Reels

        /*Reels*/

        public SlotReelBase[] Reels = new SlotReelBase[5];

        public GameObject ShineEffect;
        /// <summary>
        /// Tease highlight, moved over the reel whose stop is being delayed and hidden when the
        /// spin ends or StopAnim runs.
        /// </summary>
        public GameObject AlmostWin;
        /// <summary>
        /// Dims the reels during win cycling. WinAnimation shows it only when fewer than three
        /// free-spin and fewer than three bonus symbols landed.
        /// </summary>
        public GameObject CellDarker;
        /// <summary>
        /// Line overlay. OnBetLinesChanged pushes it to z -850, and StartSpin restores the position
        /// captured in Awake.
        /// </summary>
        public Transform Lines;

        /// <summary>
        /// Cells lit as hot symbols in the current spin. Their win state survives WinAnimation
        /// cycling, and they are left out of _lastWinLine.
        /// </summary>
        protected List<Transform> HotIcons = new List<Transform>();
        /// <summary>
        /// Material put on a cell while it is shown as winning; _normalMaterial is the material it
        /// replaces.
        /// </summary>
        public Material WinMaterial;

        public WinningsComponent WinningsComponent;

        #endregion

        #region  Icons

        /*Icons*/
        public Transform[] Symbols;
        /// <summary>
        /// Overlays placed on bonus (S3) cells through UpdateWinSymbol.
        /// </summary>
        public Transform[] BonusSymbols;
        /// <summary>
        /// Pool of light objects. Entries before _lightIndex are held by hot symbols, and
        /// WinAnimation uses the rest.
        /// </summary>
        public List<Transform> WinLights;
        /// <summary>
        /// Pool of overlays for winning S1, S2 and S3 cells, taken in order through _wildCounter.
        /// </summary>
        public List<Transform> WildSymbols;
        public List<Transform> FreeSpinsSymbols;
        /// <summary>
        /// Pool of hot-symbol markers. The tag of the first entry identifies a marker already
        /// parented to a cell.
        /// </summary>
        public List<Transform> HotSymbols;

        /// <summary>
        /// Tease pause clock: -1 means no pause; otherwise it holds the seconds since the pause
        /// began. _spinTimer does not advance until this reaches DelayTime.
        /// </summary>
        private float _delayTimer = -1f;


        /// <summary>
        /// Reel sprites, indexed by the IconsNames enum value parsed from a result symbol.
        /// </summary>
        public List<Sprite> IconsSprites;
        /// <summary>
        /// Win-state sprites, indexed the same way, which ChangeWinSprites puts on Symbols entries.
        /// </summary>
        public List<Sprite> SymbolsSprites;
        /// <summary>
        /// Frame sprites: 0 for symbols starting with H, 1 for L, 2 for S.
        /// </summary>
        public List<Sprite> FramesSprites;

        #endregion

        /// <summary>
        /// Last accepted server result. Its lines and jackpot flag are read again when the reels
        /// stop.
        /// </summary>
        protected SpinResultObj SpinResultObj;

        /// <summary>
        /// Cell material taken from the first cell in Start, used to undo WinMaterial.
        /// </summary>
        private Material _normalMaterial;

        private const string FreeSpinSymbolName = "S2";
        private const string BonusSymbolName = "S3";
        /// <summary>
        /// Update does nothing while this is false. StartSpin sets it; it is cleared when all five
        /// reels stop or on a spin error.
        /// </summary>
        public bool DoSpin { get; set; }

        /// <summary>
        /// Flat list of result symbols, ordered reel by reel. It is null until a valid result
        /// arrives, and because IsStartStopReel needs it, every reel keeps spinning until then.
        /// </summary>
        public List<string> SpinResultSymbols { get; set; }

        private AppGraphicParameters _graphicParams;
        /// <summary>
        /// Keeps the tease_wheel sound from being published more than once per spin.
        /// </summary>
        private bool _isTeaseActive;
        public List<Sprite> ReturnFromBonus { get; set; }


        private int _wildCounter;
        private List<int> _cellsInReel = new List<int>();
        /// <summary>
        /// Number of win lights taken by hot symbols in this spin.
        /// </summary>
        private int _lightIndex;
        /// <summary>
        /// Next index in the HotSymbols pool for this spin.
        /// </summary>
        private int _hotSymbolsIndex;
        /// <summary>
        /// Maps a flat cell index to the object shown for it when winning: either its Symbols entry
        /// or a pooled wild overlay.
        /// </summary>
        private readonly Dictionary<int, GameObject> _winObj = new Dictionary<int, GameObject>();
        /// <summary>
        /// Reel index of the current or last tease, with 0 meaning none yet. When a pause ends it
        /// moves on one reel, so only the next reel to the right can tease after that.
        /// </summary>
        private int _delayPos;
        /// <summary>
        /// Reels that reached Stopped in this spin; reset to 0 when it reaches five.
        /// </summary>
        private int _stoppedCounter;
        /// <summary>
        /// Free-spin (S2) symbols found in the visible cells of reels that have begun stopping this
        /// spin; _bonusCounter does the same for S3.
        /// </summary>
        private int _freeCounter;
        private int _bonusCounter;
        private int _currentMachineId;
        /// <summary>
        /// Seconds since the spin started, not counting tease pauses. Every reel transition is
        /// measured against it.
        /// </summary>
        private float _spinTimer;
        /// <summary>
        /// Length of one tease pause, taken from DelayTimeFor2Specials.
        /// </summary>
        public float DelayTime;
        public float BaseSpeed;
        public float StartSpeed;
        public float StartTime;
        public float StartTimeBetweenReels;
        public float EndTimeBetweenReels;
        public float TimeOut;
        public float StopSpeed;
        public float ReelSpinningSpeed;
        /// <summary>
        /// Free-spin and bonus overlays placed for the current result, kept hidden until all reels
        /// stop.
        /// </summary>
        private readonly List<GameObject> _specialObjects = new List<GameObject>();
        /// <summary>
        /// Hot symbol keys already active on this machine. Visible cells showing one of them
        /// display the bonus sum.
        /// </summary>
        private readonly List<string> _activeHotSymbols = new List<string>();
        /// <summary>
        /// Icon index array from the last WinAnimation call, compared by reference to skip a
        /// repeat.
        /// </summary>
        private int[] _lastWinIcons;
        /// <summary>
        /// Cells brought forward by the line currently shown in WinAnimation, set back when the
        /// next line is shown.
        /// </summary>
        private readonly List<Transform> _lastWinLine = new List<Transform>();
        private Vector3 _originalLinesPosition;
        /// <summary>
        /// Half the size of the first icon sprite, scaled by the first cell's world y scale. It is
        /// used to offset overlays by half a cell.
        /// </summary>
        private Vector3 _cellBounds;

        /// <summary>
        /// Wires each payload to its handler: start, result, win cycling, disabled cycling, error,
        /// forced stop, hot symbol end and bet line change.
        /// </summary>
        public override void Subscribe()
        {
            base.Subscribe();
            Subscribe<StartSpinningSlotPayload>(StartSpin);
            Subscribe<StartStoppingSlotPayload>(OnStartStoppingEvent);
            Subscribe<AnimateIconsSlotPayload>(WinAnimation);
            Subscribe<DisableWinCyclingSlotPayload>(OnDisableWinAnimation);
            Subscribe<SpinErrorPayload>(OnSpinError);
            Subscribe<ImmediateSpinStopPayload>(OnImmediateSpinStop);
            Subscribe<HotSymbolEndedPayload>(OnHotSymbolEnded);
            Subscribe<BetLinesButtonPressPayload>(OnBetLinesChanged);
        }

        protected override void Awake()
        {
            base.Awake();
            // Captured here so that StartSpin can undo the shift made by OnBetLinesChanged.
            _originalLinesPosition = Lines.localPosition;
            var gameManager = Resolve<IGameManager>();
            _currentMachineId = gameManager.CurrentMachineId;

            var configuration = Resolve<IConfigurationManager>();
            // The shared spin params are the default. A machine entry with its own SpinParams
            // replaces them as a whole.
            SpinSlotMachineParams spinParams = configuration.ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineCommon.SpinParams;
            var slotMachine = configuration.ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(_currentMachineId);
            if (slotMachine != null && slotMachine.SpinParams != null)
            {
                spinParams = slotMachine.SpinParams;
            }

            BaseSpeed = spinParams.BaseSpeed;
            StartSpeed = spinParams.StartSpeed;
            StartTime = spinParams.StartTime;
            StartTimeBetweenReels = spinParams.StartTimeBetweenReels;
            EndTimeBetweenReels = spinParams.EndTimeBetweenReels;
            TimeOut = spinParams.TimeOut;
            StopSpeed = spinParams.StopSpeed;
            ReelSpinningSpeed = spinParams.ReelSpinningSpeed;
            DelayTime = spinParams.DelayTimeFor2Specials;

            _graphicParams = configuration.ConfigurationData.AppGraphicParameters;
            CellDarker.SetActive(false);
            AlmostWin.SetActive(false);

            // Reels whose cells are not built yet get their spinning speed set before SetCells, so
            // Start can rely on Cells existing.
            foreach (SlotReelBase t in Reels)
            {
                if (t.Cells == null)
                {
                    t.SetSpiningSpeed(ReelSpinningSpeed);
                    t.SetCells();
                }
                _cellsInReel.Add(t.Cells.Count);
            }

            // Hot symbols already active on this machine are seeded from its Sym keys. If hot
            // symbols are off or the machine has no entry, the list stays empty.
            var hotSymbolsManager = Resolve<IHotSymbolsManager>();
            if (hotSymbolsManager.IsHotSymbolActive == false)
                return;

            var machineHotSymbol = hotSymbolsManager.MachineHotSymbolById(_currentMachineId);
            if(machineHotSymbol == null)
                return;
            if (machineHotSymbol.Sym == null)
                return;

            foreach (var symKey in machineHotSymbol.Sym.Keys)
            {
                _activeHotSymbols.Add(symKey);
            }
        }

        /// <summary>
        /// Shows an existing result on the reels without spinning. For reel r with N visible cells,
        /// the inner loop reads indices r*N+N-1 down to r*N, and Reverse restores ascending order;
        /// with N = 3 and reel 1 this reads 5, 4, 3, which becomes 3, 4, 5.
        /// </summary>
        protected virtual void SetStartIcons()
        {
            for (int reelCounter = 0; reelCounter < Reels.Length; reelCounter++)
            {
                if (Reels[reelCounter].FinalTex == null)
                    Reels[reelCounter].FinalTex = new List<Sprite>();
                else
                    Reels[reelCounter].FinalTex.Clear();

                for (int seemsCellsCounter = 0; seemsCellsCounter < Reels[reelCounter].SeemsCellsNumber; seemsCellsCounter++)
                {
                    int spriteIndex = reelCounter * Reels[reelCounter].SeemsCellsNumber + (Reels[reelCounter].SeemsCellsNumber - 1 - seemsCellsCounter);
                    // The result symbol string is parsed as an IconsNames member, and its numeric
                    // value indexes IconsSprites.
                    Reels[reelCounter].FinalTex.Add(IconsSprites[(int)System.Enum.Parse(typeof(IconsNames), SpinResultObj.ListSymbols[spriteIndex])]);
                }

                Reels[reelCounter].FinalTex.Reverse();
                Reels[reelCounter].UpdateCellsSprites();
            }

            // Runs the normal result handling so win objects and special overlays are prepared.
            // UpdateWinSymbol hides the overlays, so they are shown again just below because no
            // stop sequence will follow.
            OnStartStoppingEvent(new StartStoppingSlotPayload(SpinResultObj));

            foreach (var spObj in _specialObjects)
            {
                spObj.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Once the hot symbol event ends, later spins show no bonus sums on cells.
        /// </summary>
        private void OnHotSymbolEnded(HotSymbolEndedPayload obj)
        {
            _activeHotSymbols.Clear();
        }

        /// <summary>
        /// Forces every reel into its stop sequence at once, whatever state it is in.
        /// </summary>
        protected virtual void OnImmediateSpinStop(ImmediateSpinStopPayload immediateSpinStopPayload)
        {
            StopNow = true;
            
            for (int reelCounter = 0; reelCounter < Reels.Length; reelCounter++)
            {
                // Reels that have not started yet are promoted to Spinning so that they are
                // stopped as well.
                if (Reels[reelCounter].CurrentState == SlotStates.NeedSpin || Reels[reelCounter].CurrentState == SlotStates.StartSpinning)
                {
                    Reels[reelCounter].CurrentState = SlotStates.Spinning;
                }
                
                if (Reels[reelCounter].CurrentState == SlotStates.Spinning)
                {
                    Reels[reelCounter].StopNow();

                    if (reelCounter == 4)
                    {
                        // This value passes every reel's stop threshold, the largest being
                        // EndTimeBetweenReels*4 + StartTime + TimeOut. The next Update therefore
                        // moves every spinning reel that has a result to StopSpinning.
                        _spinTimer = EndTimeBetweenReels*5 + StartTime + TimeOut;
                    }
                }
                // Clearing StopNow at the last reel lets Update resume state handling on the next
                // frame.
                if (reelCounter == 4)
                {
                    StopNow = false;
                }
            }

        }

        /// <summary>
        /// Pushes the line overlay to z -850 until the next StartSpin restores it.
        /// </summary>
        private void OnBetLinesChanged(BetLinesButtonPressPayload obj)
        {
            Lines.localPosition = new Vector3(Lines.localPosition.x, Lines.localPosition.y, -850);
        }

        /// <summary>
        /// State None matches no case in Update, so the reels stay idle. Clearing DoSpin also stops
        /// _spinTimer.
        /// </summary>
        protected virtual void OnSpinError(SpinErrorPayload obj)
        {
            foreach (SlotReelBase t in Reels)
            {
                t.StopAnim(true);
                t.CurrentState = SlotStates.None;
            }

            DoSpin = false;
        }

        protected override void Start()
        {
            base.Start();

            // Relies on the reel cells built in Awake and on at least one icon sprite.
            _cellBounds = IconsSprites[0].bounds.extents * Reels[0].Cells[0].lossyScale.y;
            if (_normalMaterial == null)
                _normalMaterial = Reels[0].Cells[0].GetComponent<Renderer>().material;

            var gameManager = Resolve<IGameManager>();
            // If the game manager already holds a result, the reels are set to it straight away.
            if (gameManager.SpinResultObj != null)
            {
                SpinResultObj = gameManager.SpinResultObj;
                SetStartIcons();
            }
        }

        /// <summary>
        /// Each frame, every reel acts on its own state. The timer keeps advancing even while
        /// StopNow skips the state handling.
        /// </summary>
        protected virtual void Update()
        {
            if (DoSpin == false)
                return;

            if (StopNow == false)
            {
                for (int reelCounter = 0; reelCounter < Reels.Length; reelCounter++)
                {
                    switch (Reels[reelCounter].CurrentState)
                    {
                        case SlotStates.NeedSpin:
                            HandleNeedSpinReelState(reelCounter);
                            break;
                        case SlotStates.StartSpinning:
                            HandleStartSpinningReelState(reelCounter);
                            break;
                        case SlotStates.Spinning:
                            HandleSpinningReelState(reelCounter);
                            break;
                        case SlotStates.StopSpinning:
                            HandleStopSpinningReelState(reelCounter);
                            break;
                    }
                }
            }

            DelaySpinTimer();
        }

        /// <summary>
        /// While a tease pause runs (_delayTimer &gt;= 0), only _delayTimer grows, which freezes
        /// _spinTimer and holds back every later reel stop. With DelayTime 1.5, the pause lasts
        /// until _delayTimer reaches 1.5. On that frame _spinTimer resumes, _delayPos moves one
        /// reel on, and _delayTimer returns to -1.
        /// </summary>
        private void DelaySpinTimer()
        {
            if (_delayTimer < 0)
            {
                _spinTimer += Time.deltaTime;
            }
            else if (_delayTimer >= DelayTime)
            {
                _spinTimer += Time.deltaTime;
                _delayPos++;
                _delayTimer = -1;
            }
            else
            {
                _delayTimer += Time.deltaTime;
            }
        }

        /// <summary>
        /// A reel counts as stopped once its first cell no longer plays. Free-spin and bonus sounds
        /// fire on the first frame in this state and their flags are cleared, so each plays once
        /// per reel; reel 4 has no sound case.
        /// </summary>
        public virtual void HandleStopSpinningReelState(int reelCounter)
        {
            if (Reels[reelCounter].IsCellPlaying(0) == false)
            {
                Reels[reelCounter].CurrentState = SlotStates.Stopped;
                _stoppedCounter++;
                if (Reels[reelCounter].HaveFreeSpin)
                {
                    switch (reelCounter)
                    {
                        case 0:
                        case 1:
                            Publish(new GeneralPlaySoundPayload("free_spins_icon1"));
                            break;
                        case 2:
                        case 3:
                            Publish(new GeneralPlaySoundPayload("free_spins_icon3"));
                            break;
                    }
                    Reels[reelCounter].HaveFreeSpin = false;
                }
                PlayBonusSounds(reelCounter);
                // After the fifth stop the spin ends. Counters reset, the special overlays appear,
                // and hot symbols are lit before OnSpinStoppedSlotPayload goes out. The tease
                // sound is then published again with false.
                if (_stoppedCounter == 5)
                {
                    _stoppedCounter = 0;
                    DoSpin = false;
                    _delayPos = 0;
                    if (AlmostWin.activeInHierarchy)
                        AlmostWin.SetActive(false);

                    foreach (var obj in _specialObjects)
                    {
                        if (obj.activeInHierarchy == false)
                            obj.SetActive(true);
                    }

                    _isTeaseActive = false;
                    HandleHotSymbol();
                    Publish(new OnSpinStoppedSlotPayload());
                    Publish(new GeneralPlaySoundPayload("tease_wheel", false));

                    // Jackpot results skip the win coroutine here, and a coroutine still running
                    // from an earlier spin is not started again.
                    if (SpinResultObj.IsJackPot == false && _isWinAnimationPlaying == false)
                    {
                        StartCoroutine(WaitForWinAnimationEnd());
                    }
                }
            }
            else
            {
                if (Reels[reelCounter].HaveFreeSpin)
                {
                    switch (reelCounter)
                    {
                        case 0:
                        case 1:
                            Publish(new GeneralPlaySoundPayload("free_spins_icon1"));
                            break;
                        case 2:
                        case 3:
                            Publish(new GeneralPlaySoundPayload("free_spins_icon3"));
                            break;
                    }
                    Reels[reelCounter].HaveFreeSpin = false;
                }
                PlayBonusSounds(reelCounter);
            }
        }

        /// <summary>
        /// Waits for WinningsComponent to finish with this result, reports whether it was a big
        /// win, then resets the component. The flag covers the whole wait.
        /// </summary>
        private IEnumerator WaitForWinAnimationEnd()
        {
            _isWinAnimationPlaying = true;
            yield return StartCoroutine(WinningsComponent.WaitForWinAnimationEnd(SpinResultObj));
            OnSpinAnimationEnded(WinningsComponent.IsBigWin);
            WinningsComponent.ResetComponent();
            _isWinAnimationPlaying = false;
        }

        /// <summary>
        /// Plays the bonus sound once for a reel that was flagged when its result was applied.
        /// Reels 0-1 and reels 2-3 use different sounds, and reel 4 uses none.
        /// </summary>
        protected virtual void PlayBonusSounds(int reelCounter)
        {
            if (Reels[reelCounter].IsPlayBonusSound)
            {
                switch (reelCounter)
                {
                    case 0:
                    case 1:
                        Publish(new GeneralPlaySoundPayload("bonus_icon1-2"));
                        break;
                    case 2:
                    case 3:
                        Publish(new GeneralPlaySoundPayload("bonus_icon3"));
                        break;
                }
                Reels[reelCounter].IsPlayBonusSound = false;
            }
        }

        /// <summary>
        /// Lights hot symbols after all reels stop, in three passes. First, for each new hot symbol
        /// key, every winning line of that symbol with a streak of 5 lights its cells, then every
        /// other visible cell with that symbol, all without a sum. Second, each already active key
        /// lights its visible cells and shows the machine's bonus sum. Third, keys triggered in the
        /// first pass become active, so they show a sum only from the next spin on.
        /// </summary>
        protected void HandleHotSymbol()
        {
            var hotSymbolsManager = Resolve<IHotSymbolsManager>();
            if (hotSymbolsManager.IsHotSymbolActive == false)
                return;


            MachineHotSymbol mhs = hotSymbolsManager.MachineHotSymbolById(_currentMachineId);

            List<string> changedSyms = new List<string>();
            if (mhs != null && mhs.NewSymbol != null)
            {
                foreach (var symKey in mhs.NewSymbol.Keys)
                {
                    foreach (var line in SpinResultObj.Lines)
                    {
                        if (line.SymbolStreak != symKey)
                            continue;
                        if (line.Streak != 5)
                            continue;

                        if (changedSyms.Contains(symKey) == false)
                            changedSyms.Add(symKey);

                        List<Transform> currentHotSym = new List<Transform>();
                        foreach (int index in _graphicParams.Lines.LineByIndex[line.LineNumber].Indices)
                        {
                            Transform cellIndex = GetReelByIndex(index).GetCellByIndex(index);
                            var cell = LightHotSymbol(cellIndex, index);
                            HotSymbolSum(cell);
                            currentHotSym.Add(cellIndex);
                        }

                        foreach (var reel in Reels)
                        {
                            // The last SeemsCellsNumber cells of a reel are its visible ones. A
                            // cell's symbol key is the last two characters of its sprite name.
                            for (int i = reel.Cells.Count - reel.SeemsCellsNumber; i < reel.Cells.Count; i++)
                            {
                                string iconName = reel.Cells[i].GetComponent<SpriteRenderer>().sprite.name;

                                if (iconName.Substring(iconName.Length - 2, 2) != symKey)
                                    continue;
                                if (currentHotSym.Contains(reel.Cells[i]))
                                    continue;

                                var cell = LightHotSymbol(reel.Cells[i], reel.GetIndexByCell(reel.Cells[i]));
                                HotSymbolSum(cell);
                            }
                        }
                    }
                }
            }


            foreach (string symKey in _activeHotSymbols)
            {
                foreach (var reel in Reels)
                {
                    for (int i = reel.Cells.Count - reel.SeemsCellsNumber; i < reel.Cells.Count; i++)
                    {
                        string iconName = reel.Cells[i].GetComponent<SpriteRenderer>().sprite.name;

                        if (iconName.Substring(iconName.Length - 2, 2) != symKey)
                            continue;

                        var cell = LightHotSymbol(reel.Cells[i], reel.GetIndexByCell(reel.Cells[i]));
                        HotSymbolSum(cell, hotSymbolsManager.MachineHotSymbolIconBonusById(_currentMachineId).Bonus);
                    }
                }
            }


            if (mhs != null && mhs.NewSymbol != null)
            {
                foreach (var newSymKey in mhs.NewSymbol.Keys)
                {
                    if (changedSyms.Contains(newSymKey) && _activeHotSymbols.Contains(newSymKey) == false)
                    {
                        _activeHotSymbols.Add(newSymKey);
                    }
                }
            }
        }

        /// <summary>
        /// Reuses a marker already under the cell, matched by the tag of HotSymbols[0], or takes
        /// the next pooled one. It is parented to the cell and placed at local (0, 0, -210). The
        /// first time a cell is lit in a spin, it also gets its win object and a win light without
        /// a frame color, which raises _lightIndex.
        /// </summary>
        private Transform LightHotSymbol(Transform cell, int cellIndex)
        {
            Transform hotSymbol = null;
            foreach (Transform t in cell)
            {
                if (t.tag == HotSymbols[0].tag)
                {
                    hotSymbol = t;
                    break;
                }
            }

            if (hotSymbol == null)
            {
                hotSymbol = GetPrefab(HotSymbols, _hotSymbolsIndex);
                _hotSymbolsIndex++;
            }

            hotSymbol.position = cell.position;

            hotSymbol.parent = cell;
            hotSymbol.gameObject.SetActive(true);
            hotSymbol.localPosition = Vector3.back * 210;
            if (HotIcons.Contains(cell) == false)
            {
                HotIcons.Add(cell);
                ChangeWinSprites(cellIndex);
                PlayOneWinAnim(cellIndex, null, GetPrefab(WinLights, _lightIndex).gameObject);
                _lightIndex++;
            }

            return hotSymbol;
        }

        /// <summary>
        /// Shows the marker's BonusSum child with the amount in short money format when a bonus is
        /// given, and hides it otherwise. The marker must have that child.
        /// </summary>
        private void HotSymbolSum(Transform hotSymbol, long? bonusSum = null)
        {
            Transform sum = hotSymbol.Find("BonusSum");
            if (bonusSum.HasValue)
            {
                sum.gameObject.SetActive(true);
                sum.GetComponent<BRIRENEX.Common.Fonts.BitmapFont.BitMapLabel>().text = Singleton<StringFormatter>.Default.FormatShortMoney(bonusSum.Value, true);
            }
            else
            {
                sum.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Does two jobs for a spinning reel: the tease check and, once its stop time is reached,
        /// applying the result.
        /// </summary>
        private void HandleSpinningReelState(int reelCounter)
        {
            // A tease applies to reels 2-4 when exactly two free-spin or two bonus symbols have
            // landed so far. It starts once the reel to the left is in StopSpinning and no pause
            // is running. It also needs _delayPos to allow it: any reel before the first tease,
            // afterwards only the reel after the last one.
            if (reelCounter >= 2 && reelCounter < 5)
            {
                if (_freeCounter == 2 || _bonusCounter == 2)
                {
                    if (StopNow == false)
                    {
                        if (_delayPos == 0 || _delayPos == reelCounter)
                        {
                            if (Reels[reelCounter - 1].CurrentState == SlotStates.StopSpinning && _delayTimer < 0)
                            {
                                AlmostWin.SetActive(true);
                                Vector3 pos = new Vector3(Reels[reelCounter].transform.position.x, 30, -1);
                                AlmostWin.transform.position = pos;
                                _delayTimer = 0;
                                _delayPos = reelCounter;
                                if (_isTeaseActive == false)
                                {
                                    _isTeaseActive = true;
                                    Publish(new GeneralPlaySoundPayload("tease_wheel"));
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Any other count, three included, cancels a pause and hides the highlight.
                    _delayTimer = -1;
                    AlmostWin.SetActive(false);
                }
            }

            bool isStartStopReel = IsStartStopReel(reelCounter);

            // FinalTex slot k takes the symbol of the cell k places from the end of Cells, found
            // in the result through GetIndexByCell. Landed S2 and S3 symbols are counted and flag
            // the reel for its sounds before it switches to StopSpinning.
            if (isStartStopReel)
            {
                for (int cellCounter = 0; cellCounter < Reels[reelCounter].SeemsCellsNumber; cellCounter++)
                {
                    int index = Reels[reelCounter].GetIndexByCell(Reels[reelCounter].Cells[Reels[reelCounter].Cells.Count - 1 - cellCounter]);
                    Reels[reelCounter].FinalTex[cellCounter] = IconsSprites[(int)System.Enum.Parse(typeof(IconsNames), SpinResultSymbols[index])];

                    switch (SpinResultSymbols[index])
                    {
                        case FreeSpinSymbolName:
                            _freeCounter++;
                            Reels[reelCounter].HaveFreeSpin = true;
                            break;
                        case BonusSymbolName:
                            _bonusCounter++;
                            Reels[reelCounter].IsPlayBonusSound = true;
                            break;
                    }
                }
                Reels[reelCounter].FinalCells.Clear();
                Reels[reelCounter].CurrentState = SlotStates.StopSpinning;
            }
        }

        /// <summary>
        /// A reel may stop once a result exists and the timer passes EndTimeBetweenReels*reel +
        /// StartTime + TimeOut. With StartTime 1, TimeOut 2 and EndTimeBetweenReels 0.3, reel 0
        /// stops at 3.0 s and reel 4 at 4.2 s.
        /// </summary>
        protected virtual bool IsStartStopReel(int reelCounter)
        {
            return SpinResultSymbols != null && _spinTimer >= EndTimeBetweenReels * reelCounter + StartTime + TimeOut;
        }

        /// <summary>
        /// Reel r starts spinning at StartTimeBetweenReels*r + StartTime. With values 0.1 and 0.5,
        /// reel 3 starts spinning at 0.8 s.
        /// </summary>
        protected virtual void HandleStartSpinningReelState(int reelCounter)
        {
            if (_spinTimer >= StartTimeBetweenReels*reelCounter + StartTime)
            {
                
                Reels[reelCounter].CurrentState = SlotStates.Spinning;
            }
        }

        /// <summary>
        /// Reel r leaves NeedSpin at StartTimeBetweenReels*r, so reel 0 leaves it on the first
        /// frame.
        /// </summary>
        private void HandleNeedSpinReelState(int reelCounter)
        {
            if (_spinTimer < StartTimeBetweenReels * reelCounter)
                return;

            Reels[reelCounter].CurrentState = SlotStates.StartSpinning;
        }

        /// <summary>
        /// Resets the per-spin pool indices and the win display, then puts every reel in NeedSpin.
        /// If a spin is already running, DoSpin stays set and the current result is kept. Otherwise
        /// the result is cleared, so the reels keep spinning until a new one arrives.
        /// </summary>
        public virtual void StartSpin(StartSpinningSlotPayload startSpinData)
        {
            _wildCounter = 0;
            _lightIndex = 0;
            _hotSymbolsIndex = 0;
            // StopAnim also sets _spinTimer to 0, so all reel timings restart from this call.
            StopAnim();
            StopNow = false;
            Lines.localPosition = _originalLinesPosition;
            if (!DoSpin)
            {
                SpinResultSymbols = null;
                DoSpin = true;
            }

            foreach (SlotReelBase reel in Reels)
            {
                reel.CurrentState = SlotStates.NeedSpin;
            }

            // Hot markers go back under their pool parent before HotIcons is emptied.
            StopHotSymbols();
            HotIcons.Clear();

            foreach (Transform lastLine in _lastWinLine)
            {
                lastLine.localPosition = new Vector3(lastLine.localPosition.x, lastLine.localPosition.y, 0);
                lastLine.GetComponent<Renderer>().material = _normalMaterial;
            }


        }

        /// <summary>
        /// Moves every active marker back under the WinLights parent, undoing the parenting to a
        /// cell done by LightHotSymbol, and hides it.
        /// </summary>
        protected void StopHotSymbols()
        {
            foreach (Transform hotSymbol in HotSymbols)
            {
                if (hotSymbol.gameObject.activeInHierarchy)
                {
                    hotSymbol.parent = WinLights[0].parent;
                    hotSymbol.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Clears per-spin win display state: the timer and symbol counters, the dimmer and tease
        /// highlight, and the special overlays. It also clears the win objects (frames back to
        /// white), the win lights and the forward offset of the last win cells, then resets
        /// WinningsComponent.
        /// </summary>
        public void StopAnim()
        {
            _spinTimer = 0;
            _freeCounter = 0;
            _bonusCounter = 0;

            CellDarker.SetActive(false);
            AlmostWin.SetActive(false);

            foreach (var obj in _specialObjects)
            {
                obj.gameObject.SetActive(false);
            }

            _specialObjects.Clear();

            foreach (int oneWinObj in _winObj.Keys)
            {
                _winObj[oneWinObj].gameObject.SetActive(false);
                FrameColor(_winObj[oneWinObj].transform, Color.white);
            }

            _winObj.Clear();
            foreach (Transform oneWin in WinLights)
            {
                oneWin.gameObject.SetActive(false);
            }
            
            foreach (var winLine in _lastWinLine)
            {
                winLine.localPosition = new Vector3(winLine.localPosition.x, winLine.localPosition.y, 0);
            }
            
            _lastWinLine.Clear();
            WinningsComponent.ResetComponent();
        }

        /// <summary>
        /// Accepts the server result. A valid result is stored, overlays are placed for free-spin
        /// and bonus symbols, and each winning line's cells get their win objects. An erroneous
        /// result clears SpinResultSymbols, so no reel reaches its stop.
        /// </summary>
        protected virtual void OnStartStoppingEvent(StartStoppingSlotPayload startStoppingSlotPayload)
        {
            if (startStoppingSlotPayload.SpinResultObj.IsErroneous() == false)
            {
                SpinResultObj = startStoppingSlotPayload.SpinResultObj;
                SpinResultSymbols = SpinResultObj.ListSymbols.CreateList();

                Line[] lines = SpinResultObj.Lines;
                if (SpinResultObj.HasFreeSpins())
                {
                    UpdateWinSymbols(FreeSpinsSymbols.ToArray(), FreeSpinSymbolName);
                }

                if (SpinResultObj.BonusLevelAmount > 0)
                {
                    UpdateWinSymbols(BonusSymbols, BonusSymbolName);
                }

                LogSpinResult(startStoppingSlotPayload);
                if (SpinResultObj.Lines == null || SpinResultObj.Lines.Length < 1)
                    return;

                for (int lInd = 0; lInd < lines.Length; lInd++)
                {
                    var spinResult = SpinResultObj.Lines[lInd];
                    if (lines[0] == null)
                        continue;
                    // The line's cell indices come from the graphic config by LineNumber. Only the
                    // first Streak of them win; with a streak of 3, the first three are used.
                    // Cells shared with an earlier line are skipped because they are already in
                    // _winObj.
                    int[] lineInd = _graphicParams.Lines.LineByIndex[spinResult.LineNumber].Indices;

                    for (int k = 0; k < lines[lInd].Streak; k++)
                    {
                        if (_winObj.ContainsKey(lineInd[k]))
                            continue;
                        ChangeWinSprites(lineInd[k]);
                    }
                }
            }
            else
            {
                SpinResultSymbols = null;
            }
        }


        /// <summary>
        /// Prepares the win object for a cell and records it in _winObj; SpinResultSymbols must be
        /// set. S1, S2 and S3 get a pooled wild overlay at the symbol's position, shifted by the
        /// half extents, x minus and y plus, in local space. Other symbols have their Symbols entry
        /// switched to the win sprite.
        /// </summary>
        protected void ChangeWinSprites(int cellIndex)
        {
            Transform obj = Symbols[cellIndex];
            string symStr = SpinResultSymbols[cellIndex];

            if (symStr == IconsNames.S1.ToString() || symStr == IconsNames.S2.ToString() || symStr == IconsNames.S3.ToString())
            {
                if (!_winObj.Keys.Contains(cellIndex))
                {
                    Vector3 objPos = obj.position;
                    obj = GetPrefab(WildSymbols, _wildCounter);
                    _wildCounter++;
                    obj.position = objPos;
                    obj.transform.localPosition = new Vector3(obj.transform.localPosition.x - _cellBounds.x,
                        obj.transform.localPosition.y + _cellBounds.y,
                        obj.transform.localPosition.z);
                }
                else
                {
                    obj = _winObj[cellIndex].transform;
                }
            }
            else
            {
                obj.GetComponent<SpriteRenderer>().sprite = SymbolsSprites[(int)System.Enum.Parse(typeof(IconsNames), symStr)];
            }

            if (obj != null)
            {
                Transform frame = obj.Find("Frame");
                int index = 0;
                // The frame follows the first letter of the symbol: Frame with sprite 0 for H,
                // Frame with sprite 1 for L, FrameS with sprite 2 for S. Any other letter keeps
                // Frame and sprite 0.
                switch (symStr[0])
                {
                    case 'H':
                        index = 0;
                        break;
                    case 'L':
                        index = 1;
                        break;
                    case 'S':
                        frame = obj.transform.Find("FrameS");
                        index = 2;
                        break;
                }
                frame.GetComponent<SpriteRenderer>().sprite = FramesSprites[index];
                if (!_winObj.Keys.Contains(cellIndex))
                {
                    _winObj.Add(cellIndex, obj.gameObject);
                }
            }
        }

        /// <summary>
        /// Places one overlay from the array for each result position that holds the given symbol.
        /// </summary>
        private void UpdateWinSymbols(Transform[] symbols, string symbolName)
        {
            for (int i = 0; i < SpinResultSymbols.Count; i++)
            {
                if (SpinResultSymbols[i] == symbolName)
                {
                    UpdateWinSymbol(symbols, i);
                }
            }
        }

        /// <summary>
        /// Takes the array slot equal to the number of overlays already placed this spin. That
        /// count is shared by free-spin and bonus calls and reset by StopAnim.
        /// </summary>
        protected void UpdateWinSymbol(Transform[] symbols, int lineIndex)
        {
            Transform obj = symbols[_specialObjects.Count];
            SlotReelBase reel = GetReelByIndex(lineIndex);

            // Row r = lineIndex % SeemsCellsNumber gives (r - 1) * 2h - h for half height h. With
            // h = 50, rows 0, 1 and 2 land at reel y + 150, + 50 and - 50. The overlay sits half a
            // cell left of the reel and stays hidden until the reels stop.
            float cellHeight = (lineIndex % reel.SeemsCellsNumber - 1) * (_cellBounds.y * 2) - _cellBounds.y;
            float y;
            y = reel.transform.position.y - cellHeight;
            obj.position = new Vector3(reel.transform.position.x - _cellBounds.x, y, -6.5f);
            _specialObjects.Add(obj.gameObject);
            obj.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows one winning line, with frames taking the line's configured color.
        /// </summary>
        protected virtual void WinAnimation(AnimateIconsSlotPayload winIcons)
        {
            LineColorType lct = _graphicParams.Lines.LineByIndex[winIcons.LineNumber].LineColorType;
            Color frameColor = _graphicParams.LineColors.LineColorByType[lct].Color;

            if (_freeCounter < 3 && _bonusCounter < 3)
                CellDarker.SetActive(true);


            // The comparison is by array reference, so the same array sent again is ignored, while
            // a new array with equal contents is not.
            if (_lastWinIcons != null && _lastWinIcons == winIcons.IconIndicesToAnimate)
            {
                return;
            }

            // Lights not held by hot symbols get culling mask 2, which covers only layer 1, before
            // some of them are reused below.
            for (int i = _lightIndex; i < WinLights.Count; i++)
            {
                var lc = WinLights[i].transform.GetChild(0).GetComponent<Light>();
                lc.cullingMask = 2;
            }

            foreach (Transform lastLine in _lastWinLine)
            {
                lastLine.localPosition = new Vector3(lastLine.localPosition.x, lastLine.localPosition.y, 0);
                lastLine.GetComponent<Renderer>().material = _normalMaterial;
            }

            _lastWinLine.Clear();

            // Lights for the line are taken from the pool after the ones held by hot symbols.
            var lightIndex = _lightIndex;
            foreach (var oneWinObj in _winObj.Keys)
            {
                bool l = winIcons.IconIndicesToAnimate.Any(t => oneWinObj == t);
                if (l)
                {
                    PlayOneWinAnim(oneWinObj, frameColor, GetPrefab(WinLights, lightIndex).gameObject);
                    lightIndex++;
                }
                else
                {
                    // Cells off this line lose their color and are hidden, except cells lit as hot
                    // symbols, which stay visible.
                    FrameColor(_winObj[oneWinObj].transform, Color.white);
                    if (!HotIcons.Contains(GetReelByIndex(oneWinObj).GetCellByIndex(oneWinObj)))
                    {
                        _winObj[oneWinObj].SetActive(false);
                    }
                }
            }
            _lastWinIcons = winIcons.IconIndicesToAnimate;
        }

        /// <summary>
        /// Shows a cell as winning: an optional frame color, an activated win object, and for non-S
        /// symbols a light moved over the cell, keeping its own z, that lights only the cell's
        /// layer. The cell is then stopped on its reel, moved to z -6 and given WinMaterial.
        /// </summary>
        private void PlayOneWinAnim(int winCellCounter, Color? frameColor, GameObject lightObject)
        {
            if (frameColor.HasValue)
                FrameColor(_winObj[winCellCounter].transform, frameColor.Value);

            if (_winObj[winCellCounter].activeInHierarchy == false)
                _winObj[winCellCounter].SetActive(true);

            SlotReelBase reel = GetReelByIndex(winCellCounter);
            Transform cell = reel.GetCellByIndex(winCellCounter);

            if (SpinResultSymbols[winCellCounter][0] != 'S')
            {
                lightObject.transform.position = new Vector3(cell.position.x, cell.position.y, lightObject.transform.position.z);
                lightObject.SetActive(true);
                var lc = lightObject.transform.GetChild(0).GetComponent<Light>();
                lc.cullingMask = 1 << cell.gameObject.layer;
            }

            reel.StopCell(cell);
            cell.localPosition = new Vector3(cell.localPosition.x, cell.localPosition.y, -6);

            cell.GetComponent<Renderer>().material = WinMaterial;
            // Hot icon cells are not tracked here, so WinAnimation does not reset their position
            // or material.
            if (!HotIcons.Contains(cell))
            {
                _lastWinLine.Add(cell);
            }
        }

        private void FrameColor(Transform obj, Color frameColor)
        {
            // Uses the Frame child, or FrameS for S symbols; one of the two must exist.
            Transform frame = obj.Find("Frame") ?? obj.Find("FrameS");
            frame.GetComponent<Renderer>().material.color = frameColor;
        }

        /// <summary>
        /// Returns the entry at counter if there is one. Otherwise it clones the first entry under
        /// the same parent and scale, appends the clone and returns it. Callers raise counters by
        /// one, so with 3 entries, counter 3 adds the fourth. The list must not be empty.
        /// </summary>
        public Transform GetPrefab(List<Transform> transformList, int counter)
        {
            if (counter < transformList.Count)
                return transformList[counter];
            GameObject prefab = Instantiate(transformList[0].gameObject) as GameObject;
            if (prefab == null)
            {
                throw new System.ArgumentNullException("transformList");
            }

            Transform t = prefab.transform;
            t.parent = transformList[0].parent;
            t.localScale = transformList[0].localScale;
            transformList.Add(t);

            return t;
        }

        private void OnDisableWinAnimation(DisableWinCyclingSlotPayload disableWinCyclingSlotPayload)
        {
            StopAnim();
        }

        /// <summary>
        /// Stops each reel's animation without changing reel states or DoSpin.
        /// </summary>
        public void StopImmediately()
        {
            foreach (SlotReelBase reel in Reels)
            {
                reel.StopAnim(true);
            }
        }

        private void LogSpinResult(StartStoppingSlotPayload eventResults)
        {
        }

        /// <summary>
        /// Looks for a sprite named "Icon" followed by the given name. Without a match it returns
        /// the first non-null sprite, or null if there is none.
        /// </summary>
        public Sprite IconsSpritesByName(string iconName)
        {
            foreach (Sprite sprite in IconsSprites)
            {
                if (sprite != null && sprite.name == "Icon" + iconName)
                {
                    return sprite;
                }
            }

            Sprite finalSpr = null;
            foreach (Sprite sprite in IconsSprites)
            {
                if (sprite == null)
                    continue;

                finalSpr = sprite;
                break;
            }

            return finalSpr;
        }

        /// <summary>
        /// Maps a flat cell index to its reel by subtracting each reel's visible count until the
        /// remainder is smaller. With 3 visible cells per reel, index 7 becomes 4, then 1, giving
        /// reel 2. The index must be below the total number of visible cells.
        /// </summary>
        private SlotReelBase GetReelByIndex(int index)
        {
            int counter = 0;
            foreach (SlotReelBase reel in Reels)
            {
                if (index - reel.SeemsCellsNumber < 0)
                {
                    break;
                }
                index -= reel.SeemsCellsNumber;
                counter++;
            }
            return Reels[counter];
        }

        /// <summary>
        /// Tells listeners that the post-spin win animation finished and whether it was a big win.
        /// </summary>
        protected virtual void OnSpinAnimationEnded(bool isBigWin)
        {
            Publish(new SpinStopAnimationEndedPayload(isBigWin));
        }
    }
}
