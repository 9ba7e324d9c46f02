/*
 * Switches a dialog between a set of mobster objects and a set of car objects, each with its own
 * caption, so that showing one set hides the other. Awake maps every listed object to its
 * SlotFatherElement.
 */
using System.Collections.Generic;
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.TheSlotfatherBonusLevel.Scripts
{
    public class MobsterCarDialogManager : MonoBehaviour
    {
        public GameObject[] Mobsters;
        public GameObject[] Cars;

        public GameObject MobstersText;
        public GameObject CarsText;

        /// <summary>
        /// Filled in Awake; Add throws if the same object appears twice across the two arrays, and
        /// an object without a SlotFatherElement is stored with a null value.
        /// </summary>
        public Dictionary<GameObject, SlotFatherElement> DialogElements = new Dictionary<GameObject, SlotFatherElement>();

        private void Awake()
        {
            foreach (var v in Mobsters)
            {
                var element = v.GetComponent<SlotFatherElement>();
                DialogElements.Add(v,element);
            }

            foreach (var v in Cars)
            {
                var element = v.GetComponent<SlotFatherElement>();
                DialogElements.Add(v, element);
            }
        }

        public void ShowMobsters(bool show)
        {
            // The two methods call each other only with false, and the false path calls nothing
            // back, so this cannot recurse.
            if(show)
            {
                ShowCars(false);
            }
            MobstersText.SetActive(show);
            foreach (var v in Mobsters)
            {
                v.SetActive(show);
            }
        }

        public void ShowCars(bool show)
        {
            if(show)
            {
                ShowMobsters(false);
            }
            CarsText.SetActive(show);

            foreach (var v in Cars)
            {
                v.SetActive(show);
            }
        }


    }
}
