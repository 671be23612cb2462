#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	/// <summary>
	/// Denotes the display policy of a given element in the gauge library.
	/// </summary>
	public enum DisplayType
	{
		/// <summary>
		/// Indicates automatic behavior. The element decides itself how to display.
		/// </summary>
		Auto,

		/// <summary>
		/// Specifies showing the element.
		/// </summary>
		Always,

		/// <summary>
		/// Specifies hiding the gauge element.
		/// </summary>
		Never
	}
}
