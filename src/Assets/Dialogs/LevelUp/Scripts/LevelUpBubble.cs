/*
 * Controls one level-up bubble. Initialize stores a tooltip type and a value. When DestroySelf
 * runs, the bubble shows the matching tooltip and then destroys its parent object, which is the
 * instance CreateBubble made when this component sits on a child of the prefab. The tooltip is
 * placed at a scene object found by tag, and PlayPopSound only publishes a sound message.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.ToolTips;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Messaging;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.LevelUp.Scripts
{
    public class LevelUpBubble : MonoBehaviorBase
    {
        #region Constants

        /// <summary>
        /// Tags that mark the scene objects where each tooltip appears; FindGameObjectWithTag needs
        /// these tags to exist in the project.
        /// </summary>
        private const string tooltipUpBetTag = "ToolTipBet";
        private const string tooltipUpLinesTag = "ToolTipLines";
        private const string tooltipMemberBonusTag = "ToolTipSafe";

        #endregion //Constants

        #region Public Data Members

        public GameObject BetUpToolTipPrefab;
        public GameObject LinesUpToolTipPrefab;
        public GameObject MemberBonusToolTipPrefab;
        public ParticleSystem ParticleSystem;

        #endregion //Public Data Members

        #region Private Data Members

        private ToolTipType _toolTipType;
        private long _toolTipValue;

        #endregion //Private Data Members

        #region Public Methods

        public void Initialize(ToolTipType toolTipType, long toolTipValue)
        {
            _toolTipType = toolTipType;
            _toolTipValue = toolTipValue;
        }

        /// <summary>
        /// The tooltip is created before the destroy call, and it is spawned unparented, so it
        /// outlives the bubble. The parent is destroyed rather than this object, so the whole
        /// bubble instance goes away.
        /// </summary>
        public void DestroySelf()
        {
            DisplayToolTip();
            Destroy(transform.parent.gameObject);
        }

        public void PlayPopSound()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new GeneralPlaySoundPayload("level_up_bubble_pop"));
        }

        #endregion //Public Methods

        #region Private Methods

        private void DisplayToolTip()
        {
            GameObject prefab = null;
            string displayedValue = string.Empty;
            string tooltipTag = string.Empty;

            // BetUp and MemberBonusUp format the value as money, while LinesUp shows the plain
            // invariant number (20 becomes "20"). Any other type, such as NoToolTip, leaves the
            // prefab null and the tag empty, so nothing is displayed.
            switch (_toolTipType)
            {
                case ToolTipType.BetUp:
                    tooltipTag = tooltipUpBetTag;
                    prefab = BetUpToolTipPrefab;
                    displayedValue = Singleton<StringFormatter>.Default.FormatMoney(_toolTipValue, true);

                    break;
                case ToolTipType.LinesUp:
                    tooltipTag = tooltipUpLinesTag;
                    prefab = LinesUpToolTipPrefab;
                    displayedValue = _toolTipValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case ToolTipType.MemberBonusUp:
                    tooltipTag = tooltipMemberBonusTag;
                    prefab = MemberBonusToolTipPrefab;
                    displayedValue = Singleton<StringFormatter>.Default.FormatMoney(_toolTipValue, true);
                    break;
            }

            if (prefab != null && !tooltipTag.IsNullOrEmpty())
            {
                GameObject tooltipLocation = GameObject.FindGameObjectWithTag(tooltipTag);
                // If no object carries the tag, the tooltip is skipped without an error.
                if (tooltipLocation != null)
                {
                    GameObject tooltipObj = (GameObject)Instantiate(prefab, tooltipLocation.transform.position, tooltipLocation.transform.rotation);
                    var toolTip = tooltipObj.GetComponent<LevelUpToolTip>();
                    toolTip.Initialize(displayedValue);
                    // The tooltip has no parent, so localPosition is its world position; this
                    // keeps the anchor's x and y and sets the depth to -40.
                    tooltipObj.transform.localPosition = new Vector3(tooltipObj.transform.localPosition.x, tooltipObj.transform.localPosition.y, -40f);
                }
            }
        }

        #endregion //Private Methods
    }
}
