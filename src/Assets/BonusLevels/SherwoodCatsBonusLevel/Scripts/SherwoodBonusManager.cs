/*
 * Runs a four-location bonus round where the player picks one item per location, going from bows
 * to carriage to target and ending at the tower. InitGame fixes the number of winning picks and
 * fills a pool of win values that the picks consume. CheckLogic handles the first three locations
 * and LastElementLogic the tower. Each pick reveals the other items as missed or decoy states,
 * places marker objects and locks the collection. A win starts ShowNext to change location, while
 * a loss or the tower pick starts EndBonus, which fades the scene and shows the end screen.
 */
using System.Collections;
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.Configuration;
using SoundPayloads = cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.SherwoodCatsBonusLevel.Scripts
{
    public class SherwoodBonusManager : BonusLevelManager
    {
        public GameObject MoneyBag;
        public GameObject WinAll;
        public GameObject Merion;
        public GameObject FakeMerion;
        public GameObject Sheriff;
        public GameObject FakeSheriff;
        public GameObject FakeSheriff2;
        public GameObject Arrow;
        public GameObject WinScreen;
        public GameObject LoseScreen;
        public MeshRenderer Fader;

        public SherwoodItemCollection BowsCollection;
        public SherwoodItemCollection TargetCollection;
        public SherwoodItemCollection CarriageCollection;
        public SherwoodItemCollection TowerCollection;

        /// <summary>
        /// Kept in step with _currentCollection: Start and ShowNext set both together, and the type
        /// chooses the pick sound and the next location.
        /// </summary>
        private CollectionType _currentCollectionType;

        /// <summary>
        /// Items per location; a big-win pick uses _itemsPerRow - 1 pool values, one for each of
        /// the other items.
        /// </summary>
        private int _itemsPerRow = 3;
        /// <summary>
        /// Winning picks this round; a pick made once _mCurStepNum reaches it loses. With 2, the
        /// bow and carriage picks win and the target pick loses; reaching a tower win needs at
        /// least 4.
        /// </summary>
        private int _mGameStepsNum;
        private int _mCurStepNum;
        /// <summary>
        /// Pool of win values: ordinary picks take from the end and big-win picks from the front.
        /// </summary>
        private List<int> _wins;
        private List<int> _bigWins;
        /// <summary>
        /// Step indexes on which the pick becomes a big win.
        /// </summary>
        private List<int> _bigClicks;

        private enum CollectionType
        {
            BowsCollection,
            TargetCollection,
            CarriageCollection,
            TowerCollection
        }

        private SherwoodItemCollection _currentCollection;

        public override void Initialize()
        {
            base.Initialize();
            InitGame();
        }

        protected override void Start()
        {
            base.Start();

            _currentCollectionType = CollectionType.BowsCollection;
            _currentCollection = BowsCollection;
            this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("background", true, true, true));
        }


        private void InitGame()
        {
            // Looks up the current machine's bonus settings, last bet and total bonus win; the
            // step count is drawn from the bonus round's ClicksFactor.
            var configurationManager = IocManager.Resolve<IConfigurationManager>();
            var gameManager = this.Resolve<IGameManager>();
            var machine = configurationManager.ConfigurationData.AppGameParameters.SlotMachinesData
                .SlotMachineByServerId(gameManager.CurrentMachineId);
            var bonus = machine.SlotBonusRoundsById[1];
            var multiplier = gameManager.LastBet;
            var totalBonusWin = gameManager.TotalBonusLevelWin;
            var totalBonusMusk = totalBonusWin / multiplier;
            _mGameStepsNum = Randomizer.GetClicksCount(bonus.ClicksFactor);
            Randomizer.SetupDebug(Debug.LogWarning);

            _bigWins = Randomizer.GetBigWinnings(totalBonusMusk, _mGameStepsNum, 2, 0.5f, 0.6f);
            this.DebugList(_bigWins, "_bigWins");
            _bigClicks = Randomizer.GetBigWinClicks(_mGameStepsNum, _bigWins);
            this.DebugList(_bigClicks, "_bigClicks");

            //prepare common winnings
            var wins = _mGameStepsNum;
            // Sizes the pool: each ordinary pick uses one value and each big pick uses
            // _itemsPerRow - 1, so the total is steps plus big clicks times (_itemsPerRow - 2).
            // Example: 3 steps with one big click gives 3 + 2 - 1 = 4 values, two for the ordinary
            // picks and two for the big one.
            for (var i = 0; i < _bigClicks.Count; i++)
            {
                wins += _itemsPerRow - 1;
            }

            wins -= _bigClicks.Count;

            _wins = Randomizer.GetWinnings(totalBonusMusk, wins);
            _mCurStepNum = 0;
            this.DebugList(_wins, "_wins");
        }

        public void CheckLogic(SherwoodItemManager sender)
        {
            // Repeated trigger calls after a pick are ignored because DisableCollection at the end
            // of this method clears IsClickable on every item.
            if (sender.IsClickable)
            {
                var isWin = false;
                // Tested before _mCurStepNum is incremented, so step indexes 0 to _mGameStepsNum -
                // 1 win.
                if (_mCurStepNum < _mGameStepsNum)
                {
                    isWin = true;
                    if (_bigClicks.IndexOf(_mCurStepNum) != -1)
                    {
                        // Takes the first _itemsPerRow - 1 pool values; the collection sums them
                        // into the clicked item's WinAll value and shows each one on another item
                        // as FakeWin.
                        var bigWins = DistributeBigWin(_itemsPerRow - 1);

                        this.DebugList(bigWins, "bigWins");

                        _currentCollection.DistributeBigWin(bigWins, sender);
                        _currentCollection.UpdateCollectionStates();
                        this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_win_all"));
                    }
                    else
                    {
                        // An ordinary win takes the last pool value and removes it.
                        sender.WinValue = _wins[_wins.Count - 1];
                        sender.SherwoodItemState = SherwoodItemManager.ItemState.Win;
                        sender.UpdateState();
                        _wins.RemoveAt(_wins.Count - 1);
                        this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_win"));
                    }

                    _mCurStepNum++;
                    // After a big click, sender.WinValue already holds the sum set by the
                    // collection's DistributeBigWin.
                    UpdateScorePanel(sender.WinValue);
                    this.DebugList(_wins, "_wins");

                    // The location changes only after a win, and only after ShowNext's
                    // three-second wait.
                    StartCoroutine(ShowNext());
                }
                else
                {
                    sender.SherwoodItemState = SherwoodItemManager.ItemState.Lose;
                    sender.UpdateState();
                    this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_lose"));

                    StartCoroutine(EndBonus(false));
                }


                // There is no tower case here, because tower picks are routed to LastElementLogic.
                switch (_currentCollectionType)
                {
                    case CollectionType.BowsCollection:
                        this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("chose_bow"));
                        break;
                    case CollectionType.TargetCollection:
                        this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("shot_target"));
                        ShowArrow(sender.transform);
                        break;
                    case CollectionType.CarriageCollection:
                        if (isWin)
                        {
                            this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("carriage_gold"));
                            ShowMoneyBag(sender.transform);
                        }
                        else
                        {
                            this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("carriage_no_gold"));
                        }

                        break;
                }

                // Called with true on both win and loss. After a big click no item is left
                // Default, so this changes nothing there.
                ShowRemaining(true);
                // Runs after ShowRemaining so the decoy states set there also get their markers.
                ShowUniqueObject();
                _currentCollection.DisableCollection(true);
            }
        }

        /// <summary>
        /// Handles TowerCollection
        /// </summary>
        /// <param name="sender"></param>
        public void LastElementLogic(SherwoodItemManager sender)
        {
            if (sender.IsClickable)
            {
                // because there is a lot of calls due to Trigger implementation
                sender.IsClickable = false;

                // The tower pick wins only if a step remains; unlike the earlier locations, it
                // neither increments _mCurStepNum nor updates the score panel.
                if (_mCurStepNum < _mGameStepsNum)
                {
                    sender.SherwoodItemState = SherwoodItemManager.ItemState.LastWin;
                    sender.UpdateState();

                    StartCoroutine(EndBonus(true));
                    // On a tower win every other tower is shown as FakeLose.
                    ShowRemainingLast(false);
                    this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("tower_win"));

                }
                else
                {
                    sender.SherwoodItemState = SherwoodItemManager.ItemState.Lose;
                    sender.UpdateState();
                    this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_lose"));

                    StartCoroutine(EndBonus(false));
                    // On a tower loss, when two towers remain, one shows FakeLastWin and the other
                    // FakeLose.
                    ShowRemainingLast(true);
                }

                ShowUniqueObject();
                _currentCollection.DisableCollection(true);
            }
        }

        /// <summary>
        /// Copies the first itemsToDistribute values of _wins, then removes them from the front;
        /// _wins needs at least that many.
        /// </summary>
        private List<int> DistributeBigWin(int itemsToDistribute)
        {
            var bigWins = new List<int>();
            for (var i = 0; i < itemsToDistribute; i++)
            {
                bigWins.Add(_wins[i]);
            }

            for (var i = 0; i < itemsToDistribute; i++)
            {
                _wins.RemoveAt(0);
            }

            return bigWins;
        }

        private List<int> GetMissedWins(int numOfItems)
        {
            var randomWins = new List<int>();
            for (var i = 0; i < numOfItems; i++)
            {
                randomWins.Add(GetRandomRemaining());
            }

            return randomWins;
        }

        /// <summary>
        /// Each item still in Default is darkened, locked and given a state. Without the flag,
        /// every such item becomes Missed with a random value. With the flag, the first is randomly
        /// FakeLose or Missed and every later one gets the other state, so two remaining items
        /// always show one of each. Here foundMissed is set when the first choice is FakeLose, and
        /// foundFake when it is Missed.
        /// </summary>
        private void ShowRemaining(bool showMissedLose)
        {
            var foundMissed = false;
            var foundFake = false;
            foreach (var itemManager in _currentCollection.CollectionItems)
            {
                if (itemManager.SherwoodItemState == SherwoodItemManager.ItemState.Default)
                {
                    itemManager.DarkenItem();
                    if (showMissedLose)
                    {
                        if (!foundMissed && !foundFake)
                        {
                            var missedOrFake = Random.Range(0, 2);
                            if (missedOrFake == 0)
                            {
                                itemManager.SherwoodItemState = SherwoodItemManager.ItemState.FakeLose;
                                itemManager.UpdateState();
                                foundMissed = true;
                            }
                            else
                            {
                                foundFake = true;
                                itemManager.WinValue = GetRandomRemaining();
                                itemManager.SherwoodItemState = SherwoodItemManager.ItemState.Missed;
                                itemManager.UpdateState();
                            }
                        }
                        else if (!foundMissed && foundFake)
                        {
                            itemManager.SherwoodItemState = SherwoodItemManager.ItemState.FakeLose;
                            itemManager.UpdateState();
                        }
                        else
                        {
                            itemManager.WinValue = GetRandomRemaining();
                            itemManager.SherwoodItemState = SherwoodItemManager.ItemState.Missed;
                            itemManager.UpdateState();
                        }
                    }
                    else
                    {
                        itemManager.WinValue = GetRandomRemaining();
                        itemManager.SherwoodItemState = SherwoodItemManager.ItemState.Missed;
                        itemManager.UpdateState();
                    }

                    itemManager.IsClickable = false;
                }
            }
        }

        /// <summary>
        /// Uses the same selection as ShowRemaining, with FakeLastWin in FakeLose's place and
        /// FakeLose in Missed's place. Without the flag every remaining tower is FakeLose; with it
        /// the first is random and the later ones get the other state.
        /// </summary>
        private void ShowRemainingLast(bool showMissedLastWin)
        {
            var foundMissed = false;
            var foundFake = false;
            foreach (var itemManager in _currentCollection.CollectionItems)
            {
                if (itemManager.SherwoodItemState == SherwoodItemManager.ItemState.Default)
                {
                    itemManager.DarkenItem();
                    //Missed or Fake
                    if (showMissedLastWin)
                    {
                        if (!foundMissed && !foundFake)
                        {
                            var missedOrFake = Random.Range(0, 2);
                            if (missedOrFake == 0)
                            {
                                itemManager.SherwoodItemState = SherwoodItemManager.ItemState.FakeLastWin;
                                itemManager.UpdateState();
                                foundMissed = true;
                            }
                            else
                            {
                                foundFake = true;
                                itemManager.WinValue = GetRandomRemaining();
                                itemManager.SherwoodItemState = SherwoodItemManager.ItemState.FakeLose;
                                itemManager.UpdateState();
                            }
                        }
                        else if (!foundMissed && foundFake)
                        {
                            itemManager.SherwoodItemState = SherwoodItemManager.ItemState.FakeLastWin;
                            itemManager.UpdateState();
                        }
                        else
                        {
                            itemManager.WinValue = GetRandomRemaining();
                            itemManager.SherwoodItemState = SherwoodItemManager.ItemState.FakeLose;
                            itemManager.UpdateState();
                        }
                    }
                    else
                    {
                        itemManager.WinValue = GetRandomRemaining();
                        itemManager.SherwoodItemState = SherwoodItemManager.ItemState.FakeLose;
                        itemManager.UpdateState();
                    }

                    itemManager.IsClickable = false;
                }
            }
        }


        /// <summary>
        /// Resets every marker. ShowNext and EndBonus call it before changing scenes, and
        /// ShowUniqueObject's FakeSheriff check relies on FakeSheriff starting inactive.
        /// </summary>
        private void HideAllUniqueObjects()
        {
            MoneyBag.SetActive(false);
            WinAll.SetActive(false);
            Merion.SetActive(false);
            FakeMerion.SetActive(false);
            Sheriff.SetActive(false);
            FakeSheriff.SetActive(false);
            FakeSheriff2.SetActive(false);
            Arrow.SetActive(false);
        }

        private void ShowArrow(Transform currentItem)
        {
            Vector3 targetPos;
            Vector3 sheriffPos = currentItem.position;
            // Places the arrow 130 units left of the picked target on x, 10 higher on y and 10
            // lower on z.
            targetPos = new Vector3(sheriffPos.x - 130, currentItem.position.y + 10,
                currentItem.position.z - 10);
            Arrow.transform.position = targetPos;
            Arrow.SetActive(true);
        }

        private void ShowMoneyBag(Transform currentItem)
        {
            Vector3 targetPos;
            var moneyBagPos = currentItem.position;
            // Places the bag 50 units below the picked carriage on y and 10 lower on z.
            targetPos = new Vector3(moneyBagPos.x, currentItem.position.y - 50f,
                currentItem.position.z - 10);
            MoneyBag.transform.position = targetPos;
            MoneyBag.SetActive(true);

        }

        /// <summary>
        /// Places a marker for each item state at the item's position, with z reduced by 100.
        /// WinAll, Lose, LastWin and FakeLastWin each use one object, and FakeLose uses FakeSheriff
        /// first and FakeSheriff2 for the next. Win, Missed, FakeWin and Default get no marker.
        /// </summary>
        private void ShowUniqueObject()
        {
            foreach (var itemManager in _currentCollection.CollectionItems)
            {
                Vector3 pos;
                var itemPos = itemManager.transform.position;
                pos = new Vector3(itemPos.x, itemManager.transform.position.y,
                    itemManager.transform.position.z - 100);
                switch (itemManager.SherwoodItemState)
                {
                    case SherwoodItemManager.ItemState.WinAll:
                        WinAll.transform.position = pos;
                        WinAll.SetActive(true);
                        break;
                    case SherwoodItemManager.ItemState.Lose:
                        Sheriff.transform.position = pos;
                        Sheriff.SetActive(true);
                        break;
                    case SherwoodItemManager.ItemState.FakeLose:
                        if (!FakeSheriff.activeSelf)
                        {
                            FakeSheriff.transform.position = pos;
                            FakeSheriff.SetActive(true);
                        }
                        else
                        {
                            FakeSheriff2.transform.position = pos;
                            FakeSheriff2.SetActive(true);
                        }

                        break;
                    case SherwoodItemManager.ItemState.LastWin:
                        Merion.transform.position = pos;
                        Merion.SetActive(true);
                        break;
                    case SherwoodItemManager.ItemState.FakeLastWin:
                        FakeMerion.transform.position = pos;
                        FakeMerion.SetActive(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Waits three seconds so the result stays visible, then hides the markers and activates
        /// the next collection in the order bows, carriage, target, tower; no case leaves the
        /// tower.
        /// </summary>
        IEnumerator ShowNext()
        {
            yield return new WaitForSeconds(3f);

            HideAllUniqueObjects();

            switch (_currentCollectionType)
            {
                case CollectionType.BowsCollection:
                    BowsCollection.gameObject.SetActive(false);
                    CarriageCollection.gameObject.SetActive(true);
                    _currentCollectionType = CollectionType.CarriageCollection;
                    _currentCollection = CarriageCollection;
                    this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_horses_loop", true, true, true));
                    break;
                case CollectionType.CarriageCollection:
                    this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_horses_loop", true, false, true));
                    CarriageCollection.gameObject.SetActive(false);
                    TargetCollection.gameObject.SetActive(true);
                    _currentCollectionType = CollectionType.TargetCollection;
                    _currentCollection = TargetCollection;
                    break;
                case CollectionType.TargetCollection:
                    TargetCollection.gameObject.SetActive(false);
                    TowerCollection.gameObject.SetActive(true);
                    _currentCollectionType = CollectionType.TowerCollection;
                    _currentCollection = TowerCollection;
                    this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_towers_loop", true, false, true));
                    break;
            }

            this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_new_location"));
        }

        /// <summary>
        /// Two seconds after the final pick the three-second fade starts. One second into it, the
        /// markers and collection are hidden and the win or lose screen appears while the fade
        /// continues; ShowEndMsg follows after the inherited BonusEndMsgTime.
        /// </summary>
        IEnumerator EndBonus(bool isWin)
        {
            yield return new WaitForSeconds(2f);

            StartCoroutine(FadeOut(3f));

            yield return new WaitForSeconds(1f);

            HideAllUniqueObjects();
            _currentCollection.gameObject.SetActive(false);
            if (isWin)
            {
                this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_win_end"));
                WinScreen.SetActive(true);
            }
            else
            {
                this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_lose_end"));
                LoseScreen.SetActive(true);
            }

            Invoke("ShowEndMsg", BonusEndMsgTime);
        }

        /// <summary>
        /// Each frame moves the material's current colour by the fraction elapsed/time toward black
        /// at 0.7 alpha. Because it starts from the colour it already moved, the change is fastest
        /// early. The loop stops once elapsed reaches time, so the colour ends close to the target
        /// but not necessarily at it.
        /// </summary>
        IEnumerator FadeOut(float time)
        {
            var mat = Fader.material;
            var newColor = new Color(0, 0, 0, 0.7f);
            var elapsedTime = 0.0f;
            while (elapsedTime < time)
            {
                mat.color = Color.Lerp(mat.color, newColor, elapsedTime / time);
                elapsedTime += Time.deltaTime;
                yield return null;
            }
        }
    }
}
