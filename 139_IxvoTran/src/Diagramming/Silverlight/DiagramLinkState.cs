/*
 * Groups the values that describe a link as plain fields on a DiagramItemState subclass and holds
 * no logic: its control points, the two end connections, style and routing flags, text and its
 * brush, the head, base and intermediate shapes with their sizes, the head pen, cascade settings
 * and whether each end may be moved.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.Reflection;
using System.Windows.Resources;
using System.Windows.Shapes;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Stores the state of a link.
	/// </summary>
	public class DiagramLinkState : DiagramItemState {
		/// <summary>
		/// The link control points.
		/// </summary>
		public List<Point> ControlPoints {
			// Returns the stored list itself, not a copy, so edits made through it change this
			// state.
			get { return controlPoints; }
			set { controlPoints = value; }
		}
		private List<Point> controlPoints;

		internal ConnectionPoint originConnection;
		internal ConnectionPoint destinationConnection;
		internal LinkStyle style;
		internal bool autoRoute;
		internal bool dynamic;

		internal string Text;
		internal Brush textBrush;

		internal Shape headShape;
		internal Shape baseShape;
		internal Shape intermediateShape;
		internal double headShapeSize;
		internal double baseShapeSize;
		internal double intermediateShapeSize;
		internal Pen headPen;

		internal bool cascadeStartHorizontal;
		internal Orientation cascadeOrientation;

		internal bool allowMoveStart;
		internal bool allowMoveEnd;
	}
}
