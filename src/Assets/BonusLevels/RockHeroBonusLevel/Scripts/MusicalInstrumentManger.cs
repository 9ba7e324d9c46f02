/*
 * Wraps one instrument in the rock hero bonus level. It swaps the sprite to its broken image and
 * routes amounts to the attached text effects: the win text carries real payouts, and the lose
 * text carries the fake amounts shown at the end. Callers set an amount first and trigger the
 * matching text animation later.
 */
using System.Globalization;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.RockHeroBonusLevel.Scripts
{
    public class MusicalInstrumentManger : MonoBehaviour
    {
        [SerializeField] private Sprite _brokenInstrumentTexture;
        [SerializeField] private BonusTextEffects _bonusTextEffects;

        public void SwitchToBroken()
        {
            var spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            spriteRenderer.sprite = _brokenInstrumentTexture;
        }

        public void UpdateWinAmount(int amount)
        {
            // The invariant culture keeps the digits independent of the device locale.
            _bonusTextEffects.UpdateWinText(amount.ToString(CultureInfo.InvariantCulture));
        }

        public void UpdateFakeAmount(int amount)
        {
            _bonusTextEffects.UpdateLoseText(amount.ToString(CultureInfo.InvariantCulture));
        }

        public void PlayWinAmountAnimation()
        {
            _bonusTextEffects.ShowWinText(true);
        }

        public void PlayFakeWinAnimation()
        {
            _bonusTextEffects.ShowLoseText(true);
        }
    }
}
