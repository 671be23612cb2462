/*
 * Enumerates the x-axis unit kinds: plain number, seconds, milliseconds, microseconds, and angle.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
	public enum XAxisUnitType
	{
		NUMBER       = 0,
		SECONDS      = 1,
		MILLISECONDS = 2,
		MICROSECONDS = 3,
		ANGLE        = 4
	};
}
