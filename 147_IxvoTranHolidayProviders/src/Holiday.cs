using System;

namespace IxvoTran.HolidayProviders
{
	/// <summary>
	/// Represents a named holiday that spans one or more whole days.
	/// </summary>
	public class Holiday
	{
		#region Constructors

		public Holiday(DateTime start, DateTime end, string name, bool custom)
		{
			this.start = start;
			this.end = end;
			this.name = name;
			this.custom = custom;
		}

		#endregion

		#region Public API

		/// <summary>
		/// Gets the first day of the holiday.
		/// </summary>
		public DateTime Start
		{
			get { return start; }
		}

		/// <summary>
		/// Gets the day after the holiday's last day.
		/// </summary>
		public DateTime End
		{
			get { return end; }
		}

		/// <summary>
		/// Gets the name of the holiday.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Gets a value indicating whether the day is kept by custom or only in some regions,
		/// rather than as a nationwide public holiday.
		/// </summary>
		public bool Custom
		{
			get { return custom; }
		}

		#endregion

		#region Fields

		private readonly DateTime start;
		private readonly DateTime end;
		private readonly string name;
		private readonly bool custom;

		#endregion
	}
}
