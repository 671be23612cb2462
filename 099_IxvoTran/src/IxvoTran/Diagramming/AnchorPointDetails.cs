using System;
using Windows.Foundation;
using Windows.UI;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Provides detailed information about an anchor point other than its coordinates.
	/// </summary>
	public class AnchorPointDetails
	{
		AnchorPoint point;
		AnchorPattern pattern;
		int index;
		Row node;
		int column;
		Point relPoint;
		Point relPointAlt;

		/// <summary>
		/// Creates a copy of this instance.
		/// </summary>
		/// <returns>An object that represents a copy of this instance.</returns>
		public AnchorPointDetails Clone()
		{
			// Setting index directly skips the Index setter, which would clear the copied pattern
			// and point when the index is -1.
			AnchorPointDetails clone = new AnchorPointDetails();
			clone.AnchorPoint = this.AnchorPoint;
			clone.AnchorPattern = this.AnchorPattern;
			clone.index = this.index;
			clone.Row = this.Row;
			clone.Column = this.Column;
			clone.RelativeEndPoint = this.RelativeEndPoint;
			clone.RelativeStartPoint = this.RelativeStartPoint;
			return clone;
		}

		internal AnchorPointDetails()
		{
			// Both start at -1 to mean no pattern and no table column; setting Index to -1 this
			// way also clears AnchorPattern and AnchorPoint.
			Column = Index = -1;
		}

		/// <summary>
		/// Gets or sets a value identifying the node anchor point.
		/// </summary>
		internal AnchorPoint AnchorPoint
		{
			get { return point; }
			set { point = value; }
		}

		/// <summary>
		/// Gets or sets a value identifying the node anchor pattern.
		/// </summary>
		internal AnchorPattern AnchorPattern
		{
			get { return pattern; }
			set { pattern = value; }
		}

		/// <summary>
		/// Gets a value indicating the index of the <see cref="AnchorPoint"/> in its
		/// pattern. -1 if <see cref="AnchorPoint"/> does not belong to a pattern.
		/// </summary>
		internal int Index
		{
			get { return index; }
			set
			{
				index = value;
				// -1 marks a point outside any pattern, so the pattern and point references are
				// dropped to stay consistent with it.
				if (value == -1)
				{
					AnchorPattern = null;
					AnchorPoint = null;
				}
			}
		}

		/// <summary>
		/// Gets the row of a <see cref="TableNode"/> that this anchor point is attached to,
		/// or null if this is a regular node or if the anchor point is on the table border.
		/// </summary>
		internal Row Row
		{
			get { return node; }
			set { node = value; }
		}

		/// <summary>
		/// Gets the column of a <see cref="TableNode"/> that this anchor point is attached to,
		/// or -1 if this is a regular node or if the anchor point is on
		/// the table border.
		/// </summary>
		internal int Column
		{
			get { return column; }
			set { column = value; }
		}

		/// <summary>
		/// Gets the position of this anchor point relative to the local coordinate system of
		/// the node it belongs to.
		/// </summary>
		internal Point RelativeStartPoint
		{
			get { return relPoint; }
			set { relPoint = value; }
		}

		/// <summary>
		/// Gets the position of this outer anchor point relative to the 
		/// local coordinate system of the node it belongs to.
		/// </summary>
		internal Point RelativeEndPoint
		{
			get { return relPointAlt; }
			set { relPointAlt = value; }
		}

		internal void SetRowColumn(
			DiagramNode node,
			int column)
		{
			if (node is TableNode)
			{
				TableNode tn = node as TableNode;
				// The column number is used as the index into Rows, and -1 gives a null Row.
				if (tn != null)
					Row = column == -1 ? null : tn.Rows[column];
			}

			Column = column;
		}

		internal void SetRelStartPoint(
			DiagramNode node,
			Point point)
		{
			// The start and end points are kept in step: setting one derives the other through the
			// node, and with a null node only the given one changes.
			RelativeStartPoint = point;
			if (node != null)
				RelativeEndPoint = node.StartToEndPoint(point);
		}

		internal void SetRelEndPoint(
			DiagramNode node,
			Point point)
		{
			RelativeEndPoint = point;
			if (node != null)
				RelativeStartPoint = node.EndToStartPoint(point);
		}

		internal void SetAnchorPattern(AnchorPattern pattern, int index)
		{
			// Index is set first because a -1 value clears the pattern fields; with a null pattern
			// only the index is kept.
			Index = index;
			if (pattern == null) return;

			AnchorPoint = pattern.Points[index];
			AnchorPattern = pattern;
		}
	}
}
