using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Stores the properties of a <see cref="DiagramLink"/>.
    /// </summary>
    public class DiagramLinkState : DiagramItemState
    {
        #region Fields

        /// <summary>
        /// A stored link state
        /// </summary>
        private List<Point> controlPoints;

        /// <summary>
        /// A stored link state
        /// </summary>
        internal ConnectionPoint originConnection;
        
        /// <summary>
        /// A stored link state
        /// </summary>
        internal ConnectionPoint destinationConnection;

        /// <summary>
        /// A stored link state
        /// </summary>
        internal LinkShape shape;

        /// <summary>
        /// A stored link state
        /// </summary>
        internal bool autoRoute;

        /// <summary>
        /// A stored link state
        /// </summary>
        internal bool dynamic;

        /// <summary>
        /// A stored link state
        /// </summary>
        internal string Text;

        /// <summary>
        /// A stored link state
        /// </summary>
        internal Shape headShape;

        /// <summary>
        /// A stored link state
        /// </summary>
        internal Shape baseShape;

        /// <summary>
        /// A stored link state
        /// </summary>
        internal Shape intermediateShape;

        /// <summary>
        /// A stored link state
        /// </summary>
        internal double headShapeSize;

        /// <summary>
        /// A stored link state
        /// </summary>
        internal double baseShapeSize;

        /// <summary>
        /// A stored link state
        /// </summary>
        internal double intermediateShapeSize;

        /// <summary>
        /// A stored link state
        /// </summary>
        internal bool cascadeStartHorizontal;

        /// <summary>
        /// A stored link state
        /// </summary>
        internal Orientation cascadeOrientation;

        /// <summary>
        /// A stored link state
        /// </summary>
        internal bool allowMoveStart;

        /// <summary>
        /// A stored link state
        /// </summary>
        internal bool allowMoveEnd;

        /// <summary>
        /// A stored link state
        /// </summary>
        internal List<LinkLabel> labels;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the stored control points of the link.
        /// </summary>
        public List<Point> ControlPoints
        {
            // The list is returned by reference, not copied, so callers that change it change the
            // stored state too.
            get { return controlPoints; }
            // The assigned list is kept as given, with no copy. A null value is stored as is.
            set { controlPoints = value; }
        }
        #endregion
    }
}
