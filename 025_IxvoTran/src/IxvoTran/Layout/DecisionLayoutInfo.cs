using IxvoTran.Graphs;
using System.Windows;
using Size = System.Windows.Size;
namespace IxvoTran.Layout
{
	/// <summary>
	/// Contains parameters of the decision diagram layout algorithm.
	/// </summary>
	[Access(AccessType.Public)]
	internal class DecisionLayoutInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DecisionLayoutInfo"/> class.
		/// </summary>
		public DecisionLayoutInfo()
		{
			// Defaults used when the caller sets nothing; Orientation.Vertical leaves the grid
			// untransposed.
			Margins = new Size(5, 5);
			Orientation = Orientation.Vertical;
			HorizontalPadding = 5.0;
			VerticalPadding = 5.0;
			// LinkPadding is the offset step between neighbouring lanes of overlapping parallel
			// segments.
			LinkPadding = 2.0;
		}

		/// <summary>
		/// Gets or sets the vertical and horizontal space between nodes.
		/// </summary>
		public Size Margins
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the orientation of the decision diagram.
		/// </summary>
		public Orientation Orientation
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the start node for which the layout should be build.
		/// </summary>
		public INode StartNode
		{
			// When null, Arrange picks the node with the deepest outgoing reach as the root.
			get;
			set;
		}

		/// <summary>
		/// Padding next to the nodes near where links will be aligned.
		/// </summary>
		public double HorizontalPadding
		{
			get;
			set;
		}

		/// <summary>
		/// Padding near the top or bottom nodes or where links don't align directly.
		/// </summary>
		public double VerticalPadding
		{
			get;
			set;
		}

		/// <summary>
		/// Defines the spacing between two parallel links.
		/// </summary>
		public double LinkPadding
		{
			get;
			set;
		}
	}
}
