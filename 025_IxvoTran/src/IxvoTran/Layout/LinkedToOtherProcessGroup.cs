/*
 * Internal three-state flag: Yes, No, or NotSpecified.
 */
namespace IxvoTran.Layout
{
	internal enum LinkedToOtherProcessGroup
	{
		Yes = 0,
		No = 1,
		NotSpecified = 2
	}
}
