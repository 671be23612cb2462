#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	/// <summary>
	/// Function type used to translate gauge values to positions on the gauge face.
	/// </summary>
	public enum FunctionType
	{
		/// <summary>
		/// Linear, logarithmic, or user-supplied value mapping.
		/// </summary>
		Linear,
		Logarithmic,
		Custom
	}
}
