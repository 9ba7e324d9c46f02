/*
 * Holds the inspector-set guitar number for one dialog choice, a clickable flag the manager clears
 * after the first pick, and helpers that recolour the sprite.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.RockHeroBonusLevel.Scripts
{
    public class SelectedGuitarMetadataProvider : MonoBehaviour
    {
        [SerializeField] private int _guitarNumber;
        private SpriteRenderer _renderer;

        public int GuitarNumber
        {
            get { return _guitarNumber; }
        }

        public bool IsClickable = true;

        // Use this for initialization
        void Start()
        {
            // TurnBlack and TurnWhite need this renderer, so they must not run before Start.
            _renderer = GetComponent<SpriteRenderer>();
        }

        public void TurnBlack()
        {
            _renderer.color = Color.black;
        }

        public void TurnWhite()
        {
            _renderer.color = Color.white;
        }
    }
}
