/*
 * Base for dialogs: it wires frame colliders to OnFrameAction and plays a pop-in scale animation
 * on Start. The later steps run in order. AfterDialogOpen refreshes bitmap labels, and
 * DestroyDialog shrinks the dialog away and destroys it after the animation time. DestroyThis
 * calls the subclass's OnDismissDialog and then clears the game manager's dialog flag. Subclasses
 * supply Initialize and OnDismissDialog and may override the open and dismiss hooks.
 */
namespace cyreno.SlotsClub.Assets.Dialogs._Common.Scripts
{
    using System.Collections;
    using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
    using cyreno.SlotsClub.Common.U3D.Helpers;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
    using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
    using BRIRENEX.Common.Core;
    using BRIRENEX.Common.Extensions;
    using BRIRENEX.Common.Fonts.BitmapFont;
    using BRIRENEX.Common.Logger.Base;
    using UnityEngine;

    public abstract class BaseDialog : ViewModel
    {
        protected const float DismissAnimationTime = 0.17f;
        private const float SmallScale = 0f;
        private const float BigScale = 1.05f;

        public Collider[] FrameColliders;
        public GameObject BackgroundPlaceHolder;

        private Vector3 _originalScale;
        private float _destroyTimer = 0f;

        /// <summary>
        /// Subclasses set this false to keep IsDisplayingDialog untouched when they are destroyed.
        /// </summary>
        protected bool UpdateButtonsStateOnDestroy = true;

        protected BaseDialog()
        {
        }

        protected override void Awake()
        {
            base.Awake();

            if (FrameColliders.IsNullOrEmpty())
            {
                return;
            }

            foreach (var col in FrameColliders)
            {
                // Every frame collider calls OnFrameAction, which does nothing unless a subclass
                // overrides it.
                col.gameObject.CreateCommand(OnFrameAction);
            }
        }

        protected virtual void OnFrameAction()
        {
        }

        protected override void Start()
        {
            base.Start();
            BeforeDialogOpen();

            // The original scale is stored before shrinking, so both animations scale relative to
            // the authored size.
            _originalScale = gameObject.transform.localScale;
            gameObject.transform.localScale = new Vector3(_originalScale.x * SmallScale, _originalScale.y * SmallScale, _originalScale.z);

            // The dialog grows from zero to 105% in 0.17 seconds and then settles to its original
            // size in 0.07 seconds. AfterDialogOpen is sent by name at 0.17 seconds.
            UnityAnimationHelper.CreateAnimHelper().BeginAnimationPipeline(gameObject, WrapMode.Once)
                .AddScaleAnimation(new Vector3(_originalScale.x * BigScale, _originalScale.y * BigScale, 1), DismissAnimationTime, 0f, 0f)
                .AddScaleAnimation(new Vector3(_originalScale.x, _originalScale.y, 1), 0.07F, 0f, 0f)
                .AddAnimationEvent("AfterDialogOpen", SendMessageOptions.DontRequireReceiver, DismissAnimationTime).EndAnimationPipeline().PlayAnim();
        }

        public void DestroyThis()
        {
            try
            {
                // Runs the subclass cleanup before the game object is destroyed.
                OnDismissDialog();
                Destroy(gameObject);
            }

            finally
            {
                // In finally, so the dialog flag is cleared even if OnDismissDialog throws.
                UpdateButtonsState();
            }
        }

        private void UpdateButtonsState()
        {
            if (!UpdateButtonsStateOnDestroy)
            {
                return;
            }

            var gameManager = Resolve<IGameManager>();
            gameManager.IsDisplayingDialog = false;
        }

        public void DestroyDialog()
        {
            BeforeDismissDialog();

            PlayDismissAnimation();
            // Destruction waits for the same 0.17 seconds the shrink animation takes.
            StartCoroutine(StartDestroyTimer(DismissAnimationTime));
        }

        private IEnumerator StartDestroyTimer(float timeoutSecs)
        {
            _destroyTimer = 0f;
            while (_destroyTimer < timeoutSecs)
            {
                _destroyTimer += Time.deltaTime;
                yield return null;
            }
            DestroyThis();
        }

        protected void PlayDismissAnimation()
        {
            UnityAnimationHelper.CreateAnimHelper().BeginAnimationPipeline(gameObject, WrapMode.Once)
                .AddScaleAnimation(new Vector3(_originalScale.x * SmallScale, _originalScale.y * SmallScale, 1), DismissAnimationTime, 0f, 0f).EndAnimationPipeline().PlayAnim();
        }

        public abstract void Initialize(BaseOpenDialogPayload openDialogPayload);

        public virtual void BeforeDialogOpen()
        {
        }

        public virtual void AfterDialogOpen()
        {
            // Forces every child bitmap label to refresh once the open animation has finished.
            FixLabels();
        }

        public virtual void BeforeDismissDialog()
        {
        }

        public abstract void OnDismissDialog();

        public virtual bool IsDismissible()
        {
            return false;
        }

        protected void LoadDialogBackground(int machineId, string imageName)
        {
            var assetsManager = Resolve<IAssetManager>();
            var backgroundTexture = assetsManager.LoadTexture(imageName);

            if (backgroundTexture != null)
            {
                var placeHolder = BackgroundPlaceHolder.GetComponent<Renderer>();
                // Only when the texture loaded; otherwise the placeholder keeps its current
                // material texture and an error is logged.
                placeHolder.material.mainTexture = backgroundTexture;
            }
            else
            {
                LogHelper.LogError(LogOperationType.Trace, "Cannot load dialog background, please make sure the textures are available (bundle or local)", LogTarget.File | LogTarget.Console);
            }
        }

        protected virtual void DismissDialog()
        {
            // Only publishes a dismiss request. The dialog does not destroy itself here.
            Publish(new BaseDismissDialogPayload());
        }

        private void FixLabels()
        {
            var fixLabels = GetComponentsInChildren<BitMapLabel>();

            foreach (var label in fixLabels)
            {
                if (label == null)
                {
                    continue;
                }

                label.MarkAsChanged();
            }
        }
    }
}
