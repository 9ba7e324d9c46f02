/*
 * Tags one instrument with an inspector-set number, 0 to 6 for the smasher's position and facing
 * tables, and a Broken flag that OnEnable clears whenever the object is activated.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.RockHeroBonusLevel.Scripts
{
    public class SelectedMusicalInstrumentMetadataProvider : MonoBehaviour
    {
        [SerializeField] private int _musicalInstrumentNumber;

        public bool Broken { get; private set; }

        public int MusicalInstrumentNumber
        {
            get { return _musicalInstrumentNumber; }
        }

        public void MarkAsBroken()
        {
            Broken = true;
        }

        public void OnEnable()
        {
            Broken = false;
        }
    }
}
