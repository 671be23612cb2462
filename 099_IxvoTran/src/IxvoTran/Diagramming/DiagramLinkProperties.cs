using IxvoTran.Drawing;
using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Contains the predefined properties for creating a new diagram link.
	/// </summary>
	public class DiagramLinkProperties : DiagramItemProperties
	{
		/// <summary>
		/// Pen applied to the new link's line; kept internal, so it is set only from inside the
		/// library.
		/// </summary>
		internal Pen LinePen;
		public bool AllowMoveStart;
		public bool AllowMoveEnd;
		public Shape HeadShape;
		public Shape BaseShape;
		public Shape IntermediateShape;
		public bool AutoRoute;
		public bool Dynamic;
		public float HeadShapeSize;
		public float BaseShapeSize;
		public float IntermediateShapeSize;

		public Orientation CascadeOrientation;
		public bool RetainForm;
		/// <summary>
		/// Text style for the link's label, internal like the pen and handle style.
		/// </summary>
		internal LinkTextStyle TextStyle;
		public bool AutoSnapToNode;
		internal HandlesStyle SelectionHandles;

		/// <summary>
		/// Gets or sets a bool value that determines whether links will 
		/// be drawn with crossings where they intersect.
		/// </summary>
		public bool DrawCrossings;
		/// <summary>
		/// Gets or sets a float value that determines 
		/// the radii of link crossings.
		/// </summary>
		public float CrossingRadius;
		/// <summary>
		/// Labels for the new link; this field may be null, so check it before use.
		/// </summary>
		public List<LinkLabel> labels;
	}
}
