#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	/// <summary>
	/// A custom function for transforming values to their corresponding
	/// position on a gauge face. Argument is the value to interpolate within
	/// gauge range, value is the function argument.
	/// </summary>
	public delegate double FunctionDelegate(double value, double argument);
}
