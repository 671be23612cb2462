namespace IxvoTran.Gauges
{
	/// <summary>
	/// Specifies the shape of a <see cref="Pointer"/>.
	/// </summary>
	public enum PointerShape
	{
		/// <summary>
		/// The shape is given as path data in <see cref="Pointer.CustomShape"/>.
		/// </summary>
		Custom,

		/// <summary>
		/// A round hub with a triangular needle.
		/// </summary>
		Needle,

		/// <summary>
		/// A round hub with a needle that has a broader tip.
		/// </summary>
		Needle2,

		/// <summary>
		/// An ellipse.
		/// </summary>
		Ellipse,

		/// <summary>
		/// A rectangle.
		/// </summary>
		Rectangle,

		/// <summary>
		/// Nothing is drawn.
		/// </summary>
		None
	}
}
