namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The marker drawn for a bar annotation.
	/// </summary>
	public enum AnnotationType
	{
		Empty,
		Point,
		Stick
	}
}
