/*
 * Lists three unit kinds, logical, device and special, numbered zero to two.
 */
namespace IxvoTran.Spreadsheet
{
	internal enum MeasureUnitType
	{
		Logical = 0,
		Device = 1,
		Special = 2
	}
}
