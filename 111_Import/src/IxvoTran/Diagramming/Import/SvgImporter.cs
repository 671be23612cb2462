using System;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;
using IxvoTran.Diagramming;
using SM = System.Math;

namespace IxvoTran.Diagramming.Import
{
    #region SvgImporter

    /// <summary>
    /// Converts an SVG graphic into an equivalent IxvoTran.Diagramming diagram.
    /// </summary>
    public class SvgImporter
    {
        bool topLevelGroupIsPage;

        /// <summary>
        /// Initializes a new instance of the SvgImporter class.
        /// </summary>
        public SvgImporter()
        {
            TopLevelGroupIsPage = true;
        }

        /// <summary>
        /// Converts an SVG graphic into an equivalent IxvoTran.Diagramming diagram.
        /// </summary>
        /// <param name="filePath">File path to the SVG file.</param>
        /// <param name="diagram">The target diagram.</param>
        public void Import(string filePath, Diagram diagram)
        {
            MeasureUnit origUnit = diagram.MeasureUnit;
            MeasureUnit unit = MeasureUnit.Pixel;
            diagram.ClearAll();
            
            IxvoTran.Svg.SvgContent contents = new IxvoTran.Svg.SvgContent();
            List<IxvoTran.Svg.SvgGroup> groups = contents.SplitGroups(filePath, this.TopLevelGroupIsPage);

            Rect bounds = contents.SvgList[0].ViewBox;
            string width = contents.SvgElement.GetAttribute("width");
            if (!bounds.IsEmpty && !string.IsNullOrEmpty(width) && !width.Trim().EndsWith("%"))
            {
                global::Measure realm = new global::Measure(width);
                
                double dxPerInch = bounds.Width / realm.Unit.Convert(realm.Value, MeasureUnit.Inch, null);
                unit = new MeasureUnit("custom", dxPerInch);
            }
            diagram.ChangeUnit(unit);

            foreach (IxvoTran.Svg.SvgGroup group in groups)
            {
                Rect imported = group.Content.GetBounds();

                if (group.IsNode())
                {
                    SvgNode node = diagram.Factory.CreateSvgNode(imported);
                    node.Content = group.Content;
                    node.Transparent = true;
                }
                else
                {
                    List<Point> points = group.Content.SvgList[0].VisibleElements[0].Path.PathPoints;
                    DiagramLink link = diagram.Factory.CreateDiagramLink(
                        points[0],
                        points[points.Count - 1]);
                    link.ControlPoints.Clear();
                    link.ControlPoints.AddRange(new PointCollection(points));

                    link.UpdateFromPoints(false);

                    link.Text = group.GetText();
                }
            }

            diagram.ChangeUnit(origUnit);
        }

        /// <summary>
        /// Gets or sets a value indicating whether groups in the topmost (first) level should be treated as pages.
        /// </summary>
        public bool TopLevelGroupIsPage
        {
            get { return topLevelGroupIsPage; }
            set { topLevelGroupIsPage = value; }
        }
    }

    #endregion
}
