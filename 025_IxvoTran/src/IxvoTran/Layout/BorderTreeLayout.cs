using A;

namespace IxvoTran.Layout
{
	// Stands in no WPF file (OrthogonalRouter's cascading base layout and the public TreeLayout's
	// Cascading type call it): the cascade is A/TreeLayoutHelper's TZA, given the TreeLayoutInfo
	// as its HZA.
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
			HZA arguments = new HZA((IZA)info.Direction, info.LevelDistance, info.NodeDistance,
				info.KeepRootPosition, info.Margins);
			arguments.Balance = (SZA)info.Balance;
			arguments.BalanceFunction = info.BalanceFunction;
			return new TZA().RA(rootNode, arguments, progress);
		}
	}
}
