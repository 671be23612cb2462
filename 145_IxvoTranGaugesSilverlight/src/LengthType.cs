#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	/// <summary>
	/// Denotes whether a length is expressed in absolute units,
	/// or it is dependent on the current size of the gauge face.
	/// </summary>
	public enum LengthType
	{
		/// <summary>
		/// Absolute lengths are in fixed units; relative lengths scale with the gauge face size.
		/// </summary>
		Absolute,
		Relative
	}
}
