/*
 * Runs a pick-a-mountain bonus round in which each click either pays the next entry of the
 * inherited WinningsList or, once every entry has been paid, plays a lose sequence that ends the
 * round. Start wires each ButtonTrigger in Mountains to CheckLogic along with its array index, and
 * that index also selects the PlaceHolders position where the creature, junk and score text
 * appear. CheckLogic disables all mountains while a coroutine plays. The win coroutine advances
 * _mCurStepNum and re-enables the mountains at its end, while the lose coroutine leaves them
 * disabled and triggers ShowEndMsg.
 */
using System.Collections;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts.ButtonTrigger;
using SoundPayloads = cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using UnityEngine;
using Random = UnityEngine.Random;

namespace cyreno.SlotsClub.Assets.BonusLevels.ScrapyardJungleBonusLevel.Scripts
{
    public class ScrapyardBonusManager : BonusLevelManager
    {
        public Animator Creature;
        public BonusTextEffects Score;
        public GameObject Junk;
        public GameObject[] PickableItems;
        public ButtonTrigger[] Mountains;
        public Transform[] PlaceHolders;

        /// <summary>
        /// Number of winning clicks, copied from WinningsList.Count in InitGame; a click made once
        /// _mCurStepNum has reached it loses, so an empty list makes the first click lose.
        /// </summary>
        private int _mGameStepsNum;
        /// <summary>
        /// Zero-based count of wins already paid, and also the WinningsList index of the next win.
        /// Example: with three winnings, clicks one to three pay entries 0, 1 and 2, and the fourth
        /// click loses.
        /// </summary>
        private int _mCurStepNum;

        private const string WinAnim1 = "Creature_Fly_1";
        private const string WinAnim2 = "Creature_Fly_2";
        private const string LoseAnim = "Creature_Fly_3";

        public override void Initialize()
        {
            base.Initialize();
            InitGame();
        }

        protected override void Start()
        {
            base.Start();

            for (var i = 0; i < Mountains.Length; i++)
            {
                // Passes the mountain itself and its index so CheckLogic can test sender.enabled
                // and pick the matching placeholder, so Mountains and PlaceHolders are indexed in
                // parallel.
                Mountains[i].AddCallback(CheckLogic, Mountains[i], i);
            }

            this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("background", true, true, true));
        }

        private void InitGame()
        {
            // Read once, right after base.Initialize; later changes to WinningsList do not change
            // the step count.
            _mGameStepsNum = WinningsList.Count;
        }

        private void CheckLogic(ButtonTrigger sender, int index)
        {
            // all mountains are disabled after click / animation - need to check anyway
            if (sender.enabled)
            {
                this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_choose", false, true));

                var pos = PlaceHolders[index].position;

                // Tested before the win coroutine increments _mCurStepNum, so this click is judged
                // against the wins paid so far.
                if (_mCurStepNum < _mGameStepsNum)
                {
                    StartCoroutine(OnWinClickAnimationSequence(pos));
                }
                else
                {
                    StartCoroutine(OnLoseClickAnimationSequence(pos));
                }

                // StartCoroutine has already run the coroutine up to its first wait, so the
                // creature is placed before the mountains are locked; they stay locked until a win
                // sequence finishes.
                EnableAllMountains(false);
            }
        }

        IEnumerator OnWinClickAnimationSequence(Vector3 pos)
        {
            // The integer Random.Range excludes its upper bound, so this is 0 or 1 and picks one
            // of the two win flights; rndJunk is any index of PickableItems, which needs at least
            // one element.
            var rndAnim = Random.Range(0, 2);
            var rndJunk = Random.Range(0, PickableItems.Length);

            var creaturePos = Creature.transform.position;
            // Only x follows the clicked placeholder; the creature keeps its own height and depth.
            Creature.transform.position = new Vector3(pos.x, creaturePos.y, creaturePos.z);
            Creature.gameObject.SetActive(true);

            if (rndAnim == 0)
            {
                Creature.Play(WinAnim1);
            }
            else
            {
                Creature.Play(WinAnim2);
            }

            // The win timeline lasts about five seconds: two seconds of flight, the suck sound,
            // one more second, then the item and score shown for two seconds.
            yield return new WaitForSeconds(2f);

            this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_suck", false, true));

            yield return new WaitForSeconds(1f);

            PlayRandomPopSound();

            PickableItems[rndJunk].SetActive(true);

            Junk.transform.position = pos;
            Junk.SetActive(true);
            
            // Read before _mCurStepNum is incremented, so this is the value for the current step.
            var winValue = WinningsList[_mCurStepNum];

            UpdateScorePanel(winValue);

            Score.transform.position = pos;
            Score.UpdateWinText(winValue.ToString());
            Score.ShowWinText(true);

            yield return new WaitForSeconds(2f);

            PickableItems[rndJunk].SetActive(false);
            Creature.gameObject.SetActive(false);
            Junk.SetActive(false);

            // Incremented only after the display, while the mountains are still locked, so no
            // click can reuse this step's index.
            _mCurStepNum++;
            EnableAllMountains(true);
        }

        IEnumerator OnLoseClickAnimationSequence(Vector3 pos)
        {
            var creaturePos = Creature.transform.position;
            Creature.transform.position = new Vector3(pos.x, creaturePos.y, creaturePos.z);


            Creature.gameObject.SetActive(true);

            // No item or score is shown on a loss; the junk appears, is hidden for half a second
            // around the fall sound, and appears again.
            Creature.Play(LoseAnim);

            yield return new WaitForSeconds(2f);

            this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_suck", false, true));

            yield return new WaitForSeconds(1f);
            PlayRandomPopSound();

            Junk.transform.position = pos;
            Junk.SetActive(true);

            yield return new WaitForSeconds(1f);

            this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_lose_wings", false, true));

            yield return new WaitForSeconds(1f);

            this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_lose_ohno", false, true));

            yield return new WaitForSeconds(1f);

            this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_lose_fall", false, true));

            Junk.SetActive(false);

            yield return new WaitForSeconds(0.5f);

            Junk.SetActive(true);

            yield return new WaitForSeconds(1f);

            Creature.gameObject.SetActive(false);

            
            // Zero-delay Invoke calls ShowEndMsg by name; the mountains are left disabled, so no
            // further clicks are handled.
            Invoke("ShowEndMsg",0f);
            this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_lose_end", false, true));
        }

        void EnableAllMountains(bool enable)
        {
            foreach (var buttonTrigger in Mountains)
            {
                buttonTrigger.enabled = enable;
            }
        }

        private void PlayRandomPopSound()
        {
            // Yields 0, 1 or 2, choosing one of the three pop sounds with equal chance.
            var rndPop = Random.Range(0, 3);

            switch (rndPop)
            {
                case 0:
                    this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_pop1", false, true));
                    break;
                case 1:
                    this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_pop2", false, true));
                    break;
                case 2:
                    this.Publish(new SoundPayloads.SlotBonusPlaySoundPayload("bonus_pop3", false, true));
                    break;
            }
        }
    }
}
