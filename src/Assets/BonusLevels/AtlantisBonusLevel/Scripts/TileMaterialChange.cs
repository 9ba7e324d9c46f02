namespace cyreno.SlotsClub.Assets.BonusLevels.AtlantisBonusLevel.Scripts
{
    using UnityEngine;

    /// <summary>
    /// tile object for material change.
    /// </summary>
    public class TileMaterialChange : MonoBehaviour
    {
        private TileManager _tManager;

        /// <summary>
        /// unity.
        /// </summary>
        private void Start()
        {
            // This component must sit on a direct child of a TileManager. Its public methods only
            // forward to that tile.
            this._tManager = this.transform.parent.gameObject.GetComponent<TileManager>();
        }

        /// <summary>
        /// updates the materials on tile.
        /// </summary>
        public void UpdateMaterial()
        {
            // This applies the material set by UpComingMaterial.
            this._tManager.UpdateMaterial();
        }

        /// <summary>
        /// shows the text.
        /// </summary>
        public void ShowText()
        {
            this._tManager.ShowWinText();
        }
    }
}
