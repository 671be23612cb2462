using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming.Wpf;

namespace A
{
	/// <summary>
	/// Layout algorithm that calculates rectilinear link shape to a child node.
	/// </summary>
	class ChildLinkLayoutPart : RBO
	{
		/// <summary>
		/// The link passed in is stored as IncomingLink; from this node's side it is the link
		/// arriving at the child, so its shape is what gets routed.
		/// </summary>
		internal ChildLinkLayoutPart(IBO layout, RL outgoingLink) :
			base(layout)
		{
			IncomingLink = outgoingLink;
		}

		/// <summary>
		/// Calculates link offset.
		/// </summary>
		/// <param name="topOffset">Layout direction's top offset value.</param>
		/// <param name="bottomOffset">Layout direction's bottom offset value.</param>
		/// <param name="linkOrientation">Orientation of the outgoing and incoming links.</param>
		/// <returns>Calculated offset.</returns>
		internal override double ZO(double topOffset, double bottomOffset, YV linkOrientation)
		{
			// Always zero, so this link adds no offset to the level.
			return 0;
		}

		/// <summary>
		/// Places the node.
		/// </summary>
		/// <param name="nodeOffset">Offset for the layout direction axes. In orthogonal layouts 
		/// this is the topOffset argument value. Start calculations from this point.</param>
		/// <param name="nodeSpacing">Spacing between sibling item in one level.</param>
		/// <param name="levelOffset">Offset for the orthogonal layout direction axes. In orthogonal 
		/// layouts this is the leftOffset argument value.</param>
		/// <param name="orientation">The orientation of the level.</param>
		/// <returns>Calculated offset.</returns>
		internal override double CO(double nodeOffset, double nodeSpacing,
			double levelOffset, YV orientation)
		{
			// Both ends take the side midpoint that faces the parent's axis, not the child's
			// bounds centre, so the bends land on a side edge.
			Point start = AxisGeometry.GetSiblingNearPoint(IncomingLink.Origin, orientation);
			Point end = AxisGeometry.GetSiblingNearPoint(IncomingLink.Destination, orientation);

			// Four points give three segments: out to nodeOffset, along it, and back to the end,
			// so every segment is axis-aligned. For example start (0,10), end (0,50) and
			// nodeOffset 30 give (0,10),(30,10),(30,50),(0,50).
			if (orientation == YV.I)
			{
				AxisGeometry.SetPoints(IncomingLink, new Point[]	{ start, 
					new Point(nodeOffset, start.Y), new Point(nodeOffset, end.Y), end });
			}
			else
			{
				AxisGeometry.SetPoints(IncomingLink, new Point[]	{ start,
					new Point(start.X, nodeOffset), new Point(end.X, nodeOffset), end });
			}

			// Returns the far edge of the link's origin along the level axis, for the caller to
			// continue from.
			return AxisGeometry.GetLevelFar(IncomingLink.Origin, orientation);
		}

		/// <summary>
		/// Applies layout adjustments to the outgoing links of the processed item.
		/// </summary>
		/// <returns>null.</returns>
		internal override List<RL> SO()
		{
			// Always null; there are no outgoing links to adjust here.
			return null;
		}

		/// <summary>
		/// Applies layout adjustments to the incoming links of the processed item.
		/// </summary>
		/// <returns>null.</returns>
		internal override List<RL> JO()
		{
			// Always null; the incoming link is shaped in CO instead.
			return null;
		}
	}
}
