using System.Windows;
using System.Windows.Media;


namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Provides a base class for shape builders.
    /// </summary>
    internal abstract class ElementBuilder : InteractiveElement
    {
        internal abstract ElementTemplate ExportElement();

        internal abstract ElementBuilder Clone();

        internal abstract Point GetStartPoint();

        internal abstract Point GetEndPoint();

        /// <summary>
        /// Creates a new instance of the ElementBuilder class.
        /// </summary>
        internal abstract ElementBuilder NewInstance();

        /// <summary>
        /// Retrieves a corner of this element, which is common to both its endpoints.
        /// </summary>
        internal abstract Point GetCenter();

        internal abstract void Offset(Vector offset);

        /// <summary>
        /// Renders this shape element.
        /// </summary>
        /// <param name="context">Specifies the drawing context.</param>
        /// <param name="pen">Specifies the Pen to use when stroking the shape.</param>
        public abstract void Draw(DrawingContext context, Pen pen);

        public abstract void AddToPath(PathFigure figure);

        /// <summary>
        /// HitTestOutline compares hit handles against these two to find the joints shared with
        /// neighbouring elements. An override must return the handle numbers that HitTestHandle
        /// reports for the start and end.
        /// </summary>
        internal virtual int GetFirstHandle()
        {
            return 0;
        }

        internal virtual int GetLastHandle()
        {
            return 1;
        }
        
        /// <summary>
        /// double.MaxValue keeps an element that does not override this out of every NearestElement
        /// result.
        /// </summary>
        internal override double Distance(Point point)
        {
            return double.MaxValue;
        }

        /// <summary>
        /// The default does nothing, so RemoveFromOutline reshapes a neighbour only if it overrides
        /// this.
        /// </summary>
        internal virtual void Orientate(Point from, Point to)
        {
        }

        internal virtual void Scale(double scale, Point center)
        {
        }
    }
}
