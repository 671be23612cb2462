/*
 * Three date sets numbered 0 to 2; EarlyDates, not DefaultDates, is the zero default.
 */
namespace Drarotro.Look.Constants
{
	public enum ShowScheduleBy
	{
		EarlyDates=0,
		LateDates=1,
		DefaultDates=2
	}
}
