#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
    /// <summary>
    /// Denotes alignment relative to other geometry.
	/// </summary>
	/// <remarks>
	/// This enumeration is used when a graphic element is placed
	/// relative to another. In some situations the position of the
	/// graphic can be adjusted to ensure a better visual representation
	/// of the gauge. At other times, no such adjustment is performed
	/// and the element is placed exactly at the requested position.
	/// </remarks>
	public enum Alignment
	{
		/// <summary>
		/// Specifies alignment to the inside boundary of the inner geometry.
		/// </summary>
		InnerInside,

		/// <summary>
		/// Specifies alignment to the center of the inside geometry.
		/// Adjustments can be made to the element position and orientation
		/// to ensure better visual representation.
		/// </summary>
		InnerCenter,

		/// <summary>
		/// Specifies alignment to the outside boundary of the inner geometry.
		/// </summary>
		InnerOutside,

		/// <summary>
		/// Specifies alignment to the inside boundary of the outer geometry.
		/// </summary>
		OuterInside,

		/// <summary>
		/// Specifies alignment to the center of the outside geometry.
		/// Adjustments can be made to the element position and orientation
		/// to ensure better visual representation.
		/// </summary>
		OuterCenter,

		/// <summary>
		/// Specifies alignment to the outside boundary of the outer geometry.
		/// </summary>
		OuterOutside,

		/// <summary>
		/// Specifies alignment between the inside and center of a rectangle
		/// (or between the inner bounds of the center and outer rectangles).
		/// </summary>
		CenterInside,

		/// <summary>
		/// Specifies alignment to the true center of thr rectangle. No adjustments
		/// are made to the element position or orientation.
		/// </summary>
		TrueCenter,

		/// <summary>
		/// Specifies alignment between the center and outside of a rectangle
		/// (or between the center and outer bounds of the center and outer rectangles).
		/// </summary>
		CenterOutside,
	}
}
