#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	/// <summary>
	/// The different kinds of ticks on a gauge
	/// </summary>
	public enum TickType
	{
		/// <summary>
		/// No display
		/// </summary>
		None,

		/// <summary>
		/// Major ticks must be stamped
		/// </summary>
		Major,

		/// <summary>
		/// Middle ticks must be stamped
		/// </summary>
		Middle,

		/// <summary>
		/// Minor ticks, usually no need to stamp them
		/// </summary>
		Minor
	}
}
