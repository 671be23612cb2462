/*
 * Enumerates the line styles, solid or dashed, with fixed values 0 and 1.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
	public enum LineStyle
	{
    SOLID           = 0,
    DASHED          = 1,
  };
}
