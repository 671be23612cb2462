/*
 * Defines three edit modes, each tagged with a text value through StringValue.
 */
namespace IxvoTran.Excel
{
	internal enum EditAs
	{
		[StringValue("absolute")]
		Absolute,
		[StringValue("oneCell")]
		OneCell,
		[StringValue("twoCell")]
		TwoCell
	}
}
