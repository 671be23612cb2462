namespace IxvoTran.Charting
{
	using System.Drawing.Drawing2D;
	using System.ComponentModel;

	/// <summary>
	/// Specifies different point shapes.
	/// </summary>
	[TypeConverter(typeof(ShapeConverter))]
	public enum Shape {
		/// <summary>
		/// The point will have circle shape.
		/// </summary>
		Circle,
		/// <summary>
		/// The point will have rhombus shape.
		/// </summary>
		Rhombus,
		/// <summary>
		/// The point will have square shape.
		/// </summary>
		Square,
		/// <summary>
		/// The point will have traingle shape.
		/// </summary>
		Triangle
	};
}
