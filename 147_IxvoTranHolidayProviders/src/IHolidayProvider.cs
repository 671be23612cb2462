using System;

namespace IxvoTran.HolidayProviders
{
	/// <summary>
	/// Supplies the holidays of a country.
	/// </summary>
	public interface IHolidayProvider
	{
		/// <summary>
		/// Gets the holidays that start between from and to, both included.
		/// </summary>
		Holiday[] GetHolidays(DateTime from, DateTime to);

		/// <summary>
		/// Gets the holidays of a whole year.
		/// </summary>
		Holiday[] GetHolidays(int year);
	}
}
