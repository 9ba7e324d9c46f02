using cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid;
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENEX.Common.UnityGrid
{
    /// <summary> Represents a base component of layout node hierarchy </summary>
    /// <remarks> Usual tree style hierarchy: [Parent]* --> [OwnerNode] --> [Children]* </remarks>
    [System.Xml.Serialization.XmlRootAttribute]
    public class GridBaseClass
    {
        /// <summary>
        /// Defaults to true, so every node skips Invalidate until a caller clears the flag.
        /// ElementDefinition.Invalidate clears it for its grid's rows and columns.
        /// </summary>
        private bool _ignoreInvalidate = true;
        /// <summary> Initializes a new <see cref="GridBaseClass"/> instance </summary>
        public GridBaseClass()
        {
        }

        /// <summary> Gets or sets whether invalidation is skipped </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public virtual bool IgnoreInvalidate
        {
            get
            {
                return this._ignoreInvalidate;
            }

            set
            {
                this._ignoreInvalidate = value;
            }
        }


        #region API

        /// <summary> Recalculates class inner state based on owner state </summary>
        public virtual void Invalidate()
        {
        }
        #endregion
    }
}
