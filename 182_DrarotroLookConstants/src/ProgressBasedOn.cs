/*
 * Three progress measures numbered 0 to 2; RemainingDuration is the zero default.
 */
namespace Drarotro.Look.Constants
{
	public enum ProgressBasedOn
	{
		RemainingDuration = 0,
		EntirePercentComplete = 1,
		VisiblePercentComplete = 2
	}
}
