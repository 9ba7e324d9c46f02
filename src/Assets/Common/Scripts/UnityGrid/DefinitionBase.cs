using System.Xml.Serialization;
using cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Common.Scripts.UnityGrid
{
    using global::System.Collections.Generic;
    using global::System.ComponentModel;

    using global::BRIRENEX.Common.Modularity;
    using global::BRIRENEX.Common.UnityGrid;
    using global::cyreno.SlotsClub.Common.U3D.Helpers;

    using UnityEngine;

    /// <summary> Defines abstract data item that is related to UI hierarchy </summary>
    [System.Xml.Serialization.XmlRootAttribute]
    public abstract class DefinitionBase : GridBaseClass
    {
        // note: be aware of the state, because it should be treated as ILayoutDefinition
        private GridLayout _owner;

        /// <summary> Screen width in original resolution </summary>
        protected int RealScreenWidth;

        /// <summary> Screen height in original resolution </summary>
        protected int RealScreenHeight;

        /// <summary> Scale factor of original resolution </summary>
        protected float ScaleFactor;

        /// <summary> Elements that are related to this definition </summary>
        /// <remarks> Separate type WeakReference due to prevention cyclic references </remarks>
        [XmlIgnore]
        private readonly List<System.WeakReference> _elements = new List<System.WeakReference>();

        /// <summary> Initializes a new <see cref="DefinitionBase"/> instance </summary>
        /// <param name="owner"> Owner node of layout node hierarchy </param>
        protected DefinitionBase(GridLayout owner)
        {
            // Goes through the Owner setter, so building with an owner also runs Invalidate.
            // Invalidate does nothing while IgnoreInvalidate keeps its default of true.
            this.Owner = owner;
        }

        /// <summary> Initializes a new <see cref="DefinitionBase"/> instance </summary>
        protected DefinitionBase()
        {
        }

        /// <summary> Gets or sets an index of this definition in parent entity </summary>
        [XmlAttribute]
        public int Index { get; set; }

        /// <summary> Gets or sets an owner node of layout node hierarchy </summary>
        [XmlIgnore]
        public GridLayout Owner
        {
            get
            {
                return this._owner;
            }

            set
            {
                // Reassigning the same owner returns early, so it does not trigger another
                // Invalidate and another resolution lookup.
                if (this._owner == value)
                {
                    return;
                }

                this._owner = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Shared by all definitions. Invalidate fills it from Camera.main once, and
        /// FindFullElementWidth reads it. So some definition must have been invalidated with
        /// IgnoreInvalidate off before any width is measured.
        /// </summary>
        public static UnityEngine.Camera camera;
        #region API
        /// <summary> Adds the element to specified column/row definition </summary>
        /// <param name="element"> UI component in the scene </param>
        public void AttachElement(UnityEngine.Transform element)
        {
            // Duplicates are refused, so each Transform is in the list at most once and
            // GetElementWrapper can stop at the first match.
            var has = this.Contains(element);

            if (has)
            {
                // UN: this is nice to have, because we can now rely on container. 
                // otherwise we should have null check when working with elements.
                throw new System.OperationCanceledException("The element is already belongs to this definition.");
            }

            // Held through a WeakReference, so this list alone does not keep the Transform
            // reachable.
            this._elements.Add(new System.WeakReference(element));
            this.Invalidate();
        }

        /// <summary> Removes the element from specified column/row definition </summary>
        /// <param name="element"> UI component in the scene </param>
        public void DettachElement(UnityEngine.Transform element)
        {
            // Throws for an element that was never attached, or whose reference was already
            // collected, because Cleanup drops those first.
            var elementDefinition = this.GetElementWrapper(element);

            if (elementDefinition == null)
            {
                throw new System.OperationCanceledException("The element doesn't belong to this definition.");
            }

            this._elements.Remove(elementDefinition);
            this.Invalidate();
        }

        /// <summary> Checks whether the element is attached to the layout node </summary>
        /// <param name="element"> UI component in the scene </param>
        /// <returns> True in case when the element is in elements list otherwise false </returns>
        public bool Contains(UnityEngine.Transform element)
        {
            var elementDefinition = this.GetElementWrapper(element);
            return elementDefinition != null;
        }

        /// <summary> Finds the element wrapper </summary>
        /// <param name="element"> UI component in the scene </param>
        /// <returns> Instance of <see cref="WeakReference"/> that wraps the given element </returns>
        private System.WeakReference GetElementWrapper(UnityEngine.Transform element)
        {
            // Dead references are dropped before the search, so a collected element is reported as
            // not attached.
            this.Cleanup();

            foreach (var wrapper in this._elements)
            {
                if (!wrapper.IsAlive || !object.Equals(wrapper.Target, element))
                {
                    continue;
                }

                return wrapper;
            }

            return null;
        }

        /// <summary> Gets list of UI elements (related to the grid definition automatically) </summary>
        /// <returns> List of unity elements </returns>
        public System.Collections.Generic.IList<UnityEngine.Transform> GetElements()
        {
            this.Cleanup();

            var result = new List<UnityEngine.Transform>();

            foreach (var wrapper in this._elements)
            {
                // Unity's overloaded == treats a destroyed object as null. So destroyed Transforms
                // are left out of the result, even though Cleanup compares Target as a plain
                // object and keeps their wrappers.
                var element = wrapper.Target as UnityEngine.Transform;

                if (element == null)
                {
                    continue;
                }

                result.Add(element);
            }

            return result;
        }

        /// <summary> Cleanups the UI elements from dead references </summary>
        private void Cleanup()
        {
            // Iterates over a copy, because removing from the list being enumerated would throw.
            var wrappers = this._elements.ToArray();

            foreach (var wrapper in wrappers)
            {
                if (wrapper.Target == null || !wrapper.IsAlive)
                {
                    this._elements.Remove(wrapper);
                }
            }
        }

        /// <summary> Removes all elements </summary>
        public void DetachAllElements()
        {
            // NB: Detach all
            foreach (var wrapper in this._elements)
            {
                wrapper.Target = null;
            }

            this._elements.Clear();
            this.Invalidate();
        }
        #endregion

        #region Implementation of GridBaseClass
        /// <summary> Invalidate this class </summary>
        public override void Invalidate()
        {
            // Every node starts with IgnoreInvalidate true, so nothing below runs until a caller
            // turns it off.
            if (IgnoreInvalidate == true)
            {
                return;
            }
            if (camera == null)
                camera = Camera.main;
            // Resolved on every call. It overwrites RealScreenWidth, RealScreenHeight and
            // ScaleFactor through its out parameters.
            var resolutionHelper = IocManager.Default.Resolve<IResolutionHelper>();
            resolutionHelper.GetOriginalResolutionSize(out this.RealScreenWidth,out this.RealScreenHeight,out this.ScaleFactor);
        }

        /// <summary>
        /// NB: our form has to be rectangular
        /// </summary>
        /// <param name="obj">object whose bounds, including its children, are searched</param>
        /// <param name="element">element definition that receives the found bounds</param>
        /// <returns>minimal x, maximal x, minimal y and maximal y of the object</returns>
        private List<float> FindBounds(Transform obj, ElementDefinition element = null, bool isScale = false, float startX = float.NaN, float endX = float.NaN, float startY = float.NaN, float endY = float.NaN)
        {

            // NaN in a start or end value means no bound yet, and the first renderer found
            // replaces it. If no renderer is reached, all four results stay NaN.
            var xMin = startX;
            var xMax = endX;
            var yMin = startY;
            var yMax = endY;

            // An object with this tag is skipped together with its whole subtree, and the incoming
            // bounds are returned unchanged.
            if (obj.tag != "GridIgnored")
            {
                var rnd = obj.GetComponent<Renderer>();

                if (rnd != null)
                {
                    // Renderer bounds are world-space, so the result is an axis-aligned world
                    // rectangle. For example, a 2 by 4 box centered at (1, 0) gives xMin 0, xMax
                    // 2, yMin -2, yMax 2.
                    var objXmin = rnd.bounds.min.x;
                    var objXmax = rnd.bounds.max.x;
                    var objYmin = rnd.bounds.min.y;
                    var objYmax = rnd.bounds.max.y;

                    if (float.IsNaN(startX) || objXmin < startX)
                    {
                        xMin = objXmin;
                    }

                    if (float.IsNaN(endX) || objXmax > endX)
                    {
                        xMax = objXmax;
                    }

                    if (float.IsNaN(startY) || objYmin < startY)
                    {
                        yMin = objYmin;
                    }

                    if (float.IsNaN(endY) || objYmax > endY)
                    {
                        yMax = objYmax;
                    }
                }

                foreach (Transform child in obj)
                {
                    // Each child starts from the bounds gathered so far, so its result already
                    // includes them and the checks below can only widen them. Children get no
                    // element, so only the top call writes Bounds.
                    var result = this.FindBounds(child, startX: xMin, endX: xMax, startY: yMin, endY: yMax);

                    if (float.IsNaN(xMin) || result[0] < xMin)
                    {
                        xMin = result[0];
                    }

                    if (float.IsNaN(xMax) || result[1] > xMax)
                    {
                        xMax = result[1];
                    }
                    
                    if (float.IsNaN(yMin) || result[2] < yMin)
                    {
                        yMin = result[2];
                    }

                    if (float.IsNaN(yMax) || result[3] > yMax)
                    {
                        yMax = result[3];
                    }
                }

                if (element != null)
                {
                    // The order is xMin, xMax, yMin, yMax, the same as the returned list.
                    element.Bounds[0] = xMin;
                    element.Bounds[1] = xMax;
                    element.Bounds[2] = yMin;
                    element.Bounds[3] = yMax;
                }
            }

            return new List<float>() { xMin, xMax, yMin, yMax };
        }

        /// <summary>
        /// Multiplies local x and y scales from obj up to the root. For example, 0.5 under a parent
        /// of 2 under a root of 1 gives 1.0. NaN arguments mark the first call.
        /// </summary>
        public float[] FindRealScale(Transform obj, float xScale = float.NaN, float yScale = float.NaN)
        {
            if (float.IsNaN(xScale))
            {
                xScale = obj.localScale.x;
            }
            else
            {
                // NB: do correction of translation scales
                xScale *= obj.localScale.x;
            }

            if (float.IsNaN(yScale))
            {
                yScale = obj.localScale.y;
            }
            else
            {
                // NB: do correction of translation scales
                yScale *= obj.localScale.y;
            }

            if (obj.parent != null)
            {
                var scaleResult = this.FindRealScale(obj.parent, xScale, yScale);

                xScale = scaleResult[0];
                yScale = scaleResult[1];

            }

            return new float[] { xScale, yScale };
        }

        public void CenterPosition(Transform obj, ElementDefinition element)
        {
            // isCenter makes this a one-time step per element definition; later calls leave the
            // container where it is.
            if (!element.isCenter)
            {
                var bounds = this.FindBounds(obj, element);
                var childrens = new List<Transform>();

                // Children are unparented first. Assigning parent keeps world position, so moving
                // the container afterwards leaves the visible content where it was.
                while (obj.childCount > 0)
                {
                    var child = obj.GetChild(0);
                    childrens.Add(child);
                    child.parent = null;
                }

                // NB: move container to element to the center
                obj.position = new Vector3(bounds[0] + (bounds[1] - bounds[0]) * 0.5f, bounds[2] + (bounds[3] - bounds[2]) * 0.5f, obj.position.z);

                // Reattaching in the removed order restores sibling order, and the children keep
                // their world positions, so only their local offsets change. For example, bounds x
                // -2..6 put the container at x 2.
                foreach (var child in childrens)
                {
                    child.parent = obj;
                }

                element.isCenter = true;
            }
        }

        /// <summary>
        /// NB: our form has to be rectangular
        /// </summary>
        /// <param name="obj">object whose width is searched</param>
        /// <param name="element">element definition that receives the found bounds</param>
        /// <returns>full width of the object, reduced to fit the screen width</returns>
        public float FindFullElementWidth(Transform obj, ElementDefinition element, bool isScale = false)
        {
            // Also writes the measured bounds into element.Bounds.
            var resultBounds = FindBounds(obj, element, isScale);
            var resultWidth = resultBounds[1] - resultBounds[0];
            var widthReducer = 0.8f;
            //UN: 18.08.2014. Network slot machines will have really bad generated GUI if we won't do this check.
            //Right now it looks like a confusing mess, but in the future we will create a better algorithm to define the size of our elements.
            var deviceWidth = camera.orthographicSize * 2 * camera.aspect;

            // Shrinks by 20% per pass until the width fits the orthographic camera's view width.
            // For example, width 15 with a view of 10 goes 15, 12, 9.6, so localScale ends at 0.64
            // of its start. A NaN width skips the loop.
            while (resultWidth > deviceWidth)
            {
                // Only the tracked width shrinks here; element.Bounds keeps the values measured
                // before shrinking.
                obj.localScale *= widthReducer;
                resultWidth *= widthReducer;
            }

            return resultWidth;
        }

        public float FindFullElementHeight(Transform obj, ElementDefinition element, bool isScale = false)
        {
            var resultBounds = FindBounds(obj, element, isScale);
            var resultHeight = resultBounds[3] - resultBounds[2];

            return resultHeight;
        }
        #endregion
    }
}
