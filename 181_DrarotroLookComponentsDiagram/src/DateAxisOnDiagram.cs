using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;
using Drarotro.Look.Data.Primitives;

namespace Drarotro.Look.Components.Diagram
{
    /// <summary>
    /// A custom <see cref="DateAxis"/> class for the <see cref="ProjectView" /> that aims to fix an issue with the display
    /// of labels on the <see cref="ProjectView.TimeAxis" /> when used alongside a IxvoTran <see cref="ProjectView.Diagram" />
    /// </summary>
    public class DateAxisOnDiagram : DateAxis
    {
        /// <summary>
        /// Holds the height used for every node of one pass; positive infinity means no node has
        /// set it yet, so the row header height is left unchanged.
        /// </summary>
        private double actualHeight = double.PositiveInfinity;

        static DateAxisOnDiagram()
        {
            // Points WPF at the default style keyed to this type, so a template meant for the base
            // axis is not used for it.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof (DateAxisOnDiagram),
                new FrameworkPropertyMetadata(typeof (DateAxisOnDiagram)));
        }

        /// <summary>
        /// Resets this <see cref="DateAxisOnDiagram" />'s calculation-dependant members.
        /// </summary>
        public override void Reset()
        {
            // Resets the base class's members
            base.Reset();

            // Resets the marker used to determine where on the diagram header rows we should be rendering
            this.Lane = null;
        }

        /// <summary>
        /// Refreshes this <see cref="DateAxisOnDiagram" />'s user interface.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();

            // Doesn't add anything if the main visual wasn't set or if the visual isn't the Diagram
            if (this.MainPanel == null || this.MainPanel as IxvoTran.Diagramming.Wpf.Diagram == null)
            {
                // Only a IxvoTran diagram has the lane grid these nodes go into, so any other
                // panel gets just what the base refresh draws.
                return;
            }

            // Adds a set of visual elements representing the date axis items present on this axis
            this.AddDateAxisItems();
        }

        #region Diagram Mechanics
        /// <summary>
        /// Gets or sets the marker that defines the header rows on the diagram we should be rendering to.
        /// </summary>
        private int? Lane { get; set; }

        /// <summary>
        /// Adds a set of elements representing the date axis items present in the axis.
        /// </summary>
        private void AddDateAxisItems()
        {
            IxvoTran.Diagramming.Wpf.Diagram canvas = (IxvoTran.Diagramming.Wpf.Diagram) MainPanel;

            // Clears the visual representation of the date axis
            this.Elements.Clear();

            // Doesn't do anything if the header should not be visible
            if (!this.Visible)
            {
                // Forgetting the row index makes the next visible pass add a new row header rather
                // than reuse an index it no longer tracks.
                this.Lane = null;
                return;
            }

            Factory factory = new Factory(canvas);

            // General purpose variables
            double width = 0;
            
            // Adds enough row headers to accommodate our needs
            if (!this.Lane.HasValue)
            {
                // The row header is added only once and its index is kept, so repeated refreshes
                // reuse one row instead of stacking new ones.
                this.Lane = canvas.LaneGrid.RowHeaders.Add(new IxvoTran.Diagramming.Wpf.Lanes.Header());
            }

            Rect headerBounds = canvas.LaneGrid.GetHeaderBounds(canvas.LaneGrid.RowHeaders[this.Lane.Value], false);

            // Every axis node sits on the top edge of this header row, while x grows by each
            // node's width.
            double yy = headerBounds.Top;

            // Provides us with the first height of our elements
            actualHeight = double.PositiveInfinity;

            // Renders each of the headers to the diagram
            foreach (DateRange item in AxisPoints)
            {
                // Adds a new visual element to the panel
                DiagramNode node = CreateDiagramNode(factory, yy, width, item);

                // Locks the node so that we don't accidentally move it
                node.Locked = true;

                // Base renderer points
                Elements.Add(node);

                // Diagram renderer points
                canvas.Nodes.Add(node);

                // Calculates our new left coordinate position
                width += node.Bounds.Width;
            }

            // Applies the height
            if (!double.IsInfinity(actualHeight))
            {
                canvas.LaneGrid.RowHeaders[this.Lane.Value].Height = actualHeight;
            }
        }

        /// <summary>
        /// Adds a node element to the diagram.
        /// </summary>
        /// <param name="aFactory">The <see cref="Factory"/> instance which is used to instantiate the DiagramNode.</param>
        /// <param name="y">The vertical coordinate of the DiagramNode</param>
        /// <param name="x">The horizontal coordinate of the DiagramNode</param>
        /// <param name="item">The <see cref="DateRange"/> which specifies details about how to render the DiagramNode.</param>
        /// <returns>A generated DiagramNode.</returns>
        private DiagramNode CreateDiagramNode(Factory aFactory, double y, double x, DateRange item)
        {
            // The node width follows the range length at the current scale, so x stays in step
            // with the axis scale.
            double width = item.GetDistance(this.UnitsPerSecond);
            DiagramNode node = null;

            if (ItemTemplate != null)
            {
                Control ctrl = CreateControlFromTemplate(item);

                // Since our diagram nodes don't match their visual elements' heights,
                // We're establishing a known fixed height for them
                if (actualHeight == double.PositiveInfinity)
                {
                    // A NaN Height means no explicit height was set, so the first templated
                    // control is measured without limits and its desired height is used for every
                    // node that follows.
                    if (double.IsNaN(Height))
                    {
                        ctrl.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                        actualHeight = ctrl.DesiredSize.Height;
                    }
                    else
                    {
                        actualHeight = Height;
                    }
                }

                // Creates the node associated with this control
                node = new DiagramNodeAdapter(MainPanel as IxvoTran.Diagramming.Wpf.Diagram, ctrl)
                    {
                        Bounds = new Rect(x, y, width, actualHeight),
                        Weight = 255
                    };
            }
            else
            {
                // Without a template a plain shape node is drawn, and its height is the explicit
                // Height or else 20.
                ShapeNode shapeNode =
                    aFactory.CreateShapeNode(new Rect(x, y, width, GetHeight()));

                // Renders our item(s)
                shapeNode.Shape = Shapes.Rectangle;
                shapeNode.Brush = Brushes.Silver;
                shapeNode.Text = item.ToString();

                // The last shape node's height is the one written to the row header.
                actualHeight = shapeNode.Bounds.Height;

                node = shapeNode;
            }

            return node;
        }

        /// <summary>
        /// Creates a <see cref="Control"/> by applying the specified <see cref="ItemTemplate"/> and applying a <see cref="DateRange"/>
        /// as the <see cref="Control.DataContext"/>.
        /// </summary>
        /// <param name="item">The <see cref="DateRange"/> to apply to the <see cref="Control.DataContext"/></param>
        /// <returns>The created <see cref="Control"/></returns>
        private Control CreateControlFromTemplate(DateRange item)
        {
            // The template is set and the range is given as DataContext, so bindings inside the
            // template resolve against this item.
            Control ctrl = new Control {Template = ItemTemplate, DataContext = item};
            ctrl.FontFamily = this.FontFamily;
            ctrl.FontSize = this.FontSize;
            return ctrl;
        }
        #endregion

        private double GetHeight()
        {
            if (!double.IsNaN(Height))
            {
                return Height;
            }

            // Used only when Height is NaN, which means no explicit height was set.
            return 20; // A generic size that accommodates a 10pt text in proper proportions
        }
    }
}
