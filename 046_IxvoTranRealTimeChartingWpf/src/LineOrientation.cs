/*
 * Enumerates the two line orientations, horizontal and vertical, with fixed values 0 and 1.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
	public enum LineOrientation 
	{
		HORIZONTAL		= 0,
		VERTICAL		= 1,
	}
}
