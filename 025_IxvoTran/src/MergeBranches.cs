using System.Windows;

/// <summary>
/// Represents structure for storing front, left and right edges in <see cref="MergeGroup"/> class.
/// </summary>
class MergeBranches
{
	/// <summary>
	/// Creates instance of MergeBranches structure.
	/// </summary>
	public MergeBranches()
	{ 
	}

	/// <summary>
	/// Gets or sets front edge.
	/// </summary>
	public LayoutItem3 CenterBranch;

	/// <summary>
	/// Gets or sets from absolute left edge.
	/// </summary>
	public LayoutItem3 SecondBranch;

	/// <summary>
	/// Gets or sets from absolute right edge.
	/// </summary>
	public LayoutItem3 FirstBranch;
}
