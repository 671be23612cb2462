/*
 * Snap direction: toward the previous or the next position.
 */
namespace IxvoTran.Scheduling.Silverlight
{
	internal enum SnapType
	{
		ToPrevious,
		ToNext
	}
}
