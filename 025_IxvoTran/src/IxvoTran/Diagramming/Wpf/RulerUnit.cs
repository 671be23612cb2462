namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies ruler units.
	/// </summary>
	public enum RulerUnit
	{
		Point = 0,
		Pixel = 1,
		Millimeter = 2,
		Inch = 3,
		Percent = 4,
		/// <summary>
		/// WpfPoint is 5, a separate member from Point at 0; keep them apart.
		/// </summary>
		WpfPoint = 5
	}
}
