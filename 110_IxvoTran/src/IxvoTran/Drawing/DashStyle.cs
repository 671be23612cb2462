/*
 * Dash styles for pens; Solid is the zero and default value.
 */
namespace IxvoTran.Drawing
{
	public enum DashStyle
	{
		Solid = 0,
		Dash = 1,
		Dot = 2,
		DashDot = 3,
		DashDotDot = 4,
		Custom = 5
	}
}
