/*
 * Shows one dialog prefab at a time and queues later open requests by priority, driven by payloads
 * it subscribes to. An open payload is shown at once when no dialog is on screen and no loader is
 * up. Otherwise it is queued, unless a payload of the same type is already displayed or waiting. A
 * dismiss payload, a tap on the darkener, the hardware back button or a hidden loader destroys the
 * current dialog and re-publishes the next queued payload, high priority first, as an open
 * payload. _currentDisplayedDialog, _displayedDialogPayload and _isLoaderShowing together decide
 * whether a new dialog may appear.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace cyreno.SlotsClub.Assets.Dialogs._Common.Scripts
{
    public class DialogManager : ManagerBase
    {
        /// <summary>
        /// Full-screen backdrop that is active while a dialog is open; its command dismisses the
        /// current dialog when that dialog allows it.
        /// </summary>
        public GameObject BackgroundDarkener;

        public const string DialogLayerName = "DialogLayer";
        /// <summary>
        /// Layer index resolved from DialogLayerName in Awake and stamped on every instantiated
        /// dialog hierarchy.
        /// </summary>
        private int _dialogLayer;

        /// <summary>
        /// Mirrors the last ShowLoaderPayload; while true, new open payloads are queued instead of
        /// shown.
        /// </summary>
        private bool _isLoaderShowing;

        public NinePatchStyleCollection NinePatchStyleCollection { get; private set; }

        private BaseDialog _currentDisplayedDialog;
        /// <summary>
        /// Payload of the dialog on screen, kept so that repeats of the same payload object or
        /// payload type can be rejected.
        /// </summary>
        private BaseOpenDialogPayload _displayedDialogPayload;

        /// <summary>
        /// FIFO queues of waiting open payloads; CallNextDialog drains the high queue before it
        /// takes anything from the normal one.
        /// </summary>
        private readonly Queue<BaseOpenDialogPayload> _normalPriorityDialogQueue = new Queue<BaseOpenDialogPayload>();
        private readonly Queue<BaseOpenDialogPayload> _highPriorityDialogQueue = new Queue<BaseOpenDialogPayload>();
        public Texture2D[] SlotSpecificDialogBackgrounds { get; set; }

        /// <summary>
        /// Returns the first background whose name matches exactly and case-sensitively, or null
        /// when the array is unset or nothing matches.
        /// </summary>
        public Texture2D GetTextureByName(string name)
        {
            if (SlotSpecificDialogBackgrounds == null) return null;

            return SlotSpecificDialogBackgrounds.FirstOrDefault(t => t.name.Equals(name));
        }

        protected override void Awake()
        {
            base.Awake();
            // Wires the darkener to OnScreenClick, so a tap outside a dialog goes through the same
            // dismissibility check as the back button.
            BackgroundDarkener.CreateCommand(OnScreenClick);
            _dialogLayer = LayerMask.NameToLayer(DialogLayerName);
        }

        public override void Subscribe()
        {
            base.Subscribe();
            Subscribe<BaseOpenDialogPayload>(ShowNewDialog);
            Subscribe<BaseDismissDialogPayload>(CallNextDialog);
            Subscribe<HardwareBackDismissDialogPayload>(OnHardwareBackDismissDialog);
            Subscribe<ClearAllDialogInQueuePayload>(OnClearAllDialogInQueue);
            Subscribe<ShowLoaderPayload>(OnShowLoaderPayload);
        }

        /// <summary>
        /// When a loader hides, advances to the next dialog, which also destroys the dialog on
        /// screen. While a dialog is displayed, a high-priority dialog or a Boxes loader keeps it
        /// in place. Showing a loader only sets the flag, so later open payloads queue until it
        /// hides.
        /// </summary>
        private void OnShowLoaderPayload(ShowLoaderPayload showLoaderPayload)
        {
            _isLoaderShowing = showLoaderPayload.IsToShow;

            if(_displayedDialogPayload != null)
                if (_displayedDialogPayload.Priority == DialogPriority.High || showLoaderPayload.Loader == LoaderType.Boxes)
                    return;

            if (!_isLoaderShowing)
                CallNextDialog(new BaseDismissDialogPayload());
        }

        private void OnHardwareBackDismissDialog(HardwareBackDismissDialogPayload hardwareBackDismissDialogPayload)
        {
            OnScreenClick();
        }

        /// <summary>
        /// Empties only the queue for the given priority; the dialog on screen and the other queue
        /// are untouched.
        /// </summary>
        private void OnClearAllDialogInQueue(ClearAllDialogInQueuePayload clearAllDialogInQueuePayload)
        {
            switch (clearAllDialogInQueuePayload.DialogPriorityToClear)
            {
                case DialogPriority.Normal:
                    _normalPriorityDialogQueue.Clear();
                    break;
                case DialogPriority.High:
                    _highPriorityDialogQueue.Clear();
                    break;
            }
        }

        private void OnScreenClick()
        {
            // Non-dismissible dialogs ignore taps and the back button; only a dismiss payload or a
            // hidden loader closes them.
            if (_currentDisplayedDialog == null) return;
            if (!_currentDisplayedDialog.IsDismissible()) return;

            CallNextDialog(new BaseDismissDialogPayload()); //Dimissed by tap background
        }

        /// <summary>
        /// Loads the prefab from Resources at "Prefabs/&lt;dialogName&gt;" and places it at the
        /// manager's position as its child. It then turns the darkener on.
        /// </summary>
        private GameObject InternalInstantiateDialog(string dialogName)
        {
            var dialogPrefab = Resources.Load<GameObject>("Prefabs/" + dialogName);
            var dialogFrame = (GameObject)Instantiate(dialogPrefab, transform.position, transform.rotation);
            dialogFrame.transform.parent = transform;
            // Prefab children keep their own layers unless each one is set, so the whole tree is
            // walked.
            ApplyLayerRecursively(dialogFrame, _dialogLayer);

            ActivateBackgroundDarkener(true);
            return dialogFrame;
        }

        private static void ApplyLayerRecursively(GameObject o, int layer)
        {
            o.layer = layer;
            foreach (Transform child in o.transform)
                ApplyLayerRecursively(child.gameObject, layer);
        }

        /// <summary>
        /// The dismiss payload's contents are not read; any call closes the current dialog, if
        /// there is one, and publishes the next queued payload.
        /// </summary>
        private void CallNextDialog(BaseDismissDialogPayload baseDismissDialogPayload)
        {
            // Started first so that the unload runs a second after the dialog below is destroyed.
            StartCoroutine(CleanAssets());

            if (_currentDisplayedDialog != null)
            {
                _currentDisplayedDialog.DestroyDialog();
                ActivateBackgroundDarkener(false);
                // Cleared before publishing so that IsPossibleToDisplay is true when the next open
                // payload arrives at ShowNewDialog.
                _currentDisplayedDialog = null;
                _displayedDialogPayload = null;
            }

            // Example: with one high and two normal payloads queued, the high one is published
            // now, and the two normal ones follow on later dismissals in arrival order.
            if (_highPriorityDialogQueue.Count > 0)
            {
                var newOpenDialogEvent = _highPriorityDialogQueue.Dequeue();
                Publish(newOpenDialogEvent);

            }
            else if (_normalPriorityDialogQueue.Count > 0)
            {
                var newOpenDialogEvent = _normalPriorityDialogQueue.Dequeue();
                Publish(newOpenDialogEvent);
            }
        }

        /// <summary>
        /// Frees Resources-loaded assets that are no longer referenced, such as a closed dialog's
        /// prefab and textures, one second after a dismissal.
        /// </summary>
        private IEnumerator CleanAssets()
        {
            yield return new WaitForSeconds(1f);
            Resources.UnloadUnusedAssets();
        }

        private void ShowNewDialog(BaseOpenDialogPayload openDialogPayload)
        {
            LogHelper.Log(LogOperationType.Dialog,
                string.Format("at DialogManager: at ShowNewDialog: type = {0}", openDialogPayload.GetType()),
                LogTarget.Console | LogTarget.File);

            // Queue path: reject the payload if this exact object is already on screen. Then,
            // unless it is force-queued or an error dialog, reject it when its runtime type
            // matches the displayed payload or any payload in either queue. Example: a second
            // payload of the displayed type is dropped, while every ErrorOpenDialogPayload is
            // queued.
            if (!IsPossibleToDisplay())
            {
                var payloadType = openDialogPayload.GetType();
                if (ReferenceEquals(openDialogPayload, _displayedDialogPayload))
                    return;

                if (openDialogPayload.IsForceQueue == false && payloadType != typeof(ErrorOpenDialogPayload))
                {
                    if (_displayedDialogPayload != null && payloadType == _displayedDialogPayload.GetType())
                        return;

                    foreach (var alreadyInQueue in _normalPriorityDialogQueue)
                        if (alreadyInQueue.GetType() == payloadType)
                            return;

                    foreach (var alreadyInQueue in _highPriorityDialogQueue)
                        if (alreadyInQueue.GetType() == payloadType)
                            return;
                }

                RegisterNewOpenDialogEvent(openDialogPayload);
            }
            else
            {
                var gameManager = Resolve<IGameManager>();
                gameManager.IsDisplayingDialog = true;
                // The payload is stored before instantiation. Initialize receives the same payload
                // once the BaseDialog component is fetched from the new instance.
                _displayedDialogPayload = openDialogPayload;
                var dialogName = _displayedDialogPayload.DialogPrefabName;
                _currentDisplayedDialog = InternalInstantiateDialog(dialogName).GetComponent<BaseDialog>();
                _currentDisplayedDialog.Initialize(openDialogPayload);
            }
        }

        /// <summary>
        /// Payloads with a priority other than Normal or High are dropped without being queued.
        /// </summary>
        private void RegisterNewOpenDialogEvent(BaseOpenDialogPayload baseOpenDialogPayload)
        {
            switch (baseOpenDialogPayload.Priority)
            {
                case DialogPriority.Normal:
                    _normalPriorityDialogQueue.Enqueue(baseOpenDialogPayload);
                    break;
                case DialogPriority.High:
                    _highPriorityDialogQueue.Enqueue(baseOpenDialogPayload);
                    break;
            }
        }

        private void ActivateBackgroundDarkener(bool isActive)
        {
            BackgroundDarkener.SetActive(isActive);
        }

        /// <summary>
        /// True only when no dialog is on screen and no loader is showing.
        /// </summary>
        private bool IsPossibleToDisplay()
        {
            return _currentDisplayedDialog == null && !_isLoaderShowing;
        }
    }
}
