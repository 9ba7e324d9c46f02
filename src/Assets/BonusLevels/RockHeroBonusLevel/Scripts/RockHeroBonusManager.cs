/*
 * Runs the rock hero bonus round in two phases. First a guitar selection dialog is shown. Picking
 * a guitar disables every guitar button, waits, shrinks the dialog, then activates the instruments
 * and shows the rockhead holding that guitar. Each accepted instrument click goes to the smasher
 * controller with the next WinningsList entry, and once the list is used up the next click is the
 * loss. When a hit finishes, the smasher calls back through IRockHeroBonusManagerInterface to
 * update the score panel or end the level.
 */
using BRIRENEX.Common.Core;
using System.Collections.Generic;
using UnityEngine;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Extensions;


namespace cyreno.SlotsClub.Assets.BonusLevels.RockHeroBonusLevel.Scripts
{
    public class RockHeroBonusManager : BonusLevelManager, IRockHeroBonusManagerInterface
    {
        private const float SoundDelay = 0.8f;
        private const float DialogCloseAnimationTime = 0.5f;

        
        /// <summary>
        /// Number of winning hits, equal to WinningsList.Count.
        /// </summary>
        private int _maxStepsCount;
        private int _currentStep;
        private int _guitarNumber;

        [SerializeField] private List<SelectedMusicalInstrumentMetadataProvider> _musicalInstrumentsOnScene;

        [SerializeField] private GameObject _guitarSelectionDialogSurface;
        [SerializeField] private List<SelectedGuitarMetadataProvider> _guitarMetadataProviderList;

        [SerializeField] private RockHeadSmasherController _rockheadSmasherController;
        /// <summary>
        /// Set on the losing hit so that later clicks are ignored even after the smasher allows
        /// hitting again.
        /// </summary>
        private bool _bonusLevelEnded;
        private int _averageWinAmount;

      
        /// <summary>
        /// Public so the smasher controller can reach it through the interface; it only forwards to
        /// the base class.
        /// </summary>
        public void UpdateScorePanel(int amount)
        {
            base.UpdateScorePanel(amount);
        }

        public override void Initialize()
        {
            // Set before base.Initialize, which copies it into the end label.
            BonusEndMsg = "YOU ROCK!!!";
            base.Initialize();
            InitBonusLevel();
        }

        protected override void Start()
        {
            base.Start();
            PlayBonusLevelBackgroundSound();
        }

        private void PlayBonusLevelBackgroundSound()
        {
            this.Publish(new SlotBonusPlaySoundPayload("background", true, true, true));
        }

        private void InitBonusLevel()
        {
            SetBonusStepParameters();
            HideAllUnnecessaryObjects();
            InitGuitarSelectionDialog();
            // Must come before SetCanHitNextInstrument, which calls back into the interface at
            // once. With no hit yet, it reports a win amount of 0.
            _rockheadSmasherController.SetBonusLevelManagerInterface(this);
            _rockheadSmasherController.SetCanHitNextInstrument();
        }

        void SetBonusStepParameters()
        {
            _maxStepsCount = WinningsList.Count;
            _currentStep = 0;
        }

        private void HideAllUnnecessaryObjects()
        {
            // The rockhead stays inactive until a guitar is chosen; InitAndShowRockhead
            // reactivates it.
            _rockheadSmasherController.HideFromScene();
            foreach (var musicalInstrument in _musicalInstrumentsOnScene)
            {
                musicalInstrument.gameObject.SetActive(false);
            }
        }

        private void InitGuitarSelectionDialog()
        {
            _guitarSelectionDialogSurface.SetActive(true);

            foreach (var guitarMetadata in _guitarMetadataProviderList)
            {
                var command = guitarMetadata.gameObject.CreateRockHeroGuitarButtonCommand<SelectedGuitarMetadataProvider>
                    (OnChooseGuitarDialogGuitarSelected, Color.white);
                command.CommandParameter = guitarMetadata;
                command.IsEnabled = true;
            }
        }

        private void InitMusicalStuffWithCommands()
        {

            foreach (var musicalInstrument in _musicalInstrumentsOnScene)
            {
                // Activating an instrument clears its Broken flag through OnEnable in
                // SelectedMusicalInstrumentMetadataProvider.
                musicalInstrument.gameObject.SetActive(true);
                var command = musicalInstrument.gameObject
                    .CreateCommand<SelectedMusicalInstrumentMetadataProvider>(OnMusicalInstrumentForHittingSelected);
                command.CommandParameter = musicalInstrument;
            }
        }

        private void OnChooseGuitarDialogGuitarSelected(SelectedGuitarMetadataProvider selectedGuitarMetadata)
        {
            if (!selectedGuitarMetadata.IsClickable)
            {
                return;
            }
            
            // The cast requires the guitar's DelegateCommand component to be a
            // RockHeroGuitarButtonCommand, as created in InitGuitarSelectionDialog; any other type
            // throws here.
            var currentGuitarCommand = (RockHeroGuitarButtonCommand) selectedGuitarMetadata.gameObject.GetComponent<DelegateCommand>();
            
            // SetBaseColor only stores the colour, and a disabled command no longer recolours on
            // input, so TurnWhite below is what whitens the sprite.
            currentGuitarCommand.SetBaseColor(Color.white);
            currentGuitarCommand.IsEnabled = false;
            
            selectedGuitarMetadata.TurnWhite();
            
            this.Publish(new SlotBonusPlaySoundPayload("bonus_choose_guitar"));
            _guitarNumber = selectedGuitarMetadata.GuitarNumber;

            // The selected guitar is still marked clickable here, so this loop disables it as
            // well; after the first choice no guitar takes clicks.
            foreach (var guitarMetadata in _guitarMetadataProviderList)
            {
                if (!guitarMetadata.IsClickable)
                {
                    continue;
                }

                guitarMetadata.IsClickable = false;
                var guitarButtonCommand = (RockHeroGuitarButtonCommand)  guitarMetadata.gameObject.GetComponent<DelegateCommand>();
                guitarButtonCommand.IsEnabled = false;
            }
           
            // One second after the pick, the dialog scales to zero over DialogCloseAnimationTime,
            // and then DisableDialog sets up the playing field. Both are called by name through
            // Invoke, so renaming them breaks the chain.
            Invoke("DialogCloseAnimation", 1f);
        }

        private void DialogCloseAnimation()
        {
            UnityAnimationHelper.CreateAnimHelper()
                .BeginAnimationPipeline(_guitarSelectionDialogSurface, WrapMode.Once)
                .AddScaleAnimation(new Vector3(0, 0, 0), DialogCloseAnimationTime, 0, 0)
                .EndAnimationPipeline().PlayAnim();

            Invoke("DisableDialog", DialogCloseAnimationTime);
        }

        private void DisableDialog()
        {
            InitMusicalStuffWithCommands();
            HideSelectHitterGuitarDialog();
            ConfigureBonusLevelScene(_guitarNumber);
           
        }
        
        /// <summary>
        /// A click is ignored if the instrument is already broken, the level has ended, or a hit is
        /// still running. HitMusicalInstrument clears CanHitNextInstrument until the smasher
        /// reopens it.
        /// </summary>
        private void OnMusicalInstrumentForHittingSelected(SelectedMusicalInstrumentMetadataProvider selectedInstrument)
        {
            if (selectedInstrument.Broken)
            {
                return;
            }

            if (_bonusLevelEnded)
            {
                return;
            }

            if (!_rockheadSmasherController.CanHitNextInstrument)
            {
                return;
            }

            // Example with WinningsList [100, 250]: the first two accepted clicks hit with 100 and
            // 250, and the third accepted click is the losing hit with amount 0.
            if (_currentStep < _maxStepsCount)
            {
                // Published SoundDelay seconds later through a by-name Invoke, so
                // PlayRandomWinSound must keep its name.
                Invoke("PlayRandomWinSound", SoundDelay);

                var winValue = WinningsList[_currentStep];
                _rockheadSmasherController.HitMusicalInstrument(selectedInstrument.gameObject, false, winValue);
                selectedInstrument.MarkAsBroken();
                _currentStep++;
            }
            else
            {
                _rockheadSmasherController.HitMusicalInstrument(selectedInstrument.gameObject, true, 0);
                selectedInstrument.MarkAsBroken();
                _bonusLevelEnded = true;
                Invoke("PlayLoseSound", SoundDelay);
            }
            
        }

        /// <summary>
        /// Puts a random value from the base class's GetRandomRemaining on every instrument that
        /// was not hit.
        /// </summary>
        private void ShowRemainingFakes()
        {
            foreach (var instrumentMetadata in _musicalInstrumentsOnScene)
            {
                if (instrumentMetadata.Broken)
                {
                    continue;
                }
                var fakeWinValue = GetRandomRemaining();
                _rockheadSmasherController.ShowFakeWinOnInstrument(instrumentMetadata.gameObject, fakeWinValue);
            }
        }
        
        private void PlayRandomWinSound()
        {
            const int amountOfWinSounds = 3;
            // Random.Range with ints excludes the upper bound, giving 0, 1 or 2 for the three
            // cases.
            var randomSoundKeyNumber = Random.Range(0, amountOfWinSounds);
            
            switch (randomSoundKeyNumber)
            {
                case 0:
                    this.Publish(new SlotBonusPlaySoundPayload("bonus_win1"));
                    break;

                case 1:
                    this.Publish(new SlotBonusPlaySoundPayload("bonus_win2"));
                    break;

                case 2:
                    this.Publish(new SlotBonusPlaySoundPayload("bonus_win3"));
                    break;
            }
            
        }
        
        private void PlayLoseSound()
        {
            this.Publish(new SlotBonusPlaySoundPayload("bonus_lose"));
        }
        
        private void HideSelectHitterGuitarDialog()
        {
            _guitarSelectionDialogSurface.SetActive(false);
        }

        private void ConfigureBonusLevelScene(int selectedGuitarNumber)
        {
            _rockheadSmasherController.InitAndShowRockhead(selectedGuitarNumber);
        }

        /// <summary>
        /// Runs when the smasher's SetCanHitNextInstrument sees the lost flag; the fakes are
        /// revealed before the end message is scheduled.
        /// </summary>
        public void NotifyLevelEnd()
        {
            ShowRemainingFakes();
            Invoke("ShowEndMsg", BonusEndMsgTime);
        }
    }
}
