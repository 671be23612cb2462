using System;

namespace IxvoTran.Licensing
{
	/// <summary>
	/// Defines the key release date in YYYY, M, D format.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public class ReleaseDateAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ReleaseDateAttribute"/> class.
		/// </summary>
		/// <param name="year">The release year.</param>
		/// <param name="month">The release month.</param>
		/// <param name="day">The release day.</param>
		public ReleaseDateAttribute(int year, int month, int day)
		{
			// Values are stored unchecked, so an impossible date such as (2019, 13, 1) only fails
			// later in ToDateTime.
			Year = year;
			Month = month;
			Day = day;
		}

		/// <summary>
		/// Returns a string that represents the release date.
		/// </summary>
		/// <returns>A string that represents the release date.</returns>
		public override string ToString()
		{
			// ToShortDateString follows the current culture, so the text differs between machines
			// for the same date.
			DateTime date = ToDateTime();
			return date.ToShortDateString();
		}

		/// <summary>
		/// Converts the release date into a <see cref="T:System.DateTime"/> object.
		/// </summary>
		/// <returns>A <see cref="T:System.DateTime"/> object representing the release date.</returns>
		public DateTime ToDateTime()
		{
			// DateTime throws ArgumentOutOfRangeException when the month is outside 1 to 12 or the
			// day does not exist in that month.
			return new DateTime(Year, Month, Day);
		}
		
		/// <summary>
		/// Gets or sets the release year.
		/// </summary>
		public int Year { get; set; }

		/// <summary>
		/// Gets or sets the release month.
		/// </summary>
		public int Month { get; set; }

		/// <summary>
		/// Gets or sets the release day.
		/// </summary>
		public int Day { get; set; }
	}
}
