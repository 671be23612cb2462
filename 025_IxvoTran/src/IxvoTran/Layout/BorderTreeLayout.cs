using A;

namespace IxvoTran.Layout
{
	// Stands in no WPF file (OrthogonalRouter's cascading base layout and the public TreeLayout's
	// Cascading type call it): the cascade is A/TreeLayoutHelper's CascadingTreeLayout, given the
	// TreeLayoutInfo as its TreeLayoutRequest.
	/// <summary>
	/// Arranges a tree as a cascade: the nodes follow one another in preorder along the axis
	/// across the growth direction, and each level is moved into its own band.
	/// </summary>
	[Access(AccessType.Internal)]
	internal class BorderTreeLayout : ITreeLayout
	{
		public bool Arrange(INode rootNode, TreeLayoutInfo info)
		{
			return Arrange(rootNode, info, null);
		}

		/// <summary>
		/// Returns false when the tree cannot be built from the root.
		/// </summary>
		public bool Arrange(INode rootNode, TreeLayoutInfo info, LayoutProgress progress)
		{
			TreeLayoutRequest arguments = new TreeLayoutRequest(info.Direction, info.LevelDistance, info.NodeDistance,
				info.KeepRootPosition, info.Margins);
			arguments.Balance = info.Balance;
			arguments.BalanceFunction = info.BalanceFunction;
			return new CascadingTreeLayout().Arrange(rootNode, arguments, progress);
		}
	}
}
