namespace A
{
	/// <summary>
	/// The tree layout engines of namespace A (TreeLayoutHelper's CascadingTreeLayout) derive from it.
	/// </summary>
	internal interface ITreeLayoutEngine
	{
	}
}
