/*
 * Shows one of two head images, On or Off, for each of the three characters. ChangeCharacterHead
 * hides all six images and then turns on exactly one image per pair. The characters before the
 * given one in the order Elvis, Marylin, Dean are shown Off and the rest On, so Elvis shows all
 * three On and None shows all three Off.
 */
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.FiftiesBonusLevel.Scripts
{
    public class CharacterHeadManager : MonoBehaviorBase
    {
        public GameObject ElvisOn;
        public GameObject ElvisOff;
        public GameObject MarylinOn;
        public GameObject MarylinOff;
        public GameObject DeanOn;
        public GameObject DeanOff;

        public void ChangeCharacterHead(FiftiesBonusManager.Characters character)
        {
            // Hiding everything first means only the images enabled in the chosen case stay
            // visible.
            HideAll();
            switch (character)
            {
                case FiftiesBonusManager.Characters.Elvis:
                    ElvisOn.SetActive(true);
                    MarylinOn.SetActive(true);
                    DeanOn.SetActive(true);
                    break;
                case FiftiesBonusManager.Characters.Marylin:
                    ElvisOff.SetActive(true);
                    MarylinOn.SetActive(true);
                    DeanOn.SetActive(true);
                    break;
                case FiftiesBonusManager.Characters.Dean:
                    ElvisOff.SetActive(true);
                    MarylinOff.SetActive(true);
                    DeanOn.SetActive(true);
                    break;
                case FiftiesBonusManager.Characters.None:
                    ElvisOff.SetActive(true);
                    MarylinOff.SetActive(true);
                    DeanOff.SetActive(true);
                    break;
                // Any other value leaves all six images hidden.
                default:
                    break;
            }
        }

        private void HideAll()
        {
            ElvisOn.SetActive(false);
            ElvisOff.SetActive(false);
            MarylinOn.SetActive(false);
            MarylinOff.SetActive(false);
            DeanOn.SetActive(false);
            DeanOff.SetActive(false);
        }


    }
}
