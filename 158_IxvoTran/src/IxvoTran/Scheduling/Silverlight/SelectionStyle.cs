/*
 * Selection drawing choices: none or a focus frame.
 */
namespace IxvoTran.Scheduling.Silverlight
{
	internal enum SelectionStyle
	{
		None,
		FocusFrame
	}
}
