/*
 * Runs a tiered special sale in which packages are bought one at a time in rows of five.
 * Initialize reads the regular package list and fills the buy buttons with the current row. It
 * also sets the rank bar and countdown. It flags the dialog as open on the game manager. A buy
 * click publishes a purchase request and disables the active command. The reply comes back as a
 * PurchaseProgressPayload: a cancel re-enables the command, errors dismiss the dialog, and success
 * plays coins and advances Step. The dialog then redraws the row or closes after the last row.
 */
namespace cyreno.SlotsClub.Assets.Dialogs.SpecialSaleDialog.Scripts
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
    using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
    using cyreno.SlotsClub.Common.U3D.Helpers;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
    using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
    using global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects;
    using UnityEngine;

    public class SpecialPurchaseDialog : BaseDismissibleDialog
    {
        /// <summary>
        /// With three rows of five the sale spans fifteen packages; MaxRows is used only in the
        /// end-of-sale check.
        /// </summary>
        private const int MaxPackagesPerRow = 5;
        private const int MaxRows = 3;

        [HideInInspector]
        public float TintPercentage;

        public SpecialSaleBuyButton[] SaleBuyButtons;
        public SpecialSaleRankBar SaleRankBar;
        public SpecialSaleTimer Timer;
        public ParticleSystem CoinsParticleSystem;

        /// <summary>
        /// Command on the button most recently switched to Active by InitButtons. Every enable and
        /// disable in the purchase flow goes through it, so it stays null until some button has
        /// become Active.
        /// </summary>
        private AnimatedButtonCommand _activeButtonCommand;
        private Regular _regularPackages;
        /// <summary>
        /// Set when the purchase is requested, then marked Bought once consumption succeeds.
        /// </summary>
        private InAppProduct _pendingInAppProduct;

        public override void Subscribe()
        {
            Subscribe<PurchaseProgressPayload>(OnPurchaseProgressPayload, null, true);
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            var o = (SpecialPurchaseOpenDialogPayload)openDialogPayload;
            _regularPackages = o.PurchasePackagesObj.Regular;

            var nextPackages = GetNextPackages(MaxPackagesPerRow);
            InitButtons(nextPackages);
            SaleRankBar.Init(GetCurrentRank());
            Timer.Init(_regularPackages.SaleTimeEndSecs);

            var gameManager = Resolve<IGameManager>();
            // Cleared again in OnDismissDialog.
            gameManager.IsSpecialPurchaseDialogOpen = true;
        }

        private int GetCurrentRank()
        {
            // Step is 1-based: the package being offered sits at index Step-1. For example, Step 7
            // gives (6)/5 = rank 1, the second row, and Step 11 gives rank 2.
            var currentRank = (_regularPackages.Step - 1) / MaxPackagesPerRow;
            return currentRank;
        }

        private IList<InAppProduct> GetNextPackages(int nextPackagesCount = MaxPackagesPerRow)
        {
            var currentRank = GetCurrentRank();
            var resultList = new List<InAppProduct>();

            // For rank 1 this walks indices 5 to 9. The Count check lets a short final row fill
            // fewer buttons.
            var startIndex = currentRank * MaxPackagesPerRow;
            var range = currentRank * MaxPackagesPerRow + nextPackagesCount;
            for (var index = startIndex; index < range && index < _regularPackages.InAppProducts.Count; index++)
            {
                var product = _regularPackages.InAppProducts[index];
                var productState = GetProductStateByStep(_regularPackages.Step, index);
                // The state is written onto the shared product object itself, so the same objects
                // carry their state between calls.
                product.ItemState = productState;
                resultList.Add(product);
            }
            return resultList;
        }

        /// <summary>
        /// Get status by step number: the step number defines the curIndex which is the current purchase
        /// All the packages with lower index which are before the next purchase - Bought
        /// All the packages with the same index as the next purchase - Active
        /// The packpage with the index+1 is Next
        /// The packages which are after the next+1 are Hidden
        /// </summary>
        /// <param name="step"></param>
        /// <param name="curIndex"></param>
        /// <returns name="SpecialSaleItemState"></returns>
        private SpecialSaleItemState GetProductStateByStep(int step, int curIndex)
        {
            // Traced with step 7: index 5 gives 6 < 7 and is Bought, index 6 gives 7 and is
            // Active, index 7 gives 8 and is Next, and indices 8 and 9 are Hidden.
            if (curIndex + 1 < step)
            {
                return SpecialSaleItemState.Bought;
            }

            if (curIndex + 1 == step)
            {
                return SpecialSaleItemState.Active;
            }

            if (curIndex + 1 == step + 1)
            {
                return SpecialSaleItemState.Next;
            }

            return SpecialSaleItemState.Hidden;
        }

        private void InitButtons(IList<InAppProduct> products)
        {
            // Button i shows the i-th product of the row. Extra buttons or extra products beyond
            // the shorter list are left untouched.
            for (int i = 0; i < SaleBuyButtons.Length && i < products.Count; i++)
            {
                var worldButton = SaleBuyButtons[i];
                var productToShow = products[i];

                worldButton.SetInAppProduct(productToShow);
                // ChangeState returns true only when the button newly enters Active. Only that
                // button gets a command, and the command carries its product as the click
                // parameter.
                var shouldTint = worldButton.ChangeState(productToShow.ItemState);
                if (shouldTint)
                {
                    _activeButtonCommand = worldButton.CreateAnimationButtonCommand(OnBuyButton, TintPercentage);
                    _activeButtonCommand.CommandParameter = productToShow;
                }
            }
        }

        private void OnBuyButton(InAppProduct product)
        {
            // Disabled before publishing so a second request cannot start while this one is
            // pending.
            _activeButtonCommand.IsEnabled = false;
            _pendingInAppProduct = product;
            Publish(new PurchaseRequestPayload(product.MarketId));
        }

        private void OnPurchaseProgressPayload(PurchaseProgressPayload purchaseProgressPayload)
        {
            // Published for every progress state before the switch. States not listed below cause
            // nothing else.
            Publish(new ShowLoaderPayload(LoaderType.Boxes, false, true, 0f));

            switch (purchaseProgressPayload.PurchaseProgressState)
            {
                case PurchaseProgressState.PurchaseCanceled:
                    OnPurchaseCanceled();
                    break;
                case PurchaseProgressState.PurchaseError:
                case PurchaseProgressState.VerificationError:
                case PurchaseProgressState.VerificationFailed:
                case PurchaseProgressState.PurchaseConsumeError:
                    // Any failure closes the dialog through the dismiss payload instead of
                    // restoring the button.
                    DismissDialog();
                    break;
                case PurchaseProgressState.PurchaseConsumeSuccess:
                    StartCoroutine(OnPurchaseCompletedSuccessfully());
                    break;
            }
        }

        private void OnPurchaseCanceled()
        {
            _activeButtonCommand.IsEnabled = true;
        }

        private IEnumerator OnPurchaseCompletedSuccessfully()
        {
            _activeButtonCommand.ResetCommandToInitalState();

            //Find the cur step button - step -1 is the number of bought packages cycled by 5 and like in array[0,1,2..] the indexes will always start from 0
            var curButton = SaleBuyButtons[(_regularPackages.Step - 1) % MaxPackagesPerRow];

            //Wait for finish to play the particles
            var newPosition = curButton.transform.position;
            // Keeps the particle system's own depth while moving it onto the button's x and y.
            newPosition.z = CoinsParticleSystem.gameObject.transform.position.z;
            CoinsParticleSystem.gameObject.transform.position = newPosition;
            CoinsParticleSystem.Play();
            yield return new WaitForSeconds(3.0f);

            _pendingInAppProduct.ItemState = SpecialSaleItemState.Bought;
            // Step advances before the row is recomputed, so GetNextPackages sees the next package
            // as Active.
            _regularPackages.Step += 1;
            var waitTime = 2;

            //If there are no more buttons to be able to buy (the button which was purchased is the last in the row - we have to show the next iteration buttons)
            var isLastButtonFade = (_regularPackages.Step - 1) % MaxPackagesPerRow == 0;
            // For example, buying at Step 10 gives Step 11, and (11-1) % 5 == 0 means the row is
            // finished. Buying at Step 7 gives 8, which is not 0, so the same row is just
            // recomputed.
            if (isLastButtonFade)
            {
                // Step 11 gives rank 2, so two stars show.
                var curRank = (_regularPackages.Step - 1) / MaxPackagesPerRow;
                SaleRankBar.Init(curRank);

                foreach (var bt in SaleBuyButtons)
                {
                    // None maps to no state object, so every button simply fades out before the
                    // new row appears.
                    bt.ChangeState(SpecialSaleItemState.None);
                }
                yield return new WaitForSeconds(1.0f);
                // The one second already waited is taken off the later pause.
                waitTime--;

                // Rows end at Step 6, 11 and 16. Only 16 satisfies 16 + 1 > 15, so the completion
                // sequence plays after the third row.
                if (_regularPackages.Step + 1 > MaxRows * MaxPackagesPerRow)
                {
                    _activeButtonCommand.IsEnabled = false;
                    CoinsParticleSystem.Stop();
                    StartCoroutine(PlaySpecialSaleCompletedSequence());
                    yield break;
                }
            }

            // After a row change every button fades in from None. Within a row, only buttons whose
            // state changed animate.
            var nextPackages = GetNextPackages(MaxPackagesPerRow);
            InitButtons(nextPackages);
            // This targets the command InitButtons just created for the new Active button. It
            // stays off for waitTime seconds (2, or 1 after a row change) so purchases wait for
            // the fades.
            _activeButtonCommand.IsEnabled = false;
            CoinsParticleSystem.Stop();
            yield return new WaitForSeconds(waitTime);
            _activeButtonCommand.IsEnabled = true;
        }

        private IEnumerator PlaySpecialSaleCompletedSequence()
        {
            // Gives the finished sale 2.5 seconds on screen before dismissing.
            yield return new WaitForSeconds(2.5f);
            DismissDialog();
        }

        public override void OnDismissDialog()
        {
            var gameManager = Resolve<IGameManager>();
            // Clears the flag set in Initialize.
            gameManager.IsSpecialPurchaseDialogOpen = false;
        }
    }
}
