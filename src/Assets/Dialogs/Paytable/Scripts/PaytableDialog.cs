/*
 * Shows the slot machine's paytable pages in a paged scroll view. It borrows the page objects from
 * the scene's SlotMachineManager, activates them and reparents them under the scroll content.
 * Initialize does the layout: it sizes the paging step from the camera's right edge and the first
 * page's frame, widens the scroll collider and places the page indicator below the gradient frame.
 * BeforeDismissDialog records the pages' current scale. OnDismissDialog then hands the pages back
 * to the manager, hidden and with that scale, so the two must run in that order.
 */
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Assets.Common.Scripts.Scroller;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using BRIRENEX.Common.EventArguments;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using System;
using System.Linq;

namespace cyreno.SlotsClub.Assets.Dialogs.Paytable.Scripts
{
    public class PaytableDialog : BaseDismissibleDialog
    {
        private const float NextPagePeekAmount = 0.05f;
        private const string GradientFrameTag = "GradientFrame";

        public ScrollView ScrollView;
        public ScrollerIndicator Indicator;

        private GameObject[] _pages;
        private int _currentPage = 1;
        private Vector3 _fullScale = Vector3.one;

        protected override void Awake()
        {
            base.Awake();
            // Clears any rotation the dialog object was spawned with.
            gameObject.transform.rotation = Quaternion.identity;
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            LogHelper.Log(LogOperationType.Dialog, "initializing paytable dialog " + gameObject.GetInstanceID(), LogTarget.Console);
            // FindObjectOfType returns the first active manager found. The code below assumes one
            // exists and that PaytablePages holds at least one page, since _pages[0] is read.
            SlotMachineManager slotMachineManager = FindObjectOfType<SlotMachineManager>();

            //get pages from slot machine scene
            _pages = slotMachineManager.PaytablePages;

            foreach (GameObject page in _pages)
            {
                page.SetActive(true);
                page.transform.parent = ScrollView.Content;
            }

            ScrollView.OnScrollViewPageChanged += ScrollView_OnScrollViewPageChanged;

            // The viewport's top-right corner is doubled, so half of edgePoint.x below is that
            // corner's world x again. Example: a corner at x 5 and a frame 8 wide give 5 + 3.6 =
            // 8.6, which reaches MakePaged as 8 after the int cast.
            Vector3 edgePoint = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane)) * 2;
            Vector2 frameSize = _pages[0].GetComponentInChildren<FrameNinePatch>().GetSize();

            float distance = edgePoint.x * 0.5f + frameSize.x * 0.45f;
            var box = (BoxCollider)ScrollView.collider;

            //generate paging
            ScrollView.MakePaged(_pages, 0, (int)distance);
            // The collider's hit area spans five frame widths and one frame height.
            box.size = new Vector3(frameSize.x * 5, frameSize.y, 1);

            //initialize indicator
            Indicator.InitializeScrollerIndicator(_pages.Length, 0);
            var scrollview = ScrollView.transform.Find("Content").GetChild(0);
            foreach (Transform t in scrollview)
            {
                // If several children carry the tag, the last one processed sets the indicator
                // position. That position is 30 units below the frame's half height in world
                // scale.
                if (t.tag == GradientFrameTag)
                {
                    var s = t.GetComponent<GradientNinePatch>().Size.y * 0.5f * t.lossyScale.y;
                    Indicator.transform.localPosition = new Vector3(Indicator.transform.localPosition.x,
                        scrollview.localPosition.y - s - 30, Indicator.transform.localPosition.z);
                }
            }

        }

        protected override void OnDestroy()
        {
            ScrollView.OnScrollViewPageChanged -= ScrollView_OnScrollViewPageChanged;
        }

        private void ScrollView_OnScrollViewPageChanged(object sender, GenericEventArgs<int> e)
        {
            int index = e.Argument;

            _currentPage = index;
        }

        public override void BeforeDismissDialog()
        {
            base.BeforeDismissDialog();
            // Captured here because OnDismissDialog reapplies it. Without this step the pages
            // would be returned at Vector3.one.
            _fullScale = _pages[0].transform.localScale;
        }

        public override void OnDismissDialog()
        {
            //revome pages from popup and return them to their parent
            SlotMachineManager slotMachineManager = FindObjectOfType<SlotMachineManager>();

            foreach (GameObject page in _pages)
            {
                page.SetActive(false);
                page.transform.parent = slotMachineManager.gameObject.transform;
                page.transform.localScale = _fullScale;
            }

            // Publishes a buttons-state update set to true once every page is back under the
            // manager.
            Publish(new UpdateButtonsStatePayload(true));

        }
    }
}
