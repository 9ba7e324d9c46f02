/*
 * Drives one treasure chest in the pirates bonus level. StateUpdate reads the public State and
 * WinValue that the bonus manager sets, writes WinValue into the chest's text and then shows the
 * pose for that state. Start finds the child objects by fixed paths, hides the lose chest and
 * shows Normal. Win and Lose start an animation at once and schedule PlayChest half a second
 * later. PlayChest then either reveals the win text or plays the skeleton and publishes the lose
 * sound.
 */
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using System.Globalization;

namespace cyreno.SlotsClub.Assets.BonusLevels.PiratesBonusLevel.Scripts
{
    public class ChestManager : MonoBehaviorBase
    {
        public enum ChestState
        {
            Normal,
            Win,
            Lose,
            Remaining
        };
        
        /// <summary>
        /// The bonus manager clears this once the chest has been handled or the round has ended;
        /// this class only holds the flag.
        /// </summary>
        public bool Clickable = true;

        public ChestState State;
        /// <summary>
        /// Amount shown on the chest; set it before calling StateUpdate, which formats it with the
        /// invariant culture.
        /// </summary>
        public int WinValue;

        private BonusTextEffects _textControler;

        private UnityEngine.GameObject _winChest;
        private UnityEngine.GameObject _loseChest;
        private UnityEngine.GameObject _skeleton;

        private UnityEngine.Animation _winChestAnimation;
        private UnityEngine.Animation _skeletonAnimation;

        protected override void Start()
        {
            base.Start();
            GatherReferences();
            HideAllParts();
            State = ChestState.Normal;
            StateUpdate();
        }

        /// <summary>
        /// These are fixed child names. If one is missing, transform.Find returns null and the
        /// .gameObject access throws, so the prefab hierarchy must keep them.
        /// </summary>
        private void GatherReferences()
        {
                _winChest =  transform.Find("ChestWin").gameObject;
                _loseChest = transform.Find("ChestLose").gameObject;
                _skeleton = transform.Find("ChestLose/Skeleton").gameObject;
                _textControler = transform.Find("BonusFontRenderer").gameObject.GetComponent<BonusTextEffects>();
            _winChestAnimation = _winChest.GetComponent<UnityEngine.Animation>();
            _skeletonAnimation = _skeleton.GetComponent<UnityEngine.Animation>();
        }


        /// <summary>
        /// Only the lose chest is hidden; the win chest stays visible and also serves as the closed
        /// chest in the Normal state.
        /// </summary>
        private void HideAllParts()
        {
            _loseChest.SetActive(false);
            
        }

        public void StateUpdate()
        {
            // Runs before the switch for every state, so the win text always carries the current
            // WinValue, including 0 in Normal.
            _textControler.UpdateWinText(WinValue.ToString(CultureInfo.InvariantCulture));

            switch (State)
            {
                case ChestState.Normal:
                    ShowNormal();
                    break;
                case ChestState.Win:
                    ShowWin();
                    break;
                case ChestState.Lose:
                    ShowLose();
                    break;
                case ChestState.Remaining:
                    ShowRemaining();
                    break;
                
            }
        }


        private void ShowNormal()
        {
            // Sampling the win chest's clip at time 0 holds it on the clip's first frame without
            // playing it.
            _winChest.SampleAnimation(_winChestAnimation.clip,0);
        }

        private void ShowWin()
        {
            _winChestAnimation.Play();
            // Unity calls PlayChest by name after 0.5 s, so renaming that method silently breaks
            // this delay.
            Invoke("PlayChest", 0.5f);
        }

        private void ShowLose()
        {
            _winChest.SetActive(false);
            _loseChest.SetActive(true);
            _loseChest.GetComponent<UnityEngine.Animation>().Play();
            // The skeleton is held on its first frame until PlayChest plays its clip half a second
            // later.
            _skeleton.SampleAnimation(_skeletonAnimation.clip, 0);
            Invoke("PlayChest", 0.5f);
        }


        private void ShowRemaining()
        {

            _textControler.UpdateLoseText((WinValue).ToString(CultureInfo.InvariantCulture));
            _textControler.ShowLoseText(false);
        }

        
        /// <summary>
        /// Branches on State as it is when the delayed call fires, not as it was when the call was
        /// scheduled.
        /// </summary>
        private void PlayChest()
        {
            if (State == ChestState.Lose)
            {
                _skeletonAnimation.Play();
               Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(PiratesBonusSoundKeys.BonusLose,false,true,false), false);
            }
            else
            {
               _textControler.ShowWinText (true);
            }
        }
    }
}
