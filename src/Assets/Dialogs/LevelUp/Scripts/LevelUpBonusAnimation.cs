/*
 * Plays the bubble sequence that runs after a level-up is collected. Initialize must be called
 * first to store a payload that holds parallel arrays of bubble positions and bonus types, plus
 * the prize list. The coroutine spawns one particle bubble per position, a quarter second apart,
 * and gives each bubble a tooltip type and its prize value. It then applies the level-up data to
 * the resolved IUserData and waits for the bubbles to finish. Finally it publishes follow-up
 * messages and destroys its own GameObject.
 */
using System.Collections;
using cyreno.SlotsClub.Assets.Common.Scripts.ToolTips;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LevelUpPayloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;

namespace cyreno.SlotsClub.Assets.Dialogs.LevelUp.Scripts
{
    public class LevelUpBonusAnimation : MonoBehaviorBase
    {
        #region Constants

        /// <summary>
        /// Delay between two bubble spawns; it also feeds the final wait, so the wait grows with
        /// the number of bubbles.
        /// </summary>
        private const float BubbleTimeSpacing = 0.25f;

        #endregion //Constants

        #region Private Data Members

        public GameObject BetParticles;
        public GameObject LinesParticles;
        public GameObject MemberBonusParticles;
        public GameObject CoinsBonusParticles;

        /// <summary>
        /// Set only by Initialize; while it is null the coroutine logs an error and ends without
        /// doing anything.
        /// </summary>
        private PlayLevelUpAnimationPayload _playLevelUpAnimationPayload;

        #endregion //Private Data Members

        #region Public Methods

        public void Initialize(PlayLevelUpAnimationPayload playLevelUpAnimationPayload)
        {
            _playLevelUpAnimationPayload = playLevelUpAnimationPayload;
        }

        public IEnumerator LevelUpAnimationCoroutine()
        {
            if (_playLevelUpAnimationPayload == null)
            {
                LogHelper.LogError(LogOperationType.Trace, "Error at playing bubble animation! You must call 'Initialize' before 'LevelUpAnimationCoroutine'");
                yield break;
            }

            var levelUpBonusData = _playLevelUpAnimationPayload.LevelUpBonusObj;
            var bubblePositions = _playLevelUpAnimationPayload.BubblePositions;
            var bubbleTypes = _playLevelUpAnimationPayload.BubbleTypes;
            var isCoinsGranted = false;

            // Positions and types are read by the same index, and Prizes[i] is read with that
            // index too, so the prize list is expected to have at least this many entries.
            if (bubblePositions.Length != bubbleTypes.Length)
            {
                LogHelper.LogError(LogOperationType.Trace, "Error at playing bubble animation! Arguments are not valid!");
                yield break;
            }

            int bonusesCount = bubblePositions.Length;

            for (int i = 0; i < bonusesCount; i++)
            {
                GameObject bubblePrefab = null;
                var toolTipType = ToolTipType.NoToolTip;

                // A type that matches no case (for example HourlyBonus) leaves the prefab null, so
                // CreateBubble spawns nothing for that slot. MoneyBonus spawns a bubble with no
                // tooltip but marks coins as granted.
                switch (bubbleTypes[i])
                {
                    case LevelUpBonusType.MaxBet:
                        bubblePrefab = BetParticles;
                        toolTipType = ToolTipType.BetUp;
                        break;
                    case LevelUpBonusType.MaxLines:
                        bubblePrefab = LinesParticles;
                        toolTipType = ToolTipType.LinesUp;
                        break;
                    case LevelUpBonusType.MaxMemberBonus:
                        bubblePrefab = MemberBonusParticles;
                        toolTipType = ToolTipType.MemberBonusUp;
                        break;
                    case LevelUpBonusType.MoneyBonus://money
                        isCoinsGranted = true;
                        bubblePrefab = CoinsBonusParticles;
                        break;
                }

                CreateBubble(bubblePrefab, bubblePositions[i], toolTipType, levelUpBonusData.Prizes[i].Value);
                // Spacing falls only between bubbles, so three bubbles span 0.5 seconds, not 0.75.
                if (i < bonusesCount - 1) // if is not last item, add spacing
                {
                    yield return new WaitForSeconds(BubbleTimeSpacing);
                }
            }

            IUserData userData = IocManager.Default.Resolve<IUserData>();
            userData.UpdateLevelUp(levelUpBonusData);

            // Multiplication binds before subtraction, so the wait is 1.6 + 0.25*n - 1. For n = 3
            // that is 1.6 + (0.75 - 1) = 1.35 seconds; for n = 0 it is 0.6 seconds.
            yield return new WaitForSeconds(1.6f + (BubbleTimeSpacing * bonusesCount - 1f));

            // MaximumBetLinesPayload is sent only when a money bonus was among the bubbles;
            // RateUsCheckPayload is always sent.
            if (isCoinsGranted)
            {
                Singleton<IMessenger, Messenger>.Default.Publish(new MaximumBetLinesPayload());
            }
            Singleton<IMessenger, Messenger>.Default.Publish(new RateUsCheckPayload());
            Destroy(gameObject);
        }

        #endregion //Public Methods

        #region Private Methods

        /// <summary>
        /// A null prefab means the bonus type has no bubble and is skipped quietly. The parameter
        /// named memberBonusUp carries whatever tooltip type the caller chose. Each instance is
        /// parented to this object's parent rather than to this object, so the Destroy(gameObject)
        /// at the end of the coroutine does not take the bubbles with it.
        /// </summary>
        private void CreateBubble(GameObject prefab, Vector3 position, ToolTipType memberBonusUp, long toolTipValue)
        {
            if (prefab == null)
            {
                return;
            }
            GameObject go = (GameObject)Instantiate(prefab, position, Quaternion.identity);
            go.transform.parent = transform.parent;

            // The LevelUpBubble component sits on the prefab or on one of its children, and it
            // receives the tooltip type and value it shows when it pops.
            LevelUpBubble bubble = go.GetComponentInChildren<LevelUpBubble>();

            bubble.Initialize(memberBonusUp, toolTipValue);
        }

        #endregion //Private Methods
    }
}
