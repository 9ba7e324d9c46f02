/*
 * Runs one side's chest field: each child Animator is a chest with its own click command, and a
 * click disables that chest's command and hands the chest to VikingsBonusManager.CheckLogic. The
 * bonus manager calls SetState back to play a chest's win or lose animation or to show an amount
 * on it. A chest whose command is still enabled counts as unopened, which GetRemainingTreasure
 * relies on when the other chests are revealed.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.VikingsBonusLevel.Scripts
{
    public class TreasureManager : MonoBehaviour
    {
        public enum State
        {            
            Normal,
            Win,
            Lose,
            FakeWin
        }

        private Animator _animation;
        
        private Animator[] _treasures;

        private Dictionary<Animator, IDelegateCommand> _treasuresCommands;

        private VikingsBonusManager _bonusManager;


        private void Awake()
        {
            _bonusManager = GetComponentInParent<VikingsBonusManager>();
            _animation = gameObject.GetComponent<Animator>();
            // GetComponentsInChildren also returns this object's own Animator, so _treasures
            // includes it; the command loop skips it by object and FadeInTreasure skips it by
            // name.
            _treasures = gameObject.GetComponentsInChildren<Animator>();
            _treasuresCommands = new Dictionary<Animator, IDelegateCommand>();
            foreach (var tr in _treasures)
            {
                if (tr.gameObject != gameObject)
                {
                    _treasuresCommands.Add(tr, tr.gameObject.CreateCommand<Animator>(OnChestClick));
                    var cmd = _treasuresCommands[tr];
                    cmd.CommandParameter = tr;
                }
            }
        }

        public void FadeInTreasure()
        {
            _animation.Play("TreasuresAnimation");
            foreach (var tr in _treasures)
            {
                if (tr.name != gameObject.name)
                {
                    tr.Play("BoxFadeAnimation");
                }
            }
        }

        public void SetState(State state, Animator obj, int value)
        {
            // Win and FakeWin need a BonusTextEffects under the chest; Lose does not use it.
            var bt = obj.gameObject.GetComponentInChildren<BonusTextEffects>();
            switch (state)
            {
                case State.Win:
                    obj.Play("BoxWinAnimation");
                    bt.UpdateWinText(value.ToString());
                    bt.ShowWinText(true);
                    break;
                case State.Lose:
                    obj.Play("BoxLoseAnimation");
                    break;
                case State.FakeWin:
                    bt.UpdateLoseText(value.ToString());
                    bt.ShowLoseText(false);
                    // FakeWin also disables the chest's command, so it no longer counts as
                    // remaining.
                    _treasuresCommands[obj].IsEnabled = false;
                    break;
            }
        }

        private void OnChestClick(Animator sender)
        {
            // Disabled before CheckLogic so this chest is not returned by GetRemainingTreasure
            // when a lose reveals the rest.
            _treasuresCommands[sender].IsEnabled = false;
            _bonusManager.CheckLogic(sender, this);
        }

        private void DisableAllCommands()
        {
            foreach (var cmd in _treasuresCommands.Values)
            {
                cmd.IsEnabled = false;
            }
        }

        /// <summary>
        /// Returns the chests whose command is still enabled, which are the ones neither clicked
        /// nor already revealed.
        /// </summary>
        public Animator[] GetRemainingTreasure()
        {
            var list = new List<Animator>();
            foreach (var pair in _treasuresCommands)
            {
                if (pair.Value.IsEnabled)
                {
                    list.Add(pair.Key);
                }
            }

            return list.ToArray();
        }
    }
}
