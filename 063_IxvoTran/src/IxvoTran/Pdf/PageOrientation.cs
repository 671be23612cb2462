namespace IxvoTran.Pdf
{
	/// <summary>
	/// Defines the orientation of PDF pages. Only Landscape swaps the width and height of a paper
	/// size; Auto lets the exporters choose from the shape of their content.
	/// </summary>
	public enum PageOrientation
	{
		Portrait,
		Landscape,
		Auto,
		InheritedLandscape
	}
}
