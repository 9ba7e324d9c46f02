namespace cyreno.SlotsClub.Assets.BonusLevels.AtlantisBonusLevel.Scripts
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// atlantis bonus column manager.
    /// </summary>
    public class ColumnManager : MonoBehaviour
    {
        /// <summary>
        /// tiles.
        /// </summary>
        public List<Transform> Tiles;
       
        /// <summary>
        /// unity.
        /// </summary>
        private void Start()
        {
            this.FixColumn();
        }

        /// <summary>
        /// fixes the column.
        /// </summary>
        public void FixColumn()
        {
            this.SortTiles();
            this.FixMass();
        }

        /// <summary>
        /// sorts the tiles.
        /// </summary>
        private void SortTiles()
        {
            // Sorting ascending by y and then reversing puts the highest tile at index 0.
            this.Tiles.Sort(new PositionYCompare());
            this.Tiles.Reverse();
        }
        
        /// <summary>
        /// fixes the column's rigid bodies mass.
        /// </summary>
        private void FixMass()
        {
            const int BaseMass = 1;

            for (int i = 0; i < this.Tiles.Count; i++)
            {
                // Mass grows with the fourth power of the index, giving 1, 101, 1601, 8101 and so
                // on down the list. Lower tiles are therefore far heavier than the tiles above
                // them.
                int plusMass = i * i * i * i * 100;
                int mass = BaseMass + plusMass;
                this.Tiles[i].gameObject.GetComponent<Rigidbody>().mass = mass;
            }
        }
    }
}
