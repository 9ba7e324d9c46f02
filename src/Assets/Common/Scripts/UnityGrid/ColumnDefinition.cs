/*
 * Column side of a grid layout: each ColumnDefinition measures its own width and left edge in
 * world units from the owning layout's columns, then scales and positions the scene transforms
 * assigned to it. Invalidate first subtracts the widths of the non-star columns from the full
 * width to find what is left for star columns. Next it adds up the widths of earlier columns to
 * get this column's position. Finally it applies each matching element's size limits and
 * horizontal alignment, then writes the element's world x through Convert2DToUnity. Pixel and
 * screen-percentage values go through FromScreenToUnity, and the collection class only passes
 * invalidation on unless it is suppressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Assets.Common.Scripts.UnityGrid;

using BRIRENEX.Common.Extensions;
using cyreno.SlotsClub.Assets.TopBar.Scripts;
using BRIRENEX.Common.UnityGrid;

namespace cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid
{
	[XmlRoot]
	public class ColumnDefinition : DefinitionBase
	{
		public ColumnDefinition(GridLayout owner) : base(owner) 
		{
			Init();
		}
	
		public ColumnDefinition()
		{
			Init();
		}
		
		private void Init()
		{
			// NaN marks an unset value: the width is Auto and the min/max limits are off until
			// deserialization or code sets them.
			Width    = new GridLength(double.NaN, GridUnitType.Auto);
			MinWidth = Double.NaN;
			MaxWidth = Double.NaN;
		}

		#region Public Properties
		[XmlElement]
		public GridLength Width { get; set; }
		[XmlAttribute]
		public Double MinWidth { get; set; }
		[XmlAttribute]
		public Double MaxWidth { get; set; }
		/// <summary>
		/// NaN tells Invalidate to use the camera's full view width; a set value replaces it.
		/// </summary>
		public Single BaseWidth = Single.NaN;
		public Double ColumnWidth;
		/// <summary>
		/// NaN starts the run of columns at 0; a set value offsets the position of every column.
		/// </summary>
		public Single BasePosition = Single.NaN;
		public Single ColumnPosition;
		private float _dynamicWidth;
		private float _screenPersent;
		private float _screenScaleX;

		public override void Invalidate()
		{
			if (IgnoreInvalidate)
				return;
			
			base.Invalidate();

			_screenScaleX = ScaleFactor;
			ColumnWidth = 0d;
			ColumnPosition = 0f;

			// Orthographic view width in world units: for example, orthographicSize 5 at a 16:9
			// aspect gives 5 * 2 * 1.78 = about 17.78.
			float fullWidth = float.IsNaN(BaseWidth)
				? DefinitionBase.camera.orthographicSize * 2f * DefinitionBase.camera.aspect
				: BaseWidth;

			// One percent of the screen width in pixels; element and column MinWidth/MaxWidth are
			// percentages multiplied by this.
			_screenPersent = RealScreenWidth * 0.01f;
			ColumnPosition = float.IsNaN(BasePosition) ? 0f : BasePosition;
			_dynamicWidth = fullWidth;

			// Star columns share what remains after the other columns. Worked case: a full width
			// of 20 with a 4-unit pixel column and a 6-unit auto column leaves 10, so a star
			// column with value 50 gets 5.
			foreach (ColumnDefinition column in Owner.Columns)
			{
				if (column.Width.UnitType != GridUnitType.Star)
					_dynamicWidth -= FindColumnWidth(column);
			}

			// Columns are matched by Index, not by list order; the position is the sum of the
			// widths of all lower-indexed columns.
			foreach (ColumnDefinition column in Owner.Columns)
			{
				if (column.Index < Index)
					ColumnPosition += FindColumnWidth(column);
				else if (column.Index == Index)
					ColumnWidth = FindColumnWidth(column);
			}

			IList<UnityEngine.Transform> elems = GetElements();
			foreach (UnityEngine.Transform tr in elems)
			{
				foreach (ElementDefinition elem in Owner.Elements)
				{
					if (elem.ElementName != tr.name || elem.ColumnIndex != Index)
						continue;

					// Centring runs once per element, and IsCenterX records that it is done so
					// later passes skip it.
					if (!elem.IsCenterX)
					{
						CenterPosition(tr, elem);
						elem.IsCenterX = true;
					}

					float position = ColumnPosition;
					double width = ColumnWidth;

					// Each spanned column is invalidated first so its ColumnWidth is current,
					// which also lays out that column's own elements, and its width is then added.
					if (elem.ColumnSpan > 1)
					{
						for (int span = 1; span < elem.ColumnSpan; span++)
						{
							foreach (ColumnDefinition column in Owner.Columns)
							{
								if (column.Index == Index + span)
								{
									column.Invalidate();
									width += column.ColumnWidth;
								}
							}
						}
					}

					float scaleX = tr.localScale.x;

					// An explicit Width is in screen pixels and sets only the x scale so the mesh
					// spans that width; the min/max limits below do not apply in this case.
					if (!double.IsNaN(elem.Width))
					{
						tr.localScale = new UnityEngine.Vector3(FromScreenToUnity((float)elem.Width) / tr.GetComponent<UnityEngine.MeshFilter>().mesh.bounds.size.x,
						                                        tr.localScale.y,
						                                        tr.localScale.z);
					}
					else
					{
						// Min and max widths are percentages of the screen width and clamp the
						// scale evenly in x and y; scaleX keeps the clamped value for the stretch
						// checks below.
						if (!double.IsNaN(elem.MinWidth))
						{
							float minScale = FromScreenToUnity((float)elem.MinWidth * _screenPersent) / tr.GetComponent<UnityEngine.MeshFilter>().mesh.bounds.size.x;
							if (tr.localScale.x < minScale)
							{
								tr.localScale = new UnityEngine.Vector3(minScale, minScale, tr.localScale.z);
								scaleX = minScale;
							}
						}

						if (!double.IsNaN(elem.MaxWidth))
						{
							float maxScale = FromScreenToUnity((float)elem.MaxWidth * _screenPersent) / FindFullElementWidth(tr, elem, false);
							if (tr.localScale.x > maxScale)
							{
								tr.localScale = new UnityEngine.Vector3(maxScale, maxScale, tr.localScale.z);
								scaleX = maxScale;
							}
						}

						// When the screen scale factor exceeds MaxScaleX, the scale becomes their
						// ratio, for example 0.8 / 1.6 = 0.5, which overrides the clamps above.
						if (!float.IsNaN(elem.MaxScaleX) && _screenScaleX > elem.MaxScaleX)
						{
							float limitScale = elem.MaxScaleX / _screenScaleX;
							tr.localScale = new UnityEngine.Vector3(limitScale, limitScale, tr.localScale.z);
						}
					}

					// The flags are tested in this order, so the first match wins; when no flag
					// matches, the element is centred in the width.
					if ((elem.Alignment & ElementAlignment.Left) == ElementAlignment.Left)
					{
						position += FromScreenToUnity((float)elem.Margin.Left);
					}
					else if ((elem.Alignment & ElementAlignment.HorizontalStretch) == ElementAlignment.HorizontalStretch)
					{
						float stretchWidth = (float)width;
						stretchWidth -= FromScreenToUnity((float)elem.Margin.Left);
						stretchWidth -= FromScreenToUnity((float)elem.Margin.Right);

						// Elements with an IGridElement component receive their stretch range and
						// target scale and lay themselves out; their world x is set here because
						// the assignment after this chain skips them.
						var gridElement = tr.GetComponent<IGridElement>();
						if (gridElement != null)
						{
							tr.position = new UnityEngine.Vector3(Convert2DToUnity.GetXPosition(position, FindFullElementWidth(tr, elem, true)),
							                                      tr.position.y,
							                                      tr.position.z);
							gridElement.ObjScale = tr.localScale;
							gridElement.NewScale = stretchWidth / FindFullElementWidth(tr, elem, false);
							gridElement.StartPosition = Convert2DToUnity.GetXPosition(ColumnPosition, 0f);
							gridElement.EndPosiotion = Convert2DToUnity.GetXPosition(ColumnPosition + stretchWidth, 0f);
							gridElement.Direction = "Horizontal";
							gridElement.Invalidate();
						}
						else if (elem.Grid == null)
						{
							// With MinWidth set, the stretch may only enlarge the element, and
							// with MaxWidth set it may only shrink it, so an earlier clamp is not
							// undone; the element is then centred between its margins.
							float newScale = stretchWidth / FindFullElementWidth(tr, elem, false);
							if ((double.IsNaN(elem.MinWidth) || scaleX < newScale) &&
							    (double.IsNaN(elem.MaxWidth) || scaleX > newScale))
							{
								tr.localScale = new UnityEngine.Vector3(newScale, tr.localScale.y, tr.localScale.z);
							}
							position += ((float)width - FindFullElementWidth(tr, elem, true)) * 0.5f +
							            (FromScreenToUnity((float)elem.Margin.Left) - FromScreenToUnity((float)elem.Margin.Right)) * 0.5f;
						}
						else
						{
							position += FromScreenToUnity((float)elem.Margin.Left);
							position -= FromScreenToUnity((float)elem.Margin.Right);
						}
					}
					else if ((elem.Alignment & ElementAlignment.HorizontalStretchLocked) == ElementAlignment.HorizontalStretchLocked)
					{
						float stretchWidth = (float)width;
						stretchWidth -= FromScreenToUnity((float)elem.Margin.Left);
						stretchWidth -= FromScreenToUnity((float)elem.Margin.Right);

						if (elem.Grid == null)
						{
							float newScale = stretchWidth / FindFullElementWidth(tr, elem, false);
							// Same as the stretch case above, but the scale is applied evenly and
							// must also respect the height limits, which are given as percentages
							// of the screen height.
							if ((double.IsNaN(elem.MinWidth) || scaleX < newScale) &&
							    (double.IsNaN(elem.MaxWidth) || scaleX > newScale) &&
							    (double.IsNaN(elem.MinHeight) || FromScreenToUnity((float)elem.MinHeight * RealScreenHeight * 0.01f) / FindFullElementHeight(tr, elem, false) < newScale) &&
							    (double.IsNaN(elem.MaxHeight) || FromScreenToUnity((float)elem.MaxHeight * RealScreenHeight * 0.01f) / FindFullElementHeight(tr, elem, false) > newScale))
							{
								tr.localScale = new UnityEngine.Vector3(newScale, newScale, tr.localScale.z);
							}
							position += ((float)width - FindFullElementWidth(tr, elem, true)) * 0.5f +
							            (FromScreenToUnity((float)elem.Margin.Left) - FromScreenToUnity((float)elem.Margin.Right)) * 0.5f;
						}
						else
						{
							position += FromScreenToUnity((float)elem.Margin.Left);
							position -= FromScreenToUnity((float)elem.Margin.Right);
						}
					}
					else if ((elem.Alignment & ElementAlignment.Right) == ElementAlignment.Right)
					{
						// Places the element's right edge at the right edge of the width, less the
						// right margin.
						position += (float)width - FindFullElementWidth(tr, elem, true);
						position -= FromScreenToUnity((float)elem.Margin.Right);
					}
					else
					{
						position += ((float)width - FindFullElementWidth(tr, elem, true)) * 0.5f;
						position += FromScreenToUnity((float)elem.Margin.Left);
						position -= FromScreenToUnity((float)elem.Margin.Right);
					}

					// The position is the element's left edge in layout units from the left of the
					// view, and the width includes any spanned columns.
					elem.ElementPositionX = position;
					elem.ElementWidth = (float)width;

					if (tr.GetComponent<IGridElement>() == null)
						tr.position = new UnityEngine.Vector3(Convert2DToUnity.GetXPosition(position, FindFullElementWidth(tr, elem, true)),
						                                      tr.position.y,
						                                      tr.position.z);
					elem.Invalidate();
				}
			}
		}
		#endregion

		/// <summary>
		/// Measures a column in world units. Auto takes the widest single-span element in that
		/// column, capped by its MaxWidth, and reduced by the height ratio when its y scale exceeds
		/// its MaxHeight limit. Pixel converts UnitValue from screen pixels. Star takes UnitValue
		/// percent of _dynamicWidth, which must already be computed. The result is then held to the
		/// column's own limits.
		/// </summary>
		private float FindColumnWidth(ColumnDefinition column)
		{
			float width = 0f;
			float maxElementWidth = 0f;

			switch (column.Width.UnitType)
			{
				case GridUnitType.Auto:
					foreach (UnityEngine.Transform tr in column.GetElements())
					{
						foreach (ElementDefinition elem in GetColumnElements(column.Index))
						{
							if (elem.ElementName != tr.name)
								continue;

							float elementWidth = FindFullElementWidth(tr, elem, false);
							if (elem.ColumnSpan == 1 && elementWidth > maxElementWidth)
							{
								maxElementWidth = elementWidth;
								width = elementWidth;

								if (!double.IsNaN(elem.MaxWidth) && width > FromScreenToUnity((float)elem.MaxWidth * _screenPersent))
									width = FromScreenToUnity((float)elem.MaxWidth * _screenPersent);

								if (!double.IsNaN(elem.MaxHeight))
								{
									float heightScale = FromScreenToUnity((float)elem.MaxHeight * RealScreenHeight * 0.01f) / FindFullElementHeight(tr, elem, false);
									if (tr.localScale.y > heightScale && width > width * heightScale)
										width *= heightScale;
								}
							}
						}
					}
					break;
				case GridUnitType.Pixel:
					width = FromScreenToUnity((float)column.Width.UnitValue);
					break;
				case GridUnitType.Star:
					width = _dynamicWidth * ((float)column.Width.UnitValue * 0.01f);
					break;
			}

			// Min is checked first; when the width is raised to MinWidth, the max limit is not
			// applied.
			if (!double.IsNaN(column.MinWidth) && width < FromScreenToUnity((float)column.MinWidth * _screenPersent))
				width = FromScreenToUnity((float)column.MinWidth * _screenPersent);
			else if (!double.IsNaN(column.MaxWidth) && width > FromScreenToUnity((float)column.MaxWidth * _screenPersent))
				width = FromScreenToUnity((float)column.MaxWidth * _screenPersent);

			return width;
		}

		private List<ElementDefinition> GetColumnElements(int colIndex)
		{
			return Owner.Elements.Where(e => e.ColumnIndex == colIndex).CreateList();
		}

		/// <summary>
		/// Converts screen pixels to world units using the floored view width. Worked case:
		/// 1920x1080 with orthographicSize 5 gives floor(17.78) = 17 units, so 960 pixels becomes
		/// 8.5.
		/// </summary>
		private float FromScreenToUnity(float value)
		{
			float height = DefinitionBase.camera.orthographicSize * 2f;
			return value / RealScreenWidth * UnityEngine.Mathf.Floor(height * ((float)RealScreenWidth / (float)RealScreenHeight));
		}
	}
	
	/// <summary>
	/// Collection of column definitions whose invalidation returns early when IgnoreInvalidate is
	/// set and otherwise passes to the base collection.
	/// </summary>
	[XmlRoot]
	public class ColumnDefinitionCollection : DefinitionCollectionBase<ColumnDefinition>
	{
		public ColumnDefinitionCollection(GridLayout owner) : base(owner) 
		{
		}
	
		public ColumnDefinitionCollection() 
		{
		}
		
		public override void Invalidate()
		{
			if (IgnoreInvalidate)
				return;
			
			base.Invalidate();
		}
	}
}
