using System;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Svg;

namespace IxvoTran.Diagramming.Import
{
	/// <summary>
	/// Imports Scalable Vector Graphics (.SVG files)
	/// </summary>
	public class SvgImporter
	{
		private bool topLevelGroupIsPage;

		/// <summary>
		/// Initializes the object.
		/// </summary>
		public SvgImporter()
		{
			TopLevelGroupIsPage = true;
		}

		/// <summary>
		/// Imports the contents of a SVG (Scalable Vector Graphics) file in a Diagram.
		/// </summary>
		/// <param name="filePath">Path to the .svg file to import objects from.</param>
		/// <param name="diagram">Diagram to import objects into.</param>
		public void Import(string filePath, Diagram diagram)
		{
			// The current unit is saved so the diagram can be put back in it once the groups are
			// placed in import units.
			var originalMeasureUnit = diagram.MeasureUnit;
			var unitForImport = MeasureUnit.Pixel;

			diagram.ClearAll();
			var source = new SvgContent();

			// Only the first entry of SvgList is read below, so it is assumed to hold at least one
			// item.
			var svgGroups = source.SplitGroups(filePath, TopLevelGroupIsPage);
			var viewBox = source.SvgList[0].ViewBox;
			var width = source.SvgElement.GetAttribute(ResourceStrings.GetString(8165));
			if (!viewBox.IsEmpty && !string.IsNullOrEmpty(width) && !width.Trim().EndsWith("%"))
			{
				var unit = new Measure(width);

				// The scale is view box units per inch. For example, a view box 800 wide with a
				// width of 8in gives 100 units per inch.
				double scale = viewBox.Width /
					unit.Unit.Convert(unit.Amount, MeasureUnit.Inch, null);
				unitForImport = new MeasureUnit(ResourceStrings.GetString(7987), scale);
			}
			// Import units are set before any item is created, so group bounds and path points map
			// directly to diagram coordinates.
			diagram.ChangeUnit(unitForImport);

			foreach (var group in svgGroups)
			{
				RectangleF groupBounds = group.Content.GetBounds();

				if (group.IsNode())
				{
					SvgNode svgNode = diagram.Factory.CreateSvgNode(groupBounds) as SvgNode;
					svgNode.Content = group.Content;
					svgNode.Transparent = true;
				}
				else
				{
					// A link follows the path of only the first visible element. Its first and
					// last points become the link ends.
					PointF[] points = group.Content.SvgList[0].VisibleElements[0].Path.PathPoints;
					DiagramLink link = diagram.Factory.CreateDiagramLink(points[0], points[points.Length - 1])
						as DiagramLink;
					// The default control points from creation are removed so the link keeps
					// exactly the path's points.
					link.ControlPoints.Clear();
					link.ControlPoints.AddRange(new PointCollection(points));
					link.UpdateFromPoints(false);

					link.Text = group.GetText();
				}
			}

			diagram.ChangeUnit(originalMeasureUnit);
		}

		/// <summary>
		/// Gets or sets whether top level groups are considered as
		/// containing diagram content or diagram pages.
		/// The default value is true.
		/// </summary>
		/// <remarks>
		/// If you want
		/// to literally translate SVG group as diagram node, set this
		/// property to false
		/// </remarks>
		public bool TopLevelGroupIsPage
		{
			get { return topLevelGroupIsPage; }
			set { topLevelGroupIsPage = value; }
		}
	}
}
