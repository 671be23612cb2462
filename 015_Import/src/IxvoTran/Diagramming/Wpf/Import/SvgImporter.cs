using System.Collections.Generic;
using System.Windows;
using IxvoTran.Svg;

namespace IxvoTran.Diagramming.Wpf.Import
{
    /// <summary>
    /// Imports SVG files in a diagram.
    /// </summary>
    public class SvgImporter
    {
        /// <summary>
        /// Initializes a new instance of the SvgImporter class.
        /// </summary>
        public SvgImporter()
        {
            TopLevelGroupIsPage = true;
        }

        /// <summary>
        /// Imports the SVG file
        /// </summary>
        /// <param name="filePath">Path to the SVG file.</param>
        /// <param name="diagram">Diagram where to add the SVG items.</param>
        public void Import(string filePath, Diagram diagram)
        {
            GraphicsUnit oldDiagramUnits = diagram.MeasureUnit;
            GraphicsUnit newDiagramUnits = GraphicsUnit.Pixel;
            diagram.ClearAll();

            SvgContent content = new SvgContent();
            List<SvgGroup> groups = content.SplitGroups(filePath, TopLevelGroupIsPage);

            // Determine the drawing units 
            Rect bounds = content.SvgList[0].ViewBox;
            // Without a viewBox or an absolute width, coordinates are treated as pixels.
            string width = content.SvgElement.GetAttribute("width");
            if (!bounds.IsEmpty && !string.IsNullOrEmpty(width) && !width.Trim().EndsWith("%"))
            {
                Measure size = new Measure(width);
                // The unit is viewBox units per inch of declared width. For example, a viewBox 800
                // wide with width "8in" gives 100 units per inch, so coordinates read from the
                // file land at their declared physical size.
                newDiagramUnits = new GraphicsUnit(bounds.Width / size.Unit.Convert(size.Amount, GraphicsUnit.Inch), "SvgFile");
            }
            diagram.ChangeUnit(newDiagramUnits);

            // Create diagram items from the found groups.
            foreach (SvgGroup group in groups)
            {
                Rect groupBounds = group.Content.GetBounds();
                if (group.IsNode())
                {
                    SvgNode node = diagram.Factory.CreateSvgNode(groupBounds);
                    node.Content = group.Content;
                    node.Transparent = true;
                }
                else
                {
                    Point[] points = Utilities.GetPathPoints(group.Content.SvgList[0].VisibleElements[0].Path);
                    DiagramLink link = diagram.Factory.CreateDiagramLink(points[0], points[points.Length - 1]);
                    // The link's default control points are replaced by every point of the path.
                    link.ControlPoints.Clear();
                    link.ControlPoints.AddRange(new PointCollection(points));
                    link.UpdateFromPoints(false);
                    link.Text = group.GetText();
                }
            }

            // Items were created in the file's units, so this switches back to the caller's unit
            // afterwards.
            diagram.ChangeUnit(oldDiagramUnits);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the top-level group represents the page.
        /// </summary>
        public bool TopLevelGroupIsPage { get; set; }
    }
}
