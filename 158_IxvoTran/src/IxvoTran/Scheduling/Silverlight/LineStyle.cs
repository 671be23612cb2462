/*
 * Three line styles; Invisible, as value zero, is the default.
 */
namespace IxvoTran.Scheduling.Silverlight
{
	internal enum LineStyle
	{
		Invisible,
		Dotted,
		Solid
	}
}
