/*
 * Records where a link end attaches to a node: the anchor pattern and point chosen by index, an
 * optional table row, and the attachment location. The location is kept both relative to the node
 * and in diagram coordinates, and the two are synchronized through the node's transforms.
 */
using System;
using System.Windows;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Describes an attachment of a link endpoint to a node's anchor point.
	/// </summary>
	public class AnchorPointDetails
	{
		private int index;

		/// <summary>
		/// Makes a copy of the current anchor point details.
		/// </summary>
		public AnchorPointDetails Clone()
		{
			return new AnchorPointDetails
			{
				AnchorPoint = AnchorPoint,
				AnchorPattern = AnchorPattern,
				index = index,
				Row = Row,
				RowIndex = RowIndex,
				RelativeLocation = RelativeLocation,
				DiagramLocation = DiagramLocation
			};
		}

		/// <summary>
		/// Initializes a new instance of the AnchorPointDetails class.
		/// </summary>
		internal AnchorPointDetails()
		{
			// Going through the Index setter with -1 also clears AnchorPattern and AnchorPoint, so
			// a new instance starts detached from any anchor.
			RowIndex = Index = -1;
		}

		internal AnchorPoint AnchorPoint { get; set; }

		internal AnchorPattern AnchorPattern { get; set; }

		internal int Index
		{
			get { return index; }
			set
			{
				index = value;
				// An index of -1 means no anchor, so both references are dropped. Clone copies the
				// field directly and does not pass through this reset.
				if (value == -1)
				{
					AnchorPattern = null;
					AnchorPoint = null;
				}
			}
		}

		internal Row Row { get; set; }

		internal int RowIndex { get; set; }

		internal Point RelativeLocation { get; set; }

		internal Point DiagramLocation { get; set; }

		internal void SetRow(DiagramNode node, int row)
		{
			// Only table nodes resolve a Row object, and -1 clears it. For other nodes only
			// RowIndex changes, and any earlier Row stays.
			TableNode table = node as TableNode;
			if (table != null)
				Row = row == -1 ? null : table.Rows[row];

			RowIndex = row;
		}

		internal void SetRelativeLocation(DiagramNode n, Point p)
		{
			RelativeLocation = p;
			// With a null node only RelativeLocation changes, and DiagramLocation keeps its
			// previous value.
			if (n != null)
				DiagramLocation = n.TransformPercentToDiagram(p);
		}

		internal void SetDiagramLocation(DiagramNode n, Point p)
		{
			DiagramLocation = p;
			if (n != null)
				RelativeLocation = n.TransformDiagramToPercent(p);
		}

		internal void SetAnchor(AnchorPattern parentPattern, int index)
		{
			// Index is set even when parentPattern is null, so a -1 still detaches while other
			// values leave the old references in place.
			Index = index;
			if (parentPattern == null)
				return;

			// index must be a valid position in parentPattern.Points; -1 with a non-null pattern
			// would fail here.
			AnchorPoint = parentPattern.Points[index];
			AnchorPattern = parentPattern;
		}
	}
}
