/*
 * Date and time units with explicit values 0 to 16, so each member keeps its number even if
 * members are reordered.
 */
namespace Drarotro.Look.Constants
{
	public enum DateUnitType
	{
		Year = 0,
		Quarter = 1,
		Month = 2,
		Week = 3,
		Hour = 4,
		Minute = 5,
		FinancialPeriod = 6,
		QuarterFinancialPeriod = 7,
		MonthFinancialPeriod = 8,
		WeekFinancialPeriod = 9,
		DayName = 10,
		DayNumber = 11,
		Day = 12,
		Workday = 13,
		MajorTimeScale = 14,
		ItemTimeScale = 15,
		MinorTimeScale = 16
	}
}
