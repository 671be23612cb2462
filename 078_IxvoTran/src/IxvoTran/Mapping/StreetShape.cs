namespace IxvoTran.Mapping
{
	/// <summary>
	/// A street map feature as read from the street map document, before it becomes a point,
	/// line or area shape.
	/// </summary>
	public class StreetShape
	{
		/// <summary>
		/// Gets or sets the points; X is the longitude and Y the latitude.
		/// </summary>
		public Point[] Points { get; set; }

		public string Label { get; set; }

		/// <summary>
		/// Gets or sets whether the label follows the direction of the line.
		/// </summary>
		public bool LabelRotate { get; set; }

		public MapFeature PenKey { get; set; }

		public MapFeature BrushKey { get; set; }
	}
}
