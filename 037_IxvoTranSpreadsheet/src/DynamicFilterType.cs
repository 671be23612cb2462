namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The rule of a dynamic auto-filter (<see cref="AutoFilterOperator.FilterDynamic"/>): values
	/// compared with the average, or dates relative to today.
	/// </summary>
	public enum DynamicFilterType
	{
		/// <summary>Values above the average of the column.</summary>
		AboveAverage,
		/// <summary>Values below the average of the column.</summary>
		BelowAverage,
		/// <summary>Dates of today.</summary>
		Today,
		/// <summary>Dates of yesterday.</summary>
		Yesterday,
		/// <summary>Dates of tomorrow.</summary>
		Tomorrow,
		/// <summary>Dates in this week.</summary>
		ThisWeek,
		/// <summary>Dates in the last week.</summary>
		LastWeek,
		/// <summary>Dates in the next week.</summary>
		NextWeek,
		/// <summary>Dates in this month.</summary>
		ThisMonth,
		/// <summary>Dates in the last month.</summary>
		LastMonth,
		/// <summary>Dates in the next month.</summary>
		NextMonth,
		/// <summary>Dates in this quarter.</summary>
		ThisQuarter,
		/// <summary>Dates in the last quarter.</summary>
		LastQuarter,
		/// <summary>Dates in the next quarter.</summary>
		NextQuarter,
		/// <summary>Dates in this year.</summary>
		ThisYear,
		/// <summary>Dates in the last year.</summary>
		LastYear,
		/// <summary>Dates in the next year.</summary>
		NextYear,
		/// <summary>Dates from the start of this year to today.</summary>
		YearToDate,
		/// <summary>Dates in the first quarter of any year.</summary>
		DatesInQuarter1,
		/// <summary>Dates in the second quarter of any year.</summary>
		DatesInQuarter2,
		/// <summary>Dates in the third quarter of any year.</summary>
		DatesInQuarter3,
		/// <summary>Dates in the fourth quarter of any year.</summary>
		DatesInQuarter4,
		/// <summary>Dates in January of any year. The month members are consecutive, from M1 to M12.</summary>
		DatesInJanuary,
		/// <summary>Dates in February of any year.</summary>
		DatesInFebruary,
		/// <summary>Dates in March of any year.</summary>
		DatesInMarch,
		/// <summary>Dates in April of any year.</summary>
		DatesInApril,
		/// <summary>Dates in May of any year.</summary>
		DatesInMay,
		/// <summary>Dates in June of any year.</summary>
		DatesInJune,
		/// <summary>Dates in July of any year.</summary>
		DatesInJuly,
		/// <summary>Dates in August of any year.</summary>
		DatesInAugust,
		/// <summary>Dates in September of any year.</summary>
		DatesInSeptember,
		/// <summary>Dates in October of any year.</summary>
		DatesInOctober,
		/// <summary>Dates in November of any year.</summary>
		DatesInNovember,
		/// <summary>Dates in December of any year.</summary>
		DatesInDecember,

		/// <summary>The first month (the month range check of Filter.Match).</summary>
		M1 = DatesInJanuary,
		/// <summary>The last month (the month range check of Filter.Match).</summary>
		M12 = DatesInDecember
	}
}
