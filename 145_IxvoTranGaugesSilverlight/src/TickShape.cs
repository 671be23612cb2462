#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	/// <summary>
	/// Shape used to draw a tick. Custom requires a supplied geometry. Arrow1 is meant for circular
	/// gauges, while Arrow2 and Arrow3 are meant for horizontal gauges.
	/// </summary>
	public enum TickShape
	{
		/// <summary>
		/// Standard shape - no shape, the tick is invisible
		/// </summary>
		None,

		/// <summary>
		/// Custom shape - specified by a geometry
		/// </summary>
		Custom,

		/// <summary>
		/// Standard shape - circle or ellipse
		/// </summary>
		Ellipse,

		/// <summary>
		/// Standard shape - sharp rectangle
		/// </summary>
		Rectangle,

		/// <summary>
		/// Standard shape - round rectangle
		/// </summary>
		RoundRect,

		/// <summary>
		/// Standard shape - rhombus
		/// </summary>
		Rhombus,

		/// <summary>
		/// Line shape
		/// </summary>
		Line,

		/// <summary>
		/// Triangle shape
		/// </summary>
		Triangle,

		/// <summary>
		/// Arrow shape for circular gauges
		/// </summary>
		Arrow1,

		/// <summary>
		/// Arrow shape with a small tail for horizontal gauges
		/// </summary>
		Arrow2,

		/// <summary>
		/// Arrow shape with a large tail for horizontal gauges
		/// </summary>
		Arrow3
	}
}
