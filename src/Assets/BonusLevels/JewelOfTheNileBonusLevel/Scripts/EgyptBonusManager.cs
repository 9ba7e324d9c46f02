/*
 * Runs a pick-a-beetle bonus round: each clickable beetle picked reveals the next WinningsList
 * entry in order, and the first pick after all entries are used loses. Initialize must run before
 * CheckLogic, because CheckLogic counts picks against _mGameStepsNum. A losing pick places
 * FlyingBeetle at the clicked beetle and starts ShowFinelAnimation, which ends by scheduling
 * ShowEndMsg. ShowRemaining then turns every still-clickable beetle into a FakeLose with a
 * GetRandomRemaining value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.JewelOfTheNileBonusLevel.Scripts
{
    public class EgyptBonusManager : BonusLevelManager
    {
        public BeetleMananger[] Beetles;

        public GameObject FlyingBeetle;

        private int _mGameStepsNum, _mCurStepNum;

        public override void Initialize()
        {
            base.Initialize();
            // With 3 entries the first three picks win and the fourth loses; an empty list makes
            // the first pick lose.
            _mGameStepsNum = WinningsList.Count;
            _mCurStepNum = 0;
        }

        protected override void Start()
        {
            base.Start();
            Publish(new SlotBonusPlaySoundPayload(EgyptBonusSoundKeys.Background, true, true, true));
        }

        public void CheckLogic(BeetleMananger sender)
        {
            Debug.Log("clicked " + sender.name + " is clickable " + sender.IsClickable);
            // Clearing IsClickable first makes a repeat click on this beetle, or any click after
            // ShowRemaining, do nothing.
            if (sender.IsClickable == false) return;
            sender.IsClickable = false;
            if (_mCurStepNum < _mGameStepsNum)
            {
                sender.WinValue = WinningsList[_mCurStepNum];
                sender.UpdateState(BeetleMananger.BeetleState.Win);
                UpdateScorePanel(sender.WinValue);
                PlayRandomWinSound();
                ++_mCurStepNum;
                return;
            }
            Publish(new SlotBonusPlaySoundPayload(EgyptBonusSoundKeys.BonusLose));
            var newPos = sender.transform.position;
            FlyingBeetle.transform.position = new Vector3(newPos.x, sender.transform.position.y, sender.transform.position.z - 200.0f);
            FlyingBeetle.SetActive(true);
            StartCoroutine(ShowFinelAnimation());
            sender.UpdateState(BeetleMananger.BeetleState.Lose);
            ShowRemaining();
        }

        private void PlayRandomWinSound()
        {
            // Int bounds exclude the upper end, so 0, 1 and 2 are equally likely.
            switch (UnityEngine.Random.Range(0, 3))
            {
                case 0:
                    this.Publish(new SlotBonusPlaySoundPayload(EgyptBonusSoundKeys.BonusWin1));
                    break;
                case 1:
                    this.Publish(new SlotBonusPlaySoundPayload(EgyptBonusSoundKeys.BonusWin2));
                    break;
                case 2:
                    this.Publish(new SlotBonusPlaySoundPayload(EgyptBonusSoundKeys.BonusWin3));
                    break;
            }
        }

        private void ShowRemaining()
        {
            foreach (var beetle in Beetles)
            {
                if (beetle.IsClickable == false) continue;
                beetle.IsClickable = false;
                beetle.WinValue = GetRandomRemaining();
                beetle.UpdateState(BeetleMananger.BeetleState.FakeLose);
            }
        }

        private IEnumerator ShowFinelAnimation()
        {
            // Timing: a 1-second wait, a 2-second flight and 2 more seconds, then the lose-end
            // sound, and ShowEndMsg is called by name BonusEndMsgTime - 1 seconds later.
            yield return new WaitForSeconds(1);
            var elapsedTime = 0.0f;
            var startingPos = FlyingBeetle.transform.position;
            var time = 2.0f;
            var newPosition = GetBeetleFinelPosition(startingPos);
            this.Publish(new SlotBonusPlaySoundPayload(EgyptBonusSoundKeys.Wings));
            while (elapsedTime < time)
            {
                // The factor runs from 0 toward 1; the loop exits once elapsedTime reaches 2, so
                // the last position set uses a factor just under 1.
                FlyingBeetle.transform.position = Vector3.Lerp(startingPos, newPosition, (elapsedTime / time));
                elapsedTime += Time.deltaTime;
                yield return null;
            }

            yield return new WaitForSeconds(2);

            Publish(new SlotBonusPlaySoundPayload(EgyptBonusSoundKeys.BonusLoseEnd));
            Invoke("ShowEndMsg", BonusEndMsgTime - 1);
        }

        private Vector3 GetBeetleFinelPosition(Vector3 startingPos)
        {
            var pos = UnityEngine.Random.Range(0, 2);
            // 0 or 1 picks right or left; a start of (10, 50, -200) ends at (210, 1050, -200) or
            // (-190, 1050, -200).
            if (pos == 0) { return new Vector3(startingPos.x + 200.0f, startingPos.y + 1000, startingPos.z); }
            return new Vector3(startingPos.x - 200.0f, startingPos.y + 1000, startingPos.z);
        }
    }
}
