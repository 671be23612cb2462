namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The shape of a scatter marker.
	/// </summary>
	public enum ShapeElementType
	{
		Circle,
		Square,
		Diamond,
		Triangle,
		InvertedTriangle,
		Cross,
		Plus,
		Star
	}
}
