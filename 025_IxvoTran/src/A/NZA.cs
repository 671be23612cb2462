namespace A
{
	/// <summary>
	/// The tree layout engines of namespace A (TreeLayoutHelper's TZA) derive from it.
	/// </summary>
	internal interface NZA
	{
	}
}
