using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf.Layout.Tree
{
    /// <summary>
    /// Represents a line-like link segment with one end touching some node.
    /// </summary>
    internal class RouteLine : UIElement
    {
        internal double _x;
        internal double _y;
        internal bool _vertical;    // or horizontal
        internal DiagramNode _node;
        internal DiagramItem _item;
        internal Pen _pen;

        /// <summary>
        /// Initializes the RouteLine element with given point of intersection with parent node,
        /// coordinate, direction and pen.
        /// </summary>
        internal RouteLine(double x, double y, bool vertical, DiagramNode node, Pen pen)
        {
            this._x = x;
            this._y = y;
            this._vertical = vertical;
            _node = node;
            _pen = pen;
        }

        /// <summary>
        /// Renders the RouteLine object.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // The rectangle is built from Point1 twice, so it is empty in size and only its
            // location is used, as the offset for drawing.
            Rect rc = GetBounds();

            Point p1 = Point1;
            Point p2 = Point2;
            // Converts both end points into coordinates relative to that location, since the
            // element draws in its own space.
            p1.Offset(-rc.Location.X, -rc.Location.Y);
            p2.Offset(-rc.Location.X, -rc.Location.Y);

            // Snapping to device pixels keeps thin lines crisp instead of blurred across two
            // pixels.
            p1 = Utilities.SnapToDevicePixel(p1, this);
            p2 = Utilities.SnapToDevicePixel(p2, this);

            drawingContext.DrawLine(_pen, p1, p2);
        }

        /// <summary>
        /// Gets the current RouteLine bounds.
        /// </summary>
        internal Rect GetBounds()
        {
            return new Rect(Point1, Point1);
        }

        /// <summary>
        /// Gets the link's endpoint, that touches the node.
        /// </summary>
        internal Point Point1
        {
            get
            {
                // Starts from a point derived from the node bounds and replaces one coordinate
                // with the stored value.
                Point p1 = Utilities.MS(_node.Bounds);
                if (_vertical)
                {
                    // vertical - constant X
                    p1.Y = _y;
                }
                else
                {
                    // horizontal - constant Y
                    p1.X = _x;
                }
                return p1;
            }
        }

        /// <summary>
        /// Gets the link's endpoint at the related item.
        /// </summary>
        internal Point Point2
        {
            get
            {
                // Uses _item, which the constructor never assigns, so it has to be set before this
                // property is read or rendering runs.
                Point p1 = Utilities.MS(_item.GetBounds());
                if (_vertical)
                {
                    // vertical - constant X
                    p1.Y = _y;
                }
                else
                {
                    // horizontal - constant Y
                    p1.X = _x;
                }
                return p1;
            }
        }
    }
}
