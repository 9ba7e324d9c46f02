/*
 * Fills ABTestsDisplay from the AB test object held in the resolved global network data.
 */
using cyreno.SlotsClub.Common.U3D.Data;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Modularity;
using UnityEngine.UI;

namespace cyreno.SlotsClub.Assets.Dialogs.AdminPanel.Scripts.Modules
{
    public class ABTestsPanel : BaseAdminModule
    {
        public Text ABTestsDisplay;

        public void GetABTest()
        {
            // Any non-empty text blocks a refresh, so after the first fill later calls change
            // nothing; while the object is null the text stays empty, and the next call checks
            // again.
            if ( ! string.IsNullOrEmpty(ABTestsDisplay.text))
            {
                return;
            }
            var userData = IocManager.Default.Resolve<IGlobalNetworkData>();
            var abTests = userData.AbTestsObj;
            if (abTests != null)
            {
                ABTestsDisplay.text = abTests.ToString();
            }
            else
            {
                ABTestsDisplay.text = string.Empty;
            }
        }
    }
}
