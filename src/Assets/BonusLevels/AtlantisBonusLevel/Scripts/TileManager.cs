/*
 * One clickable tile of a physics column. Start caches the parent ColumnManager, the label, the
 * renderer, its original material and three child objects found by fixed names. The round manager
 * first stages the next look with UpComingMaterial and UpdateWinValue and then calls RotateTile.
 * UpdateMaterial and ShowWinText, forwarded by TileMaterialChange, apply the staged look.
 * BreakTile plays the normal or dark explosion. After that explosion's duration, ResetTile or
 * KillTile lifts the tile, restores its original material and re-sorts the column, and KillTile
 * also deactivates it.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.AtlantisBonusLevel.Scripts
{
    using BRIRENEX.Common.Fonts.BitmapFont;
    using UnityEngine;

    /// <summary>
    /// atlantis tile manager.
    /// </summary>
    public class TileManager : MonoBehaviour
    {
        /// <summary>
        /// The two method names are used with Invoke, so they must match ResetTile and KillTile
        /// exactly.
        /// </summary>
        private const string BoomAnimationKey = "Boom";
        private const string ResetTileMethodName = "ResetTile";
        private const string KillTileMethodName = "KillTile";

        /// <summary>
        /// the column manager.
        /// </summary>
        public ColumnManager TheColumnManager;
        private GameObject _redEyes;
        private BitMapLabel _winLabel;
        private MeshRenderer _meshRenderer;
        private Animator _rotationAnimator;
        private Animator _breakAnimator;
        private Animator _darkBreakAnimator;
        private Material _upcomingMaterial;
        private Material _originalMaterial;
        
        /// <summary>
        /// is tile lose tile.
        /// </summary>
        public bool IsLoseTile;
        /// <summary>
        /// BreakTile sets this value, and ResetTile or KillTile reads it when lifting the tile.
        /// </summary>
        private float _spacing;

        /// <summary>
        /// unity.
        /// </summary>
        private void Start()
        {
            // The parent object must carry a ColumnManager, because ResetTile and KillTile call
            // FixColumn on it.
            this.TheColumnManager = this.transform.parent.gameObject.GetComponent<ColumnManager>();
            this._winLabel = this.GetComponentInChildren<BitMapLabel>();
            this._meshRenderer = this.GetComponentInChildren<MeshRenderer>();
            // Each child name must exist. If one is missing, FindChild returns null and reading
            // gameObject throws.
            this._rotationAnimator = this.gameObject.transform.FindChild("BonusCell_1").gameObject.GetComponent<Animator>();
            this._breakAnimator = this.gameObject.transform.FindChild("cell_explosion_1").gameObject.GetComponent<Animator>();
            this._darkBreakAnimator = this.gameObject.transform.FindChild("cell_explosion_2").gameObject.GetComponent<Animator>();
            this._redEyes = this.gameObject.transform.FindChild("RedCellEyes").gameObject;
            // The shared material seen at start is kept so it can be restored after a break.
            this._originalMaterial = this._meshRenderer.sharedMaterial;
            // The label stays hidden until ShowWinText runs.
            this._winLabel.enabled = false;
        }
        
        /// <summary>
        /// updates glass win value.
        /// </summary>
        /// <param name="value">The win value.</param>
        /// <param name="valueColor">The color of value.</param>
        public void UpdateWinValue(int value, Color valueColor)
        {
            this._winLabel.text = value.ToString();
            this._winLabel.color = valueColor;
        }
        
        /// <summary>
        /// sets up next material.
        /// </summary>
        /// <param name="material">The material.</param>
        /// <param name="isLoseTile">behavior of tile.</param>
        public void UpComingMaterial(Material material, bool isLoseTile = false)
        {
            this._upcomingMaterial = material;
            this.IsLoseTile = isLoseTile;
        }

        /// <summary>
        /// shows win text.
        /// </summary>
        public void ShowWinText()
        {
            // A lose tile shows its red eyes and no label, and a win tile shows its label and no
            // eyes.
            this._winLabel.enabled = !this.IsLoseTile;
            this._redEyes.SetActive(this.IsLoseTile);
        }

        /// <summary>
        /// breaks the tile.
        /// </summary>
        /// <param name="space">The column space.</param>
        /// <param name="permanently">permanent breakage.</param>
        public void BreakTile(float space, bool permanently = false)
        {
            this._spacing = space;
            float breakTime = 0f;
            // Win tiles use the normal explosion, which lasts 0.8 seconds. Lose tiles use the dark
            // one, which lasts 2.1 seconds.
            if (!this.IsLoseTile)
            {
                this._breakAnimator.gameObject.SetActive(true);
                this._breakAnimator.SetTrigger(BoomAnimationKey);
                breakTime = .8f;
            }
            else
            {
                this._darkBreakAnimator.gameObject.SetActive(true);
                this._darkBreakAnimator.SetTrigger(BoomAnimationKey);
                breakTime = 2.1f;
            }

            // The two methods run the same steps, except that a permanent break also deactivates
            // the tile.
            if (!permanently)
            {
                this.Invoke(ResetTileMethodName, breakTime);
            }
            else
            {
                this.Invoke(KillTileMethodName, breakTime);
            }
        }

        /// <summary>
        /// rotates the tile.
        /// </summary>
        public void RotateTile()
        {
            this._rotationAnimator.SetTrigger("Rotate");
        }

        /// <summary>
        /// updates mesh material (by animation).
        /// </summary>
        public void UpdateMaterial()
        {
            this._meshRenderer.sharedMaterial = this._upcomingMaterial;
        }

        /// <summary>
        /// resets the tile.
        /// </summary>
        public void ResetTile()
        {
            // The tile moves up by 470 plus the spacing, so a spacing of 20 lifts it 490 units.
            this.gameObject.transform.position += new Vector3(0, 470 + this._spacing, 0);
            this._breakAnimator.gameObject.SetActive(false);
            this._meshRenderer.sharedMaterial = this._originalMaterial;
            this._winLabel.enabled = false;
            this._redEyes.SetActive(false);
            // FixColumn orders tiles by height from highest to lowest and sets each mass to 1 plus
            // 100 times the index to the fourth power. The top tile therefore gets 1, the next 101
            // and the third 1601, which makes lower tiles heavier.
            this.TheColumnManager.FixColumn();
        }

        /// <summary>
        /// kills the tile.
        /// </summary>
        private void KillTile()
        {
            this.gameObject.transform.position += new Vector3(0, 470 + this._spacing, 0);
            this._breakAnimator.gameObject.SetActive(false);
            this._meshRenderer.sharedMaterial = this._originalMaterial;
            this._winLabel.enabled = false;
            this._redEyes.SetActive(false);
            this.TheColumnManager.FixColumn();
            // The column is fixed before the tile is deactivated.
            this.gameObject.SetActive(false);
        }
    }
}
