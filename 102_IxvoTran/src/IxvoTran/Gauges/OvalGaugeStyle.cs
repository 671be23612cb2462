namespace IxvoTran.Gauges
{
	/// <summary>
	/// Specifies the outline of an <see cref="OvalGauge"/> and the part of the circle its scales
	/// cover by default.
	/// </summary>
	public enum OvalGaugeStyle
	{
		/// <summary>
		/// A full circle.
		/// </summary>
		Circular,

		/// <summary>
		/// A quarter circle opening to the top right.
		/// </summary>
		QuadraticNE,

		/// <summary>
		/// A quarter circle opening to the top left.
		/// </summary>
		QuadraticNW,

		/// <summary>
		/// A quarter circle opening to the bottom right.
		/// </summary>
		QuadraticSE,

		/// <summary>
		/// A quarter circle opening to the bottom left.
		/// </summary>
		QuadraticSW,

		/// <summary>
		/// The upper half of a circle.
		/// </summary>
		SemicircleN,

		/// <summary>
		/// The right half of a circle.
		/// </summary>
		SemicircleE,

		/// <summary>
		/// The lower half of a circle.
		/// </summary>
		SemicircleS,

		/// <summary>
		/// The left half of a circle.
		/// </summary>
		SemicircleW
	}
}
