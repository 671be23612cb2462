/*
 * Distinguishes horizontal from vertical; an unset Orientation defaults to Horizontal.
 */
namespace IxvoTran.Spreadsheet
{
	internal enum Orientation
	{
		Horizontal,
		Vertical
	}
}
